using System;

namespace TALDANEX.Server.SubServers
{
    /// <summary>
    /// 子服务器基类，由服务器启动注册为远程对象。
    /// </summary>
    public class SubServer : MarshalByRefObject
    {
    }
}

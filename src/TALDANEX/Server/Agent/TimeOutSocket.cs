/*
 * Checks whether a TCP connection to an endpoint succeeds within a time limit, returning false on
 * timeout or on a socket error.
 */
using System;
using System.Net;
using System.Net.Sockets;

namespace TALDANEX.Server.Agent
{
    /// <summary>
    /// 带超时的TCP连接测试
    /// </summary>
    public class TimeOutSocket
    {
        /// <summary>
        /// 在超时（毫秒）内能连接上返回true
        /// </summary>
        public bool ConnectTest(IPEndPoint remoteEndPoint, int timeoutMSec)
        {
            using (TcpClient client = new TcpClient())
            {
                try
                {
                    IAsyncResult result = client.BeginConnect(remoteEndPoint.Address, remoteEndPoint.Port, null, null);
                    // On timeout the using block disposes the client, which closes the socket and
                    // abandons the pending connect. A value of -1 waits forever.
                    if (!result.AsyncWaitHandle.WaitOne(timeoutMSec))
                        return false;
                    client.EndConnect(result);
                    return true;
                }
                catch (SocketException)
                {
                    return false;
                }
            }
        }
    }
}

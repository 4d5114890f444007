/*
 * Resolves remote service objects for a client. The constructor splits a server address string
 * into candidate base URIs, each with a use count, and fills a table that maps interface type
 * names to service paths. It also reads an optional proxy base URI from the registry. GetServer
 * builds the remote URL either from that proxy or from the least-used candidate, whose count it
 * raises, and asks .NET Remoting for a proxy object. Reachability checks split a URI into host and
 * port and run a socket test, and the results are cached per host and port in ConnectInfo entries.
 */
using System;
using System.Net.Sockets;
using System.Net;
using System.Collections;

using TALDANEX.Server.GPSAutosInterface;
using Microsoft.Win32;

namespace TALDANEX.Server.Agent
{
    /// <summary>
    /// 连接状态
    /// </summary>
    public class ConnectInfo
    {
        /// <summary>
        /// Cache entry for one host and port reachability result; SocketTest reuses ConnStatus
        /// while fewer than t_span milliseconds have passed since LastTime.
        /// </summary>
        private string connIp = null;
        private int connPort = 0;
        private DateTime lastTime;
        private bool connStatus = false;
        /// <summary>
        /// 连接状态
        /// </summary>
        public bool ConnStatus
        {
            get { return connStatus; }
            set { connStatus = value; }
        }
        /// <summary>
        /// 上次判断连接状态时间
        /// </summary>
        public DateTime LastTime
        {
            get { return lastTime; }
            set { lastTime = value; }
        }
        /// <summary>
        /// 端口
        /// </summary>
        public int ConnPort
        {
            get { return connPort; }
            set { connPort = value; }
        }
        /// <summary>
        /// 区分服务器ip地址
        /// </summary>
        public string ConnIp
        {
            get { return connIp; }
            set { connIp = value; }
        }

        /// <summary>
        /// Shared by every instance and compared against elapsed TotalMilliseconds, so with 20 a
        /// cached result is reused for only 20 milliseconds.
        /// </summary>
        public static int t_span = 20;

    }

    /// <summary>
    /// 连接类
    /// </summary>
    public class Connection
    {
        private string m_ClientSessionID;  //客户端 SessionID
        private string m_Password;			//密码
        private string m_ServerUri;		//服务器地址
        private string m_SystemID;			//系统ID
        private string m_UserName;	//用户名

        private bool connectStatus = false;

        /// <summary>
        /// 连接状态
        /// </summary>
        public bool ConnectStatus
        {
            get { return connectStatus; }
            set { connectStatus = value; }
        }

        /// <summary>
        /// Maps an interface Type.Name to the service path appended to a base URI; ServerCollate
        /// fills it.
        /// </summary>
        private Hashtable hashtable = new Hashtable();

        int number = 0;
        /// <summary>
        /// Passed to the socket connect test as its time limit.
        /// </summary>
        int TimeOut = 1000;
        int t_s = 20;
        /// <summary>
        /// Candidate base URI mapped to the number of times GetServerURI has chosen it; Resolution
        /// fills it, range entries starting at 0 and single ones at number.
        /// </summary>
        volatile Hashtable shashtable = new Hashtable();

        /// <summary>
        /// Host:port key mapped to ConnectInfo, the reachability cache read and written by
        /// SocketTest.
        /// </summary>
        Hashtable hashtableConnect = new Hashtable();

        /// <summary>
        /// Empty means no proxy, so GetServer picks among the candidates in shashtable instead.
        /// </summary>
        string ProxyUri = "";
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="ServerUri">服务器地址</param>
        public Connection(string ServerUri)
        {
            try
            {
                m_ServerUri = ServerUri;
                // Resolution can throw, for example when Hashtable.Add meets a URI listed twice,
                // and the catch below rethrows a new Exception carrying only the message.
                this.Resolution(ServerUri);
                ReadProxyUri();
                // On a new instance the table is always empty here, so ServerCollate runs once.
                if (hashtable.Count == 0)
                {
                    this.ServerCollate();
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// 连接
        /// </summary>
        /// <param name="UserName">用户名</param>
        /// <param name="Password">密码</param>
        /// <param name="ClientSessionID">SessionID</param>
        public void Connect(string UserName, string Password, string ClientSessionID)
        {
            m_UserName = UserName;
            m_Password = Password;
            m_ClientSessionID = ClientSessionID;
            // Rereads the registry, so a proxy set or removed since construction applies to later
            // GetServer calls.
            ReadProxyUri();
        }

        /// <summary>
        /// 获取服务
        /// </summary>
        /// <param name="subServer">服务类型</param>
        /// <returns>返回对象</returns>
        public object GetServer(Type subServer)
        {
            if (ProxyUri != "")
            {
                lock (hashtable.SyncRoot)
                {
                    // A type whose Name is not a key in hashtable yields null here, and ToString
                    // then throws.
                    return Activator.GetObject(subServer, ProxyUri + hashtable[subServer.Name].ToString());
                }
            }
            else
            {
                // The lock makes choosing and counting a candidate in GetServerURI, plus the
                // following read of ServerUri, one step for concurrent callers.
                lock (hashtable.SyncRoot)
                {
                    GetServerURI();


                    return Activator.GetObject(subServer, this.ServerUri + hashtable[subServer.Name].ToString());
                }
            }
        }

        private bool SocketTest(string connip, int connport)
        {
            IPAddress ip = IPAddress.Parse(connip);

            ConnectInfo info = null;
            string ckey = connip + ":" + connport.ToString();
            bool contact = false;
            if (this.HashtableConnect.ContainsKey(ckey))
            {
                info = this.HashtableConnect[ckey] as ConnectInfo;
                // A result younger than t_span milliseconds is returned without touching the
                // network.
                if ((DateTime.Now - info.LastTime).TotalMilliseconds < ConnectInfo.t_span)
                {
                    contact = info.ConnStatus;
                    return contact;
                }
            }
            // IPAddress.Parse accepts only literal addresses, so a host name in the URI throws
            // FormatException here.
            contact = new TimeOutSocket().ConnectTest(new IPEndPoint(IPAddress.Parse(connip), (int)connport), this.TimeOut);

            if (info == null)
            {
                info = new ConnectInfo();
                info.ConnIp = connip;
                info.ConnPort = connport;
                this.HashtableConnect.Add(ckey, info);
            }
            else
            {
                hashtableConnect[ckey] = info;
            }
            // Status and time are stamped on both new and existing entries.
            info.ConnStatus = contact;
            info.LastTime = DateTime.Now;
            return contact;
        }

        /// <summary>
        /// 获取服务器地址
        /// </summary>
        private void GetServerURI()
        {

            // Picks the candidate with the smallest count, with ties going to the one enumerated
            // first. For example, with counts A=2, B=0, C=0 in that order, A is taken first, B
            // replaces it and C does not, so B is chosen and its count becomes 1. Overwriting
            // ServerUri also changes what IsConnected tests afterwards.
            int count = shashtable.Count;
            int n = 0;

            foreach (object key in shashtable.Keys)
            {
                if (n == 0)
                {
                    ServerUri = key.ToString();
                    n++;
                }
                if ((int)shashtable[ServerUri] > (int)shashtable[key])
                {
                    ServerUri = key.ToString();
                }
            }
            shashtable[ServerUri] = (int)shashtable[ServerUri] + 1;
            n = 0;

        }
        /// <summary>
        /// 连接测试
        /// </summary>
        /// <param name="Uri">地址字符串</param>
        /// <returns>是否连接</returns>
        private bool TestUriConnectable(string Uri)
        {
            //根据服务URI，判断服务是否可连接
            if (Uri.Trim() == "")
                return false;

            else
            {
                string[] tmpUri = Uri.Split('/', ':');


                return SocketTest(tmpUri[3], int.Parse(tmpUri[4]));
            }

        }

        /// <summary>
        /// 解析URI
        /// </summary>
        /// <param name="uri">地址字符串</param>
        private void Rel(string uri)
        {

            if (uri.Contains("[") && uri.Contains("-") && uri.Contains("]"))
            {

                int s1 = uri.IndexOf('[');
                int d1 = uri.IndexOf('-');
                int s2 = uri.IndexOf(']');
                int p_start = int.Parse(uri.Substring(s1 + 1, d1 - s1 - 1));
                int p_end = int.Parse(uri.Substring(d1 + 1, s2 - d1 - 1));
                int count = p_end - p_start + 1;
                string head = uri.Substring(0, s1);
                string end = uri.Substring(s2 + 1, uri.Length - s2 - 1);
                for (int i = p_start; i <= p_end; i++)
                {
                    shashtable.Add(head + i.ToString() + end, 0);

                }

            }
            else
            {

                // Only single URIs are probed here, and range entries are not. The result is
                // dropped but stays in the HashtableConnect cache.
                shashtable.Add(uri, number);
                TestUriConnectable(uri);

            }
        }

        /// <summary>
        /// 解析URI
        /// </summary>
        /// <param name="uri">地址字符串</param>
        private void Resolution(string uri)
        {
            string[] url;

            // Entries are separated by ';' and each one goes through Rel, so ranges and single
            // URIs can be mixed. An empty piece, such as one from a trailing ';', is added as an
            // empty key.
            if (uri.Contains(";"))
            {
                char[] e = { ';' };
                url = uri.Split(e);
                int n = url.Length;

                for (int i = 0; i < n; i++)
                {
                    this.Rel(url[i]);
                }


            }
            else
            {

                this.Rel(uri);

            }




        }

        /// <summary>
        /// 服务集
        /// </summary>
        private void ServerCollate()
        {
            // Keys must equal the Type.Name passed to GetServer. The values are concatenated to
            // the proxy or candidate base URI with no separator added. The RasterizeServer key
            // maps a class name alongside IRasterizeClassServer.
            hashtable.Add("IAppFunServer", "AppFunServer");
            hashtable.Add("IMapServer", "MapServer");
            hashtable.Add("ILineStyleServer", "LineStyleServer");
            hashtable.Add("ISymbolServer", "SymbolServer");
            hashtable.Add("ISDBLoadDataServer", "SDBLoadDataServer");
            hashtable.Add("IFeatureServer", "FeatureServer");
            hashtable.Add("IDOMDataServer", "DOMServer");
            hashtable.Add("IWebExServer", "WebExServer");
            hashtable.Add("IDEMDataServer", "DEMServer");
            hashtable.Add("ICoordSystemServer", "CoordSystemServer");
            hashtable.Add("IDGStorageSpaceServer", "DGStorageSpaceServer");
            hashtable.Add("MetaClassServerInterface", "MetaClassServer");
            hashtable.Add("IYCPJServer", "YCPJServer");
            hashtable.Add("IFeatureClassServer", "FeatureClassServer");
            hashtable.Add("ISpatialAnalyse", "SpatialAnalyseServer");
            hashtable.Add("IRasterizeClassServer", "RasterizeServer");
            hashtable.Add("INetworkServer", "NetworkServer");

            hashtable.Add("ISpatialDataStorage", "SpatialDataStorage");
            hashtable.Add("IGPSAutoServer", "GPSAutoServer");

            hashtable.Add("RasterizeServer", "RasterizeServer");
            hashtable.Add("ISpatialDataServer", "SpatialDataServer");

            hashtable.Add("INetworkDataServer", "NetworkDataServer");

            hashtable.Add("IConnectionServer", "ConnectionServer");
            hashtable.Add("ID3DServer", "D3DServer");
        }
        #region 属性

        /// <summary>
        /// 客户端SessionID
        /// </summary>
        public string ClientSessionID
        {
            get { return m_ClientSessionID; }
            set { m_ClientSessionID = value; }
        }

        /// <summary>
        /// 密码
        /// </summary>
        public string Password
        {
            get { return m_Password; }
            set { m_Password = value; }
        }

        /// <summary>
        /// 服务器URI
        /// </summary>
        public string ServerUri
        {
            get { return m_ServerUri; }
            set { m_ServerUri = value; }
        }

        /// <summary>
        /// 系统ID
        /// </summary>
        public string SystemID
        {
            get { return m_SystemID; }
            set { m_SystemID = value; }
        }

        /// <summary>
        /// 用户名
        /// </summary>
        public string UserName
        {
            get { return m_UserName; }
            set { m_UserName = value; }
        }

        /// <summary>
        /// 连接哈希表
        /// </summary>
        public Hashtable HashtableConnect
        {
            get { return hashtableConnect; }
            set { hashtableConnect = value; }
        }

        #endregion

        /// <summary>
        /// 判断是否连接
        /// </summary>
        /// <returns>返回是否连接</returns>
        public bool IsConnected()
        {
            // Before any GetServer call, ServerUri still holds the whole constructor string, so
            // with several ';' entries only the host and port of the first are tested.
            return TestUriConnectable(ServerUri);
        }

        /// <summary>
        /// 提取代理Uri
        /// </summary>
        public void ReadProxyUri()
        {
            // A missing key or a missing CallAgentProxy value both leave ProxyUri empty, which
            // makes GetServer choose among the candidates.
            RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\DrabeNix\R-Spatial");
            if (key != null)
            {
                object ss = key.GetValue("CallAgentProxy");
                if (ss != null)
                {
                    ProxyUri = ss.ToString();
                }
                else
                {
                    ProxyUri = "";
                }
            }
            else
            {
                ProxyUri = "";
            }
        }
    }
}

/*
 * Starts the server process. Main reads the port and the database file name from application
 * settings. Start prepares the database and the shared ServiceEnvironment, then registers a
 * loopback TCP remoting channel and the sub-server endpoints. Main then starts the GPS service and
 * blocks forever. The environment is assigned before the channel is registered, so it is already
 * set when the first remote call can arrive.
 */
using System;
using System.Collections;
using System.Configuration;
using System.IO;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Threading;
using Mono.Data.Sqlite;
using TALDANEX.Server.Service;
using TALDANEX.Server.SubServers;

namespace TALDANEX.Server.Start
{
    /// <summary>
    /// 服务器启动：读取设置文件中的端口和数据库文件，数据库不存在时由SQL文件创建，
    /// 在127.0.0.1上注册TCP通道和五个服务器的端点，然后等待。
    /// </summary>
    public static class ServerStart
    {
        /// <summary>
        /// 与服务器一起发布的数据库脚本
        /// </summary>
        public const string SqlFileName = "taldanex-server.sql";

        public static void Main(string[] args)
        {
            // int.Parse throws if the Port setting is missing or is not a number, which stops
            // startup.
            int port = int.Parse(ConfigurationManager.AppSettings["Port"]);
            // Relative database names resolve against the application base directory, and an
            // absolute setting replaces that directory in Path.Combine.
            string database = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ConfigurationManager.AppSettings["Database"]);
            Start(port, database);
            GPSWebServiceImpl.Start(ConfigurationManager.AppSettings["GPSService"]);
            Console.WriteLine("TALDANEX server on tcp://127.0.0.1:" + port + "/");
            // Remoting serves calls on other threads, so the main thread only has to stay alive.
            System.Threading.Thread.Sleep(Timeout.Infinite);
        }

        /// <summary>
        /// 启动服务器
        /// </summary>
        public static void Start(int port, string database)
        {
            if (!System.IO.File.Exists(database))
            {
                // Only a missing file triggers creation, and an existing file is used as it is.
                CreateDatabase(database);
            }
            ServiceEnvironment.Environment = new ServiceEnvironment(database);

            IDictionary props = new Hashtable();
            props["port"] = port;
            props["bindTo"] = "127.0.0.1";
            props["name"] = "tcp" + port;
            // 坐标系统等实体带着委托，服务端须能反序列化它们
            BinaryServerFormatterSinkProvider provider = new BinaryServerFormatterSinkProvider();
            provider.TypeFilterLevel = System.Runtime.Serialization.Formatters.TypeFilterLevel.Full;
            ChannelServices.RegisterChannel(new TcpChannel(props, null, provider), false);

            // SingleCall creates a new object for every call, so no state survives between calls
            // except what lives in shared statics such as the environment.
            RemotingConfiguration.RegisterWellKnownServiceType(typeof(AppFunServer), "AppFunServer", WellKnownObjectMode.SingleCall);
            RemotingConfiguration.RegisterWellKnownServiceType(typeof(MapServer), "MapServer", WellKnownObjectMode.SingleCall);
            RemotingConfiguration.RegisterWellKnownServiceType(typeof(LineStyleServer), "LineStyleServer", WellKnownObjectMode.SingleCall);
            RemotingConfiguration.RegisterWellKnownServiceType(typeof(SymbolServer), "SymbolServer", WellKnownObjectMode.SingleCall);
            RemotingConfiguration.RegisterWellKnownServiceType(typeof(WebExServer), "WebExServer", WellKnownObjectMode.SingleCall);
            StandInStore.Register();
        }

        /// <summary>
        /// 由SQL文件创建数据库
        /// </summary>
        private static void CreateDatabase(string database)
        {
            SqliteConnection.CreateFile(database);
            using (SqliteConnection conn = new SqliteConnection("Data Source=" + database))
            {
                conn.Open();
                using (SqliteCommand cmd = conn.CreateCommand())
                {
                    // The whole script is read from the base directory and runs as a single
                    // command text.
                    cmd.CommandText = System.IO.File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, SqlFileName));
                    cmd.ExecuteNonQuery();
                }
            }
        }
    }
}

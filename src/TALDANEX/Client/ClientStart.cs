/*
 * Hosts the map client control in a plain window and connects it to the servers named in the
 * application settings. It then loads the user's environment from the server, attaches the host
 * handler for function calls, and loads plugin assemblies from the executable's folder, all before
 * the message loop starts. Once the form is shown, a background thread turns lines on standard
 * input into ExecuteFunction calls, which run on the form's thread.
 */
using System;
using System.Configuration;
using System.IO;
using System.Windows.Forms;
using TALDANEX.Controls.MapClient;
using TALDANEX.Frame;
using TALDANEX.Server.Agent;
using TALDANEX.Types;

namespace TALDANEX.Client
{
    /// <summary>
    /// 客户端启动:一个窗口放置地图客户端控件,加载本程序文件夹中的插件,按设置文件连接服务器。
    /// 它代替原来承载控件的网页,只做网页对 AppFunctionEvent 的那一部分,和网页对控件 ExecuteFunction 的调用(从标准输入读入)
    /// </summary>
    public class ClientStart
    {
        /// <summary>
        /// Static so the static AppFunction handler can reach the window it toggles and closes.
        /// </summary>
        private static System.Windows.Forms.Form m_Form;

        [STAThread]
        public static void Main(string[] args)
        {
            m_Form = new System.Windows.Forms.Form();
            m_Form.Text = "TALDANEX";
            m_Form.Size = new System.Drawing.Size(1024, 768);
            MapClient client = new MapClient();
            client.Dock = DockStyle.Fill;
            m_Form.Controls.Add(client);

            // 服务器地址列表,以分号分隔,如 tcp://127.0.0.1:8085/
            client.Application.Connection = new Connection(ConfigurationManager.AppSettings["Servers"]);
            // 网页把登录的用户和系统交给控件;用户的环境设置保存在服务器上
            client.Application.Connection.Connect(ConfigurationManager.AppSettings["UserName"], "", Guid.NewGuid().ToString());
            client.Application.Connection.SystemID = ConfigurationManager.AppSettings["SystemID"];
            // Must follow Connect, since it reads the user name the connection now holds.
            client.Application.Environment.Setting.LoadValues(new ServerCallAgent(client.Application.Connection).LoadEnvironmentInfo(client.Application.Connection.UserName));
            client.AppFunCtrl.AppFunction += new AppFunctionEventHandler(AppFunCtrl_AppFunction);

            new AssemblyLoader().LoadByPath(Path.GetDirectoryName(typeof(ClientStart).Assembly.Location));

            // 网页对控件的调用:窗口显示后在后台线程上读标准输入
            m_Form.Shown += delegate
            {
                // Started only on Shown, because BeginInvoke needs the control's window handle to
                // exist.
                System.Threading.Thread input = new System.Threading.Thread(delegate() { ReadFunctions(Console.In, client); });
                // A background thread does not keep the process alive, so closing the form ends
                // the program even while ReadLine is blocked.
                input.IsBackground = true;
                input.Start();
            };

            System.Windows.Forms.Application.Run(m_Form);
        }

        /// <summary>
        /// 网页的调用:每行是功能名、空格和参数(行的其余部分),在窗口的线程上交给控件的 ExecuteFunction
        /// </summary>
        public static void ReadFunctions(TextReader reader, MapClient client)
        {
            string line;
            // Ends when standard input reaches end of stream.
            while ((line = reader.ReadLine()) != null)
            {
                // Split yields at most two parts. "zoom 1 2" gives name "zoom" and parameters "1
                // 2"; "refresh" gives one part, so the parameters become ""; an empty line gives
                // the name "".
                string[] call = line.Split(new char[] { ' ' }, 2);
                // BeginInvoke queues the call and returns at once, so reading continues while the
                // UI thread works.
                client.BeginInvoke(new MethodInvoker(delegate { client.AppFunCtrl.ExecuteFunction(call[0], call.Length > 1 ? call[1] : ""); }));
            }
        }

        /// <summary>
        /// 网页的部分:全屏切换窗口的全屏状态,注销关闭窗口,其余的功能页在此没有,只显示它的名称
        /// </summary>
        private static void AppFunCtrl_AppFunction(object sender, AppFunctionEventArgument e)
        {
            switch (e.Function)
            {
                case "quanping":
                    // A bordered window goes borderless and maximized; a borderless one returns to
                    // sizable and normal.
                    bool full = m_Form.FormBorderStyle != FormBorderStyle.None;
                    m_Form.FormBorderStyle = full ? FormBorderStyle.None : FormBorderStyle.Sizable;
                    m_Form.WindowState = full ? FormWindowState.Maximized : FormWindowState.Normal;
                    break;
                case "zhuxiao":
                    m_Form.Close();
                    break;
                default:
                    // Any other function is written to standard output as its name and page.
                    Console.WriteLine(e.Function + " " + e.Page);
                    break;
            }
        }
    }
}

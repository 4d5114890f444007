/*
 * Ties one client session's UI, map, commands, connection, settings and log together, and shares
 * plugins across every session in the process. Each new Application registers itself in a static
 * list. Plugins announced through AddPlugins go into a static pool and are loaded into every
 * registered application. Each application records which plugins it has loaded, so none is loaded
 * twice. Both static lists are guarded by the one lock on m_Plugins.
 */
using System;
using System.Collections.Generic;
using TALDANEX.Types;
using TALDANEX.Server.Agent;
using TALDANEX.Frame.Commands;

namespace TALDANEX.Frame
{
    /// <summary>
    /// 客户端应用程序:界面、地图、命令、服务器连接、环境设置和插件
    /// </summary>
    public class Application
    {
        /// <summary>
        /// 已找到的插件,由 AssemblyPluginLoadAttribute 交来
        /// </summary>
        private static List<IPlugin> m_Plugins = new List<IPlugin>();

        /// <summary>
        /// Holds every constructed application so that plugins found later still reach it; guarded
        /// by the lock on m_Plugins.
        /// </summary>
        private static List<Application> m_Applications = new List<Application>();

        /// <summary>
        /// A per-instance record that stops a plugin from being loaded twice into this application.
        /// </summary>
        private List<IPlugin> m_LoadedPlugins = new List<IPlugin>();

        private UI m_UI;
        private MapCtrl m_Map;
        private CommandCtrl m_CommandCtrl = new CommandCtrl();
        private IAppFunctionCtrl m_AppFunCtrl;
        private Connection m_Connection;
        private AppEnvironment m_Environment = new AppEnvironment();
        private MetaClassMGR m_MetaClassMGR;
        private BaseExtension m_AppExtension = new BaseExtension();
        private TALDANEX.Frame.Log.AppLog m_Log = new TALDANEX.Frame.Log.AppLog();
        private EditTableName m_EditTableName = new EditTableName();
        private LineSymbolMGR m_LineSymbolMGR = new LineSymbolMGR();

        public Application(UI ui)
        {
            m_UI = ui;
            m_Map = new MapCtrl(this);
            m_MetaClassMGR = new MetaClassMGR(this);
            // The constructor registers but does not load, so a new application gets plugins
            // already in the pool only when LoadPlugins is called.
            lock (m_Plugins)
                m_Applications.Add(this);
        }

        /// <summary>
        /// 把插件交给所有应用程序加载
        /// </summary>
        public static void AddPlugins(IPlugin[] plugins)
        {
            List<Application> apps;
            lock (m_Plugins)
            {
                m_Plugins.AddRange(plugins);
                // Both lists are copied under the lock and plugins are loaded outside it, so
                // plugin code never runs while the lock is held and the lists may change in the
                // meantime.
                apps = new List<Application>(m_Applications);
            }
            foreach (Application app in apps)
                app.LoadPlugins();
        }

        /// <summary>
        /// 加载尚未加载的插件
        /// </summary>
        public void LoadPlugins()
        {
            List<IPlugin> plugins;
            lock (m_Plugins)
                plugins = new List<IPlugin>(m_Plugins);
            foreach (IPlugin plugin in plugins)
            {
                if (m_LoadedPlugins.Contains(plugin))
                    continue;
                // The plugin is recorded before Load runs, so one that throws is also counted as
                // loaded and is not tried again.
                m_LoadedPlugins.Add(plugin);
                // 一个插件加载失败时,其余插件照常加载
                try
                {
                    plugin.Load(this);
                }
                catch
                {
                }
            }
        }

        public UI UI
        {
            get { return m_UI; }
        }

        public MapCtrl Map
        {
            get { return m_Map; }
        }

        public CommandCtrl CommandCtrl
        {
            get { return m_CommandCtrl; }
        }

        /// <summary>
        /// 与宿主之间的功能调用
        /// </summary>
        public IAppFunctionCtrl AppFunCtrl
        {
            // Null until a host assigns it; the same holds for Connection.
            get { return m_AppFunCtrl; }
            set { m_AppFunCtrl = value; }
        }

        public Connection Connection
        {
            get { return m_Connection; }
            set { m_Connection = value; }
        }

        public AppEnvironment Environment
        {
            get { return m_Environment; }
        }

        public MetaClassMGR MetaClassMGR
        {
            get { return m_MetaClassMGR; }
        }

        /// <summary>
        /// 特征类名到服务器表名的对照
        /// </summary>
        public EditTableName EditTableName
        {
            get { return m_EditTableName; }
        }

        /// <summary>
        /// 各系统的符号库
        /// </summary>
        public LineSymbolMGR LineSymbolMGR
        {
            get { return m_LineSymbolMGR; }
        }

        /// <summary>
        /// 操作日志
        /// </summary>
        public TALDANEX.Frame.Log.AppLog Log
        {
            get { return m_Log; }
        }

        public BaseExtension AppExtension
        {
            get { return m_AppExtension; }
        }
    }
}

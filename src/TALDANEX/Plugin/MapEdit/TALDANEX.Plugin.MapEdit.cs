/*
 * Plugs the map editing features into the host application. Load finds the context menu container
 * bound to geometry elements, creating and binding one if none exists, and adds the edit menu
 * provider to it. It then installs the map tool style provider and, when the host's function
 * controller is the map client kind, subscribes three function handlers. MapEditAttrLoader hands a
 * new instance of this plugin to the plugin loader.
 */
using TALDANEX.Frame;
using TALDANEX.Types;
using System.Windows.Forms;
using TALDANEX.Map.Elements;

namespace TALDANEX.Plugin.MapEdit
{
    /// <summary>
    /// 地图编辑模块
    /// </summary>
    public class MapEditPlugin : IPlugin
    {
        #region IPlugin 成员

        public string Name
        {
            get { return "编辑"; }
        }

        private GeometryElement m_GeometryElement;

        /// <summary>
        /// 是否是加载状态
        /// </summary>
        private bool m_IsLoaded;

        /// <summary>
        /// 返回是否已加载状态
        /// </summary>
        public bool IsLoaded
        {
            get { return m_IsLoaded; }
        }

        private TALDANEX.Frame.Application m_Application;

        public void Load(TALDANEX.Frame.Application taldaNexApplication)
        {
            try
            {
                m_Application = taldaNexApplication;
                object obj = taldaNexApplication.AppExtension.GetStaticExtension(typeof(TALDANEX.Map.Elements.GeometryElement),
                    typeof(TALDANEX.Types.IContextMenuContainer));
                // A container is created and bound only when none is bound yet, so later lookups
                // for geometry elements get this same container.
                if (obj == null)
                {
                    obj = new ContextMenuContainer();
                    taldaNexApplication.AppExtension.BindStaticExtension(typeof(TALDANEX.Map.Elements.GeometryElement),
                        typeof(TALDANEX.Types.IContextMenuContainer), obj);
                }
                ((IContextMenuContainer)obj).Add(new TALDANEX.Map.MapTool.MapEditMenuProvider(taldaNexApplication));
                // 地图工具的样式来源;宿主执行的功能先载入绘制层,再打开地图,设置绘制工具和本地保存
                taldaNexApplication.Map.MapToolCtrl.StyleProvider = new TALDANEX.Map.MapTool.StyleProvider();
                TALDANEX.Controls.MapClient.AppFunCtrl funCtrl = taldaNexApplication.AppFunCtrl as TALDANEX.Controls.MapClient.AppFunCtrl;
                // Any other function controller type yields null here, and then no function
                // handlers are attached.
                if (funCtrl != null)
                {
                    // Multicast event handlers run in the order they are added, which is what puts
                    // loading elements before opening the map and local saving last.
                    funCtrl.ExecuteFunctionEvent += new TALDANEX.Map.MapTool.LoadElement(taldaNexApplication).Execute;
                    funCtrl.ExecuteFunctionEvent += new TALDANEX.Map.MapTool.LoadMap(taldaNexApplication).Execute;
                    funCtrl.ExecuteFunctionEvent += new TALDANEX.Map.MapTool.LocalDataSaveElementCtrl(taldaNexApplication).Execute;
                }
            }
            catch{}
                // Set even when the catch has swallowed an exception, so IsLoaded does not tell
                // whether setup finished.
                m_IsLoaded = true;
        }

        public void UnLoad()
        {
            // Only the flag is cleared; the menu provider, style provider and event handlers added
            // in Load stay in place.
            m_IsLoaded = false;
        }

        #endregion
    }

    /// <summary>
    /// 编辑插件加载
    /// </summary>
    public class MapEditAttrLoader : AssemblyPluginLoadAttribute
    {
        #region Override Methods

        public override IPlugin[] GetPlugins()
        {
            return new IPlugin[] { new MapEditPlugin() };
        }
        #endregion
    }
}

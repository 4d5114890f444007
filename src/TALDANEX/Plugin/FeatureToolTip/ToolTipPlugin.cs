/*
 * Plugin entry for the feature tooltip. Load creates a ToolTipEvents bound to the host application
 * and registers it with the map's client events, while UnLoad resets the loaded flag.
 */
using TALDANEX.Frame;
using TALDANEX.Types;
using TALDANEX.Map.View;
using TALDANEX.Server;
using TALDANEX.Server.Agent;
using TALDANEX.Map.Elements;
using TALDANEX.Entities.MapEntities;
using TALDANEX.Entities.FeatureEntity;

namespace TALDANEX.Plugin.FeatureToolTip
{
    /// <summary>
    /// 工具提示插件
    /// </summary>
    public class ToolTipPlugin : IPlugin
    {
        #region 实现接口

        string TALDANEX.Frame.IPlugin.Name
        {
            get
            {
                return "ToolTipPlugin";
            }
        }
        bool TALDANEX.Frame.IPlugin.IsLoaded
        {
            get
            {
                return m_IsLoaded;
            }
        }
        void TALDANEX.Frame.IPlugin.Load(TALDANEX.Frame.Application TALDANEXApplication)
        {
            m_IsLoaded = true;
            m_Application = TALDANEXApplication;

            // Each Load creates a new ToolTipEvents, which subscribes to the map's selection and
            // highlight events in its constructor before being registered for mouse events.
            m_ToolTipEvents = new ToolTipEvents(m_Application);

            m_Application.Map.ClientEvents.AddEvents(m_ToolTipEvents);
        }
        void TALDANEX.Frame.IPlugin.UnLoad()
        {
            // Resets the flag only; nothing registered in Load is removed here.
            m_IsLoaded = false;
        }
        #endregion

        #region Private
        private TALDANEX.Frame.Application m_Application;

        private bool m_IsLoaded = false;

        private ToolTipEvents m_ToolTipEvents;

        #endregion
    }
}

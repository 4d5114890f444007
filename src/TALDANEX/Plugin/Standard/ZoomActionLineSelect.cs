/*
 * Exposes a menu action that, when executed, swaps the map's active tool for a new LineSelected
 * instance through the application's map tool controller. The other members return fixed strings
 * and an embedded image that describe the action, plus an enabled flag that callers can toggle.
 */
namespace TALDANEX.Plugin.Standard
{
    using System;
    using System.Drawing;
    using TALDANEX.Map.MapTool;

    /// <summary>
    /// 线选择工具 - 动作插件。
    /// </summary>
    public class ZoomActionLineSelect : TALDANEX.Types.IAction
    {
        private TALDANEX.Frame.Application m_Application;
        /// <summary>
        /// Defaults to true and changes only through the Enabled setter.
        /// </summary>
        private bool m_Enabled = true;
        public ZoomActionLineSelect(TALDANEX.Frame.Application Application)
        {
            m_Application = Application;
        }

        #region IAction 成员

        public void Execute(object sender, EventArgs e)
        {
            // A new LineSelected is built on every call rather than reused, so each activation
            // starts from a fresh tool instance.
            m_Application.Map.MapToolCtrl.MapTool = new TALDANEX.Map.MapTool.LineSelected();
        }

        public string Group
        {
            get
            {
                return "视口工具";
            }
        }

        public string Hint
        {
            get
            {
                return "点选择工具";
            }
        }

        public string ID
        {
            get
            {
                return "TALDANEX.Plugin.Standard.ZoomActionLineSelect";
            }
        }

        public Image Image
        {
            get
            {
                return global::TALDANEX.Plugin.Standard.Resource1.xuanz;
            }
        }

        public string Title
        {
            get
            {
                return "线选择";
            }
        }

        public string Type
        {
            get
            {
                return "ToolStripMenuItem";
            }
        }

        #endregion

        #region IPlugin Members

        public bool Enabled
        {
            get
            {
                return m_Enabled;
            }
            set
            {
                this.m_Enabled = value;
            }
        }

        #endregion
    }
}

/*
 * Supplies the toolbar action for point selection: running it installs a new Selected instance as
 * the map's current tool, replacing whatever tool was active. Enabled is a plain stored flag that
 * starts true, and changing it does not notify the toolbar.
 */
namespace TALDANEX.Plugin.Standard
{
    using System;
    using System.Drawing;
    using TALDANEX.Map.MapTool;

    /// <summary>
    /// 点选择工具 - 动作插件。
    /// </summary>
    public class ZoomActionPointSelect : TALDANEX.Types.IAction
    {
        private TALDANEX.Frame.Application m_Application;
        private bool m_Enabled = true;
        public ZoomActionPointSelect(TALDANEX.Frame.Application Application)
        {
            m_Application = Application;
        }

        #region IAction 成员

        public void Execute(object sender, EventArgs e)
        {
            // A fresh Selected object is created on each click, so no selection-tool state carries
            // over between activations.
            m_Application.Map.MapToolCtrl.MapTool = new Selected();
        }

        public string Group
        {
            get { return "视口工具"; }
        }

        public string Hint
        {
            get { return "点选择工具"; }
        }

        public string ID
        {
            get { return "TALDANEX.Plugin.Standard.ZoomActionPointSelect"; }
        }

        public Image Image
        {
            get { return Resource1.xuanz; }
        }

        public string Title
        {
            get { return "点选择"; }
        }

        public string Type
        {
            get { return "ToolStripMenuItem"; }
        }

        public bool Enabled
        {
            get { return m_Enabled; }
            set { this.m_Enabled = value; }
        }

        #endregion
    }
}

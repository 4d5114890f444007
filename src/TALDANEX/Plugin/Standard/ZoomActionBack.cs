/*
 * A menu-item action that steps the active map view back to its previous view by calling Undo on
 * that view's command controller. The constructor subscribes to the controller's DoClick event,
 * and each click sets Enabled from CanUndo. Setting Enabled refreshes the toolbars, so the item
 * follows the undo history. Enabled starts as false, so the item starts disabled until the first
 * DoClick.
 */
using System;
using TALDANEX.Types;
using TALDANEX.Frame;
using TALDANEX.Frame.Commands;
using TALDANEX.Map.MapTool;
using System.Windows.Forms;

namespace TALDANEX.Plugin.Standard
{
    class ZoomActionBack : TALDANEX.Types.IAction
    {

        private TALDANEX.Frame.Application m_Application;
        private TALDANEX.Frame.Actions m_Actions;
        private bool m_Enabled = false;
        public ZoomActionBack(TALDANEX.Frame.Application Application)
        {
            m_Application = Application;

            // Bound to the command controller of the map view that is active when this action is
            // constructed.
            m_Application.Map.ActivedMapview.CommandCtrl.DoClick += new EventHandler(CommandCtrl_DoClick);
        }

        private void CommandCtrl_DoClick(object sender, EventArgs e)
        {
            // The as cast yields null for any other sender type, and the is check then skips the
            // update.
            CommandCtrl cmd = sender as CommandCtrl;
            if (cmd is CommandCtrl)
            {
                Enabled = cmd.CanUndo;
            }
        }
        public void Execute(object sender, EventArgs e)
        {
            // 上一视图
            m_Application.Map.ActivedMapview.CommandCtrl.Undo();

        }

        public string Group
        {
            get { return "视口工具"; }
        }
        public string Hint
        {
            get { return "后退"; }
        }
        public string ID
        {
            get { return "TALDANEX.Plugin.Standard.ZoomActionBack"; }
        }
        public System.Drawing.Image Image
        {
            get { return Resource1.qiyishit1; }
        }
        public string Title
        {
            get { return "后退"; }
        }
        public string Type
        {
            get { return "ToolStripMenuItem"; }
        }
        public bool Enabled
        {
            get
            {
                return m_Enabled;
            }
            set
            {
                m_Enabled = value;
                // Every assignment, including one from CommandCtrl_DoClick, redraws the toolbars
                // so they show the new state.
                m_Application .UI .ToolBars .Update ();
            }
        }
    }
}

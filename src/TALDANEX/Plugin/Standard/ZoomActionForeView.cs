/*
 * A toolbar menu item that steps the active map view back to its previous view. It listens to the
 * view's command controller: after each DoClick, it sets Enabled from CanUndo. The Enabled setter
 * then pushes that state to the "前一视图" item in the "视口工具" toolbar. Execute calls Undo on the
 * controller. The item starts out disabled.
 */
using System;
using TALDANEX.Frame;
using TALDANEX.Types;
using System.Drawing;
using TALDANEX.Frame.Commands;
using System.Windows.Forms;
using Application = TALDANEX.Frame.Application;


namespace TALDANEX.Plugin.Standard
{
    /// <summary>前一视图-实现类。
    /// 实现应用程序视图切换。
    /// 实现地图视口切换。
    /// 定义一个工具栏按钮。
    /// </summary>

    public class ZoomActionForeView : IAction
    {

        private Application m_Application;
        /// <summary>
        /// Starts false, so the item is off until the first DoClick reports that an undo is
        /// possible.
        /// </summary>
        private bool m_Enabled = false;

        /// <summary>构造方-前一视图。
        public ZoomActionForeView(Application Application)
        {
            m_Application = Application;
            // The handler is attached to the command controller of the view that is active when
            // the action is built.
            m_Application.Map.ActivedMapview.CommandCtrl.DoClick += new EventHandler(CommandCtrl_DoClick);
        }

        /// <summary>DoClick事件-前一视图。
        private void CommandCtrl_DoClick(object sender, EventArgs e)
        {
            // Senders that are not a CommandCtrl are ignored, and the state is left as it was.
            CommandCtrl ctrl = sender as CommandCtrl;
            if (ctrl != null)
            {
                Enabled = ctrl.CanUndo;
            }
        }

        /// <summary>方法-对按钮执行确定的行为。
        public void Execute(object sender,EventArgs  e)
        {
            // Undo is called on the controller of the view that is active at the time of the
            // click.
            m_Application.Map.ActivedMapview.CommandCtrl.Undo();
        }

        /// <summary>按钮所属工具组名称。
        public string Group
        {
            get { return "视口工具"; }
        }

        /// <summary>鼠标移动到工具上面所显示的文本。
        public string Hint
        {
            get { return "前一视图"; }
        }

        /// <summary> 定义一个插件名称。
        public string ID
        {
            get { return "TALDANEX.Plugin.Standard.ZoomActionForeView"; }
        }

        /// <summary> 按钮上显示的图片。
        public Image Image
        {
            get { return Resource1.houyishit; }
        }

        /// <summary>按钮上显示的文本。
        public string Title
        {
            get { return "前一视图"; }
        }

        /// <summary>工具按钮类型。
        public string Type
        {
            get { return "ToolStripMenuItem"; }
        }

        /// <summary>工具按钮是否可用。
        public bool Enabled
        {
            get
            {
                return m_Enabled;
            }
            set
            {
                m_Enabled = value;
                // The toolbar item is found by group and title, so these strings must match Group
                // and Title.
                m_Application.UI.ToolBars.ChangeToolBarItemStat("视口工具", "前一视图", m_Enabled);
            }
        }
    }
}

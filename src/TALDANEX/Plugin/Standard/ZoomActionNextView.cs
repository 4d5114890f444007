/*
 * Provides the toolbar action that moves the active map view forward to the next view by calling
 * Redo on that view's command control. The constructor subscribes to the control's DoClick event.
 * Each DoClick copies CanRedo into Enabled, and the Enabled setter pushes that state to the
 * toolbar item, so the button turns on only after the control reports that a redo is possible. The
 * button starts disabled.
 */
using System;
using TALDANEX.Frame;
using TALDANEX.Types;
using System.Drawing;
using TALDANEX.Frame.Commands;
using Application = TALDANEX.Frame.Application;

namespace TALDANEX.Plugin.Standard
{
    /// <summary>下一视图-实现类。
    /// 实现地图视口切换。
    /// </summary>
    public class ZoomActionNextView : IAction
    {
        private Application m_Application;
        private bool m_Enabled = false;

        /// <summary>构造方-下一视图。
        public ZoomActionNextView(Application Application)
        {
            m_Application = Application;
            // Subscribes only to the command control of the view that is active at construction,
            // so a view activated later does not update this button.
            m_Application.Map.ActivedMapview.CommandCtrl.DoClick += new EventHandler(CommandCtrl_DoClick);
        }

        /// <summary>DoClick事件-下一视图。
        private void CommandCtrl_DoClick(object sender, EventArgs e)
        {
            CommandCtrl ctrl = sender as CommandCtrl;
            if (ctrl != null)
            {
                Enabled = ctrl.CanRedo;
            }
        }

        /// <summary>方法-对按钮执行确定的行为。
        public void Execute(object sender, EventArgs e)
        {
            m_Application.Map.ActivedMapview.CommandCtrl.Redo();
        }

        /// <summary>按钮所属工具组名称。
        public string Group
        {
            get { return "视口工具"; }
        }

        /// <summary>鼠标移动到工具上面所显示的文本。
        public string Hint
        {
            get { return "下一视图"; }
        }

        /// <summary> 定义一个插件名称。
        public string ID
        {
            get { return "TALDANEX.Plugin.Standard.ZoomActionNextView"; }
        }

        /// <summary> 按钮上显示的图片。
        public Image Image
        {
            get { return Resource1.houyishit; }
        }

        /// <summary>按钮上显示的文本。
        public string Title
        {
            get { return "下一视图"; }
        }

        /// <summary>工具按钮类型。
        public string Type
        {
            get { return "ToolStripMenuItem"; }
        }

        /// <summary>工具按钮是否可用。
        public bool Enabled
        {
            get { return m_Enabled; }
            set
            {
                m_Enabled = value;
                // The group and title literals here must stay equal to the values returned by
                // Group and Title, which use the same strings.
                m_Application.UI.ToolBars.ChangeToolBarItemStat("视口工具", "下一视图", m_Enabled);
            }
        }
    }
}

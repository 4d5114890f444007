/*
 * A toolbar action that toggles full-screen mode. Each click flips the button text between "全屏"
 * and "恢复" and keeps the title field in step with it. It then raises the same "quanping" function
 * event for "Default.aspx" through the application's function controller. Title, Hint and Group
 * all read the title field, so after a click they report the new label, and the final toolbar
 * update redraws the bars with it.
 */
using System;
using TALDANEX.Types;
using System.Drawing;
using TALDANEX.Frame;
using TALDANEX.Frame.Form;
using System.Windows.Forms;
using Application = TALDANEX.Frame.Application;


namespace TALDANEX.Plugin.Standard
{
    /// <summary>全屏-工具栏。
    public class FullScreenAction : IAction
    {
        /// <summary>
        /// Host application that supplies the function controller and the toolbar collection used
        /// by Execute.
        /// </summary>
        private Application m_Application;

        /// <summary>按钮是否可用。true可用，false不可用
        public bool IsEnable
        {
            get { return isEnable; }
            set { isEnable = value; }
        }

        /// <summary>按钮是否可用。true可用，false不可用
        private bool isEnable = true;

        /// <summary>全屏。
        private string title = "全屏";

        /// <summary>构造方-全屏-工具栏。
        public FullScreenAction(Application Application)
        {
            m_Application = Application;
        }

        /// <summary>对按钮执行确定的行为。
        void IAction.Execute(object sender, EventArgs e)
        {
            //全屏
            if (((ToolBarButtonBase)sender).Text == "全屏")
            {
                // Clicking while labelled "全屏" enters full screen. The title is set first so that
                // Title, Hint and Group already read "恢复" when the toolbars refresh.
                title = "恢复";
                ((ToolBarButtonBase)sender).Text = "恢复";
                ((IAppFunctionCtrl)m_Application.AppFunCtrl).AppFunctionEvent(null, new AppFunctionEventArgument("quanping", "Default.aspx"));
            }
            else
            {
                // Any other label is treated as the restore state. The event sent is identical to
                // the full-screen branch; only the labels differ.
                title = "全屏";
                ((ToolBarButtonBase)sender).Text = "全屏";
                ((IAppFunctionCtrl)m_Application.AppFunCtrl).AppFunctionEvent(null, new AppFunctionEventArgument("quanping", "Default.aspx"));
            }
            // Redraws the toolbars after the label change so the button shows the new text.
            m_Application.UI.ToolBars.Update();
        }
        /// <summary>按钮所属工具组名称。
        string IAction.Group
        {
            // Returns the changing title, so the group name follows the current label.
            get { return title; }
        }

        /// <summary>鼠标移动到工具上面所显示的文本。
        string IAction.Hint
        {
            get { return title; }
        }

        /// <summary>定义一个插件名称。
        string IAction.ID
        {
            get { return "TALDANEX.Plugin.Standard.FullScreenAction"; }
        }

        /// <summary>按钮上显示的图片。
        Image IAction.Image
        {
            get { return Resource1.Chuangkou; }
        }

        /// <summary>按钮上显示的文本。
        string IAction.Title
        {
            get { return title; }
        }

        /// <summary>工具按钮类型。
        string IAction.Type
        {
            get { return "Button"; }
        }

        /// <summary> 工具按钮是否可用。 
        bool IAction.Enabled
        {
            get { return isEnable; }
            set
            {
                isEnable = true;
            }
        }
    }
}

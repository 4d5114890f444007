/*
 * A toolbar button that opens the user log. Execute asks the application's function controller to
 * raise a function event with the "yhrz" code and "Default.aspx", passing a null sender. Every
 * display property returns a fixed string, and the button sits in the "用户日志" group. Enabled reads
 * the isEnable flag, which starts true.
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
    /// <summary>注销用户-用户日志工具栏。
    public class UserLogAction : IAction
    {
        /// <summary>
        /// Supplies AppFunCtrl for Execute and is set once in the constructor.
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

        /// <summary>构造方-注销用户-用户日志工具栏。
        public UserLogAction(Application Application)
        {
            m_Application = Application;
        }

        #region IAction 成员
        /// <summary>工具按钮是否可用。
        public bool Enabled
        {
            get { return isEnable; }
            set 
            {
                isEnable = true;
            }
        }

        /// <summary>对按钮执行确定的行为。
        public void Execute(object sender,EventArgs  e)
        {
            ((IAppFunctionCtrl)m_Application.AppFunCtrl).AppFunctionEvent(
                              null,
                              new AppFunctionEventArgument("yhrz", "Default.aspx"));
        }

        /// <summary>按钮所属工具组名称。
        public string Group
        {
            get { return "用户日志"; }
        }

        /// <summary> 鼠标移动到工具上面所显示的文本。
        public string Hint
        {
            get { return "用户日志"; }
        }

        /// <summary> 定义一个插件名称。
        public string ID
        {
            get { return "TALDANEX.Plugin.Standard.UserLogAction"; }
        }

        /// <summary> 工具按钮上显示的图片。
        public Image Image
        {
            // The icon comes from the embedded Resource1 resources.
            get { return Resource1.Userlog; }
        }

        /// <summary> 工具按钮上显示的文本。
        public string Title
        {
            get { return "用户日志"; }
        }

        /// <summary> 工具按钮类型。
        public string Type
        {
            // Declared as a plain "Button" type, the same as the full-screen action.
            get { return "Button"; }
        }

        #endregion
    }
    
}

/*
 * A toolbar button action that, when executed, raises an application function event through the
 * application's function controller, passing "moshi" and "Default.aspx" as the event argument
 * values. The constructor stores the application for Execute to use. The other properties return
 * fixed group, hint, title, ID, image and control-type values.
 */
using System;
using System.Drawing;
using TALDANEX.Types;
using TALDANEX.Frame;
namespace TALDANEX.Plugin.Standard
{
    /// <summary>
    /// 模式操作行为
    /// </summary>
    public class ModeViewAction : TALDANEX.Types.IAction
    {
        /// <summary>
        /// Set by the constructor. Execute casts this application's AppFunCtrl to IAppFunctionCtrl,
        /// so that controller must implement the interface or the cast throws InvalidCastException.
        /// </summary>
        private TALDANEX.Frame.Application m_Application;

        /// <summary>
        /// 功能是否应用
        /// </summary>
        public bool IsEnable
        {
            get { return isEnable; }
            set { isEnable = value; }
        }
        /// <summary>
        /// Backing field read by both IsEnable and Enabled. It starts as true.
        /// </summary>
        private bool isEnable = true;

        public ModeViewAction(TALDANEX.Frame.Application Application)
        {
            m_Application = Application;
        }
        /// <summary>
        /// 是否可用
        /// </summary>
        public bool Enabled
        {
            get
            {
                return isEnable;
            }
            set
            {
                isEnable = true;
            }
        }
        /// <summary>
        /// 模式视图动作
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void Execute(object sender, EventArgs e)
        {

            ((TALDANEX.Types.IAppFunctionCtrl)m_Application.AppFunCtrl).AppFunctionEvent(null, new TALDANEX.Types.AppFunctionEventArgument("moshi", "Default.aspx"));
        }

        public string Group
        {
            get { return "模式"; }
        }

        public string Hint
        {
            get { return "模式"; }
        }

        public string ID
        {
            get { return "TALDANEX.Plugin.Standard.ModeViewAction"; }
        }

        public Image Image
        {
            get { return Resource1.moshi; }
        }

        public string Title
        {
            get { return "模式"; }
        }

        public string Type
        {
            get { return "Button"; }
        }
    }
}

/*
 * A toolbar or menu action whose display texts all carry the same caption. When run, it sends one
 * fixed function request to the host's function controller. The application given to the
 * constructor is kept and read again on every Execute call.
 */
using System;
using System.Drawing;
using TALDANEX.Types;

namespace TALDANEX.SymbolicToData
{
    /// <summary>
    /// 符号起草按钮:和其它页面功能按钮一样,把功能键 "fhqc" 和 Default.aspx 交给宿主。
    /// </summary>
    public class SymbolicAdministerAction : IAction
    {
        TALDANEX.Frame.Application m_Application;
        public SymbolicAdministerAction(TALDANEX.Frame.Application application)
        {
            this.m_Application = application;
        }

        /// <summary>
        /// Reads as enabled in every case; assigned values are discarded.
        /// </summary>
        public bool Enabled
        {
            get { return true; }
            set { }
        }

        /// <summary>
        /// Ignores its own sender and arguments and passes a null sender. A null application or
        /// AppFunCtrl makes this throw NullReferenceException.
        /// </summary>
        public void Execute(object sender, EventArgs e)
        {
            m_Application.AppFunCtrl.AppFunctionEvent(null, new AppFunctionEventArgument("fhqc", "Default.aspx"));
        }

        public string Group
        {
            get { return "符号起草"; }
        }

        public string Hint
        {
            get { return "符号起草"; }
        }

        public string ID
        {
            get { return "TALDANEX.SymbolicToData.SymbolicAdministerAction"; }
        }

        public Image Image
        {
            get { return null; }
        }

        public string Title
        {
            get { return "符号起草"; }
        }

        public string Type
        {
            get { return "Button"; }
        }
    }
}

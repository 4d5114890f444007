/*
 * A toolbar button that, when run, asks the application's AppFunCtrl to raise its function event
 * with the name "Help" and the page "Default.aspx", passing a null sender. Its labels, image and
 * ID are fixed values, and Enabled is a plain flag that starts true and keeps whatever is
 * assigned.
 */
using System;

using TALDANEX.Types;
using TALDANEX.Frame;
using System.Drawing;
using System.Windows.Forms;

namespace TALDANEX.Plugin.Standard
{
    public class HelpAction :IAction
    {
        TALDANEX.Frame.Application m_Application;
        public HelpAction(TALDANEX.Frame.Application application)
        {
            this.m_Application = application;
        }
        bool isEnable = true;
       
        public bool Enabled
        {
            get {  return isEnable; }
            set {isEnable = value; }
        }

        public void Execute(object sender, EventArgs e)
        {
            // AppFunCtrl is read through the application stored by the constructor, so that
            // application must not be null when Execute runs.
            m_Application.AppFunCtrl.AppFunctionEvent(null, new TALDANEX.Types.AppFunctionEventArgument("Help", "Default.aspx"));
        }

        public string Group
        {
            get { return "帮助"; }
        }

        public string Hint
        {
            get { return "帮助"; }
        }

        public string ID
        {
            get { return "TALDANEX.Plugin.Standard.HelpAction"; }
        }

        public System.Drawing.Image Image
        {
            get { return Resource1.help; }
        }

        public string Title
        {
            get { return "帮助"; }
        }

        public string Type
        {
            get { return "Button"; }
        }
    }
}

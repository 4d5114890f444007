/*
 * A plugin that adds one button action to the application's UI action list. Load stores the
 * application, builds a SafetyExcAction around it, registers that action and only then marks the
 * plugin as loaded. UnLoad clears the flag but does not remove the action from the list. When run,
 * the action has AppFunCtrl raise its function event with the name "zhuxiao" and the page
 * "Default.aspx". The action's enabled flag is shared by its public IsEnable property and its
 * explicit IAction.Enabled property.
 */
using System;
using TALDANEX.Frame;
using TALDANEX.Types;

namespace TALDANEX.Plugin.Standard
{
    public class SafetyExcPlugin : IPlugin
    {
        private TALDANEX.Frame.Application m_Application;

        bool m_isLoad = false;
        #region IPlugin 成员

        string IPlugin.Name
        {
            get { return "注销"; }
        }

        bool IPlugin.IsLoaded
        {
            get { return this.m_isLoad; }
        }

        /// <summary>
        /// Each call builds and registers a new SafetyExcAction, so loading twice puts two actions
        /// with the same ID in the list.
        /// </summary>
        void IPlugin.Load(TALDANEX.Frame.Application TALDANEXApplication)
        {
            this.m_Application = TALDANEXApplication;

            SafetyExcAction safetyExcAction = new SafetyExcAction(this.m_Application);
            this.m_Application.UI.Actions.AddAction(safetyExcAction);
            this.m_isLoad = true;
        }

        /// <summary>
        /// Only the flag changes here: the action added by Load stays registered, and the stored
        /// application is kept.
        /// </summary>
        void IPlugin.UnLoad()
        {
            this.m_isLoad = false;
        }

        #endregion
    }

    public class SafetyExcAction : IAction
    {
        private TALDANEX.Frame.Application m_Application;
        /// <summary>
        /// Starts as true, like the other buttons. IAction.Enabled reads this value but its setter
        /// stores only true, so the interface can switch the action on but never off.
        /// </summary>
        private bool m_isEnable = true;
        #region IAction 成员
        /// <summary>
        /// This setter stores the value it is given, so it is the way to set the shared flag back
        /// to false.
        /// </summary>
        public bool IsEnable
        {
            get { return this.m_isEnable; }
            set { this.m_isEnable = value; }
        }

        public SafetyExcAction(TALDANEX.Frame.Application Application)
        {
            this.m_Application = Application;
        }

        bool TALDANEX.Types.IAction.Enabled
        {
            get { return this.m_isEnable; }
            set { this.m_isEnable = true; }
        }

        void TALDANEX.Types.IAction.Execute(object sender, EventArgs e)
        {
            // The sender passed on is null, whatever sender invoked Execute.
            m_Application.AppFunCtrl.AppFunctionEvent(null, new TALDANEX.Types.AppFunctionEventArgument("zhuxiao", "Default.aspx"));
        }

        string TALDANEX.Types.IAction.Group
        {
            get { return "注销"; }
        }

        string TALDANEX.Types.IAction.Hint
        {
            get { return "注销"; }
        }

        string TALDANEX.Types.IAction.ID
        {
            get { return "TALDANEX.Plugin.Standard.SafetyExcAction"; }
        }

        System.Drawing.Image TALDANEX.Types.IAction.Image
        {
            get { return Resource1.Chuangkou; }
        }

        string TALDANEX.Types.IAction.Title
        {
            get { return "注销"; }
        }

        string TALDANEX.Types.IAction.Type
        {
            get { return "Button"; }
        }
        #endregion
    }
}

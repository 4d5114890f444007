/*
 * Plugin that, when loaded, registers one FullScreenAction with the application's UI action list
 * and marks itself loaded. UnLoad only clears the flag and leaves the registered action in the
 * list.
 */
using TALDANEX.Frame;
using TALDANEX.Types;

namespace TALDANEX.Plugin.Standard
{
    public class FullScreenPlugin : IPlugin
    {
        private Application m_Application;
        private bool m_IsLoaded = false;

        #region IPlugin 成员

        string IPlugin.Name
        {
            get {
                return "全屏";
            }
        }

        bool IPlugin.IsLoaded
        {
            get { return m_IsLoaded; }
        }

        void IPlugin.Load(Application TALDANEXApplication)
        {
            // m_Application stays null until Load runs.
            m_Application = TALDANEXApplication;

            FullScreenAction action = new FullScreenAction(m_Application);
            m_Application.UI.Actions.AddAction(action);

            m_IsLoaded = true;
        }

        void IPlugin.UnLoad()
        {
            m_IsLoaded = false;
        }
        #endregion

    }
}

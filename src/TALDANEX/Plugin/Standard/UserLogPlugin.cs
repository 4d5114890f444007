/*
 * A plugin that puts the user-log button on the interface. Load creates a UserLogAction bound to
 * the application, registers it with the UI's action list, and marks the plugin loaded. UnLoad
 * only resets the flag, and the registered action stays in place.
 */
using TALDANEX.Frame;
using TALDANEX.Frame.Form;
using System.Windows.Forms;
using TALDANEX.Types;
using Application = TALDANEX.Frame.Application;

namespace TALDANEX.Plugin.Standard
{
    /// <summary>视窗动态显示用户退出登录跳转到相应页面的接口实现类。
    /// 
    /// 如果插件类支持界面集成,IPlugin.Load 方法将为插件提供基类库提供的UserInterface中对象
    /// </summary>
    public class UserLogPlugin:IPlugin
    {
        private Application m_Application;
        private bool m_IsLoaded=false;
        #region IPlugin 成员
        /// <summary>插件名称。
        string IPlugin.Name
        {
            get { return "用户日志"; }
        }

        /// <summary>插件加载状态。(已加载或者未加载)
        bool IPlugin.IsLoaded
        {
            get { return m_IsLoaded; }
        }

        /// <summary>实现类的加载方法。
        void IPlugin.Load(Application TALDANEXApplication)
        {
            m_Application = TALDANEXApplication;
            // A new action is built on each Load call and handed the application so its Execute
            // can reach the function controller.
            UserLogAction UserLogAction = new UserLogAction(m_Application);
            m_Application.UI.Actions.AddAction(UserLogAction);
            m_IsLoaded = true;
        }

        /// <summary>实现类的注销方法。
        void IPlugin.UnLoad()
        {
            // The action added in Load is not removed here.
            m_IsLoaded = false;
        }
        #endregion
    }
}

/*
 * Carries function calls both ways between the map client and its host. AppFunctionEvent raises
 * AppFunction for the host's handler, and ExecuteFunction raises ExecuteFunctionEvent for plugins.
 * With no subscriber, either call does nothing.
 */
using TALDANEX.Types;

namespace TALDANEX.Controls.MapClient
{
    /// <summary>
    /// 宿主接收的功能调用
    /// </summary>
    public delegate void AppFunctionEventHandler(object sender, AppFunctionEventArgument e);

    /// <summary>
    /// 宿主发出的功能调用,Func 是功能名,Params 是它的参数
    /// </summary>
    public delegate void ExecuteFunctionHandler(IAppFunctionCtrl AppFunCtrl, string Func, string Params);

    /// <summary>
    /// 客户端与宿主之间的功能调用:AppFunctionEvent 交给宿主,ExecuteFunction 由宿主调用
    /// </summary>
    public class AppFunCtrl : IAppFunctionCtrl
    {
        /// <summary>
        /// 宿主在此接收功能调用
        /// </summary>
        public event AppFunctionEventHandler AppFunction;

        /// <summary>
        /// 插件在此接收宿主的功能调用
        /// </summary>
        public event ExecuteFunctionHandler ExecuteFunctionEvent;

        public void AppFunctionEvent(object sender, AppFunctionEventArgument e)
        {
            if (AppFunction != null)
                AppFunction(sender, e);
        }

        public void ExecuteFunction(string Func, string Params)
        {
            // Handlers receive this object as AppFunCtrl, together with the function name and the
            // parameter string unchanged.
            if (ExecuteFunctionEvent != null)
                ExecuteFunctionEvent(this, Func, Params);
        }
    }
}

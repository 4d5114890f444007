/*
 * Lets client code ask the host to run a named function on a page through one call.
 */
namespace TALDANEX.Types
{
    /// <summary>
    /// 宿主(网页)的功能控制: 客户端请求宿主执行一项功能
    /// </summary>
    public interface IAppFunctionCtrl
    {
        void AppFunctionEvent(object sender, AppFunctionEventArgument e);
    }
}

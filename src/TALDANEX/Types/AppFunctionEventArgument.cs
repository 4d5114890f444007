/*
 * Carries a function name and a page from a caller to the host's function controller. Both are
 * fixed by the constructor, have no setters, and may be null.
 */
using System;

namespace TALDANEX.Types
{
    /// <summary>
    /// 宿主功能事件参数: 功能名与页面
    /// </summary>
    public class AppFunctionEventArgument : EventArgs
    {
        private string m_Function;
        private string m_Page;

        public AppFunctionEventArgument(string function, string page)
        {
            m_Function = function;
            m_Page = page;
        }

        public string Function { get { return m_Function; } }
        public string Page { get { return m_Page; } }
    }
}

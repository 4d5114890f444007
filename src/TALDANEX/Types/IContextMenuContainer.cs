/*
 * Collects context-menu providers. Each provider supplies menu items for a sender and can update a
 * menu that has been built. The container only stores providers, in the order they were added.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace TALDANEX.Types
{
    /// <summary>
    /// 右键菜单提供者
    /// </summary>
    public interface IContextMenuProvider
    {
        ToolStripItem[] GetMenus(object sender);
        void CheckMenus(ContextMenuStrip menu);
    }

    /// <summary>
    /// 右键菜单提供者的容器
    /// </summary>
    public interface IContextMenuContainer
    {
        void Add(IContextMenuProvider provider);
    }

    /// <summary>
    /// 右键菜单提供者的容器
    /// </summary>
    public class ContextMenuContainer : IContextMenuContainer
    {
        private List<IContextMenuProvider> m_Providers = new List<IContextMenuProvider>();

        public void Add(IContextMenuProvider provider)
        {
            m_Providers.Add(provider);
        }

        /// <summary>
        /// Returns the stored list itself, so callers can change it. Add accepts duplicates and
        /// null.
        /// </summary>
        public List<IContextMenuProvider> Providers
        {
            get { return m_Providers; }
        }
    }
}

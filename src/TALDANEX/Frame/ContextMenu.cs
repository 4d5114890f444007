/*
 * Builds and shows a right-click menu for an object. The object must be a BaseExtension that
 * returns a ContextMenuContainer for IContextMenuContainer, and each provider of that container in
 * turn adds its items and may adjust the menu.
 */
using System.Drawing;
using System.Windows.Forms;
using TALDANEX.Types;

namespace TALDANEX.Frame
{
    /// <summary>
    /// 对象的右键菜单:收集绑定在对象类型上的菜单提供者给出的菜单项,在屏幕点弹出
    /// </summary>
    public static class ContextMenu
    {
        private static Application m_Application;

        public static Application Application
        {
            get { return m_Application; }
            set { m_Application = value; }
        }

        /// <summary>
        /// 当前弹出的菜单
        /// </summary>
        public static ContextMenuStrip Menu;

        public static void PopupMenu(object target, Point screenPoint)
        {
            BaseExtension extension = target as BaseExtension;
            if (extension == null)
                return;
            ContextMenuContainer container = extension.GetExtension(typeof(IContextMenuContainer)) as ContextMenuContainer;
            if (container == null)
                return;
            ContextMenuStrip menu = new ContextMenuStrip();
            foreach (IContextMenuProvider provider in container.Providers)
            {
                ToolStripItem[] items = provider.GetMenus(target);
                if (items != null)
                    menu.Items.AddRange(items);
                // CheckMenus sees the whole menu built so far, including items from earlier
                // providers, not only its own.
                provider.CheckMenus(menu);
            }
            // Menu is replaced even when the new menu stays empty and is not shown.
            Menu = menu;
            if (menu.Items.Count > 0)
                menu.Show(screenPoint);
        }
    }
}

/*
 * Forces one display style, image-only by default, onto the items of each plain ToolStrip in the
 * toolbar container. Load subscribes to ControlAdded and then replays that handler for the
 * controls already present. The handler does the same one level down: it subscribes to ItemAdded
 * and replays it for the strip's existing items. Through this, strips and items that exist now and
 * those added later all get the style.
 */
using TALDANEX.Frame;
using TALDANEX.Frame.Form;
using System.Windows.Forms;
using Application = TALDANEX.Frame.Application;

namespace TALDANEX.Plugin.Standard
{
    /// <summary>工具栏标题样式实现类。
    /// 
    /// 设置工具栏中各工具项的显示样式。
    /// </summary>
    class ToolBarStyle : IPlugin
    {
        private Application m_Application;
        private bool m_IsLoaded = false;

        /// <summary>工具Item显示样式。
        /// 
        /// 默认显示图片。
        /// </summary>
        public ToolStripItemDisplayStyle ToolStripStyle = ToolStripItemDisplayStyle.Image;
        #region IPlugin 成员

        /// <summary>插件名称。
        public string Name
        {
            get { return "工具栏标题样式"; }
        }

        /// <summary>插件加载状态。
        public bool IsLoaded
        {
            get { return m_IsLoaded; }
        }

        /// <summary>实现类的加载方法。
        public void Load(Application TALDANEXApplication)
        {
            m_Application = TALDANEXApplication;

            // Subscribing before walking the existing controls means later strips are handled by
            // the event and current ones by the loop.
            m_Application.UI.ToolBarContainer.ControlAdded += new ControlEventHandler(ToolBarContainer_ControlAdded);
            for (int i = 0; i < m_Application.UI.ToolBarContainer.Controls.Count; i++)
            {
                Control ctrl = m_Application.UI.ToolBarContainer.Controls[i];
                ToolBarContainer_ControlAdded(null, new ControlEventArgs(ctrl));
            }

            m_IsLoaded = true;
        }

        void tp_ItemAdded(object sender, ToolStripItemEventArgs e)
        {
            // Reads ToolStripStyle at the moment each item passes through, so changing the field
            // later affects only items added afterwards.
            e.Item.DisplayStyle = this.ToolStripStyle;
        }
        /// <summary>
        /// 工具添加事件
        /// </summary>
        void ToolBarContainer_ControlAdded(object sender, ControlEventArgs e)
        {
            // Uses an exact type match, so ToolStrip subclasses such as MenuStrip or StatusStrip
            // are not styled.
            if (e.Control.GetType() == typeof(ToolStrip))
            {
                ToolStrip tp = (ToolStrip)e.Control;
                tp.ItemAdded += new ToolStripItemEventHandler(tp_ItemAdded);
                for (int i = 0; i < tp.Items.Count; i++)
                {
                    // Replays the item handler with a null sender for items already on the strip.
                    tp_ItemAdded(null, new ToolStripItemEventArgs(tp.Items[i]));
                }
            }
        }


        /// <summary>实现类的注销方法。
        public void UnLoad()
        {
            // Only clears the flag; the event subscriptions stay in place and styling continues.
            m_IsLoaded = false;
        }
        #endregion
    }
}

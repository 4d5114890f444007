/*
 * A toolbar button for the map catalog. Each click is forwarded to the map tool plugin's
 * toolStripmapCatalog_Click handler with a null sender and null arguments. Display strings are
 * fixed, and Enabled is a stored flag that starts true.
 */
using System;
using TALDANEX.Frame;
using TALDANEX.Frame.Form;
using System.Windows.Forms;
using System.Drawing;
using TALDANEX.Types;

namespace TALDANEX.Plugin.Standard
{
    /// <summary>实现地图视口图册工具。
    /// </summary>
    public class ZoomActionMapCatalog : IAction
    {
        /// <summary>
        /// The plugin whose handler does the work; this action keeps no application reference of
        /// its own.
        /// </summary>
        private MapToolPlugin m_pulgin;
        private bool m_Enabled=true;

        /// <summary>构造方-实现地图视口图册。
        public ZoomActionMapCatalog(MapToolPlugin pulgin)
        {
            m_pulgin = pulgin;
        }

        /// <summary>对按钮执行确定的行为。
        public void Execute(object sender, EventArgs e)
        {
            // Null sender and event arguments are passed, so the handler must not depend on them.
            m_pulgin.toolStripmapCatalog_Click(null, null);
        }

        /// <summary>按钮所属工具组名称。
        public string Group
        {
            get { return "视口工具"; }
        }

        /// <summary>鼠标移动到工具上面所显示的文本。
        public string Hint
        {
            get { return "图册工具"; }
        }

        /// <summary>定义一个插件名称。
        public string ID
        {
            get { return "TALDANEX.Plugin.Standard.ZoomActionMapCatalog"; }
        }

        /// <summary>按钮上显示的图片。
        public Image Image
        {
            get { return Resource1.ziyuan1; }
        }

        /// <summary>按钮上显示的文本。
        public string Title
        {
            get { return "图册"; }
        }

        /// <summary>工具按钮类型。
        public string Type
        {
            get { return "ToolStripButton"; }
        }

        /// <summary>工具按钮是否可用。
        public bool Enabled
        {
            get
            {
                return m_Enabled;
            }
            set
            {
                // Only stores the flag; unlike the previous-view action, it does not update the
                // toolbar item itself.
                m_Enabled = value;
            }
        }
    }
}

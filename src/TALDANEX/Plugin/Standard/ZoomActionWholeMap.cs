/*
 * A toolbar split button for the full-map view. It passes each click, with its sender and
 * arguments, to the map tool plugin's item_quantu handler. Display strings are fixed, and Enabled
 * is a stored flag that starts true.
 */
using System;
using TALDANEX.Frame;
using TALDANEX.Types;
using System.Drawing;


namespace TALDANEX.Plugin.Standard
{
    /// <summary>实现应用程序全图。
    /// 
    /// 定义一个工具栏按钮。
    /// 
    /// </summary>
    public class ZoomActionWholeMap : IAction
    {
        /// <summary>
        /// The plugin that performs the full-map change; set once in the constructor.
        /// </summary>
        private MapToolPlugin m_MapToolPlugin;
        private bool m_Enabled=true;

        /// <summary>构造方-实现地图视口全图。
        public ZoomActionWholeMap(MapToolPlugin MapToolPlugin)
        {
            m_MapToolPlugin = MapToolPlugin;
        }

        /// <summary>执行点击按钮事件。
        public void Execute(object sender, EventArgs e)
        {
            // Sender and arguments are forwarded unchanged, unlike the catalog action, which
            // passes nulls.
            m_MapToolPlugin.item_quantu(sender, e);
        }

        /// <summary>按钮所属工具组名称。
        public string Group
        {
            get { return "视口工具"; }
        }

        /// <summary>鼠标移动到工具上面所显示的文本。
        public string Hint
        {
            get { return "全图"; }
        }

        /// <summary>定义一个插件名称。
        public string ID
        {
            get { return "TALDANEX.Plugin.Standard.ZoomActionWholeMap"; }
        }

        /// <summary> 按钮上显示的图片。
        public Image Image
        {
            get { return Resource1.quantu; }
        }

        /// <summary> 工具按钮上显示的文本。
        public string Title
        {
            get { return "全图"; }
        }

        /// <summary> 工具按钮类型。
        public string Type
        {
            get { return "ToolStripSplitButton"; }
        }

        /// <summary> 工具按钮是否可用。
        public bool Enabled
        {
            get
            {
                return m_Enabled;
            }
            set
            {
                // Only stores the flag; no toolbar refresh happens here.
                m_Enabled = value;
            }
        }
    }
}

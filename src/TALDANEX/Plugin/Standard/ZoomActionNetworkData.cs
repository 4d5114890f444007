/*
 * Exposes a toolbar button action that, when executed, forwards to the owning MapToolPlugin's
 * item_UserLogin handler. The other members return fixed identifying strings and an embedded
 * image, and Enabled always reports true.
 */
namespace TALDANEX.Plugin.Standard
{
    using System;
    using System.Drawing;

    public class ZoomActionNetworkData : TALDANEX.Types.IAction
    {
        private MapToolPlugin m_plugin;
        public ZoomActionNetworkData(MapToolPlugin plugin)
        {
            m_plugin = plugin;
        }

        public string ID
        {
            get
            {
                return "TALDANEX.Plugin.Standard.ZoomActionNetworkData";
            }
        }

        public string Title
        {
            get
            {
                return "空间数据";
            }
        }

        public string Hint
        {
            get
            {
                return "空间数据";
            }
        }

        public Image Image
        {
            get
            {
                return global::TALDANEX.Plugin.Standard.Resource1.denglu;
            }
        }

        public string Type
        {
            get
            {
                return "ToolStripButton";
            }
        }

        public string Group
        {
            get
            {
                return "视口工具";
            }
        }

        public void Execute(object sender, System.EventArgs e)
        {
            // Both sender and event args are passed as null, so the handler cannot rely on either
            // argument when it is reached from this button.
            m_plugin.item_UserLogin(null, null); 
        }

        public bool Enabled
        {
            get
            {
                return true;
            }
            // Assignments are discarded, so setting the property to false does not change what the
            // getter returns.
            set
            {
            }
        }
    }
}

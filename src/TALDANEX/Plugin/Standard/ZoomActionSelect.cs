/*
 * Toolbar action that replaces the map's current tool with a new Selected tool each time it runs,
 * without cancelling or releasing whatever tool was active before.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using TALDANEX.Types;
using TALDANEX.Map;
using TALDANEX.Frame;
using TALDANEX.Entities.Geometries;
using TALDANEX.Entities.Styles;
using TALDANEX.Map.Layers;
using TALDANEX.Map.Rendering;
using TALDANEX.Map.MapTool;
using TALDANEX.CoordSystem;

namespace TALDANEX.Plugin.Standard
{
    public class ZoomActionSelect : IAction
    {
        private TALDANEX.Frame.Application m_Application;
        public ZoomActionSelect(TALDANEX.Frame.Application Application)
        {
            m_Application = Application;
        }

        #region IAction 成员

        public void Execute(object sender, EventArgs e)
        {
            // A fresh Selected instance is created on every call, so tool state does not carry
            // over between activations.
            m_Application.Map.MapToolCtrl.MapTool = new Selected();
        }

        public string Group
        {
            get { return "视口工具"; }
        }

        public string Hint
        {
            get { return "选择工具"; }
        }

        public string ID
        {
            get { return "TALDANEX.Plugin.Standard.ZoomActionSelect"; }
        }

        public Image Image
        {
            get { return Resource1.xuanz; }
        }

        public string Title
        {
            get { return "选择"; }
        }

        public string Type
        {
            get { return "ToolStripSplitButton"; }
        }

        /// <summary>
        /// Always reports enabled; any value assigned through the setter is discarded.
        /// </summary>
        public bool Enabled
        {
            get
            {
                return true;
            }
            set
            {

            }
        }

        #endregion
    }
}

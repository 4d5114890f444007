/*
 * A toolbar button that lets the user choose a new display coordinate system for the active map
 * view. Execute opens a dialog seeded with the current system. On OK, it first notifies the map
 * tool plugin if that plugin's judge flag is set. Next it converts the corners of the visible
 * extent into the chosen system and switches the view to it. The view is then re-centred and
 * resized on the converted extent, and the change is recorded as a view command. Finally, a map
 * frame whose coordinate system no longer matches the view is dropped together with the clip
 * region.
 */
using System;
using TALDANEX.Types;
using TALDANEX.Frame;
using System.Drawing;
using TALDANEX.Map.MapTool;
using TALDANEX.Controls;
using TALDANEX.Map.Groom;

namespace TALDANEX.Plugin.Standard
{
    /// <summary>坐标系统-功能类。
    /// 
    /// 实现坐标系统转换。
    /// </summary>
    class ZoomActionCoordSystem : IAction
    {
        private CoordSystemSettings tmCSS;
        private Application m_Application;
        private StatusBarMapEvent m_StatusBarMapEvent;
        private string recordTheNameOfChaning;
        private MapToolPlugin m_MapToolPlugin;
        TALDANEX.CoordSystem.CoordSystem m_CoordSystem = new TALDANEX.CoordSystem.CoordSystem();

        /// <summary>方法-实现坐标系统转换。
        public ZoomActionCoordSystem(Application Application, MapToolPlugin MapToolPlugin)
        {
            m_Application = Application;
            m_MapToolPlugin = MapToolPlugin;
        }

        /// <summary>实现内部类为对按钮执行确定的行为。
        public void Execute(object sender, EventArgs e)
        {
            // The dialog is given a separate CoordSystem object that carries the current system's
            // Data, rather than the view's own object.
            CoordSystemForm CoordinateWin = new CoordSystemForm(m_Application);
            CoordSystem.CoordSystem temC = new CoordSystem.CoordSystem();
            temC.Data = m_Application.Map.ActivedMapview.DisplayCoordSystem.Data;
            CoordinateWin.coordSystem = temC;
            // Cancelling or closing the dialog leaves the view unchanged.
            if (CoordinateWin.ShowDialog() != System.Windows.Forms.DialogResult.OK)
            {
                return;
            }
            // The map tool plugin hears about the new system only when its judge flag is true.
            if (m_MapToolPlugin.judge == true)
            {
                m_MapToolPlugin.NewMethod(CoordinateWin.coordSystem);
            }

            // These are the low and high corners of the visible extent. For example, centre (500,
            // 300) with world size 200×100 gives (400, 250) and (600, 350).
            double x1 = m_Application.Map.ActivedMapview.CenterX - m_Application.Map.ActivedMapview.WorldWidth / 2;
            double y1 = m_Application.Map.ActivedMapview.CenterY - m_Application.Map.ActivedMapview.WorldHeight / 2;
            double x2 = m_Application.Map.ActivedMapview.CenterX + m_Application.Map.ActivedMapview.WorldWidth / 2;
            double y2 = m_Application.Map.ActivedMapview.CenterY + m_Application.Map.ActivedMapview.WorldHeight / 2;
            // Each row is one point as x, y, z with z set to 0, the layout Transform receives; the
            // results are read back from this array.
            double[,] coors = new double[2, 3] { { x1, y1, 0 }, { x2, y2, 0 } };
            PointF[] points = new PointF[2] { new PointF((float)x1, (float)y1), new PointF((float)x2, (float)y2) };
            // Nothing is converted when the chosen system equals the current one.
            if (!(m_Application.Map.ActivedMapview.DisplayCoordSystem).Equals(CoordinateWin.coordSystem))
            {
                // Transform is called on the old system before the switch, converting the corner
                // rows into the chosen system.
                m_Application.Map.ActivedMapview.DisplayCoordSystem.Transform(coors, CoordinateWin.coordSystem);
                m_Application.Map.ActivedMapview.DisplayCoordSystem = CoordinateWin.coordSystem;
                // The new centre is the midpoint of the converted corners and the new size is
                // their difference. For example, corners (1, 2) and (5, 8) give centre (3, 5) and
                // size 4×6. The current angle is kept.
                m_Application.Map.ActivedMapview.SetView((coors[0, 0] + coors[1, 0]) / 2, (coors[0, 1] + coors[1, 1]) / 2, 0,
                    coors[1, 0] - coors[0, 0], coors[1, 1] - coors[0, 1], m_Application.Map.ActivedMapview.Angle);
                // Records the new view as a view command after the switch.
                m_Application.Map.ActivedMapview.AddViewCommand();
            }
            //添加蒙版相关逻辑判断
            if (m_Application.Map.Groom.MapFrame != null)
            {
                // Each frame kind carries its own coordinate system property, and any frame that
                // is not a ProjectionLine is handled as a LatLonLine.
                if (m_Application.Map.Groom.MapFrame is ProjectionLine)
                {
                    if (!((ProjectionLine)m_Application.Map.Groom.MapFrame).MapFrameCoordSystem.Equals(m_Application.Map.ActivedMapview.DisplayCoordSystem))
                    {
                        // A frame whose system differs from the view's is discarded, and the
                        // view's clip region is cleared with it.
                        m_Application.Map.ActivedMapview.SetClipRegion(null, null);
                        m_Application.Map.Groom.MapFrame = null;
                    }
                }
                else if (!((LatLonLine)m_Application.Map.Groom.MapFrame).MapFrameLatLonCoordSystem.Equals(m_Application.Map.ActivedMapview.DisplayCoordSystem))
                {
                    m_Application.Map.ActivedMapview.SetClipRegion(null, null);
                    m_Application.Map.Groom.MapFrame = null;
                }
            }
        }

        /// <summary>按钮所属工具组名称。
        public string Group
        {
            get { return "视口工具"; }
        }

        /// <summary>鼠标移动到工具上面所显示的文本。
        public string Hint
        {
            get { return "坐标系统"; }
        }

        /// <summary>定义一个插件名称。
        public string ID
        {
            get { return "TALDANEX.Plugin.Standard.ZoomActionCooordSystem"; }
        }

        /// <summary>按钮上显示图片。
        public Image Image
        {
            get { return Resource1.zuobiaoxitong; }
        }

        /// <summary>按钮上显示的文本。
        public string Title
        {
            get { return "坐标系统"; }
        }

        /// <summary>工具按钮类型。
        public string Type
        {
            get { return "ToolStripButton"; }
        }

        /// <summary>工具按钮是否可用。
        public bool Enabled
        {
            get { return true; }
            set { }
        }
    }
}

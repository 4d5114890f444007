/*
 * A zoom-in tool driven by press, drag and release on a map view. MouseDown stores the press in
 * world and window coordinates, and MouseMove redraws a red rubber-band rectangle in window
 * coordinates while a drag is in progress. MouseUp turns the dragged world rectangle into a new
 * view, stretched to the window's aspect ratio. A plain click, or a drag along one axis, instead
 * divides the current world extent by m_ZoomFactor around the midpoint. Once the display scale
 * falls below m_ZoomInMapFactor, a release leaves the view unchanged.
 */
using System;
using TALDANEX.Frame;
using TALDANEX.Types;
using System.Windows.Forms;
using TALDANEX.Map.View;
using TALDANEX.CoordSystem;
using System.Drawing;

namespace TALDANEX.Map.MapTool
{
    /// <summary>
    ///放大地图
    /// </summary>
    public class ZoomInMap : ViewTool, IMapEvents
    {
        /// <summary>
        /// 缩放因子
        /// </summary>
        private int m_ZoomFactor = 2;

        #region 在鼠标事件进行操作的变量定义
        /// <summary>
        /// Despite their names, the Down and Up fields hold the world coordinates of the press and
        /// the release. The window position of the press is kept in mouse_point.
        /// </summary>
        private double DownWindowX;
        private double DownWindowY;
        private double UpWindowX;
        private double UpWindowY;
        /// <summary>
        /// Set when the scale limit is reached. MouseUp then returns before changing the view and
        /// clears the flag again.
        /// </summary>
        private bool m_Ctrl = false;
        private System.Drawing.PointF mouse_move;
        private System.Drawing.PointF mouse_point;
        private bool m_IsDown = false; 
        #endregion

        /// <summary>
        /// Scale floor: a display scale below this value blocks any further zooming in.
        /// </summary>
        private double m_ZoomInMapFactor = 0.01;
        public double ZoomInMapMapFactor
        {
            get { return m_ZoomInMapFactor; }
            set { m_ZoomInMapFactor = value; }
        }

        TALDANEX.Frame.Application m_Application;
        public ZoomInMap(TALDANEX.Frame.Application Application)
        {
            this.m_Application = Application;
        }

        /// <summary>
        /// Does no setup here. The application is taken in the constructor.
        /// </summary>
        public override void Initialize(object TALDANEXApplication)
        {
          
        }

        #region IMapEvents 成员

        public void MouseDown(object sender, MapEventArgs mapEventArgs)
        {
            //放大图层
            if (mapEventArgs.Button == MouseButtons.Left)
            {
                // Marks a drag in progress so MouseMove draws the rectangle. Only the left button
                // starts a drag.
                m_IsDown = true;

                DownWindowX = mapEventArgs.WorldX;
                DownWindowY = mapEventArgs.WorldY;

                mouse_point.X = (float)mapEventArgs.WindowX;
                mouse_point.Y = (float)mapEventArgs.WindowY;
            }
        }

        public void MouseUp(object sender, MapEventArgs mapEventArgs)
        {
            try
            {
                TALDANEX.Map.View.MapView mapView = (TALDANEX.Map.View.MapView)sender;

                if (mapEventArgs.Button == MouseButtons.Left)
                {

                    m_IsDown = false;

                    // Repaints the control, which wipes out the rubber-band rectangle drawn
                    // directly on it.
                    mapView.Refresh();

                    double displayScale = mapView.DisplayScale;
                    //判断当前图层的显示范围
                    if (mapView.DisplayCoordSystem.CoordSystemType != CoordSystemType.Geographic)
                    {
                        //二维坐标当前的显示比例
                        if (displayScale < m_ZoomInMapFactor)
                        {
                            m_Ctrl = true;
                        }

                    }
                    else
                    {
                        //三维坐标当前的显示比例
                        //2×地图长轴半长×地图视宽/π/屏幕宽度
                        displayScale = (2 * mapView.DisplayCoordSystem.Datum.Equatorial * mapView.WorldWidth) / (System.Math.PI * mapView.Width);
                        if (displayScale < m_ZoomInMapFactor)
                        {
                            m_Ctrl = true;
                        }
                    }

                    UpWindowX = mapEventArgs.WorldX;
                    UpWindowY = mapEventArgs.WorldY;

                    // The window's height-to-width ratio, used to fit the dragged box to the
                    // window's shape.
                    float k = (float)mapView.Height / (float)mapView.Width;

                    double dWorldWidth = System.Math.Abs(DownWindowX - UpWindowX);//地图的宽度和高度
                    double dWorldHeight = System.Math.Abs(DownWindowY - UpWindowY);

                    double dMapCenterX = (DownWindowX + UpWindowX) / 2;//地图中心点坐标XY
                    double dMapCenterY = (DownWindowY + UpWindowY) / 2;

                    // A zero width or height means a plain click or a drag along one axis. Both
                    // take the fixed-factor branch below.
                    if (dWorldWidth != 0 && dWorldHeight != 0)
                    {

                        if (m_Ctrl)
                        {
                            m_Ctrl = false;
                            return;
                        }

                        // The shorter side grows to match the window ratio, so the whole dragged
                        // box stays visible. Example: an 800×600 window gives k = 0.75. A 100×50
                        // drag has 100×0.75 = 75 > 50, so the height becomes 75. A 40×60 drag has
                        // 30 < 60, so the width becomes 60 / 0.75 = 80.
                        if (dWorldWidth * k > dWorldHeight)
                        {
                            dWorldHeight = dWorldWidth * k;
                        }
                        else
                        {
                            dWorldWidth = dWorldHeight / k;
                        }

                        mapView.SetView(dMapCenterX, dMapCenterY, 0, dWorldWidth, dWorldHeight, mapView.Angle);

                    }
                    else
                    {
                        if (m_Ctrl)
                        {
                            m_Ctrl = false;
                            return;
                        }

                        // Example: with m_ZoomFactor 2, a 1000×500 world view becomes 500×250. For
                        // a click, press and release are the same point, so the new view is
                        // centred on the click.
                        double height = mapView.WorldHeight / m_ZoomFactor;
                        double width = mapView.WorldWidth / m_ZoomFactor;
                        mapView.SetView(dMapCenterX, dMapCenterY, 0, width, height, mapView.Angle);

                    }

                    // Reached only after a view was set. The scale-limit returns skip
                    // AddViewCommand and the render flags.
                    mapView.AddViewCommand();
                    mapView.Renderable.DynamicRender = true;
                    m_IsRender = false;
                }
            }
            catch
            {
                return;
            }
        }



        public void MouseEnter(object sender, MapEventArgs mapEventArgs)
        {
        }

        public void MouseMove(object sender, MapEventArgs mapEventArgs)
        {
            TALDANEX.Map.View.MapView mapView = (TALDANEX.Map.View.MapView)sender;

            // The zoom cursor is set on every move, whether or not a button is pressed.
            mapView.Cursor = MapViewCursors.ZoomIn;

            //画框矩形
            if (m_IsDown)
            {
                mouse_move.X = (float)mapEventArgs.WindowX;
                mouse_move.Y = (float)mapEventArgs.WindowY;

                float width = System.Math.Abs(mouse_move.X - mouse_point.X);
                float height = System.Math.Abs(mouse_move.Y - mouse_point.Y);

                TALDANEX.Map.View.MapView mMapView = (TALDANEX.Map.View.MapView)sender;

                // Refresh wipes out the previous rectangle before the new one is drawn on a
                // Graphics taken from the control. That Graphics is disposed after drawing.
                Graphics g = mMapView.CreateGraphics();
                mMapView.Refresh();

                // Using the top-left corner and the absolute size lets the box be dragged in any
                // direction.
                float xMin = mouse_point.X > mouse_move.X ? mouse_move.X : mouse_point.X;
                float yMin = mouse_point.Y > mouse_move.Y ? mouse_move.Y : mouse_point.Y;


                using (System.Drawing.Pen pen = new System.Drawing.Pen(System.Drawing.Color.Red))
                {
                    g.DrawRectangle(pen, xMin, yMin, width, height);
                }
                g.Dispose();
            }
        }

        public void MouseLeave(object sender, MapEventArgs mapEventArgs)
        {
        }

        public void MouseHover(object sender, MapEventArgs mapEventArgs)
        {
        }

        public void MouseClick(object sender, MapEventArgs mapEventArgs)
        {
        }

        public void MouseDoubleClick(object sender, MapEventArgs mapEventArgs)
        {
        }

        #endregion
      


    }
}

/*
 * Edit tool that digitizes a polyline with many vertices. Left clicks add vertices, mouse moves
 * draw a rubber-band preview to the cursor, a left double-click adds the finished polyline as an
 * element, and right-click removes the last vertex. Vertices are kept twice: as world points for
 * the geometry and as window points for the preview, with one extra window slot for the cursor.
 * Clicks and moves also call the base CatchPoint, and a click caught on a feature is replaced by
 * the caught position. Initialize must run before any mouse event, since it sets m_Application.
 */
using System;
using TALDANEX.Types;
using TALDANEX.Map.View;
using TALDANEX.Frame;
using TALDANEX.Map.MapToolBase;
using TALDANEX.Entities.Styles;
using System.Drawing;
using TALDANEX.Entities.ConditionEntity;
using TALDANEX.Entities.Geometries;
using TALDANEX.Map.Elements;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using TALDANEX.Map.Layers;
using TALDANEX.Entities.BaseEntityClass;
using TALDANEX.Entities.MapEntities;
using TALDANEX.Entities.FeatureEntity;
using TALDANEX.Entities.DataClass;
using Point = System.Drawing.Point;

namespace TALDANEX.Map.MapTool
{
    /// <summary>
    /// 标绘折线类
    /// </summary>
    public class PlotPolyline : EditTool, IMapEvents
    {

        #region 属性及变量
        /// <summary>
        /// 一条曲线的若干个存储点的数组
        /// </summary>
        private PointD[] point = new PointD[0];
        /// <summary>
        /// 绘制时当前鼠标所在点
        /// </summary>
        private Point[] m_IsDownPoints = new Point[0];
        /// <summary>
        /// 绘图用画笔
        /// </summary>
        private Pen pen = new Pen(Color.Black, 3);

        //当前地图视图
        View.MapView tmpMapview;
        //定义绘图设备
        Graphics m_GraphicDrawingPolyline = null;
        //操作地图类
        TALDANEX.Frame.Application m_Application;
        //获取绘图线符号，创建pen画笔
        LinearStyle tmpLinearStyle = null;

        #endregion
        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        public PlotPolyline()
        { }
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="_Application">应用框架</param>
        public PlotPolyline(TALDANEX.Frame.Application _Application)
            : base(_Application)
        {
           
        }
        #endregion

        #region 插入点实现方法：

        /// <summary>
        /// 鼠标按钮按下时的操作
        /// </summary>
        /// <param name="sender">响应MouseDown()时间的对象</param>
        /// <param name="mapEventArgs">地图的当前状态</param>
        public void MouseDown(object sender, MapEventArgs mapEventArgs)
        {
            // Right-click undoes the last vertex. Both arrays shrink by one, so the window array
            // still holds one more entry than the world array, and the last kept window vertex
            // becomes the point that follows the cursor.
            if (mapEventArgs.Button == MouseButtons.Right)
            {
                if (point.Length > 0)
                {
                    Array.Resize(ref m_IsDownPoints, m_IsDownPoints.Length - 1);
                    Array.Resize(ref point, point.Length - 1);
                    // Removing the only vertex ends the session: clear empties both arrays and
                    // disposes the Graphics.
                    if (point.Length < 1)
                    {
                        clear();
                    }
                    ((Control)sender).Refresh();
                }
            }
            // This part runs for every button, so the catch position and cursor are updated on
            // presses whether or not a polyline is in progress.
            CatchPointFAtFeature.X = (float)mapEventArgs.WorldX;
            CatchPointFAtFeature.Y = (float)mapEventArgs.WorldY;
            bool eventType = CatchPoint(mapEventArgs.WorldX, mapEventArgs.WorldY);
            if (eventType)
            {
                m_Application.Map.ActivedMapview.Cursor = MapViewCursors.Mark;
            }
        }

        public void MouseUp(object sender, MapEventArgs mapEventArgs)
        {
        }
        public void MouseEnter(object sender, MapEventArgs mapEventArgs)
        {
        }

        public void MouseMove(object sender, MapEventArgs mapEventArgs)
        {
            m_Application.Map.ActivedMapview.Cursor = MapViewCursors.Mark;
            // The preview runs only while at least one vertex exists, and the window array then
            // holds at least the two points DrawLines needs. The refresh wipes the last preview,
            // which is drawn straight onto the control.
            if (point.Length > 0)
            {
                ((Control)tmpMapview).Refresh();

                // The last window slot is the rubber-band end; moving it to the cursor and drawing
                // all slots shows the placed vertices plus the segment to the mouse.
                m_IsDownPoints[m_IsDownPoints.Length - 1].X = mapEventArgs.WindowX;
                m_IsDownPoints[m_IsDownPoints.Length - 1].Y = mapEventArgs.WindowY;
                m_GraphicDrawingPolyline.DrawLines(pen, m_IsDownPoints);
            }
            CatchPointFAtFeature.X = (float)mapEventArgs.WorldX;
            CatchPointFAtFeature.Y = (float)mapEventArgs.WorldY;
            bool eventType = CatchPoint(mapEventArgs.WorldX, mapEventArgs.WorldY);
            if (eventType)
            {
                m_Application.Map.ActivedMapview.Cursor = MapViewCursors.Mark;
            }
        }

        public void MouseLeave(object sender, MapEventArgs mapEventArgs)
        {
        }

        public void MouseHover(object sender, MapEventArgs mapEventArgs)
        {
        }
        /// <summary>
        /// 鼠标左键按下时记录绘制的点数组
        /// </summary>
        /// <param name="sender">响应MouseDown()时间的对象</param>
        /// <param name="mapEventArgs">地图的当前状态</param>
        public void MouseClick(object sender, MapEventArgs mapEventArgs)
        {
            if (mapEventArgs.Button == MouseButtons.Left)
            {
                // First vertex: the world array becomes length 1 and the window array length 2,
                // with slot 0 for the click and slot 1 for the cursor, which the next move fills.
                // The preview Graphics is opened on the clicked view.
                if (point.Length == 0)
                {
                    Array.Resize(ref point, point.Length + 1);
                    point[0].X = mapEventArgs.WorldX;
                    point[0].Y = mapEventArgs.WorldY;
                    point[0].Z = mapEventArgs.WorldZ;
                    Array.Resize(ref m_IsDownPoints, m_IsDownPoints.Length + 2);
                    m_IsDownPoints[0].X = mapEventArgs.WindowX;
                    m_IsDownPoints[0].Y = mapEventArgs.WindowY;
                    tmpMapview = (View.MapView)sender;
                    // A Graphics left over from an earlier session is disposed before a new one is
                    // created for this view.
                    if (m_GraphicDrawingPolyline != null)
                        m_GraphicDrawingPolyline.Dispose();
                    m_GraphicDrawingPolyline = ((Control)tmpMapview).CreateGraphics();
                    m_GraphicDrawingPolyline.SmoothingMode = SmoothingMode.AntiAlias;

                }
                else
                {
                    // For later vertices, the click goes into the old cursor slot (Length - 2) and
                    // a new last slot becomes the cursor end. Example: after three clicks, point
                    // has 3 entries and m_IsDownPoints has 4.
                    Array.Resize(ref point, point.Length + 1);
                    point[point.Length - 1].X = mapEventArgs.WorldX;
                    point[point.Length - 1].Y = mapEventArgs.WorldY;
                    point[point.Length - 1].Z = mapEventArgs.WorldZ;
                    Array.Resize(ref m_IsDownPoints, m_IsDownPoints.Length + 1);
                    m_IsDownPoints[m_IsDownPoints.Length - 2].X = mapEventArgs.WindowX;
                    m_IsDownPoints[m_IsDownPoints.Length - 2].Y = mapEventArgs.WindowY;
                }
                CatchPointFAtFeature.X = (float)mapEventArgs.WorldX;
                CatchPointFAtFeature.Y = (float)mapEventArgs.WorldY;


                bool eventType = CatchPoint(mapEventArgs.WorldX, mapEventArgs.WorldY);
                if (eventType)
                {
                    m_Application.Map.ActivedMapview.Cursor = MapViewCursors.Mark;
                }
                // A vertex caught on a feature (CatchPoint returns false) replaces the click, at
                // float precision and with Z set to 0; otherwise the click is kept as it is.
                if (!eventType)
                    point[point.Length - 1] = new PointD(CatchPointFAtFeature.X, CatchPointFAtFeature.Y, 0);
                try
                {
                    // The pen is rebuilt from the current polyline style on every left click; a
                    // missing style, or one of the wrong type, falls back to red with weight 1.
                    this.tmpLinearStyle = (LinearStyle)m_Application.Map.MapToolCtrl.StyleProvider.GetStyle(StyleType.Polyline);
                }
                catch
                {
                    this.tmpLinearStyle = null;
                }
                //检测是否存在线样式为空的状况
                if (this.tmpLinearStyle == null)
                {
                    this.tmpLinearStyle = new LinearStyle();
                    this.tmpLinearStyle.GeneralStyleProperties.LineWeight = 1;
                    this.tmpLinearStyle.GeneralStyleProperties.Color = System.Drawing.Color.Red;
                }
                //根据线样式创建画笔
                pen = UserDefinedPen.GetPenByLineStyle(this.tmpLinearStyle.GeneralStyleProperties.LineWeight, this.tmpLinearStyle.GeneralStyleProperties.Color,this.tmpLinearStyle.GeneralStyleProperties.LineStyle);
            }
        }
        /// <summary>
        /// 鼠标左键双击事件封装
        /// </summary>
        /// <param name="sender">响应MouseDoubClick()时间的对象</param>
        /// <param name="mapEventArgs">地图的当前状态</param>
        public void MouseDoubleClick(object sender, MapEventArgs mapEventArgs)
        {
            if (mapEventArgs.Button == MouseButtons.Left)
            {
                // A double-click with no vertices builds nothing and only runs the catch check
                // below.
                if (point.Length != 0)
                {
                    try
                    {
                        PolylineGeometry geometry = new PolylineGeometry();
                        geometry.Relatived = true;
                        // Example: vertices (100, 50, 0), (110, 55, 0) and (120, 50, 0) give rows
                        // (100, 50, 0), (10, 5, 0) and (20, 0, 0). The first row is absolute, and
                        // each later row is an offset from the first vertex, not from the previous
                        // one.
                        geometry.Vectors = new double[point.Length, 3];
                        for (int j = 0; j < point.Length; j++)
                        {
                            if (j == 0)
                            {
                                geometry.Vectors[0, 0] = point[0].X;
                                geometry.Vectors[0, 1] = point[0].Y;
                                geometry.Vectors[0, 2] = point[0].Z;
                            }
                            else
                            {
                                geometry.Vectors[j, 0] = point[j].X - point[0].X;
                                geometry.Vectors[j, 1] = point[j].Y - point[0].Y;
                                geometry.Vectors[j, 2] = point[j].Z - point[0].Z;
                            }
                        }
                        //将几何对象加入到图层里边
                        if (m_Application.Map.MapToolCtrl.ElementCtrl != null)
                        {
                            // Without an element controller the polyline is discarded, but the
                            // session still ends.
                            MapToolAddElementArgs e = new MapToolAddElementArgs();
                            e.Element = geometry;
                            e.Style = tmpLinearStyle;
                            CustomProperties cps = new CustomProperties();
                            cps.SetValueByName("Name", "折线");
                            e.Attribute = cps;
                            m_Application.Map.MapToolCtrl.ElementCtrl.AddElement(null, e);
                        }
                        // The session ends whether the add succeeds or throws, and the refresh
                        // erases the preview drawn directly on the view.
                        clear();
                        ((Control)tmpMapview).Refresh();
                    }
                    catch
                    {
                        clear();
                        ((Control)tmpMapview).Refresh();
                    }
                }
                CatchPointFAtFeature.X = (float)mapEventArgs.WorldX;
                CatchPointFAtFeature.Y = (float)mapEventArgs.WorldY;
                bool eventType = CatchPoint(mapEventArgs.WorldX, mapEventArgs.WorldY);
                if (eventType)
                {
                    m_Application.Map.ActivedMapview.Cursor = MapViewCursors.Mark;
                }
            }
        }

        public override void Initialize(object TALDANEXApplication)
        {
            // Stores the application that the mouse handlers use, and sends Escape pressed on the
            // currently active view to Esc_KeyDown.
            this.m_Application = (TALDANEX.Frame.Application)TALDANEXApplication;
            this.m_Application.Map.ActivedMapview.Cursor = MapViewCursors.Mark;
            this.m_Application.Map.ActivedMapview.KeyDown += new KeyEventHandler(Esc_KeyDown);
        }

        private void Esc_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                // Escape throws away all placed vertices without adding anything; with none placed
                // it does nothing.
                if (point.Length > 0)
                {
                    clear();
                    ((Control)tmpMapview).Refresh();
                }
            }

        }

        private void clear()
        {
            //将点击的像素坐标数组清空
            m_IsDownPoints = new Point[0];
            //将点击的地图坐标数组清空
            point = new PointD[0];
            // Both arrays are emptied before disposal, so MouseMove stops drawing; the next first
            // vertex opens a new Graphics.
            if (m_GraphicDrawingPolyline != null)
                m_GraphicDrawingPolyline.Dispose();
        }
        #endregion
    }
}

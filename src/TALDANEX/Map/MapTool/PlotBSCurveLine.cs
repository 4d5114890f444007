/*
 * Lets the user digitize a B-spline curve on a map view with the mouse and hands the finished
 * curve to the map's element controller. Left clicks store world coordinates in point and window
 * coordinates in m_IsDownPoints, which holds one extra trailing slot; MouseMove moves that slot to
 * the cursor and draws a rubber-band polyline straight onto the view's Graphics after each
 * Refresh. A right click removes the last point, Escape discards the curve, and a left double
 * click with more than two points builds a BSplineCurve whose first vector is absolute and whose
 * others are offsets from it. Initialize must run first, since it stores the application that the
 * move, click and double-click handlers use.
 */
namespace TALDANEX.Map.MapTool
{
    using TALDANEX.Entities.BaseEntityClass;
    using TALDANEX.Entities.Geometries;
    using TALDANEX.Entities.Styles;
    using TALDANEX.Frame;
    using TALDANEX.Map.View;
    using TALDANEX.Types;
    using System;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Windows.Forms;
    using Point = System.Drawing.Point;

    /// <summary>
    /// 绘制BS样条曲线：第一个点为基准点。
    /// </summary>
    public class PlotBSCurveLine : DigitizeTool, IMapEvents
    {
        /// <summary>
        /// 添加点。
        /// </summary>
        PointD[] point = new PointD[0];
        /// <summary>
        /// The view of the first click, stored there and used for later refreshes and for the
        /// rubber-band Graphics.
        /// </summary>
        private MapView tmpMapview;
        private Pen pen = new Pen(Color.Black, 3f);
        /// <summary>
        /// Created from tmpMapview on the first click and disposed by clear; lines drawn on it are
        /// not part of the view's own painting, so a Refresh erases them.
        /// </summary>
        private Graphics m_GraphicDrawingPolyline;
        private TALDANEX.Frame.Application m_Application;
        /// <summary>
        /// Once drawing starts, this is one longer than point: the clicked window positions
        /// followed by the cursor slot.
        /// </summary>
        Point[] m_IsDownPoints = new Point[0];//左键按下时绘制成功的点的集合
        Point[] m_IsDrawBSPoint = new Point[0];//移动时绘制的点的集合
        /// <summary>
        /// The style read at the last click, with a one-unit red line as fallback; it is passed
        /// along with the finished curve.
        /// </summary>
        LinearStyle tmpLinearStyle;

        /// <summary>
        /// 鼠标事件来至控件的右键按下事件， 当右键按下时撤销上一个绘制的点。
        /// </summary>
        public void MouseDown(object sender, TALDANEX.Types.MapEventArgs mapEventArgs)
        {
            // Both arrays shrink by one: after two clicks, point goes from 2 to 1 and
            // m_IsDownPoints from 3 to 2, which drops the cursor slot, so the second click's slot
            // becomes the new cursor slot on the next move.
            if (mapEventArgs.Button == MouseButtons.Right)
                if (point.Length > 0)
                {
                    //鼠标事件来至控件的右键按下事件， 当右键按下时撤销上一个绘制的点。

                    Array.Resize(ref m_IsDownPoints, m_IsDownPoints.Length - 1);
                    Array.Resize(ref point, point.Length - 1);
                    // Removing the only point ends the drawing, resetting both arrays and
                    // disposing the Graphics.
                    if (point.Length < 1)
                    {
                        clear();
                    }
                    ((MapView)sender).Refresh();

                }
        }
        /// <summary>
        /// 抬起时失去效果。
        /// </summary>
        public void MouseUp(object sender, TALDANEX.Types.MapEventArgs mapEventArgs)
        { }

        public void MouseEnter(object sender, TALDANEX.Types.MapEventArgs mapEventArgs)
        { }

        /// <summary>
        /// 鼠标移动事件 ， 移动时绘制一条线。
        /// </summary>
        public void MouseMove(object sender, TALDANEX.Types.MapEventArgs mapEventArgs)
        {
            // The cursor is set on every move, even when no point has been clicked yet.
            m_Application.Map.ActivedMapview.Cursor = MapViewCursors.Mark;
            if (point.Length > 0)
            {
                // Refresh first erases the previous rubber band; the last slot is then moved to
                // the cursor, and the clicked points plus the cursor are drawn.
                tmpMapview.Refresh();
                m_IsDownPoints[m_IsDownPoints.Length - 1].X = mapEventArgs.WindowX;
                m_IsDownPoints[m_IsDownPoints.Length - 1].Y = mapEventArgs.WindowY;

                // DrawLines needs at least two points, which holds because the first click makes
                // m_IsDownPoints two long.
                m_GraphicDrawingPolyline.DrawLines(this.pen, m_IsDownPoints);
            }
        }

        public void MouseLeave(object sender, TALDANEX.Types.MapEventArgs mapEventArgs)
        { }

        public void MouseHover(object sender, TALDANEX.Types.MapEventArgs mapEventArgs)
        { }

        /// <summary>
        /// 鼠标左键按下事件， 绘制出的点都经由此方法添加到集合中保存。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="mapEventArgs"></param>
        public void MouseClick(object sender, TALDANEX.Types.MapEventArgs mapEventArgs)
        {
            if (mapEventArgs.Button == MouseButtons.Left)
            {
                // The first click also grows m_IsDownPoints by two, one slot for the click and one
                // for the cursor, and takes a fresh Graphics from the clicked view.
                if (point.Length == 0)
                {
                    Array.Resize(ref point, point.Length + 1);
                    point[0].X = mapEventArgs.WorldX;
                    point[0].Y = mapEventArgs.WorldY;
                    point[0].Z = mapEventArgs.WorldZ;
                    Array.Resize(ref m_IsDownPoints, m_IsDownPoints.Length + 2);
                    m_IsDownPoints[0].X = mapEventArgs.WindowX;
                    m_IsDownPoints[0].Y = mapEventArgs.WindowY;
                    tmpMapview = (MapView)sender;
                    if (m_GraphicDrawingPolyline != null)
                        m_GraphicDrawingPolyline.Dispose();
                    m_GraphicDrawingPolyline = tmpMapview.CreateGraphics();
                    m_GraphicDrawingPolyline.SmoothingMode = SmoothingMode.AntiAlias;
                }
                else
                {
                    Array.Resize(ref point, point.Length + 1);
                    point[point.Length - 1].X = mapEventArgs.WorldX;
                    point[point.Length - 1].Y = mapEventArgs.WorldY;
                    point[point.Length - 1].Z = mapEventArgs.WorldZ;
                    Array.Resize(ref m_IsDownPoints, m_IsDownPoints.Length + 1);
                    // The new click goes into the former cursor slot, and the slot added at the
                    // end becomes the cursor slot.
                    m_IsDownPoints[m_IsDownPoints.Length - 2].X = mapEventArgs.WindowX;
                    m_IsDownPoints[m_IsDownPoints.Length - 2].Y = mapEventArgs.WindowY;
                }
                try
                {
                    // Any failure while reading the tool style is treated as no style.
                    tmpLinearStyle = (LinearStyle)m_Application.Map.MapToolCtrl.StyleProvider.GetStyle(StyleType.LINEAR_STYLE);
                }
                catch
                {
                    tmpLinearStyle = null;
                }
                if (tmpLinearStyle == null)
                {
                    tmpLinearStyle = new LinearStyle();
                    tmpLinearStyle.GeneralStyleProperties.LineWeight = 1;
                    tmpLinearStyle.GeneralStyleProperties.Color = Color.Red;
                }

                // The pen is rebuilt on each click, so the rubber band follows the current style.
                pen = UserDefinedPen.GetPenByLineStyle(tmpLinearStyle.GeneralStyleProperties.LineWeight, tmpLinearStyle.GeneralStyleProperties.Color, tmpLinearStyle.GeneralStyleProperties.LineStyle);
            }
        }

        /// <summary>
        /// 鼠标 左键双击事件
        /// * 绘制由双击方法中的点的集合转化成为图形。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="mapEventArgs"></param>
        public void MouseDoubleClick(object sender, TALDANEX.Types.MapEventArgs mapEventArgs)
        {
            if (mapEventArgs.Button == MouseButtons.Left)
            {
                // At least three clicked points are needed before a curve is built.
                if (point.Length > 2)
                {
                    Array.Resize(ref point, point.Length + 1);
                    point[point.Length - 1].X = mapEventArgs.WorldX;
                    point[point.Length - 1].Y = mapEventArgs.WorldY;
                    point[point.Length - 1].Z = mapEventArgs.WorldZ;
                    try
                    {
                        BSplineCurve geometry = new BSplineCurve();
                        geometry.Relatived = true;
                        // Vectors has point.Length - 1 rows, so the point just appended from the
                        // double click is not stored; only the clicked points are.
                        geometry.Vectors = new double[point.Length - 1, 3];
                        for (int i = 0; i < point.Length - 1; i++)
                        {
                            if (i == 0)
                            {
                                geometry.Vectors[0, 0] = point[0].X;
                                geometry.Vectors[0, 1] = point[0].Y;
                                geometry.Vectors[0, 2] = point[0].Z;
                            }
                            else
                            {
                                // Example: a first point of (10,20,0) and a second of (13,24,0)
                                // give rows (10,20,0) and (3,4,0).
                                geometry.Vectors[i, 0] = point[i].X - point[0].X;
                                geometry.Vectors[i, 1] = point[i].Y - point[0].Y;
                                geometry.Vectors[i, 2] = point[i].Z - point[0].Z;
                               
                            }
                        }
                        //添加图元
                        if (m_Application.Map.MapToolCtrl.ElementCtrl != null)
                        {
                            // Without an element controller the curve is dropped, but the state is
                            // still cleared below.
                            MapToolAddElementArgs args = new MapToolAddElementArgs();
                            args.Element = geometry;
                            args.Style = tmpLinearStyle;
                            CustomProperties properties = new CustomProperties();
                            properties.SetValueByName("Name", "BS样条曲线");
                            args.Attribute = properties;
                            m_Application.Map.MapToolCtrl.ElementCtrl.AddElement(null, args);
                        }
                        clear();
                        tmpMapview.Refresh();
                    }
                    catch
                    {
                        // Any failure while building or adding the curve also drops it and resets
                        // the tool.
                        clear();
                        tmpMapview.Refresh();
                    }
                }
            }
        }
        /// <summary>
        /// 插拔转换为框时的初始化。
        /// </summary>
        /// <param name="TALDANEXApplication"></param>
        public override void Initialize(object TALDANEXApplication)
        {
            m_Application = (TALDANEX.Frame.Application)TALDANEXApplication;
            m_Application.Map.ActivedMapview.Cursor = MapViewCursors.Mark;
            // Escape is hooked only on the view that is active when the tool is initialized.
            m_Application.Map.ActivedMapview.KeyDown += new KeyEventHandler(Esc_KeyDown);
        }

        private void Esc_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                // Escape does nothing until a point exists; after that it discards all points.
                if (point.Length > 0)
                {
                    clear();
                    tmpMapview.Refresh();
                }
            }
        }

        /// <summary>
        /// 清空私有属性。
        /// </summary>
        private void clear()
        {
            // tmpMapview and the style are not reset here; the next first click sets them again.
            m_IsDownPoints = new Point[0];
            point = new PointD[0];
            if (m_GraphicDrawingPolyline != null)
                m_GraphicDrawingPolyline.Dispose();
        }
    }
}

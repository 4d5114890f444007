/*
 * Lets the user trace a filled area by hand on a map view and adds it as a polygon element. A left
 * click starts a trace: it takes a drawing surface on the clicked view, and a pen and brush from
 * the current area style. Each mouse move after that appends the pointer position, in world and
 * window coordinates, and redraws the preview. A left double click appends a last point, builds a
 * polygon from the world points and hands it to the element controller. A right click, Esc and the
 * end of a double click clear the points and release the pen, brush and drawing surface.
 * Initialize must run first, because the mouse handlers reach the application through the field it
 * sets.
 */
using System;
using TALDANEX.Frame;
using System.Windows.Forms;
using System.Drawing;
using TALDANEX.Types;
using TALDANEX.Map.View;
using System.Drawing.Drawing2D;
using TALDANEX.Entities.Styles;
using TALDANEX.Entities.Geometries;
using Point = System.Drawing.Point;

namespace TALDANEX.Map.MapTool
{
    /// <summary>
    /// 绘制曲面
    /// </summary>
    public class PlotCurveArea : DigitizeTool, IMapEvents
    {
        #region 构造
        public PlotCurveArea() { }
        #endregion

        #region 变量
        /// <summary>
        /// Window pixel positions of the traced points, used only for the on-screen preview. A
        /// non-empty array marks a trace in progress.
        /// </summary>
        private Point[] m_PointWindows = new Point[0];

        /// <summary>
        /// World positions of the traced points, from which the stored polygon is built.
        /// </summary>
        private PointD[] m_Point = new PointD[0];
        /// <summary>
        /// 设置一个Pen用来画临时线
        /// </summary>
        private Pen m_Pen = new Pen(Color.Blue, 3);

        private SolidBrush m_SolidBrush;

        private TALDANEX.Frame.Application m_Application;

        /// <summary>
        /// Area style for the current trace; its colour, fill colour, line weight and line style
        /// feed the pen and brush, and the style is stored with the new element.
        /// </summary>
        private AreaStyle m_TmpAreaStyle;

        private MapView tmpMapView;

        /// <summary>
        /// Drawing surface created on the view where the trace started; every preview is drawn on
        /// it.
        /// </summary>
        private Graphics m_DrawCurveArea;
        #endregion

        #region IMapEvents 成员

        public void MouseDown(object sender, MapEventArgs mapEventArgs)
        {
            if (mapEventArgs.Button == MouseButtons.Right)
            {
                // A non-empty window array means MouseClick has already created the pen, brush and
                // drawing surface, so they are disposed only when they exist.
                if (m_PointWindows.Length > 0)
                {
                    m_Point = new PointD[0];
                    m_PointWindows = new Point[0];
                    (sender as MapView).Refresh();
                    m_Pen.Dispose();
                    m_SolidBrush.Dispose();
                    m_DrawCurveArea.Dispose();
                }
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
            // Moves before the first left click add nothing. Once a trace has started, every move
            // event becomes a new vertex, so the shape follows the pointer's path.
            if (m_Point.Length > 0)
            {
                Array.Resize(ref m_Point, m_Point.Length + 1);
                m_Point[m_Point.Length - 1] = mapEventArgs.WorldLocation;

                Array.Resize(ref m_PointWindows, m_PointWindows.Length + 1);
                m_PointWindows[m_PointWindows.Length - 1] = mapEventArgs.WindowLocation;
                // A polygon needs at least three vertices. Refreshing the view first erases the
                // previous preview, and then the outline and fill are drawn over it.
                if (m_Point.Length > 2)
                {
                    tmpMapView.Refresh();
                    m_DrawCurveArea.DrawPolygon(m_Pen, m_PointWindows);
                    m_DrawCurveArea.FillPolygon(m_SolidBrush, m_PointWindows);
                }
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
            if (mapEventArgs.Button == MouseButtons.Left)
            {
                // Only the first left click of a trace does anything; later single clicks add no
                // vertex, because vertices come from mouse moves.
                if (m_Point.Length == 0)
                {
                    Array.Resize(ref m_Point, m_Point.Length + 1);
                    m_Point[0] = mapEventArgs.WorldLocation;

                    Array.Resize(ref m_PointWindows, m_PointWindows.Length + 1);
                    m_PointWindows[0] = mapEventArgs.WindowLocation;

                    tmpMapView = (MapView)sender;

                    m_DrawCurveArea = tmpMapView.CreateGraphics();

                    m_DrawCurveArea.SmoothingMode = SmoothingMode.AntiAlias;
                    // 获取当前地物要素样式
                    try
                    {
                        // If the style lookup throws or returns null, the code below falls back to
                        // a red area style with line weight 1.
                        m_TmpAreaStyle = (AreaStyle)m_Application.Map.MapToolCtrl.StyleProvider.GetStyle(Entities.Styles.StyleType.AreaStyle);
                    }
                    catch
                    {
                        m_TmpAreaStyle = null;
                    }
                    if (m_TmpAreaStyle == null)
                    {
                        m_TmpAreaStyle = new AreaStyle();
                        m_TmpAreaStyle.GeneralStyleProperties.Color = Color.Red;
                        m_TmpAreaStyle.GeneralStyleProperties.FillColor = Color.Red;
                        m_TmpAreaStyle.GeneralStyleProperties.LineWeight = 1;
                    }
                    m_Pen = UserDefinedPen.GetPenByLineStyle(m_TmpAreaStyle.GeneralStyleProperties.LineWeight,
                        m_TmpAreaStyle.GeneralStyleProperties.Color,
                        m_TmpAreaStyle.GeneralStyleProperties.LineStyle);
                    m_SolidBrush = new SolidBrush(m_TmpAreaStyle.GeneralStyleProperties.FillColor);
                }
            }
        }

        /// <summary>
        /// 双击结束绘制
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="mapEventArgs"></param>
        public void MouseDoubleClick(object sender, MapEventArgs mapEventArgs)
        {
            if (mapEventArgs.Button == MouseButtons.Left)
            {
                try
                {
                    // The last point is added to the world array only; the window array is not
                    // extended, because the preview ends here.
                    Array.Resize(ref m_Point, m_Point.Length + 1);
                    m_Point[m_Point.Length - 1] = mapEventArgs.WorldLocation;

                    if (m_Point.Length > 2)
                    {
                        PolygonGeometry polygonGeometry = new PolygonGeometry();
                        // Row 0 holds the first point in absolute coordinates, and each later row
                        // holds its offset from that point. For points (10,20,0), (13,24,0) and
                        // (15,20,0), the rows are (10,20,0), (3,4,0) and (5,0,0).
                        polygonGeometry.Relatived = true;
                        polygonGeometry.Vectors = new double[m_Point.Length, 3];
                        for (int i = 0; i < m_Point.Length; i++)
                        {
                            if (i == 0)
                            {
                                polygonGeometry.Vectors[0, 0] = m_Point[0].X;
                                polygonGeometry.Vectors[0, 1] = m_Point[0].Y;
                                polygonGeometry.Vectors[0, 2] = m_Point[0].Z;
                            }
                            else
                            {
                                polygonGeometry.Vectors[i, 0] = m_Point[i].X - m_Point[0].X;
                                polygonGeometry.Vectors[i, 1] = m_Point[i].Y - m_Point[0].Y;
                                polygonGeometry.Vectors[i, 2] = m_Point[i].Z - m_Point[0].Z;
                            }
                        }

                        // Without an element controller, the polygon is built and then dropped,
                        // and the trace is still cleared in finally.
                        if (m_Application.Map.MapToolCtrl.ElementCtrl != null)
                        {
                            MapToolAddElementArgs mapToolAddElementArgs = new MapToolAddElementArgs();
                            mapToolAddElementArgs.Element = polygonGeometry;
                            mapToolAddElementArgs.Style = m_TmpAreaStyle;

                            TALDANEX.Entities.BaseEntityClass.CustomProperties properties = new TALDANEX.Entities.BaseEntityClass.CustomProperties();
                            properties.SetValueByName("name", "曲面");
                            mapToolAddElementArgs.Attribute = properties;

                            m_Application.Map.MapToolCtrl.ElementCtrl.AddElement(null, mapToolAddElementArgs);
                        }
                    }
                }
                catch 
                { 
                }
                finally
                {
                    // Runs whether adding the element succeeded or threw (the empty catch discards
                    // any exception), so the trace ends after a double click either way.
                    if (m_PointWindows.Length > 0)
                    {
                        m_Point = new PointD[0];
                        m_PointWindows = new Point[0];
                        (sender as MapView).Refresh();
                        m_Pen.Dispose();
                        m_SolidBrush.Dispose();
                        m_DrawCurveArea.Dispose();
                    }
                }
            }
        }

        #endregion

        #region DigitazeTool 成员
        public override void Initialize(object TALDANEXApplication)
        {
            base.Initialize(TALDANEXApplication);
            m_Application = (TALDANEX.Frame.Application)TALDANEXApplication;
            // The Esc handler is attached only to the view that is active when the tool is
            // initialized; a view activated later does not get it.
            m_Application.Map.ActivedMapview.KeyDown+=new KeyEventHandler(EscKeyDown);
        }

        /// <summary>
        /// 按下Esc键后取消绘制
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="MapEventArgs"></param>
        private void EscKeyDown(object sender, KeyEventArgs MapEventArgs)
        {
            if (MapEventArgs.KeyCode == Keys.Escape)
            {
                // The same cancel as a right click: clear the points, erase the preview by
                // refreshing, and release the drawing objects.
                if (m_PointWindows.Length > 0)
                {
                    m_Point = new PointD[0];
                    m_PointWindows = new Point[0];
                    (sender as MapView).Refresh();
                    m_Pen.Dispose();
                    m_SolidBrush.Dispose();
                    m_DrawCurveArea.Dispose();
                }
            }
        }

        #endregion
    }
}

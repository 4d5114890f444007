/*
 * Lets the user draw an axis-aligned rectangle on the map, either by pressing, dragging and
 * releasing the left button or by clicking two opposite corners. MouseDown records the start
 * corner in world and window coordinates and sets isDown. MouseMove then keeps the latest cursor
 * position and paints a preview rectangle straight onto the view. MouseUp or a second MouseDown
 * turns the start and that latest position into a five-row polygon, which may go to the element
 * controller with the current style and be reported through GetGeometryEvent before all drawing
 * state is reset. A right click discards an unfinished rectangle.
 */
using System;
using System.Collections;

using System.Drawing;
using System.Windows.Forms;

using TALDANEX.Entities.Geometries;
using TALDANEX.Entities.Styles;

using TALDANEX.Map.Elements;
using TALDANEX.Map.View;
using TALDANEX.Types;
using Rectangle = System.Drawing.Rectangle;

namespace TALDANEX.Map.MapTool
{
    /// <summary>
    /// 通过移动鼠标绘制矩形
    /// </summary>
    public class PlotRectangular :
        DigitizeTool,
        IMapEvents
    {
        /// <summary>
        /// MouseDown uses m_Points.Count == 0 to tell whether a start corner exists; both lists
        /// hold references to the current arrays and are only added to or cleared.
        /// </summary>
        private ArrayList m_Points = new ArrayList();
        private ArrayList m_pointmoves = new ArrayList();

        /// <summary>
        /// m_Point holds the start corner at index 0 and, in click-click mode, the opposite corner
        /// at index 1; m_Pointmove holds only the most recent cursor position in world coordinates.
        /// </summary>
        private PointD[] m_Point = new PointD[] { };
        private PointD[] m_Pointmove = new PointD[] { };
        /// <summary>
        /// Start corner in window pixels, used to place the preview rectangle and to ignore moves
        /// that do not change both window coordinates.
        /// </summary>
        private PointD m_ScreenPoint = new PointD();
        private Pen pen;
        /// <summary>
        /// Preview fill colour: translucent green (alpha 100) until a resolved style replaces it in
        /// MouseMove; that replacement then persists into later drags.
        /// </summary>
        private Color color = Color.FromArgb(100, Color.Green);
        private bool isDown = false;
        private PointD m_mouseup;
        /// <summary>
        /// Style resolved on each preview move; it is also the style passed with the saved element,
        /// so it is whatever the last move produced.
        /// </summary>
        private AreaStyle m_TmpLinearStyle;       

        private TALDANEX.Frame.Application m_Application;
        private GeometryElement element;
        private SolidBrush blueBrush;
        private float tmpWidth;
        /// <summary>
        /// Raised with the finished PolygonGeometry as sender and null event args, and only after
        /// the element has been handed to ElementCtrl.
        /// </summary>
        public event EventHandler GetGeometryEvent;

        private Entities.Styles.Style m_CrawlRectangularStyle;
        /// <summary>
        /// When set, this overrides the style provider's area style; if it cannot be cast to
        /// AreaStyle, the red fallback in MouseMove is used instead.
        /// </summary>
        public Entities.Styles.Style CrawlRectangularStyle
        {
            get { return m_CrawlRectangularStyle; }
            set { m_CrawlRectangularStyle = value; }
        }

        /// <summary>
        /// The application object must be a TALDANEX.Frame.Application, otherwise the cast throws.
        /// </summary>
        public override void Initialize(object TALDANEXApplication)
        {
            base.Initialize(TALDANEXApplication);
            m_Application = (TALDANEX.Frame.Application)TALDANEXApplication;
        }

        /// <summary>
        /// A right click cancels: all corner and move state is cleared, isDown is dropped, and the
        /// view is refreshed to erase any preview.
        /// </summary>
        public void MouseClick(object sender, MapEventArgs mapEventArgs)
        {
            if (mapEventArgs.Button == MouseButtons.Right)
            {
                element = null;
                m_Point = new PointD[] { };
                m_Points.Clear();
                m_Pointmove = new PointD[] { };
                m_pointmoves.Clear();
                isDown = false;
                this.m_ScreenPoint = new PointD();
                ((MapView)sender).Refresh();
            }
        }

        public void MouseDoubleClick(object sender, MapEventArgs mapEventArgs)
        { }

        public void MouseDown(object sender, MapEventArgs mapEventArgs)
        {
            try
            {
                if (mapEventArgs.Button == MouseButtons.Left)
                {
                    // No start corner yet, so this press starts a rectangle and arms the preview
                    // in MouseMove.
                    if (m_Points.Count == 0)
                    {
                        isDown = true;
                        m_Point = new PointD[] { };
                        Array.Resize<PointD>(ref m_Point, m_Point.Length + 1);
                        m_Point[m_Point.Length - 1] = new PointD(mapEventArgs.WorldX, mapEventArgs.WorldY, 0);
                        m_ScreenPoint = new PointD(mapEventArgs.WindowX, mapEventArgs.WindowY, 0);
                        m_Points.Add(m_Point);
                    }
                    else
                    {
                        // A second corner is accepted only when it differs from the start in both
                        // X and Y, so a zero-width or zero-height rectangle is never closed here.
                        if (mapEventArgs.WorldX != m_Point[0].X && mapEventArgs.WorldY != m_Point[0].Y)
                        {
                            Array.Resize<PointD>(ref m_Point, m_Point.Length + 1);
                            m_Point[m_Point.Length - 1] = new PointD(mapEventArgs.WorldX, mapEventArgs.WorldY, 0);
                            m_Points.Add(m_Point);
                            if (IsFillColor == false)
                            {
                                AfterDrawing(m_Point);
                            }
                            isDown = false;
                        }
                    }

                    // Reached only when a second corner was just added. The size comes from the
                    // last move position, not the clicked corner; if no move was recorded,
                    // indexing the empty m_Pointmove throws and the catch below ends the handler
                    // without building anything.
                    if (m_Point.Length > 1)
                    {
                        PolygonGeometry geometry = new PolygonGeometry();
                        // Row 0 is the start corner in world coordinates, and rows 1 to 4 are
                        // offsets from it around the rectangle, ending back at the start. Example:
                        // start (10, 20) and last move (15, 28) give rows (10,20), (0,8), (5,8),
                        // (5,0), (0,0).
                        geometry.Vectors = new double[5, 3];
                        geometry.Vectors[0, 0] = m_Point[0].X;
                        geometry.Vectors[0, 1] = m_Point[0].Y;
                        geometry.Vectors[0, 2] = 0;
                        geometry.Vectors[1, 0] = 0;
                        geometry.Vectors[1, 1] = m_Pointmove[m_Pointmove.Length - 1].Y - (double)m_Point[0].Y;
                        geometry.Vectors[1, 2] = 0;
                        geometry.Vectors[2, 0] = m_Pointmove[m_Pointmove.Length - 1].X - (double)m_Point[0].X;
                        geometry.Vectors[2, 1] = m_Pointmove[m_Pointmove.Length - 1].Y - (double)m_Point[0].Y;
                        geometry.Vectors[2, 2] = 0;
                        geometry.Vectors[3, 0] = m_Pointmove[m_Pointmove.Length - 1].X - (double)m_Point[0].X;
                        geometry.Vectors[3, 1] = 0;
                        geometry.Vectors[3, 2] = 0;
                        geometry.Vectors[4, 0] = 0;
                        geometry.Vectors[4, 1] = 0;
                        geometry.Vectors[4, 2] = 0;

                        // Saving needs both IsSave and an element controller; otherwise the
                        // polygon is built and dropped, but the state below is still reset.
                        if (IsSave == true)
                        {
                            if (m_Application.Map.MapToolCtrl.ElementCtrl != null)
                            {
                                MapToolAddElementArgs arg = new MapToolAddElementArgs();
                                arg.Element = geometry;
                                arg.Style = m_TmpLinearStyle;
                                TALDANEX.Entities.BaseEntityClass.CustomProperties atrribute = new TALDANEX.Entities.BaseEntityClass.CustomProperties();
                                atrribute.SetValueByName("name", "矩形");
                                arg.Attribute = atrribute;
                                m_Application.Map.MapToolCtrl.ElementCtrl.AddElement(null, arg);
                                if (GetGeometryEvent != null)
                                {
                                    GetGeometryEvent(geometry, null);
                                }
                            }
                        }

                        // Returns to the idle state, so the next left press starts a new
                        // rectangle.
                        m_Point = new PointD[] { };
                        m_Pointmove = new PointD[] { };
                        m_pointmoves.Clear();
                        m_Points.Clear();
                        isDown = false;
                        m_ScreenPoint = new PointD();
                        ((MapView)sender).Refresh();
                    }
                }
            }
            catch
            { }
        }

        public void MouseEnter(object sender, MapEventArgs mapEventArgs)
        { }

        public void MouseHover(object sender, MapEventArgs mapEventArgs)
        { }

        public void MouseLeave(object sender, MapEventArgs mapEventArgs)
        { }

        public void MouseMove(object sender, MapEventArgs mapEventArgs)
        {
            try
            {
                // The mark cursor is set on every move, whether or not a rectangle is in progress.
                this.m_Application.Map.ActivedMapview.Cursor = MapViewCursors.Mark;
                //跟随鼠标一起移动
                if (isDown)
                {
                    // Moves that keep the start's window X or Y are ignored, so no preview or end
                    // position is recorded for a degenerate rectangle.
                    if (mapEventArgs.WindowX != m_ScreenPoint.X && mapEventArgs.WindowY != m_ScreenPoint.Y)
                    {
                        m_Pointmove = new PointD[] { };
                        Array.Resize<PointD>(ref m_Pointmove, m_Pointmove.Length + 1);
                        m_Pointmove[m_Pointmove.Length - 1] = new PointD(mapEventArgs.WorldX, mapEventArgs.WorldY, 0);
                        m_pointmoves.Add(m_Pointmove);

                        //线样式
                        try
                        {
                            // Any failure while resolving or casting the style leaves null, which
                            // selects the default red outline below.
                            if (m_CrawlRectangularStyle != null)
                            {
                                m_TmpLinearStyle = (AreaStyle)m_CrawlRectangularStyle;
                            }
                            else
                            {
                                m_TmpLinearStyle = (AreaStyle)m_Application.Map.MapToolCtrl.StyleProvider.GetStyle(StyleType.Area);
                            }
                        }
                        catch
                        {
                            m_TmpLinearStyle = null;
                        }

                        Color color;
                        // Fallback: red outline of weight 1, filled with whatever this.color
                        // currently holds.
                        if (m_TmpLinearStyle == null)
                        {
                            color = System.Drawing.Color.Red;
                            tmpWidth = 1;
                            m_TmpLinearStyle = new AreaStyle();
                            m_TmpLinearStyle.GeneralStyleProperties.Color = color;
                            m_TmpLinearStyle.GeneralStyleProperties.LineWeight = (int)tmpWidth;
                            m_TmpLinearStyle.GeneralStyleProperties.FillColor = this.color;
                        }
                        else
                        {
                            color = m_TmpLinearStyle.GeneralStyleProperties.Color;
                            tmpWidth = m_TmpLinearStyle.GeneralStyleProperties.LineWeight;
                            this.color = m_TmpLinearStyle.GeneralStyleProperties.FillColor;
                        }

                        pen = UserDefinedPen.GetPenByLineStyle((int)tmpWidth, color, m_TmpLinearStyle.GeneralStyleProperties.LineStyle);
                        blueBrush = new System.Drawing.SolidBrush(this.color);
                        PointD turnPoint = new PointD();
                        //获取两端点经过转换后得到矩形的始点与终点

                        if (this.m_ScreenPoint.X <= mapEventArgs.WindowX)
                        {
                            turnPoint.X = this.m_ScreenPoint.X;
                            if (this.m_ScreenPoint.Y >= mapEventArgs.WindowY)
                                turnPoint.Y = mapEventArgs.WindowY;
                            else
                                turnPoint.Y = this.m_ScreenPoint.Y;
                        }
                        else
                        {
                            turnPoint.X = mapEventArgs.WindowX;
                            if (this.m_ScreenPoint.Y >= mapEventArgs.WindowY)
                                turnPoint.Y = mapEventArgs.WindowY;
                            else
                                turnPoint.Y = this.m_ScreenPoint.Y;
                        }
                        int width = (int)System.Math.Abs(this.m_ScreenPoint.X - mapEventArgs.WindowX);
                        int height = (int)System.Math.Abs(this.m_ScreenPoint.Y - mapEventArgs.WindowY);
                        Rectangle rectangle = new System.Drawing.Rectangle((int)turnPoint.X, (int)turnPoint.Y, width, height);
                        tmpMapView = (TALDANEX.Map.View.MapView)sender;
                        // Refreshing first repaints the view, so only the newest preview is
                        // visible; a Graphics is created for each move and disposed right after
                        // drawing.
                        tmpMapView.Refresh();
                        m_GraphicPlotRectangular = tmpMapView.CreateGraphics();
                        if (IsFillColor == true)
                        {
                            m_GraphicPlotRectangular.FillRectangle(blueBrush, rectangle);
                        }
                        m_GraphicPlotRectangular.DrawRectangle(pen, rectangle);
                        m_GraphicPlotRectangular.Dispose();
                    }
                }
            }
            catch
            { }       

        }

        private MapView tmpMapView;
        private Graphics m_GraphicPlotRectangular;
        public void MouseUp(object sender, MapEventArgs mapEventArgs)
        {
            try
            {
                if (mapEventArgs.Button == MouseButtons.Left)
                {
                    m_mouseup.X = mapEventArgs.WorldX;
                    m_mouseup.Y = mapEventArgs.WorldY;
                    // Acts only when exactly one corner is recorded, which is the case during a
                    // press-drag-release.
                    if (m_Point.Length == 1)
                    {
                        // A release away from the start in both axes finishes a dragged rectangle;
                        // if m_Pointmove is empty, the geometry gets no Vectors but can still be
                        // passed on for saving.
                        if (m_mouseup.X != m_Point[0].X && m_mouseup.Y != m_Point[0].Y)
                        {
                            PolygonGeometry geometry = new PolygonGeometry();
                            if (m_Pointmove.Length > 0)
                            {
                                geometry.Vectors = new double[5, 3];
                                geometry.Vectors[0, 0] = m_Point[0].X;
                                geometry.Vectors[0, 1] = m_Point[0].Y; ;
                                geometry.Vectors[0, 2] = 0;
                                geometry.Vectors[1, 0] = 0;
                                geometry.Vectors[1, 1] = m_Pointmove[m_Pointmove.Length - 1].Y - (double)m_Point[0].Y;
                                geometry.Vectors[1, 2] = 0;
                                geometry.Vectors[2, 0] = m_Pointmove[m_Pointmove.Length - 1].X - (double)m_Point[0].X;
                                geometry.Vectors[2, 1] = m_Pointmove[m_Pointmove.Length - 1].Y - (double)m_Point[0].Y;
                                geometry.Vectors[2, 2] = 0;
                                geometry.Vectors[3, 0] = m_Pointmove[m_Pointmove.Length - 1].X - (double)m_Point[0].X;
                                geometry.Vectors[3, 1] = 0;
                                geometry.Vectors[3, 2] = 0;
                                geometry.Vectors[4, 0] = 0;
                                geometry.Vectors[4, 1] = 0;
                                geometry.Vectors[4, 2] = 0;
                            }
                            if (IsSave == true)
                            {
                                if (m_Application.Map.MapToolCtrl.ElementCtrl != null)
                                {
                                    MapToolAddElementArgs arg = new MapToolAddElementArgs();
                                    arg.Element = geometry;
                                    arg.Style = m_TmpLinearStyle;
                                    TALDANEX.Entities.BaseEntityClass.CustomProperties atrribute = new TALDANEX.Entities.BaseEntityClass.CustomProperties();
                                    atrribute.SetValueByName("name", "矩形");
                                    arg.Attribute = atrribute;
                                    m_Application.Map.MapToolCtrl.ElementCtrl.AddElement(null, arg);
                                    if (GetGeometryEvent != null)
                                    {
                                        GetGeometryEvent(geometry, null);
                                    }
                                }
                            }
                            // Without fill, AfterDrawing receives the start corner plus the
                            // release point as a two-point array, the same shape the click-click
                            // path passes from MouseDown.
                            if (IsFillColor == false)
                            {
                                Array.Resize<PointD>(ref m_Point, m_Point.Length + 1);
                                m_Point[m_Point.Length - 1] = new PointD(mapEventArgs.WorldX, mapEventArgs.WorldY, 0);
                                AfterDrawing(m_Point);
                            }
                            m_Point = new PointD[] { };
                            m_Pointmove = new PointD[] { };
                            m_pointmoves.Clear();
                            m_Points.Clear();
                            isDown = false;
                            m_ScreenPoint = new PointD();
                            ((MapView)sender).Refresh();
                        }
                        else
                        {
                            // A release that shares an axis with the start leaves the rectangle
                            // open: the start's world position moves to the release point and
                            // isDown stays set, so the user can move and click the opposite corner
                            // instead.
                            m_Point[0].X = mapEventArgs.WorldX;
                            m_Point[0].Y = mapEventArgs.WorldY;
                        }
                    }
                }
            }
            catch
            { }
        }
    }
}

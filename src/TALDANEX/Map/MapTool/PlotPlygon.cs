/*
 * Lets the user digitize a polygon on a map view: left clicks add vertices, mouse moves draw a
 * rubber-band outline straight onto the view, a right click removes the last vertex, and a left
 * double-click finishes. Vertices are kept twice: as world coordinates for the geometry and as
 * window pixels for the preview. The pixel array always has one extra trailing slot that follows
 * the cursor. On finish, the world points become a PolygonGeometry that is either handed to
 * AfterDrawing or added as a map element and announced through GetGeometryEvent, depending on
 * MPlotPlygon. Initialize must run first, because every handler reads m_Application and the Escape
 * handler is attached there.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using TALDANEX.Entities.Geometries;
using TALDANEX.Entities.Styles;
using TALDANEX.Frame;
using TALDANEX.Map.Rendering;
using TALDANEX.Map.View;
using TALDANEX.Types;

using Point = System.Drawing.Point;
using Application = TALDANEX.Frame.Application;

namespace TALDANEX.Map.MapTool
{
    public class PlotPlygon : DigitizeTool, IMapEvents
    {
        private Application m_Application;
        /// <summary>
        /// Default fill, green at half alpha (128 of 255), used only when the style provider yields
        /// no fill style.
        /// </summary>
        private Color color = Color.FromArgb(128, Color.Green);
        /// <summary>
        /// Replaced on every left click by a pen built from the current style, so this initial
        /// black pen is only a placeholder.
        /// </summary>
        private Pen pen = new Pen(Color.Black, 3);
        /// <summary>
        /// World coordinates of the placed vertices, in click order; this is what the finished
        /// geometry is built from.
        /// </summary>
        private PointD[] point = new PointD[0];
        private bool isDown = false;
        /// <summary>
        /// Window-pixel copy of the vertices plus one trailing cursor slot, so its length is
        /// point.Length + 1 while drawing: after clicks at A and B it holds [A, B, cursor].
        /// </summary>
        private Point[] m_PointsDown = new Point[0];
        private SolidBrush fillPolygonColor = null;
        /// <summary>
        /// The view captured on the first click of a polygon; MouseMove refreshes and draws on this
        /// view, not on the event sender.
        /// </summary>
        private MapView tmp1MapView = null;
        private Graphics m_GraphicDrawingPolygon = null;
        /// <summary>
        /// Style read on the most recent click; its fill builds the preview brush and it is passed
        /// to AddElement on finish.
        /// </summary>
        private AreaStyle m_TmpAreaStyle;
        /// <summary>
        /// When true, the fill is made transparent, the border is forced to red at weight 1, and
        /// the finished points go to AfterDrawing instead of being added as an element.
        /// </summary>
        private bool _MPlotPolygon = false;

        /// <summary>
        /// Raised on finish with the new PolygonGeometry as sender and null event args.
        /// </summary>
        public event EventHandler GetGeometryEvent;

        public PolygonGeometry polygonGeometry;

        public bool MPlotPlygon
        {
            get
            {
                return _MPlotPolygon;
            }
            set
            {
                _MPlotPolygon = value;
            }
        }

        #region 事件

        /// <summary>
        /// Right click undoes the last vertex. Dropping the last pixel slot removes the cursor
        /// slot, so the last real vertex becomes the new cursor slot and is overwritten on the next
        /// move.
        /// </summary>
        public void MouseDown(object sender, MapEventArgs mapEventArgs)
        {
            if (mapEventArgs.Button == MouseButtons.Right)
            {
                if (point.Length > 0)
                {
                    Array.Resize(ref m_PointsDown, m_PointsDown.Length - 1);

                    Array.Resize(ref point, point.Length - 1);

                    // When the first vertex is removed too, the tool returns to its idle state and
                    // frees the preview Graphics.
                    if (point.Length < 1)
                    {
                        clear();
                    }

                    MapView mapView = (MapView)sender;
                    mapView.Refresh();
                }
            }
        }

        public void MouseUp(object sender, MapEventArgs mapEventArgs)
        {
        }

        public void MouseEnter(object sender, MapEventArgs mapEventArgs)
        {
        }

        /// <summary>
        /// Refresh repaints the view first, which wipes the previous rubber band, and the outline
        /// is then drawn straight onto the view's Graphics. The preview is therefore never kept by
        /// the view's own painting.
        /// </summary>
        public void MouseMove(object sender, MapEventArgs mapEventArgs)
        {
            m_Application.Map.ActivedMapview.Cursor = MapViewCursors.Mark;
            if (isDown)
            {
                if (m_PointsDown.Length > 1)
                {
                    // The trailing slot follows the cursor, so the preview's closing edges run
                    // from the last vertex to the cursor and back to the first vertex.
                    m_PointsDown[m_PointsDown.Length - 1] = mapEventArgs.WindowLocation;

                    tmp1MapView.Refresh();

                    if (!_MPlotPolygon)
                    {
                        m_GraphicDrawingPolygon.DrawPolygon(pen, m_PointsDown);

                        m_GraphicDrawingPolygon.FillPolygon(fillPolygonColor, m_PointsDown);
                    }
                    else
                    {
                        m_GraphicDrawingPolygon.DrawPolygon(pen, m_PointsDown);
                    }
                }
            }
        }

        public void MouseLeave(object sender, MapEventArgs mapEventArgs)
        {
        }

        public void MouseHover(object sender, MapEventArgs mapEventArgs)
        {
        }

        /// <summary>
        /// Each left click appends one world point and re-reads the style, so a style change
        /// between clicks affects the preview and the stored element.
        /// </summary>
        public void MouseClick(object sender, MapEventArgs mapEventArgs)
        {
            if (mapEventArgs.Button == MouseButtons.Left)
            {
                // First vertex: two pixel slots are allocated, index 0 for the vertex and index 1
                // for the cursor, and a Graphics is opened on the clicked view for drawing the
                // preview.
                if (m_PointsDown.Length == 0)
                {
                    isDown = true;

                    Array.Resize(ref m_PointsDown, m_PointsDown.Length + 2);

                    m_PointsDown[0] = mapEventArgs.WindowLocation;

                    tmp1MapView = (MapView)sender;

                    if (m_GraphicDrawingPolygon != null)
                        m_GraphicDrawingPolygon.Dispose();
                    m_GraphicDrawingPolygon = tmp1MapView.CreateGraphics();

                    m_GraphicDrawingPolygon.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                }
                else
                {
                    // Later vertex: the array grows by one and the click is written into the old
                    // cursor slot (Length - 2). The new last slot stays empty until the next
                    // MouseMove fills it.
                    Array.Resize(ref m_PointsDown, m_PointsDown.Length + 1);

                    m_PointsDown[m_PointsDown.Length - 2] = mapEventArgs.WindowLocation;
                }

                Array.Resize(ref point, point.Length + 1);

                point[point.Length - 1] = new PointD(mapEventArgs.WorldX, mapEventArgs.WorldY, 0);
                Color borderColor;
                float lineWeight;
                // A failing style lookup is treated the same as a missing style, so both fall back
                // to the defaults below.
                try
                {
                    m_TmpAreaStyle = (AreaStyle)m_Application.Map.MapToolCtrl.StyleProvider.GetStyle(StyleType.FillStyle);
                }
                catch
                {
                    m_TmpAreaStyle = null;
                }
                if (m_TmpAreaStyle == null)
                {
                    borderColor = Color.Red;
                    // The weight is stored as an int, so only whole weights survive; the 1.0
                    // default becomes 1.
                    lineWeight = 1.0f;
                    m_TmpAreaStyle = new AreaStyle();
                    m_TmpAreaStyle.GeneralStyleProperties.Color = borderColor;
                    m_TmpAreaStyle.GeneralStyleProperties.LineWeight = (int)lineWeight;
                    m_TmpAreaStyle.GeneralStyleProperties.FillColor = color;

                    if (_MPlotPolygon)
                    {
                        m_TmpAreaStyle.GeneralStyleProperties.FillColor = Color.Transparent;
                        borderColor = Color.Red;
                        lineWeight = 1.0f;
                    }
                }
                else
                {
                    borderColor = m_TmpAreaStyle.GeneralStyleProperties.Color;
                    lineWeight = m_TmpAreaStyle.GeneralStyleProperties.LineWeight;

                    if (_MPlotPolygon)
                    {
                        m_TmpAreaStyle.GeneralStyleProperties.FillColor = Color.Transparent;
                        borderColor = Color.Red;
                        lineWeight = 1.0f;
                    }
                }
                // Pen and brush are rebuilt on every click from the border, weight and line style
                // chosen above.
                pen = UserDefinedPen.GetPenByLineStyle((int)lineWeight, borderColor, (int)m_TmpAreaStyle.GeneralStyleProperties.LineStyle);
                fillPolygonColor = new SolidBrush(m_TmpAreaStyle.GeneralStyleProperties.FillColor);
            }
        }

        /// <summary>
        /// A double-click with three or more points finishes the polygon. With fewer points it only
        /// discards the drawing, since two points cannot enclose an area.
        /// </summary>
        public void MouseDoubleClick(object sender, MapEventArgs mapEventArgs)
        {
            if (mapEventArgs.Button == MouseButtons.Left)
            {
                if (point.Length > 2)
                {
                    polygonGeometry = new PolygonGeometry();

                    // One row more than there are vertices, with columns X, Y, Z. Row 0 holds the
                    // first point in absolute world units. Each later row is an offset from it,
                    // and the last row is a zero offset that closes the ring. Example:
                    // (10,20),(15,20),(15,25) gives [10,20,0],[5,0,0],[5,5,0],[0,0,0].
                    polygonGeometry.Vectors = new double[point.Length + 1, 3];

                    for (int i = 0; i < point.Length + 1; i++)
                    {
                        if (i == 0)
                        {
                            polygonGeometry.Vectors[0, 0] = point[0].X;
                            polygonGeometry.Vectors[0, 1] = point[0].Y;
                            polygonGeometry.Vectors[0, 2] = 0;
                            continue;
                        }
                        if (i != point.Length)
                        {
                            polygonGeometry.Vectors[i, 0] = point[i].X - point[0].X;
                            polygonGeometry.Vectors[i, 1] = point[i].Y - point[0].Y;
                            polygonGeometry.Vectors[i, 2] = 0;
                            continue;
                        }
                        if (i == point.Length)
                        {
                            polygonGeometry.Vectors[i, 0] = point[0].X - point[0].X;
                            polygonGeometry.Vectors[i, 1] = point[0].Y - point[0].Y;
                            polygonGeometry.Vectors[i, 2] = 0;
                        }
                    }

                    if (MPlotPlygon)
                    {
                        AfterDrawing(point);
                    }

                    // An element is added only when both MapToolCtrl and its ElementCtrl exist.
                    // The event is raised whenever MapToolCtrl exists, even without an
                    // ElementCtrl.
                    if (!_MPlotPolygon)
                    {
                        if (m_Application.Map.MapToolCtrl != null)
                        {
                            if (m_Application.Map.MapToolCtrl.ElementCtrl != null)
                            {
                                MapToolAddElementArgs mapToolAddElementArgs = new
                                       MapToolAddElementArgs();
                                mapToolAddElementArgs.Element = polygonGeometry;
                                mapToolAddElementArgs.Style = m_TmpAreaStyle;
                                TALDANEX.Entities.BaseEntityClass.CustomProperties cp = new TALDANEX.Entities.BaseEntityClass.CustomProperties();
                                // Every polygon added here gets the same fixed name attribute.
                                cp.SetValueByName("name", "多边形");
                                mapToolAddElementArgs.Attribute = cp;
                                m_Application.Map.MapToolCtrl.ElementCtrl.
                                    AddElement(null, mapToolAddElementArgs);
                            }

                            if (GetGeometryEvent != null)
                            {
                                GetGeometryEvent(polygonGeometry, null);
                            }
                        }
                    }

                    // Resets the drawing state like clear() does, so the next left click starts a
                    // new polygon.
                    isDown = false;

                    point = null;

                    point = new PointD[0];
                    m_GraphicDrawingPolygon.Dispose();

                    m_PointsDown = new Point[0];

                    MapView mapView = (MapView)sender;

                    mapView.Refresh();
                }
                else
                {
                    clear();

                    MapView mapView = (MapView)sender;

                    mapView.Refresh();
                }
            }
        }

        /// <summary>
        /// 当按下键盘上的ESC键时，删除当前跟踪状态下的跟踪对象，绘制的而没有完成的对象也会删除！
        /// </summary>
        private void Esc_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                clear();
                MapView mapView = (MapView)sender;
                mapView.Refresh();
            }
        }

        /// <summary>
        /// 此方法用于重置图形的绘制，将点对象设为空！
        /// </summary>
        private void clear()
        {
            point = new PointD[0];
            if (m_GraphicDrawingPolygon != null)
                m_GraphicDrawingPolygon.Dispose();

            isDown = false;

            m_PointsDown = new Point[0];
        }

        #endregion 事件

        /// <summary>
        /// The Escape key handler is attached to whichever view is active at this point; views
        /// activated later do not get it.
        /// </summary>
        public override void Initialize(object TALDANEXApplication)
        {
            base.Initialize(TALDANEXApplication);
            m_Application = (Application)TALDANEXApplication;

            m_Application.Map.ActivedMapview.KeyDown += new KeyEventHandler(Esc_KeyDown);
        }
    }
}

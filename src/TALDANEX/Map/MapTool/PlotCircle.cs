/*
 * Lets the user drag out a circle on a map view: a left press fixes the center, each mouse move
 * redraws a preview circle straight onto the view and updates the world-space radius, and a left
 * release finishes the shape. The MPlotCircle flag picks the result. When it is false, a filled
 * circle element is passed to the map's element controller. When it is true, a 17-point outline
 * goes to the base digitizing tool, and a radius window is kept open. Initialize must run before
 * any mouse event, because every handler reads the application reference it stores.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using TALDANEX;
using TALDANEX.Entities.Geometries;
using TALDANEX.Entities.Styles;
using TALDANEX.Map.View;
using TALDANEX.Types;
using AppPoint = TALDANEX.Types.PointD;

namespace TALDANEX.Map.MapTool
{
    using Math = System.Math;
    /// <summary>
    /// Mouse handlers share state: m_IsDown marks a press in progress, and m_Point and m_PointsDown
    /// hold the center in world and window coordinates.
    /// </summary>
    public class PlotCircle : DigitizeTool, IMapEvents
    {
        private float tmpWidth;
        private TALDANEX.Frame.Application m_Application;
        private Pen m_Pen;
        private Color tmpColor;
        private AreaStyle m_TmpAreaStyle;

        /// <summary>
        /// Exposes the circle from the latest press; its Radius is set only when a release finishes
        /// the shape.
        /// </summary>
        public CircleGeometry MCircleGeometry => circleGeometry;

        /// <summary>
        /// Setting this also opens or closes the radius display window through
        /// ShowCircleRadiusData.
        /// </summary>
        public bool MPlotCircle
        {
            get { return _MPlotCircle; }
            set { 
                _MPlotCircle = value;
                ShowCircleRadiusData();
            }
        }

        public void MouseDown(object sender, MapEventArgs mapEventArgs)
        {
            // A left press while nothing is in progress starts a new circle; a further left press
            // during a drag is ignored.
            if (mapEventArgs.Button == MouseButtons.Left)
            {
                if (m_IsDown == false)
                {
                    m_IsDown = true;
                    circleGeometry = new CircleGeometry();
                    m_PointsDown = new PointF[1];
                    tmp1MapView = (MapView)sender;
                    // The previous drawing surface is disposed before a new one is created on the
                    // view that sent the event.
                    if (m_GraphicDrawingCircle != null)
                        m_GraphicDrawingCircle.Dispose();
                    m_GraphicDrawingCircle = tmp1MapView.CreateGraphics();
                    m_GraphicDrawingCircle.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                    // The center is kept twice: window pixels drive the preview, and world
                    // coordinates drive the stored radius and geometry.
                    m_PointsDown[0].X = (float)mapEventArgs.WindowX;
                    m_PointsDown[0].Y = (float)mapEventArgs.WindowY;
                    m_Point.X = mapEventArgs.WorldX;
                    m_Point.Y = mapEventArgs.WorldY;
                    m_Point.Z = mapEventArgs.WorldZ;
                    circleGeometry.Center.X = mapEventArgs.WorldX;
                    circleGeometry.Center.Y = mapEventArgs.WorldY;
                    circleGeometry.Center.Z = mapEventArgs.WorldZ;

                    // A provider failure is treated the same as no style, so the defaults below
                    // apply.
                    try
                    {
                        m_TmpAreaStyle = (AreaStyle)m_Application.Map.MapToolCtrl.StyleProvider.GetStyle(TALDANEX.Entities.Styles.StyleType.AreaStyle);
                    }
                    catch
                    {
                        m_TmpAreaStyle = null;
                    }

                    // The default style is a red outline of weight 1 with green fill at alpha 128,
                    // which is about half transparent.
                    if (m_TmpAreaStyle == null)
                    {
                        tmpColor = Color.Red;
                        tmpWidth = 1.0f;
                        m_TmpAreaStyle = new AreaStyle();
                        m_TmpAreaStyle.GeneralStyleProperties.Color = tmpColor;
                        m_TmpAreaStyle.GeneralStyleProperties.FillColor = Color.FromArgb(128, Color.Green);
                        m_TmpAreaStyle.GeneralStyleProperties.LineWeight = (int)tmpWidth;
                        if (_MPlotCircle)
                        {
                            m_TmpAreaStyle.GeneralStyleProperties.FillColor = Color.Transparent;
                            m_TmpAreaStyle.GeneralStyleProperties.LineWeight = 1;
                            m_TmpAreaStyle.GeneralStyleProperties.Color = Color.Red;
                        }
                    }
                    else
                    {
                        tmpColor = m_TmpAreaStyle.GeneralStyleProperties.Color;
                        tmpWidth = m_TmpAreaStyle.GeneralStyleProperties.LineWeight;
                    }

                    // In outline mode this always overrides the style, provider-supplied or
                    // default, to a 1-weight red line with transparent fill.
                    if (_MPlotCircle)
                    {
                        m_TmpAreaStyle.GeneralStyleProperties.FillColor = Color.Transparent;
                        m_TmpAreaStyle.GeneralStyleProperties.LineWeight = 1;
                        m_TmpAreaStyle.GeneralStyleProperties.Color = Color.Red;
                    }
                    // Color and width are reread from the final style so the pen matches what was
                    // just chosen.
                    tmpColor = m_TmpAreaStyle.GeneralStyleProperties.Color;
                    tmpWidth = m_TmpAreaStyle.GeneralStyleProperties.LineWeight;

                    m_Pen = TALDANEX.Types.UserDefinedPen.GetPenByLineStyle(Convert.ToInt32(tmpWidth), tmpColor, m_TmpAreaStyle.GeneralStyleProperties.LineStyle);
                    // The fill brush keeps the style's fill color, which MouseMove uses for the
                    // filled preview.
                    blueBrush.Color = m_TmpAreaStyle.GeneralStyleProperties.FillColor;
                }
            }
        }

        public void MouseUp(object sender, MapEventArgs mapEventArgs)
        {
            if (mapEventArgs.Button == MouseButtons.Left)
            {
                if (m_IsDown)
                {
                    // A release at the press point is ignored; m_IsDown stays true, so the drag
                    // continues.
                    if (mapEventArgs.WorldX == m_Point.X && mapEventArgs.WorldY == m_Point.Y)
                    {
                        return;
                    }

                    if (showMeasuringCircleRadius != null)
                    {
                        showMeasuringCircleRadius.CircleLengthCompute = m_CircleRadius;
                    }

                    // The radius comes from the last MouseMove, not from the release position.
                    circleGeometry.Radius = m_CircleRadius;

                    if (_MPlotCircle == false)
                    {
                        if (m_Application.Map.MapToolCtrl.ElementCtrl != null)
                        {
                            try
                            {
                                // Any exception while adding the element is swallowed, so the tool
                                // still resets below.
                                MapToolAddElementArgs args = new MapToolAddElementArgs();
                                args.Element = circleGeometry;
                                args.Style = m_TmpAreaStyle;
                                TALDANEX.Entities.BaseEntityClass.CustomProperties attribute = new TALDANEX.Entities.BaseEntityClass.CustomProperties();
                                attribute.SetValueByName("name", "圆面");
                                args.Attribute = attribute;
                                m_Application.Map.MapToolCtrl.ElementCtrl.AddElement(null, args);
                            }
                            catch
                            {
                            }
                        }
                    }
                    else
                    {
                        // The outline is sampled every pi/8 radians. For k = 0 to 16 this covers 0
                        // to 2pi, so points[16] repeats points[0] and closes the ring. For
                        // example, with radius 10 and center (0,0), k = 4 gives about (0,10).
                        AppPoint[] points = new AppPoint[17];
                        for (int k = 0; k < 17; k++)
                        {
                            points[k].X = Math.Cos(k * 3.1415927 / 8) * m_CircleRadius + m_Point.X;
                            points[k].Y = Math.Sin(k * 3.1415927 / 8) * m_CircleRadius + m_Point.Y;
                        }

                        base.AfterDrawing(points);
                    }

                    // The press state is cleared only after a non-zero release, ready for the next
                    // circle.
                    m_IsDown = false;
                    m_PointsDown = new PointF[0];
                    m_GraphicDrawingCircle.Dispose();
                    ((MapView)sender).Refresh();
                }
            }
        }

        public void MouseEnter(object sender, MapEventArgs mapEventArgs)
        {
        }

        public void MouseMove(object sender, MapEventArgs mapEventArgs)
        {
            // The cursor is set on every move, whether or not a drag is active.
            m_Application.Map.ActivedMapview.Cursor = MapViewCursors.Mark;

            if (m_IsDown)
            {
                if (m_Point.X == mapEventArgs.WorldX && m_Point.Y == mapEventArgs.WorldY)
                {
                    return;
                }

                // This is the pixel distance from the press point, which serves as the radius of
                // the preview. For example, a press at (100,100) and a move to (103,104) give 5.
                m_Diameter = System.Convert.ToSingle(Math.Sqrt(Math.Pow(mapEventArgs.WindowX - m_PointsDown[0].X, 2) + Math.Pow(mapEventArgs.WindowY - m_PointsDown[0].Y, 2)));

                // The bounding box starts one radius up and left of the center, so with the
                // example above the box is at (95,95) and 10 by 10.
                lelfPoint.X = m_PointsDown[0].X - m_Diameter;
                lelfPoint.Y = m_PointsDown[0].Y - m_Diameter;

                // The view is refreshed first to erase the previous preview before drawing the new
                // one.
                tmp1MapView.Refresh();

                if (_MPlotCircle == false)
                {
                    m_GraphicDrawingCircle.DrawEllipse(m_Pen, lelfPoint.X, lelfPoint.Y, 2 * m_Diameter, 2 * m_Diameter);
                    m_GraphicDrawingCircle.FillEllipse(blueBrush, lelfPoint.X, lelfPoint.Y, 2 * m_Diameter, 2 * m_Diameter);
                }
                else
                {
                    m_GraphicDrawingCircle.DrawEllipse(m_Pen, lelfPoint.X, lelfPoint.Y, 2 * m_Diameter, 2 * m_Diameter);
                }

                // The world radius is computed separately from world coordinates, so it does not
                // depend on zoom. Z is ignored.
                m_CircleRadius = Math.Sqrt(Math.Pow(mapEventArgs.WorldX - m_Point.X, 2) + Math.Pow(mapEventArgs.WorldY - m_Point.Y, 2));

                if (showMeasuringCircleRadius != null)
                {
                    showMeasuringCircleRadius.CircleLengthCompute = m_CircleRadius;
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
            // A right click abandons the circle in progress without creating anything.
            if (mapEventArgs.Button == MouseButtons.Right)
            {
                m_PointsDown = new PointF[0];
                m_IsDown = false;
                ((MapView)sender).Refresh();
            }
        }

        /// <summary>
        /// A double click of either button also abandons the current circle.
        /// </summary>
        public void MouseDoubleClick(object sender, MapEventArgs mapEventArgs)
        {
            m_PointsDown = new PointF[0];
            m_IsDown = false;
            ((MapView)sender).Refresh();
        }

        private float m_Diameter = 0;
        private MeasuringCircleRadius showMeasuringCircleRadius = null;
        private bool m_IsDown = false;
        private AppPoint m_Point = new AppPoint();
        private SolidBrush blueBrush = new SolidBrush(Color.Red);
        private PointF[] m_PointsDown = new PointF[0];
        private double m_CircleRadius = 0;
        private PointF lelfPoint = new PointF();
        private MapView tmp1MapView = null;
        private Graphics m_GraphicDrawingCircle = null;
        /// <summary>
        /// Each switch to outline mode closes any open radius window and opens a new one owned by
        /// the active map view. Switching it off closes the window. Errors are swallowed.
        /// </summary>
        private void ShowCircleRadiusData()
        {
            try
            {
                if (_MPlotCircle == true)
                {
                    if (showMeasuringCircleRadius != null)
                    {
                        showMeasuringCircleRadius.Close();
                    }
                    showMeasuringCircleRadius = null;
                    showMeasuringCircleRadius = new MeasuringCircleRadius();
                    showMeasuringCircleRadius.ShowInTaskbar = false;
                    showMeasuringCircleRadius.Show((IWin32Window)m_Application.Map.ActivedMapview);
                }
                else
                {
                    if (showMeasuringCircleRadius != null)
                    {
                        showMeasuringCircleRadius.Close();
                        showMeasuringCircleRadius = null;
                    }
                }
            }
            catch
            {
            }
        }

        private CircleGeometry circleGeometry = new CircleGeometry();

        /// <summary>
        /// Stores the application cast to its concrete type; the cast throws if another type is
        /// passed.
        /// </summary>
        public override void Initialize(object TALDANEXApplication)
        {
            base.Initialize(TALDANEXApplication);
            m_Application = (TALDANEX.Frame.Application)TALDANEXApplication;
        }

        private bool _MPlotCircle = false;
    }
}

/*
 * Lets the user draw a filled regular polygon on a map view by pressing the left button at the
 * centre and moving the cursor to where the first vertex should sit. MouseDown records the centre
 * in both window and world coordinates and prepares the edge count, style, pen, brush and
 * graphics. MouseMove then redraws a screen-space preview again and again from m_PointsDown.
 * MouseUp or MouseDoubleClick recomputes the vertices in world coordinates from the release point
 * and hands a closed PolygonGeometry to the element controller. A non-empty m_PointsDown marks a
 * drawing in progress, and every ending path (commit, right click, Escape) empties it, resets the
 * radius, refreshes the view and disposes the pen, brush and graphics that the next MouseDown
 * recreates.
 */
using TALDANEX.Types;

namespace TALDANEX.Map.MapTool
{
    #region 正多边形
    /// <summary>
    /// 正多边形
    /// </summary>
    public class PlotRegularPolygon : DigitizeTool, TALDANEX.Types.IMapEvents
    {
        /// <summary>
        /// Pen for the preview outline; MouseDown replaces it from the area style, and it is
        /// disposed whenever a drawing ends.
        /// </summary>
        private System.Drawing.Pen m_pen = new System.Drawing.Pen(System.Drawing.Color.Black, 1f);
        /// <summary>
        /// Screen points of the drawing in progress: empty when idle, otherwise two entries, the
        /// centre at index 0 and the latest cursor position at index 1.
        /// </summary>
        private System.Drawing.Point[] m_PointsDown = new System.Drawing.Point[0];
        /// <summary>
        /// Preview radius in pixels, the distance between the two entries of m_PointsDown; while it
        /// is 0 a release commits nothing.
        /// </summary>
        private double m_DrawingPolygonRadius = 0;
        /// <summary>
        /// Screen vertices of the preview, resized to the edge count at each MouseDown and filled
        /// by ComputeVectors.
        /// </summary>
        private System.Drawing.Point[] m_Vertices = new System.Drawing.Point[0];
        /// <summary>
        /// Preview fill brush, replaced in MouseDown with the style's fill colour and disposed
        /// together with the pen.
        /// </summary>
        private System.Drawing.SolidBrush m_FillColor = new System.Drawing.SolidBrush(System.Drawing.Color.Red);

        /// <summary>
        /// 面样式对象
        /// </summary>
        private TALDANEX.Entities.Styles.AreaStyle m_TmpAreaStyle;
        /// <summary>
        /// 调用应用程序对象
        /// </summary>
        private TALDANEX.Frame.Application m_Application;
        /// <summary>
        /// 调用地图对象
        /// </summary>
        private TALDANEX.Map.View.MapView m_TmpMapview;
        /// <summary>
        /// 图形操作
        /// </summary>
        private System.Drawing.Graphics m_DrawRectRegularPolygon;
        /// <summary>
        /// 正N多边形边数
        /// </summary>
        private int m_AdgeCount = 5;
        /// <summary>
        /// 用户界面
        /// </summary>
        private SetEdge M_SetEdge;
        /// <summary>
        /// 记录圆心坐标
        /// </summary>
        private TALDANEX.Types.PointD m_RectPolygonCirclePoint = default(TALDANEX.Types.PointD);
        /// <summary>
        /// 正多边形N个顶点
        /// </summary>
        private TALDANEX.Types.PointD[] m_RectPolygonPoints = new TALDANEX.Types.PointD[0];

        /// <summary>
        /// Keeps the edge-count form so MouseDown can read it, then hides it and shows it again
        /// with the active map view as owner.
        /// </summary>
        public PlotRegularPolygon(SetEdge A, object TALDANEXApplication)
        { 
           m_Application = (TALDANEX.Frame.Application)TALDANEXApplication;
           M_SetEdge = A;
           A.Visible = false;
           A.Show(this.m_Application.Map.ActivedMapview);
        }

        /// <summary>
        /// Shows the given edge-count form again the same way the constructor does, owned by the
        /// active map view.
        /// </summary>
        public void XIANSHI(SetEdge A)
        {
            A.Visible = false;
            A.Show(this.m_Application.Map.ActivedMapview);
        }

        

        #region IMapEvents 成员

        /// <summary>
        /// The left button starts a drawing only when none is open, so a second press during a
        /// drawing is ignored; the right button cancels an open drawing.
        /// </summary>
        public void MouseDown(object sender, TALDANEX.Types.MapEventArgs mapEventArgs)
        {
            if (mapEventArgs.Button == System.Windows.Forms.MouseButtons.Left)
            {
                if (m_PointsDown.Length == 0)
                {
                    // Grows the array from 0 to 2 entries; index 1 stays at (0,0) until MouseMove
                    // overwrites it, and MouseMove updates the preview only once the length
                    // exceeds 1.
                    System.Array.Resize(ref m_PointsDown, m_PointsDown.Length + 2);
                    m_PointsDown[0] = mapEventArgs.WindowLocation;
                    m_RectPolygonCirclePoint = mapEventArgs.WorldLocation;
                    // The sender becomes the map view that receives the preview drawing and the
                    // refreshes when the drawing ends.
                    m_TmpMapview = (TALDANEX.Map.View.MapView)sender;
                    m_DrawRectRegularPolygon = m_TmpMapview.CreateGraphics();
                    m_DrawRectRegularPolygon.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

                    int I = 0;

                    try
                    {
                        // The edge count comes from the form's text box. Text that does not parse
                        // falls back to 5, and values below 5 are raised to 5. So "abc" and "3"
                        // both give a pentagon, while "8" gives an octagon.
                        I =  System.Convert.ToInt32(M_SetEdge.M_Txt.Text.ToString());
                    }
                    catch     
                    {
                        I = 5;
                    }

                    if (I < 5)
                        m_AdgeCount = 5;
                    else
                        m_AdgeCount = I;

                    // Both vertex arrays are reallocated to the new edge count, because
                    // ComputeVectors and ComputePolygonVectors index them from 0 to m_AdgeCount -
                    // 1.
                    m_Vertices = new System.Drawing.Point[m_AdgeCount];
                    m_RectPolygonPoints = new TALDANEX.Types.PointD[m_AdgeCount];
                    // Reset so that a release before any movement commits nothing.
                    m_DrawingPolygonRadius = 0;

                    try
                    {
                        // If the provider throws or returns null, the block below builds a default
                        // style: red outline, weight 1, red fill.
                        m_TmpAreaStyle = (TALDANEX.Entities.Styles.AreaStyle)this.m_Application.Map.MapToolCtrl.StyleProvider.GetStyle(TALDANEX.Entities.Styles.StyleType.AreaStyle);
                    }
                    catch { m_TmpAreaStyle = null; }

                    if (m_TmpAreaStyle == null)
                    {
                        m_TmpAreaStyle = new TALDANEX.Entities.Styles.AreaStyle();
                        m_TmpAreaStyle.GeneralStyleProperties.Color = System.Drawing.Color.Red;
                        m_TmpAreaStyle.GeneralStyleProperties.LineWeight = 1;
                        m_TmpAreaStyle.GeneralStyleProperties.FillColor = System.Drawing.Color.Red;
                    }

                    // The preview pen and brush take the line weight, colour, line style and fill
                    // colour from the same style that is later passed with the committed element.
                    m_pen = TALDANEX.Types.UserDefinedPen.GetPenByLineStyle(m_TmpAreaStyle.GeneralStyleProperties.LineWeight, m_TmpAreaStyle.GeneralStyleProperties.Color, m_TmpAreaStyle.GeneralStyleProperties.LineStyle);
                    m_FillColor = new System.Drawing.SolidBrush(m_TmpAreaStyle.GeneralStyleProperties.FillColor);
                }
            }
            else if (mapEventArgs.Button == System.Windows.Forms.MouseButtons.Right)
            {
                // Cancels the drawing in progress without adding anything.
                if (m_PointsDown.Length > 0)
                {
                    m_PointsDown = new System.Drawing.Point[0];
                    m_DrawingPolygonRadius = 0;
                    m_TmpMapview.Refresh();

                    // These objects are disposed here and recreated only at the next MouseDown, so
                    // nothing may draw with them between a cancel and the next start.
                    m_pen.Dispose();
                    m_FillColor.Dispose();
                    m_DrawRectRegularPolygon.Dispose();
                }
            }
        }

        #region 求出N个顶点坐标
        /// <summary>
        /// 求出N个顶点及返回地理坐标
        /// </summary>
        private void ComputePolygonVectors(TALDANEX.Types.MapEventArgs mapEventArgs)
        {
           // Computes the world-unit radius from the centre to the mouse's world position, and the
           // atan2 angle of that direction, so vertex 0 lands exactly under the cursor.
           double m_RectlPolygonRadius =  System.Math.Sqrt(System.Math.Pow(mapEventArgs.WorldY - m_RectPolygonCirclePoint.Y, 2) + System.Math.Pow(mapEventArgs.WorldX - m_RectPolygonCirclePoint.X, 2));
           double m_RectAngle = System.Math.Atan2(mapEventArgs.WorldY - m_RectPolygonCirclePoint.Y, mapEventArgs.WorldX - m_RectPolygonCirclePoint.X);
           // Spaces the vertices evenly around the circle. Example: centre (0,0), cursor (10,0)
           // and 5 edges give radius 10, angle 0 and a step of 72°. The vertices sit at 0°, 72°,
           // 144°, 216° and 288°, the first two being (10,0) and about (3.09,9.51).
           double m_RectAngleStep = 2 * System.Math.PI / m_AdgeCount;/*正m_AdgeCount边形*/
           double m_RectAngleInPoly = 0;

           for (int i =0;i<m_AdgeCount;i++)
           {
               m_RectAngleInPoly = m_RectAngleStep * i + m_RectAngle;
               m_RectPolygonPoints[i].X = System.Math.Cos(m_RectAngleInPoly) * m_RectlPolygonRadius + m_RectPolygonCirclePoint.X;
               m_RectPolygonPoints[i].Y = System.Math.Sin(m_RectAngleInPoly) * m_RectlPolygonRadius + m_RectPolygonCirclePoint.Y;
               // Every vertex takes the cursor's world Z, so the Z offsets written on commit are
               // all 0.
               m_RectPolygonPoints[i].Z = mapEventArgs.WorldZ;
           }
        }

        #endregion

        /// <summary>
        /// Commits only when a drawing is open and the preview radius is positive. A release
        /// without prior movement leaves the drawing open with the centre fixed, so a later move
        /// followed by a release or double click finishes it.
        /// </summary>
        public void MouseUp(object sender, TALDANEX.Types.MapEventArgs mapEventArgs)
        {
            if (mapEventArgs.Button == System.Windows.Forms.MouseButtons.Left)
            {
                if (m_PointsDown.Length > 0)
                {
                    if (m_DrawingPolygonRadius > 0)
                    {
                        // The vertices are recomputed from the release position in world
                        // coordinates, not taken from the screen preview.
                        try
                        {
                            #region 绘制正多边形
                            /*绘制正多边形，存储多个相对坐标点中，放到几何图元中*/
                            ComputePolygonVectors(mapEventArgs);
                            TALDANEX.Entities.Geometries.PolygonGeometry m_rectRegularPolygon = new TALDANEX.Entities.Geometries.PolygonGeometry();
                            m_rectRegularPolygon.Relatived = true;
                            // The matrix has one row more than the edge count. Row 0 holds vertex
                            // 0 as an absolute point, rows 1 to n-1 hold each vertex as an offset
                            // from vertex 0, and the last row is a zero offset that returns to
                            // vertex 0 and closes the ring. For the pentagon above that gives 6
                            // rows: (10,0,z), (-6.91,9.51,0), and so on, ending with (0,0,0).
                            m_rectRegularPolygon.Vectors = new double[m_AdgeCount + 1, 3];
                            for (int i = 0; i < m_AdgeCount + 1; i++)
                            {
                                if (i == 0)
                                {
                                    m_rectRegularPolygon.Vectors[0, 0] = m_RectPolygonPoints[0].X;
                                    m_rectRegularPolygon.Vectors[0, 1] = m_RectPolygonPoints[0].Y;
                                    m_rectRegularPolygon.Vectors[0, 2] = m_RectPolygonPoints[0].Z;
                                }
                                else if (i < m_AdgeCount)
                                {
                                    m_rectRegularPolygon.Vectors[i, 0] = m_RectPolygonPoints[i].X - m_RectPolygonPoints[0].X ;
                                    m_rectRegularPolygon.Vectors[i, 1] = m_RectPolygonPoints[i].Y - m_RectPolygonPoints[0].Y ;
                                    m_rectRegularPolygon.Vectors[i, 2] = m_RectPolygonPoints[i].Z - m_RectPolygonPoints[0].Z;
                                }
                                else
                                {
                                    m_rectRegularPolygon.Vectors[i, 0] = m_RectPolygonPoints[0].X - m_RectPolygonPoints[0].X;
                                    m_rectRegularPolygon.Vectors[i, 1] = m_RectPolygonPoints[0].Y - m_RectPolygonPoints[0].Y;
                                    m_rectRegularPolygon.Vectors[i, 2] = m_RectPolygonPoints[0].Z - m_RectPolygonPoints[0].Z;
                                }
                            }
                            // Without an element controller the geometry is dropped, but the
                            // finally block still ends the drawing.
                            if (this.m_Application.Map.MapToolCtrl.ElementCtrl != null)
                            {
                                MapToolAddElementArgs args = new MapToolAddElementArgs();
                                args.Element = m_rectRegularPolygon;
                                args.Style = m_TmpAreaStyle;
                                TALDANEX.Entities.BaseEntityClass.CustomProperties m_Props = new TALDANEX.Entities.BaseEntityClass.CustomProperties();
                                m_Props.SetValueByName("name", "正多边形");
                                args.Attribute = m_Props;
                                // The element carries the area style chosen at MouseDown and a
                                // custom "name" property.
                                this.m_Application.Map.MapToolCtrl.ElementCtrl.AddElement(null, args);
                            }
                            #endregion

                        }
                        catch
                        {

                        }
                        finally
                        {
                            // Runs whether the add succeeded or threw, since exceptions are
                            // swallowed, so the tool always returns to idle after a commit
                            // attempt.
                            m_PointsDown = new System.Drawing.Point[0];
                            m_DrawingPolygonRadius = 0;
                            m_TmpMapview.Refresh();

                            m_pen.Dispose();
                            m_FillColor.Dispose();
                            m_DrawRectRegularPolygon.Dispose();
                        }
                    }
                }
            }
        }

        public void MouseEnter(object sender, TALDANEX.Types.MapEventArgs mapEventArgs)
        { 
        
        }

        /// <summary>
        /// Sets the map cursor on every move, whether or not a drawing is open.
        /// </summary>
        public void MouseMove(object sender, TALDANEX.Types.MapEventArgs mapEventArgs)
        {
           
            m_Application.Map.ActivedMapview.Cursor = TALDANEX.Map.View.MapViewCursors.Mark;
            // Updates the preview only while a drawing is open; m_PointsDown is then exactly 2
            // long, so index Length - 1 is index 1.
            if (m_PointsDown.Length >1)
            {
                m_PointsDown[m_PointsDown.Length - 1] = mapEventArgs.WindowLocation;
                // Pixel radius between the centre and the cursor; at 0 no preview is drawn.
                m_DrawingPolygonRadius = System.Math.Sqrt(System.Math.Pow((m_PointsDown[1].X - m_PointsDown[0].X), 2) + System.Math.Pow((m_PointsDown[1].Y - m_PointsDown[0].Y), 2));
                if (m_DrawingPolygonRadius > 0)
                {
                    ComputeVectors();
                    // Refresh erases the previous preview before the new outline and fill are
                    // painted directly onto the view's graphics.
                    m_TmpMapview.Refresh();
                    m_DrawRectRegularPolygon.DrawPolygon(m_pen, m_Vertices);
                    m_DrawRectRegularPolygon.FillPolygon(m_FillColor, m_Vertices);
                    // The pause blocks the UI thread on each preview redraw, which limits how
                    // often the preview is repainted.
                    System.Threading.Thread.Sleep(70);//休息70毫秒    
                }
            }
        }
        
        public void  MouseLeave(object sender, TALDANEX.Types.MapEventArgs mapEventArgs)
        { 
        
        }

        public void MouseHover(object sender, TALDANEX.Types.MapEventArgs mapEventArgs)
        { 
        
        }
        
        public void MouseClick(object sender, TALDANEX.Types.MapEventArgs mapEventArgs)
        { 
        
        }

        /// <summary>
        /// Follows the same commit path as MouseUp, but the radius check sits inside the try. The
        /// finally block therefore ends the drawing even when the radius is 0, so a double click
        /// without movement cancels without adding anything.
        /// </summary>
        public void MouseDoubleClick(object sender, TALDANEX.Types.MapEventArgs mapEventArgs)
        {
            if (mapEventArgs.Button == System.Windows.Forms.MouseButtons.Left)
            {
                if (m_PointsDown.Length > 0)
                {
                    try
                    {
                        if (m_DrawingPolygonRadius > 0)
                        {
                            #region 绘制正多边形

                            ComputePolygonVectors(mapEventArgs);
                            TALDANEX.Entities.Geometries.PolygonGeometry m_rectRegularPolygon = new TALDANEX.Entities.Geometries.PolygonGeometry();
                            m_rectRegularPolygon.Relatived = true;
                            m_rectRegularPolygon.Vectors = new double[m_AdgeCount + 1, 3];
                            for (int i = 0; i < m_AdgeCount + 1; i++)
                            {
                                if (i == 0)
                                {
                                    m_rectRegularPolygon.Vectors[0, 0] = m_RectPolygonPoints[0].X;
                                    m_rectRegularPolygon.Vectors[0, 1] = m_RectPolygonPoints[0].Y;
                                    m_rectRegularPolygon.Vectors[0, 2] = m_RectPolygonPoints[0].Z;
                                }
                                else if (i < m_AdgeCount)
                                {
                                    m_rectRegularPolygon.Vectors[i, 0] = m_RectPolygonPoints[i].X - m_RectPolygonPoints[0].X ;
                                    m_rectRegularPolygon.Vectors[i, 1] = m_RectPolygonPoints[i].Y - m_RectPolygonPoints[0].Y;
                                    m_rectRegularPolygon.Vectors[i, 2] = m_RectPolygonPoints[i].Z - m_RectPolygonPoints[0].Z;
                                }
                                else
                                {
                                    m_rectRegularPolygon.Vectors[i, 0] = m_RectPolygonPoints[0].X - m_RectPolygonPoints[0].X;
                                    m_rectRegularPolygon.Vectors[i, 1] = m_RectPolygonPoints[0].Y - m_RectPolygonPoints[0].Y;
                                    m_rectRegularPolygon.Vectors[i, 2] = m_RectPolygonPoints[0].Z - m_RectPolygonPoints[0].Z;
                                }
                            }
                            if (this.m_Application.Map.MapToolCtrl.ElementCtrl != null)
                            {
                                MapToolAddElementArgs args = new MapToolAddElementArgs();
                                args.Element = m_rectRegularPolygon;
                                args.Style = m_TmpAreaStyle;
                                TALDANEX.Entities.BaseEntityClass.CustomProperties m_Props = new TALDANEX.Entities.BaseEntityClass.CustomProperties();
                               

                                m_Props.SetValueByName("name", "正多边形");
                                args.Attribute = m_Props;

                                this.m_Application.Map.MapToolCtrl.ElementCtrl.AddElement(null, args);
                            }

                            #endregion
                        }
                    }
                    catch
                    { 
                    
                    }
                    finally
                    {
                        m_PointsDown = new System.Drawing.Point[0];
                        m_DrawingPolygonRadius = 0;
                        m_TmpMapview.Refresh();

                        m_pen.Dispose();
                        m_FillColor.Dispose();
                        m_DrawRectRegularPolygon.Dispose();
                    }
                }
            }
        }

        #endregion

        #region 计算屏幕坐标

        /// <summary>
        /// 计算屏幕坐标
        /// </summary>
        private void ComputeVectors()
        {
            /*存储正多边形顶点(屏幕上坐标)*/
              double m_DrawingAngle = System.Math.Atan2(m_PointsDown[1].Y - m_PointsDown[0].Y, m_PointsDown[1].X - m_PointsDown[0].X);
              // Uses the same construction as ComputePolygonVectors, but in pixels around the
              // screen centre, with vertex 0 pointing at the cursor.
              double m_DrawingPolygonAngleStep = 2 * System.Math.PI / m_AdgeCount;/*正m_AdgeCount边形*/
              double m_DrawingPolygonAngleInPoly = 0.0;

              for (int i = 0; i < m_AdgeCount; i++)
              {
                  m_DrawingPolygonAngleInPoly = m_DrawingPolygonAngleStep * i + m_DrawingAngle;
                  // Each offset is truncated toward zero to an int before the centre is added, so
                  // an offset of 3.9 becomes 3 and vertices can sit up to a pixel inside the exact
                  // circle.
                  m_Vertices[i].X = (int)(System.Math.Cos(m_DrawingPolygonAngleInPoly) * m_DrawingPolygonRadius) + m_PointsDown[0].X;
                  m_Vertices[i].Y = (int)(System.Math.Sin(m_DrawingPolygonAngleInPoly) * m_DrawingPolygonRadius) + m_PointsDown[0].Y;
              }
        }

        #endregion

        /// <summary>
        /// After base initialisation, stores the application and hooks Escape handling onto the map
        /// view that is active at this moment.
        /// </summary>
        public override void Initialize(object TALDANEXApplication)
        {
            base.Initialize(TALDANEXApplication);
            m_Application = (TALDANEX.Frame.Application)TALDANEXApplication;
            this.m_Application.Map.ActivedMapview.KeyDown += new System.Windows.Forms.KeyEventHandler(Esc_KeyDown);
        }

        /// <summary>
        /// Escape cancels an open drawing in exactly the way a right click does, leaving the tool
        /// idle.
        /// </summary>
        private void Esc_KeyDown(object sender, System.Windows.Forms.KeyEventArgs mapEventArgs)
        {
            if (mapEventArgs.KeyCode == System.Windows.Forms.Keys.Escape)
            {
                if (m_PointsDown.Length > 0)
                {
                    m_PointsDown = new System.Drawing.Point[0];
                    m_DrawingPolygonRadius = 0;
                    m_TmpMapview.Refresh();

                    m_pen.Dispose();
                    m_FillColor.Dispose();
                    m_DrawRectRegularPolygon.Dispose();
                }
            }
        }
    }
    #endregion
}

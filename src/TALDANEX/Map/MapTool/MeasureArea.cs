/*
 * Measures the area and perimeter of a polygon that the user clicks out on the active map view,
 * and shows both in an AreaFrom window. MouseMove snaps the cursor through PointCatching,
 * refreshes line, fill and text styles from the style provider, and pushes the latest area string
 * to the form; MouseClick appends the snapped point as a vertex. Render draws the polygon in
 * progress, closed through the cursor, and recomputes area and perimeter through CalculateArea on
 * every frame. A left double click freezes the polygon and adds it through the element controller,
 * the next mouse down removes it again, and a right button press drops the last vertex.
 */
using System;
using TALDANEX.Types;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using TALDANEX.Map.Rendering;
using TALDANEX.Frame.Extension;
using TALDANEX.Map.MapToolBase;
using TALDANEX.Math;
using TALDANEX.Map.View;
using TALDANEX.Entities.Geometries;
using TALDANEX.Entities.Styles;
using TALDANEX.Map.Elements;
using TALDANEX.Entities.BaseEntityClass;
using TALDANEX.Entities.FeatureEntity;
using TALDANEX.Map.Layers;
using TALDANEX.CoordSystem;
using RenderStyle = TALDANEX.Map.Rendering.RenderStyle;


namespace TALDANEX.Map.MapTool
{
    public class MeasureArea : DigitizeTool, IMapEvents, IRenderable2D
	{
        private GraphLayer m_GraphLayer;

        #region IMapEvents 成员


        /// <summary>
        /// Result window, created on the first left click; clear and CalculateArea write to it, so
        /// it has to exist before either runs.
        /// </summary>
        AreaFrom form;
        /// <summary>
        /// World-coordinate vertices of the polygon being measured; each left click adds one and
        /// each right button press removes one.
        /// </summary>
        PointD[] point = new PointD[0];
        /// <summary>
        /// Latest cursor position in world coordinates after snapping; Render uses it as the end of
        /// the rubber band.
        /// </summary>
        PointD point3 = new PointD();
        /// <summary>
        /// Area text with m_DataJingDu decimals; Render and clear write it, and MouseMove and
        /// MouseDoubleClick parse it back.
        /// </summary>
        string area = null;
        /// <summary>
        /// True from the first vertex until the double click; while it is false, the next left
        /// click starts over through clear.
        /// </summary>
        private bool m_IsMeasuring = false;
        /// <summary>
        /// Number of decimals for area and perimeter, read from the general settings on each left
        /// click.
        /// </summary>
        private int m_DataJingDu;
        bool pub = false;
        /// <summary>
        /// Outline pen that MouseMove rebuilds from the current line style.
        /// </summary>
        Pen pen = new Pen(Color.Black, 3); 	
		/// <summary>
		/// Color Render uses for both the rubber-band line and the polygon fill; MouseMove sets it
		/// from FillColor.
		/// </summary>
		Color  c = Color.FromArgb(0,Color.Transparent);
		
		/// <summary>
		/// Set by the double click to switch Render from the live polygon through the cursor to the
		/// frozen vertex ring; clear resets it.
		/// </summary>
		bool m_vectors = false;
        bool Vectors = true;

        Font font = new Font("宋体", 16);

        /// <summary>
        /// Polygon passed to the element controller on a double click; MeasureAreaReMove finds the
        /// element again by comparing against this reference.
        /// </summary>
        public PolygonGeometry polygonGeometry = null;

        GeometryElement element = null;
        GeometryElement t_element = null;

        AreaStyle tmpAreaStyle = null;
        LinearStyle tmpLinearStyle = null;
        TextStyle tmpTextStyle = null;

        TextGeometry textGeometry = null;

        bool isDown = false;

        /// <summary>
        /// Set when a polygon has been added through the element controller, so that the next
        /// MouseDown removes it before doing anything else.
        /// </summary>
        public bool flage = false;

        TALDANEX.Frame.Application m_Application = null;

        /// <summary>
        /// Snapping helper created by Initialize(object); MouseMove calls it, so Initialize has to
        /// run before mouse moves arrive.
        /// </summary>
        PointCatching m_PointCatching = null;

        bool IsMark = true;

        /// <summary>
        /// Becomes true on the first left click, after which MouseMove refreshes the form's area
        /// text; clear does not reset it.
        /// </summary>
        bool s = false;


        /// <summary>
        /// Snapped position copied from point3 at the end of each MouseMove; MouseClick takes new
        /// vertices from here.
        /// </summary>
        PointD catchingPointD = new PointD();
        /// <summary>
        /// Line color, line width and fill color that MouseMove resolves from the style provider or
        /// from the red defaults.
        /// </summary>
        System.Drawing.Color LineColor;

        int LineW;

        Color FillColor;

        string m_TextFontFamily;
        Color m_TextColor;

        public MeasureArea()
		{
			m_IsMeasuring = false;
            pub = false;
		}

        /// <summary>
        /// Unlike Initialize(object), this constructor does not create the point snapper.
        /// </summary>
        public MeasureArea(TALDANEX.Frame.Application TALDANEXApplication)
            :base()
		{
            m_Application = TALDANEXApplication;
            m_IsMeasuring = false;
            pub = false;
        }

        ///// <summary>
        ///// 通过应用程序钩子对象,进行初始化
        ///// </summary>
        public override void Initialize(object TALDANEXApplication)
        {
            // The hook object is cast directly, so it must be a TALDANEX.Frame.Application,
            // otherwise the cast throws.
            m_Application = (TALDANEX.Frame.Application)TALDANEXApplication;
            //设置鼠标样式
            ((System.Windows.Forms.Control)m_Application.Map.ActivedMapview).Cursor = TALDANEX.Map.View.MapViewCursors.Mark;

            m_PointCatching = new PointCatching(m_Application);
        }

        protected override void OnDispose()
		{
            // Hiding the form and dropping the reference makes the next left click create a new
            // AreaFrom.
            if (form!= null)
            {
                pub = false;
                form.Visible = false;
                form = null;
             }
        }

        ///// <summary>
        ///// 图形图层对象
        ///// </summary>
        public GraphLayer GraphLayer
        {
            get
            {
                return m_GraphLayer;
            }
            set
            {
                m_GraphLayer = value;
            }
        }
       
        public void MouseClick(Object sender, MapEventArgs mapEventArgs)
        {
            if (mapEventArgs.Button == System.Windows.Forms.MouseButtons.Left)
            {
                m_Application.Map.ActivedMapview.Renderable.IsRender = true;
                m_Application.Map.ActivedMapview.IsRenderStart = false;

                //判断精度
                TALDANEX.Frame.SettingValue data = m_Application.Environment.Setting[TALDANEX.Map.EnvironmentPath.GeneralSettingPathes.DataJingduPath];
                // Precision is 3 when the setting is absent; a value that fails int.Parse also
                // falls back to 3 and shows a message.
                if (data == null)
                    m_DataJingDu = 3;
                else
                {
                    try
                    {
                        m_DataJingDu = int.Parse(data.Value.ToString());
                    }
                    catch
                    {
                        m_DataJingDu = 3;
                        MessageBox.Show("数据精度设置有误，本次默认“精度”为3，您可以在“环境设置内”重新进行设置！");
                    }
                }
           

                // Created once and shown, owned by the active view, at the view's top-left screen
                // corner.
                if (form == null)
                {
                    form = new AreaFrom();
                    form.Location = ((System.Windows.Forms.Control)m_Application.Map.ActivedMapview).PointToScreen(new System.Drawing.Point(0, 0));
                    form.StartPosition = FormStartPosition.Manual;
                    form.Show(m_Application.Map.ActivedMapview);
                }

                if (form != null)
                {
                    // A form hidden by a right-click abandon or by MeasureAreaReMove is shown
                    // again at the same corner.
                    if (!form.Visible)
                    {
                        form.Location = ((System.Windows.Forms.Control)m_Application.Map.ActivedMapview).PointToScreen(new System.Drawing.Point(0, 0));
                        form.StartPosition = FormStartPosition.Manual;
                        form.Show(m_Application.Map.ActivedMapview);
                    }
                }

                // A click after a finished or abandoned measurement starts a fresh polygon; clear
                // dereferences form, which exists by this point.
                if (!m_IsMeasuring)
                    clear();

                //实现每次创建都创建一个新窗口效果
                if (!s)
                {
                    if (form == null)
                        form = new AreaFrom();
                    if (!form.Visible)
                        form.Show(m_Application.Map.ActivedMapview);
                    s = true;
                }


                // The world coordinates from the event are replaced by the snapped position from
                // the last MouseMove, so the vertex lands where the cursor marker was. Example: a
                // click at (100.2, 50.7) snapped to (100, 50) stores (100, 50).
                Array.Resize(ref point, point.Length + 1);
                point[point.Length - 1] = new PointD(mapEventArgs.WorldX, mapEventArgs.WorldY, 0);
                point[point.Length - 1].X = catchingPointD.X;
                point[point.Length - 1].Y = catchingPointD.Y;
                m_IsMeasuring = true;
                m_IsRender = true;
            }
        }

        public void MouseDoubleClick(Object sender, MapEventArgs mapEventArgs)
        {
            if (mapEventArgs.Button == System.Windows.Forms.MouseButtons.Left)
            {
                // The polygon element is built only with at least three vertices; the state
                // changes after this block run on every left double click.
                if (point.Length > 2)
                {
                    isDown = false;
                  
                    polygonGeometry = new PolygonGeometry();

                    // There are n+1 rows: the first holds the absolute first vertex, the middle
                    // rows hold offsets from it, and the last holds a zero offset that closes the
                    // ring. Example: vertices (10,20), (14,20), (14,23) give rows (10,20), (4,0),
                    // (4,3), (0,0).
                    polygonGeometry.Vectors = new double[point.Length + 1, 3];
                    for (int i = 0; i < point.Length + 1; i++)
                    {
                        if (i == 0)
                        {
                            polygonGeometry.Vectors[0, 0] = point[0].X;
                            polygonGeometry.Vectors[0, 1] = point[0].Y;
                            polygonGeometry.Vectors[0, 2] = 0;
                        }
                        if (i != 0 && i != point.Length)
                        {
                            polygonGeometry.Vectors[i, 0] = point[i].X - point[0].X;
                            polygonGeometry.Vectors[i, 1] = point[i].Y - point[0].Y;
                            polygonGeometry.Vectors[i, 2] = 0;
                        }
                        if (i == point.Length)
                        {
                            polygonGeometry.Vectors[i, 0] = point[0].X - point[0].X;
                            polygonGeometry.Vectors[i, 1] = point[0].Y - point[0].Y;
                            polygonGeometry.Vectors[i, 2] = 0;
                        }
                    }

                    textGeometry = new TALDANEX.Entities.Geometries.TextGeometry();
                    textGeometry.TextLabel = form.GetAreaText;
                    textGeometry.Angle = 0;
                    textGeometry.FLabel = form.GetAreaText;
                    textGeometry.Justification = TALDANEX.Entities.Geometries.TextJustType.MiddleCenter;
                    textGeometry.Angle = 0;
                    // The label sits at the mean of the vertices, for example (12.67, 21) for the
                    // three vertices above.
                    double x = 0;
                    double y = 0;
                    for (int i = 0; i < point.Length; i++)
                    {
                        x += point[i].X;
                        y += point[i].Y;
                    }
                    textGeometry.Origin.X = (x / point.Length);
                    textGeometry.Origin.Y = (y / point.Length);
                    textGeometry.Origin.Z = 0;
                    t_element = new GeometryElement();
                    t_element.Geometry = textGeometry;
                    t_element.Style = tmpTextStyle;
                    t_element.UserCustomStyle = true;///这句用于提醒编辑器图元
                    element = new GeometryElement();
                    element.Geometry = polygonGeometry;
                    element.Style = tmpAreaStyle;
                    element.UserCustomStyle = true;	///这句用于提醒编辑器图元

                    // The polygon is added only when an element controller exists; flage then
                    // makes the next MouseDown remove it.
                    if (m_Application.Map.MapToolCtrl.ElementCtrl != null)
                    {
                        MapToolAddElementArgs arg = new MapToolAddElementArgs();
                        arg.Element = polygonGeometry;
                        arg.Style = tmpAreaStyle;
                        CustomProperties Attribute = new CustomProperties();
                        arg.Attribute = Attribute;
                        m_Application.Map.MapToolCtrl.ElementCtrl.AddElement(null, arg);
                        flage = true;
                    }
                }


                // From here on, Render draws the frozen ring without the cursor, and the next left
                // click starts a new measurement.
                m_vectors = true;
                Vectors = false;
                m_IsMeasuring = false;

                // area holds the string that Render formatted on the last frame.
                form.Area = Double.Parse(area).ToString("F" + m_DataJingDu);
                form.round();
                m_IsRender = false;
                m_Application.Map.ActivedMapview.Renderable.IsRender = true;
                m_Application.Map.ActivedMapview.IsRenderStart = true;
            }
          
           
        }

        public void MouseDown(Object sender, MapEventArgs mapEventArgs)
        {
            // A polygon left on the map by the previous double click is removed on any button
            // press, and the form is shown again.
            if (flage == true)
            {
                MeasureAreaReMove();
                form.Visible = true;
                flage = false;
            }

            if (mapEventArgs.Button == System.Windows.Forms.MouseButtons.Right)
            {
                // Each right press drops the newest vertex; once fewer than two vertices remain,
                // the measurement is abandoned and the form hidden.
                if (point.Length > 0)
                {
                    Array.Resize(ref point, point.Length - 1);
                    if (point.Length < 2)
                    {
                        form.Visible = false;
                        clear();
                        m_IsRender = true;
                        m_Application.Map.ActivedMapview.Renderable.IsRender = true;
                        m_Application.Map.ActivedMapview.IsRenderStart = true;

                    }
                }
            }
        }

        public void MouseMove(Object sender, MapEventArgs mapEventArgs)
        {
            ((System.Windows.Forms.Control)m_Application.Map.ActivedMapview).Cursor = TALDANEX.Map.View.MapViewCursors.Mark;


            // point3 starts at the raw world position; when CatchPoint returns false, it is
            // replaced by the helper's CursorPoint.
            point3.X = mapEventArgs.WorldX;
            point3.Y = mapEventArgs.WorldY;
            IsMark = m_PointCatching.CatchPoint(mapEventArgs.WorldX,mapEventArgs.WorldY);
            if (!IsMark)
            {
                point3.X = m_PointCatching.CursorPoint.X;
                point3.Y = m_PointCatching.CursorPoint.Y;
            }
            catchingPointD = point3;
           

            try
            {
                // Styles are read again from the provider on every move, and a lookup that throws
                // counts as no style.
                tmpLinearStyle = (LinearStyle)m_Application.Map.MapToolCtrl.StyleProvider.GetStyle(StyleType.Linear);
            }
            catch
            {
                tmpLinearStyle = null;
            }
            if (tmpLinearStyle == null)
            {
                LineColor = System.Drawing.Color.Red;
                LineW = 2;
                tmpLinearStyle = new LinearStyle();
                tmpLinearStyle.GeneralStyleProperties.Color = LineColor;
                tmpLinearStyle.GeneralStyleProperties.LineWeight = LineW;
            }
            else
            {
                // A fully opaque provider color is not used, and the tool falls back to red with
                // width 2; color and weight are taken from the style only when the color is
                // translucent.
                if (tmpLinearStyle.GeneralStyleProperties.Color.A == 255)
                {
                    LineColor = System.Drawing.Color.Red;
                    LineW = 2;
                }
                else
                {
                    LineColor = tmpLinearStyle.GeneralStyleProperties.Color;
                    LineW = tmpLinearStyle.GeneralStyleProperties.LineWeight;
                }
            }



            try
            {
                tmpAreaStyle = (AreaStyle)m_Application.Map.MapToolCtrl.StyleProvider.GetStyle(StyleType.Area);
                // The provider's area style gets a red fill at alpha 100 before its outline color
                // is checked.
                tmpAreaStyle.GeneralStyleProperties.FillColor = System.Drawing.Color.FromArgb(100, System.Drawing.Color.Red);
            }
            catch
            {
                tmpAreaStyle = null;
            }
            // This block runs after the linear one and overwrites LineColor and LineW, so the pen
            // built below uses the area style's values.
            if (tmpAreaStyle == null)
            {
                LineColor = System.Drawing.Color.Red;
                LineW = 2;
                FillColor = System.Drawing.Color.FromArgb(100, System.Drawing.Color.Red);
                tmpAreaStyle = new AreaStyle();
                tmpAreaStyle.GeneralStyleProperties.Color = LineColor;
                tmpAreaStyle.GeneralStyleProperties.FillColor = FillColor;
                tmpAreaStyle.GeneralStyleProperties.LineWeight = LineW;
            }
            else
            {
                if (tmpAreaStyle.GeneralStyleProperties.Color.A == 255)
                {
                    LineColor = System.Drawing.Color.Red;
                    LineW = 2;
                    FillColor = System.Drawing.Color.FromArgb(100, System.Drawing.Color.Red);
                }
                else
                {
                    LineColor = tmpAreaStyle.GeneralStyleProperties.Color;
                    LineW = tmpAreaStyle.GeneralStyleProperties.LineWeight;
                    FillColor = tmpAreaStyle.GeneralStyleProperties.FillColor;
                }
            }


            try
            {
                // The provider's text style is given fixed sizes, font, frame and draw mode; the
                // fallback below sets the same values.
                tmpTextStyle = (TextStyle)m_Application.Map.MapToolCtrl.StyleProvider.GetStyle(StyleType.Text);
                tmpTextStyle.textStyleProperties.CharSpacing = 1.5;
            tmpTextStyle.textStyleProperties.TextHeightg = 20;
            tmpTextStyle.textStyleProperties.TextWidth = 10;
            tmpTextStyle.textStyleProperties.LineSpacing = 1.5;
            tmpTextStyle.textStyleProperties.TextFont = "宋体";
            tmpTextStyle.textStyleProperties.ViewDependable = false;
            
            tmpTextStyle.GeneralStyleProperties.LineWeight = 2;
            tmpTextStyle.GeneralStyleProperties.LineStyle = 1;
            tmpTextStyle.GeneralStyleProperties.FrameColor = Color.Black;
            tmpTextStyle.GeneralStyleProperties.TextDrawMode = TextdrawMode.TS_ALIGNBASELINE | TextdrawMode.TS_ALIGNBOTTOM | TextdrawMode.TS_ALIGNCENTER | TextdrawMode.TS_ALIGNLEFT | TextdrawMode.TS_ALIGNRIGHT | TextdrawMode.TS_ALIGNTOP | TextdrawMode.TS_ALIGNTOPLINE | TextdrawMode.TS_ALIGNVCENTER | TextdrawMode.TS_FRAME | TextdrawMode.TS_KERN | TextdrawMode.TS_OUTPUTTDF;

            tmpTextStyle.textStyleProperties.Angle = 0;
            }
            catch
            {
                tmpTextStyle = null;
            }
            // Fallback text style with the same metrics, a green background and line style 2.
            if (tmpTextStyle == null)
	        {
		       tmpTextStyle = new TextStyle();
               m_TextFontFamily = "宋体";
               m_TextColor=Color.Green;
               tmpTextStyle.textStyleProperties.TextFont = m_TextFontFamily;
               tmpTextStyle.textStyleProperties.BKColor = m_TextColor;
               

               tmpTextStyle.textStyleProperties.CharSpacing = 1.5;
               tmpTextStyle.textStyleProperties.TextHeightg = 20;
               tmpTextStyle.textStyleProperties.TextWidth = 10;
               tmpTextStyle.textStyleProperties.LineSpacing = 1.5;
               tmpTextStyle.textStyleProperties.TextFont = "宋体";
               tmpTextStyle.textStyleProperties.ViewDependable = false;
            
               tmpTextStyle.GeneralStyleProperties.LineWeight = 2;
               tmpTextStyle.GeneralStyleProperties.LineStyle = 2;
               tmpTextStyle.GeneralStyleProperties.FrameColor = Color.Black;
               tmpTextStyle.GeneralStyleProperties.TextDrawMode =TextdrawMode.TS_ALIGNBASELINE| TextdrawMode.TS_ALIGNBOTTOM | TextdrawMode.TS_ALIGNCENTER | TextdrawMode.TS_ALIGNLEFT | TextdrawMode.TS_ALIGNRIGHT | TextdrawMode.TS_ALIGNTOP | TextdrawMode.TS_ALIGNTOPLINE | TextdrawMode.TS_ALIGNVCENTER | TextdrawMode.TS_FRAME | TextdrawMode.TS_KERN | TextdrawMode.TS_OUTPUTTDF ;

               tmpTextStyle.textStyleProperties.Angle = 0;

	        }
            else
            {
                m_TextFontFamily = tmpTextStyle.textStyleProperties.TextFont;
                m_TextColor = tmpTextStyle.textStyleProperties.BKColor;
            } 

              //线样式
            try
            {
                // If building the styled pen throws, the existing pen keeps its pattern and only
                // its color and width change.
                if(tmpLinearStyle!=null)
                    pen = TALDANEX.Types.UserDefinedPen.GetPenByLineStyle(LineW, LineColor, tmpLinearStyle.GeneralStyleProperties.LineStyle);
            }
            catch
            {
                pen.Color = LineColor;
                pen.Width = LineW;
            }


              //填充样式
            c = FillColor;

            // After the first click, the area Render computed on the last frame is pushed to the
            // form on each move.
            if (s)
            {
                form.Area = Double.Parse(area).ToString("F" + m_DataJingDu);
                form.round();
            }
            // A redraw is requested only during a measurement, so the rubber band follows the
            // cursor.
            if (m_IsMeasuring)
            {
                m_Application.Map.ActivedMapview.Renderable.IsRender = true;
            }
        }

        public void MouseEnter(Object sender, MapEventArgs mapEventArgs)
        {
        }

        public void MouseHover(Object sender, MapEventArgs mapEventArgs)
        {
        }

        public void MouseLeave(Object sender, MapEventArgs mapEventArgs)
        {
        }

        public void MouseUp(Object sender, MapEventArgs mapEventArgs)
        {
        }

        /// <summary>
        /// Removes the element that holds this tool's last polygon from the graph layers in the layer
        /// list named "绘制层". It returns false when an exception occurs.
        /// </summary>
        public bool MeasureAreaReMove()///成功返回为真
        {
            try
            {

                GraphLayer graphlayer;

                //定位到绘制层
                for (int a = 0; a < m_Application.Map.MapObjects.Count; a++)
                {
                    if (m_Application.Map.MapObjects[a] is RenderableObjectList)
                    {
                        RenderableObjectList mo = (RenderableObjectList)m_Application.Map.MapObjects[a];
                        if (mo.Name == "绘制层")
                        {
                            int c = mo.Count;
                            if (c > 0)
                            {
                                //遍历绘制层
                                for (int i = 0; i < c; i++)                                    
                                {
                                    graphlayer = mo.ObjectList[i] as GraphLayer;
                                    if (m_Application.Map.MapToolCtrl.ElementCtrl != null)
                                    {
                                        MapToolRemoveArgs arg = new MapToolRemoveArgs();
                                        // The element is matched by reference to the polygon from
                                        // the last double click; layers that do not hold it are
                                        // skipped.
                                        arg.Element = graphlayer.GeoElements.Find(delegate(GeoElement ge) { return ge is GeometryElement && ((GeometryElement)ge).Geometry == polygonGeometry; });
                                        if (arg.Element == null) continue;
                                        m_Application.Map.MapToolCtrl.ElementCtrl.RemoveElement(null, arg);
                                    }
                                }

                            }
                        }
                    }

                }
                // The form is hidden even when nothing was found; MouseDown shows it again right
                // after this call.
                form.Visible = false;
                return true;
            }
            catch (Exception)
            {
                return false;
            }

        }
        #endregion

        #region IRenderable2D 成员 注意

        public RenderStyle RenderStyle
        {
            get
            {
                return RenderStyle.General;
            }
            set
            {
                ;
            }
        }

        public void Initialize(DrawArgs2D drawArgs)
        {
        }

        public bool IsInitialized
        {
            get
            {
                return true;
            }
            set
            {
                ;
            }
        }

        public void Render(DrawArgs2D drawArgs)
        {
            // With no vertices nothing is drawn and m_IsRender is cleared, so the next Update lets
            // the renderable sleep.
            if (point.Length != 0)
            {
                if (point.Length == 1)
                {
                    // The points are shifted by the view center, converted to pixels with a clone
                    // of the current transform, and drawn under an identity transform, which is
                    // restored afterwards.
                    Matrix mx = drawArgs.Graphics.Transform.Clone();
                    PointF[] pf = new PointF[2];
                    pf[0].X = (float)(point[0].X - m_Application.Map.ActivedMapview.CenterX);
                    pf[0].Y = (float)(point[0].Y - m_Application.Map.ActivedMapview.CenterY);
                    pf[1].X = (float)(point3.X - m_Application.Map.ActivedMapview.CenterX);
                    pf[1].Y = (float)(point3.Y - m_Application.Map.ActivedMapview.CenterY);
                    mx.TransformPoints(pf);
                    drawArgs.Graphics.Transform = new Matrix();
                    drawArgs.Graphics.DrawLine(new Pen(c, 2), pf[0], pf[1]);
                    drawArgs.Graphics.Transform = mx;
                }
                else
                {
                    Matrix mx = drawArgs.Graphics.Transform.Clone();
                    // The two extra slots hold the cursor point and a copy of the first vertex
                    // that closes the ring. Example: with 3 vertices, temPointD and pf have 5
                    // entries and tmpPointFs has 4.
                    TALDANEX.Types.PointD[] temPointD = new TALDANEX.Types.PointD[point.Length + 2];
                    PointF[] pf = new PointF[temPointD.Length];
                    for (int i = 0; i < point.Length; i++)
                    {
                        temPointD[i] = point[i];
                    }
                    if (!m_vectors)
                    {
                        temPointD[temPointD.Length-2] = point3;
                        temPointD[temPointD.Length-1] = temPointD[0];
                        // tmpPointFs holds the unshifted vertices plus the cursor, so the live
                        // area and perimeter include the cursor position.
                        PointF[] tmpPointFs = new PointF[temPointD.Length-1];
                        for (int i = 0; i < temPointD.Length-1; i++)
                        {
                            tmpPointFs[i] = temPointD[i].PointF;
                            temPointD[i].X = temPointD[i].X - m_Application.Map.ActivedMapview.CenterX;
                            temPointD[i].Y = temPointD[i].Y - m_Application.Map.ActivedMapview.CenterY;
                            pf[i] =  temPointD[i].PointF;
                        }
                        temPointD[temPointD.Length-1].X=temPointD[temPointD.Length-1].X - m_Application.Map.ActivedMapview.CenterX;
                        temPointD[temPointD.Length-1].Y = temPointD[temPointD.Length - 1].Y - m_Application.Map.ActivedMapview.CenterY;
                        pf[temPointD.Length - 1] = temPointD[temPointD.Length-1].PointF;
                        mx.TransformPoints(pf);
                        // Recomputed on every frame; CalculateArea also writes the perimeter into
                        // the form.
                        area = string.Format("{0:F" + m_DataJingDu + "}", CalculateArea(tmpPointFs));
                        drawArgs.Graphics.Transform = new Matrix();
                        drawArgs.Graphics.FillPolygon(new SolidBrush(c), pf);
                        drawArgs.Graphics.Transform = mx;
                    }
                    else
                    {
                        // After the double click, the cursor slot is overwritten with the first
                        // vertex and the array is trimmed. The ring is drawn in center-relative
                        // map coordinates; the area uses the unshifted vertices.
                        PointF[] tmpPointFs = new PointF[point.Length];
                        for (int i = 0; i < point.Length; i++)
                        {
                            tmpPointFs[i] = point[i].PointF;
                            pf[i] = new PointF((float)(point[i].X - m_Application.Map.ActivedMapview.CenterX), (float)(point[i].Y - m_Application.Map.ActivedMapview.CenterY));
                        }
                        pf[pf.Length - 2] = pf[0];
                        Array.Resize(ref pf, pf.Length - 1);
                        drawArgs.Graphics.FillPolygon(new SolidBrush(c), pf);
                        area = string.Format("{0:F" + m_DataJingDu + "}", CalculateArea(tmpPointFs));
                    }
                }
            }
            else
                m_IsRender = false;

        }

        public void Update(DrawArgs2D drawArgs)
        {
            // The renderable keeps drawing while a measurement needs it; otherwise it is put to
            // sleep.
            if (m_IsRender)
            {
                drawArgs.Renderable.IsRender = true;
                drawArgs.Renderable.IsSleep = false;
            }
            else
                drawArgs.Renderable.IsSleep = true;
        }
       
        #endregion

        /// <summary>
        /// Returns the area by the shoelace formula over pp taken as a closed ring, and writes the
        /// ring's perimeter, rounded to m_DataJingDu decimals, into the form. In a geographic
        /// display system, the values in pp are overwritten with the transformed ones read back
        /// from points.
        /// </summary>
        private double CalculateArea(PointF[] pp)
        {
            double area;
            double temp = 0;
            TALDANEX.CoordSystem.CoordSystem mapCoordSys;
            // In a geographic display system, the points are transformed into the fixed coordinate
            // system given in the embedded XML before the area is computed. The float fields lose
            // precision compared with the double results.
            if (m_Application.Map.ActivedMapview.DisplayCoordSystem.CoordSystemType==CoordSystemType.Geographic)
            {
                mapCoordSys=new TALDANEX.CoordSystem.CoordSystem();
                mapCoordSys.Data = "<?xml version=\"1.0\" encoding=\"utf-8\"?>\r\n<CoordSystem Type=\"Projection\" Name=\"北京54\" Description=\"默认状态\" GUID=\"{905CB317-FB47-4961-BA1E-ED1DBB996978}_{{8443F93F-A309-49E3-9CC7-4AB35976D8CC}}\">\r\n  <Projection Name=\"TransverseMercator\">\r\n    <CenterLongitute>87</CenterLongitute>\r\n    <CenterLatitute>0</CenterLatitute>\r\n    <NorthDistance>0</NorthDistance>\r\n    <EastDistance>500000</EastDistance>\r\n    <Scale>0.9996</Scale>\r\n  </Projection>\r\n  <Datum Name=\"Beijing1954\">\r\n    <Spheroid Name=\"Krassovsky\">\r\n      <Semimajor>6378245</Semimajor>\r\n      <Semiminor>6356863.01877305</Semiminor>\r\n    </Spheroid>\r\n  </Datum>\r\n  <GeographicSetting>\r\n    <AngleType>Radian</AngleType>\r\n  </GeographicSetting>\r\n</CoordSystem>\r\n";
                double[,] points = new double[pp.Length, 3];
                for (int i = 0; i < pp.Length; i++)
                {
                    points[i, 0] = pp[i].X;
                    points[i, 1] = pp[i].Y;
                    points[i, 2] = 0;
                }
                Points crP=new Points(points,true);
                m_Application.Map.ActivedMapview.DisplayCoordSystem.Transform(crP, mapCoordSys);
                for (int i = 0; i < pp.Length; i++)
                {
                    pp[i].X = (float)points[i,0];
                    pp[i].Y = (float)points[i, 1];
                }
            }

            // With fewer than three points, the area is 0 and the perimeter is reported as 0.
            if (pp.Length < 3)
            {
                temp = System.Convert.ToDouble(string.Format("{0:F" + m_DataJingDu + "}", temp));
                form.m_perimeter = temp.ToString();

                return 0;
            }
            else
            {
                area = 0;
                // Shoelace sum, including the closing edge. Example: (0,0), (4,0), (4,3), (0,3)
                // give 0+12+12+0=24, so the area is 12.
                for (int i = 0; i < pp.Length - 1; i++)
                {
                    area += (double)pp[i].X * pp[(i + 1)].Y - (double)pp[(i + 1)].X * pp[i].Y;
                }

                area += (double)pp[pp.Length - 1].X * pp[0].Y - (double)pp[0].X * pp[pp.Length - 1].Y;

                area = System.Math.Abs((double)(0.5 * area));

               

                // Perimeter: the first edge, the inner edges, and the closing edge from the last
                // point back to the first; the rectangle above gives 4+3+4+3=14.
                for (int i = 1; i < pp.Length+1; i++)
                {
                   
                    if (i == 1)
                    {
                        temp = System.Math.Sqrt(System.Math.Pow(pp[0].X - pp[i].X, 2) + System.Math.Pow(pp[0].Y - pp[i].Y, 2));
                    }
                    else
                    {
                        if (i < pp.Length)
                        {
                            temp += System.Math.Sqrt(System.Math.Pow(pp[i - 1].X - pp[i].X, 2) + System.Math.Pow(pp[i - 1].Y - pp[i].Y, 2));
                        }
                        else if (i == pp.Length)
                        {
                            temp += System.Math.Sqrt(System.Math.Pow(pp[0].X - pp[i-1].X, 2) + System.Math.Pow(pp[0].Y - pp[i-1].Y, 2));
                        }
                    }
                }

                // Rounded to the configured number of decimals by formatting and parsing back.
                temp = System.Convert.ToDouble(string.Format("{0:F" + m_DataJingDu + "}", temp));
                form.m_perimeter = temp.ToString();
                return area;
            }
        }
        /// <summary>
        /// Empties the vertices, clears the frozen flag, and sets the area string and the form's
        /// texts to zero at the configured precision; form must not be null.
        /// </summary>
        public void clear()
        {
            point = new PointD[0];
            m_vectors = false;
            Vectors = true;
            area = string.Format("{0:F" + m_DataJingDu + "}", 0);
            form.r();
            form.m_perimeter = string.Format("{0:F" + m_DataJingDu + "}", 0);
            form.Area = string.Format("{0:F" + m_DataJingDu + "}", 0);
            m_IsMeasuring = false;
            pub = false;
        }


	}
}

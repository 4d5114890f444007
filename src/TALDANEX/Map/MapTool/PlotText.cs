/*
 * Lets the user place text labels on the active map view, with every setting read from a companion
 * frmSetText form whose M_fangfa text picks one of two modes. In mode "方法一" (also used when that
 * text is null or empty), MouseMove rebuilds a preview label under the cursor into the shared
 * element field, and a left click adds the finished label through ElementCtrl. In mode "方法二", a
 * first left click fixes the origin, MouseMove derives angle and character width from the drag and
 * writes them back to the form, and a second click adds the label. Render draws element and
 * records the view scale that MouseMove later uses.
 */
using System;
using System.Collections.Generic;
using System.Text;
using TALDANEX.Map;
using TALDANEX.Map.Rendering;
using TALDANEX.Map.View;
using TALDANEX.Map.Elements;
using TALDANEX.Frame;
using TALDANEX.Map.SpatialOperate;
using TALDANEX.Entities.Styles;
using TALDANEX.Entities.FeatureEntity;
using TALDANEX.Types;
using TALDANEX.Entities.Geometries;
using TALDANEX.Entities.MapEntities;
using TALDANEX.Entities.EntityClass;
using TALDANEX.CrossSection;
using TALDANEX.Serialize.LocalDataSerialize;
using TALDANEX.Entities.BaseEntityClass;
using TALDANEX.DataStructure;
using TALDANEX.Frame.Extension.Tools;
using System.Collections;
using System.Drawing.Drawing2D;
using System.Drawing;
using Point = System.Drawing.Point;
using RenderStyle = TALDANEX.Map.Rendering.RenderStyle;

namespace TALDANEX.Map.MapTool
{
    using Math = System.Math;
    /// <summary>
    /// Serves both as the map tool that receives mouse input (IMapEvents) and as a 2D renderable
    /// that draws the preview. The form and this tool reference each other, since the constructor
    /// hands itself to the form through setplottext.
    /// </summary>
    public class PlotText : DigitizeTool, IMapEvents, IRenderable2D
    {
        /// <summary>
        /// Host application. Every access to the map, view, style provider and element controller
        /// goes through it, so it must be set before any mouse or render call reaches this tool.
        /// </summary>
        Frame.Application m_Application = null;
        /// <summary>
        /// Settings form whose boxes supply content, sizes, spacing, angle, alignment and mode. The
        /// tool rereads them on each event instead of caching them, so edits in the form apply at
        /// the next mouse move, click or render.
        /// </summary>
        frmSetText m_frmSetText = null;

        /// <summary>
        /// These per-label lists are cleared together after each mode-one label is added through
        /// ElementCtrl.
        /// </summary>
        System.Collections.Generic.List<string> m_TextInfoList = new List<string>();
        List<Point> m_PointList = new List<Point>();
        List<float> m_HeightList = new List<float>();
        List<float> m_WidthList = new List<float>();

        List<float> m_AngleList = new List<float>();

        List<TextJustType> m_TextJustTypeList = new List<TextJustType>();

        List<string> m_FontFamilyList = new List<string>();

        List<System.Drawing.Color> m_ColorList = new List<System.Drawing.Color>();

        
        /// <summary>
        /// Mode-two character width derived from the drag. It is in map units divided by scale when
        /// the view-dependable box is checked; otherwise it is a whole number of window units. Text
        /// height is set to twice this value.
        /// </summary>
        double width = 0;

        
        /// <summary>
        /// View scale copied from DrawArgs2D.DataScale on every Render. It stays 0 until the first
        /// Render, and in that case the map-coordinate width division gives a non-finite double
        /// rather than throwing.
        /// </summary>
        double scale = 0;

        /// <summary>
        /// Drag angle in radians from the first click to the cursor, converted to degrees for the
        /// form's angle box.
        /// </summary>
        double jiaodu = 0;

        /// <summary>
        /// Straight-line drag length, measured in origin or window coordinates depending on the
        /// branch, which is then shared out among the characters to get width.
        /// </summary>
        double Width=0;

        /// <summary>
        /// Set to the default style's font whenever the fallback red style has to be created.
        /// </summary>
        string m_FontFamily = null;

        /// <summary>
        /// Preview element shared between MouseMove, which rebuilds it, and Render, which draws it.
        /// Null means there is nothing to preview; the close, reset and right-click handlers set it
        /// back to null.
        /// </summary>
        GeometryElement element = null;

        /// <summary>
        /// Mode text copied from the form's M_fangfa box on construction, MouseDown and MouseMove.
        /// Render reads this copy, so it draws in whichever mode the last mouse event saw.
        /// </summary>
        string m_Methods=null;

        /// <summary>
        /// Window positions of the mode-two first click. A fresh one-entry array is stored in
        /// m_Points on that click and replaced by an empty array after the second click.
        /// </summary>
        PointD[] mouseclick;

        /// <summary>
        /// World point of the last left click. In mode two it stays fixed as the label origin for
        /// both the preview and the added label.
        /// </summary>
        PointD mouseclick1 = new PointD();

        /// <summary>
        /// Style that MouseMove builds for the preview. In mode two, MouseMove refetches it from
        /// the style provider while dragging.
        /// </summary>
        TALDANEX.Entities.Styles.TextStyle tmpTextStyle;

        Color color = Color.FromArgb(100, Color.Red);

        /// <summary>
        /// Justification chosen for the last label built: the form's alignment in mode one, and
        /// BaseLeft in mode two.
        /// </summary>
        TextJustType A;
        /// <summary>
        /// Mode-two click state. When it is empty, the next left click sets the origin; when it is
        /// non-empty, the next left click finishes the label.
        /// </summary>
        ArrayList m_Points = new ArrayList();
        /// <summary>
        /// True between the two mode-two clicks. It gates both the drag calculation in MouseMove
        /// and drawing in Render, and a mode-one MouseMove resets it to false.
        /// </summary>
        bool m_IsDown = false;

        /// <summary>
        /// mouse_down and mouse_move keep the raw world coordinates of the first click and the
        /// cursor. mousedown and mousemove hold the same points after conversion to origin or
        /// window coordinates, for the angle and length.
        /// </summary>
        PointD mouse_down = new PointD();
        PointD mousedown = new PointD();
        PointD mousemove = new PointD();
        PointD mouse_move = new PointD();

        /// <summary>
        /// Reads the mode, links the form back to this tool, shows the form owned by the active map
        /// view and wires its Close and Reset buttons. The application object must be a
        /// Frame.Application, or the cast throws InvalidCastException.
        /// </summary>
        public PlotText(frmSetText A,Object TALDANEXAppliction)
        {
            

            m_Application = (Frame.Application)TALDANEXAppliction;

            m_frmSetText = A;
            m_frmSetText.setplottext(this);

            m_Methods = m_frmSetText.M_fangfa.Text;

            A.Visible = false;
            m_frmSetText.Show(m_Application.Map.ActivedMapview);
            m_frmSetText.CloseButton.Click += new System.EventHandler(CloseButton_Click);
            m_frmSetText.ResetBtn.Click += new EventHandler(ResetBtn_Click);
            

        }

        /// <summary>
        /// Dropping element stops the preview from being drawn until the next MouseMove rebuilds
        /// it. The form's fields and the mode-two click state are left as they are.
        /// </summary>
        void ResetBtn_Click(object sender, EventArgs e)
        {
            element = null;
        }

        /// <summary>
        /// 关闭按钮
        /// </summary>
        void CloseButton_Click(object sender, EventArgs e)
        {
            // Hides rather than closes the form, then replaces this tool with a plain DigitizeTool
            // so mouse events stop reaching it. It also restores the hand cursor and stops preview
            // drawing.
            m_frmSetText.Hide();
            m_Application.Map.MapToolCtrl.MapTool = new DigitizeTool();
            m_Application.Map.ActivedMapview.Cursor = MapViewCursors.Hand;
            m_IsRender = false;
            m_Application.Map.ActivedMapview.IsRenderStart = true;
            element = null;
        }

        /// <summary>
        /// Stops preview drawing and clears element without switching tools or touching the form.
        /// FormClosed_Click below does the same three steps.
        /// </summary>
        public void FormClose()
        {
            m_IsRender = false;
            m_Application.Map.ActivedMapview.IsRenderStart = true;
            element = null;
        }

        void FormClosed_Click(object sender, EventArgs e)
        {
            m_IsRender = false;
            m_Application.Map.ActivedMapview.IsRenderStart = true;
            element = null;
        }

        /// <summary>
        /// 显示文本样式设置窗体
        /// </summary>
        public void XIANSHI( frmSetText A,Object TALDANEXAppliction)
        {
            // Re-points the tool at a form and application and shows the form again. Unlike the
            // constructor, it neither calls setplottext nor wires the button handlers, and it
            // leaves m_Methods unchanged.
            this.m_Application = (Frame.Application)TALDANEXAppliction;
            this.m_frmSetText = A;
            A.Visible = false;
            m_frmSetText.Show(m_Application.Map.ActivedMapview);
        }

        #region IMapEvents 成员

        /// <summary>
        /// Handles left clicks for both modes. IsRenderStart is cleared first so that it stays
        /// false while the click is processed, and the method ends by setting it back to true.
        /// </summary>
        public void MouseDown(object sender, MapEventArgs mapEventArgs)
        {
            
            m_Application.Map.ActivedMapview.Renderable.IsRender = true;
            m_Application.Map.ActivedMapview.IsRenderStart = false;

            // The mode is reread on each click, so switching mode in the form takes effect at the
            // next click; null or empty text counts as mode one.
            m_Methods = m_frmSetText.M_fangfa.Text;
            if (m_Methods == "方法一" || m_Methods == null || m_Methods == "")
            {
                if (mapEventArgs.Button == System.Windows.Forms.MouseButtons.Left)
                {
                    mouseclick1.X = mapEventArgs.WorldX;
                    mouseclick1.Y = mapEventArgs.WorldY;
                    
                    try
                    {
                        // The result of GetStyle is cast and its background colour cleared. If
                        // either step throws, the catch keeps the field's previous style; only a
                        // null field falls back to a new red default style.
                        tmpTextStyle = (TALDANEX.Entities.Styles.TextStyle)m_Application.Map.MapToolCtrl.StyleProvider.GetStyle(StyleType.Text);
                        tmpTextStyle.textStyleProperties.BKColor = Color.Empty;
                    }
                    catch
                    {
                    }

                    if (tmpTextStyle == null)
                    {

                        tmpTextStyle = new TALDANEX.Entities.Styles.TextStyle();
                        tmpTextStyle.GeneralStyleProperties.Color = System.Drawing.Color.Red;
                        tmpTextStyle.GeneralStyleProperties.LineWeight = 1;
                        m_FontFamily = tmpTextStyle.textStyleProperties.TextFont;
                    }
                    try
                    {
                        // The form's boxes are parsed in one block, so a single unparsable value
                        // sends every listed property, height and width included, to zero in the
                        // catch.
                        tmpTextStyle.textStyleProperties.LineSpacing = Convert.ToSingle(m_frmSetText.M_Linetext.Text.Trim());
                        // Character spacing is a percentage of the width box: pitch 50 with width
                        // 4 gives a spacing of 2.
                        tmpTextStyle.textStyleProperties.CharSpacing = Convert.ToSingle(m_frmSetText.M_Pitchtext.Text.Trim()) * Convert.ToSingle(m_frmSetText.M_TxtWidth.Text.Trim()) / 100;
                        tmpTextStyle.textStyleProperties.TextHeightg = Convert.ToSingle(m_frmSetText.M_TxtHeigth.Text.Trim());
                        tmpTextStyle.textStyleProperties.TextWidth = Convert.ToSingle(m_frmSetText.M_TxtWidth.Text.Trim());
                        tmpTextStyle.textStyleProperties.ViewDependable = m_frmSetText.M_yibili.Checked;
                        // The form's angle is in degrees and goes onto the style in radians, so 90
                        // becomes about 1.5708. The geometry's own Angle stays 0 in this mode.
                        double degree = Convert.ToSingle(m_frmSetText.M_TxtCharacterAngle.Text.Trim());
                        double angle = degree * Math.PI / 180;
                        tmpTextStyle.textStyleProperties.Angle = angle;

                        tmpTextStyle.textStyleProperties.TextFont = m_frmSetText.Font.Name;
                    }
                    catch
                    {
                        tmpTextStyle.textStyleProperties.LineSpacing = 0;
                        tmpTextStyle.textStyleProperties.CharSpacing = 0;
                        tmpTextStyle.textStyleProperties.TextHeightg = 0;
                        tmpTextStyle.textStyleProperties.TextWidth = 0;
                        tmpTextStyle.textStyleProperties.ViewDependable = false;
                        tmpTextStyle.textStyleProperties.Angle = 0;
                    }


                    // The label is anchored at the clicked world point, and TextLabel and FLabel
                    // both carry the form's content.
                    TextGeometry textGeometry = new TextGeometry();
                    textGeometry.Angle = 0;
                    textGeometry.TextLabel = m_frmSetText.M_TxtContent.Text;
                    textGeometry.Origin.X = (double)mouseclick1.X;
                    textGeometry.Origin.Y = (double)mouseclick1.Y;
                    textGeometry.Origin.Z = 0;
                    // GetAlign throws for any index outside 0 to 8, and this handler does not
                    // catch that exception.
                    A = GetAlign(m_frmSetText.M_cobCharacterAlgin.SelectedIndex);
                    textGeometry.Justification = A;
                    textGeometry.TextLabel = m_frmSetText.M_TxtContent.Text;
                    textGeometry.FLabel = m_frmSetText.M_TxtContent.Text;


                    // Nothing is added when no element controller is set. AddElement receives the
                    // geometry, the style and a custom attribute whose name value is 文本, with null
                    // as the sender.
                    if (m_Application.Map.MapToolCtrl.ElementCtrl != null)
                    {
                        MapToolAddElementArgs E = new MapToolAddElementArgs();
                        E.Element = textGeometry;
                        E.Style = tmpTextStyle;
                        CustomProperties attr = new CustomProperties();
                        attr.SetValueByName("name", "文本");
                        E.Attribute = attr;
                            m_Application.Map.MapToolCtrl.ElementCtrl.AddElement(null, E);
                    
                    // The label lists are cleared inside the controller check, after AddElement
                    // returns.
                    m_PointList.Clear();
                    m_TextInfoList.Clear();
                    m_AngleList.Clear();
                    m_HeightList.Clear();
                    m_TextJustTypeList.Clear();
                    m_FontFamilyList.Clear();
                    m_WidthList.Clear();
                    m_ColorList.Clear();

                }
            }
            
            }


            // Mode two needs non-empty content; with an empty text box, left clicks do nothing
            // here.
            if (m_Methods == "方法二")
            {
                if (m_frmSetText.M_TxtContent.Text != "")
                {
                    if (mapEventArgs.Button == System.Windows.Forms.MouseButtons.Left)
                    {
                        // An empty m_Points means this is the first click, which fixes the origin
                        // and starts the drag.
                        if (m_Points.Count == 0)
                        {
                            if (m_Points != null)
                            {
                                m_Points.Clear();
                            }
                            mouseclick1.X = mapEventArgs.WorldX;
                            mouseclick1.Y = mapEventArgs.WorldY;
                            m_IsDown = true;
                            //将鼠标点转化成窗体点

                            mouseclick = new PointD[0];
                            // mouseclick becomes a one-entry array holding the click's window
                            // position. That array is what m_Points stores, which makes its Count
                            // 1 until the second click.
                            Array.Resize(ref mouseclick, mouseclick.Length + 1);
                            mouseclick[mouseclick.Length - 1] = new PointD(mapEventArgs.WindowX, mapEventArgs.WindowY, 0);
                            mouse_down.X = mapEventArgs.WorldX;
                            mouse_down.Y = mapEventArgs.WorldY;
                            m_Points.Add(mouseclick);
                            // When the view-dependable box is checked, the angle and length are
                            // measured in map coordinates. For a display system of type
                            // Geographic, the point is first converted with ConvertToOrigin, and
                            // MouseMove converts the cursor the same way so both ends share one
                            // system.
                            if (m_frmSetText.M_yibili.Checked)
                            {
                                mousedown.X = mapEventArgs.WorldX;
                                mousedown.Y = mapEventArgs.WorldY;
                                string coordSysType = Convert.ToString(m_Application.Map.ActivedMapview.DisplayCoordSystem.CoordSystemType);


                                if (coordSysType == "Geographic")
                                {
                                    PointD point = new PointD(mousedown.X, mousedown.Y, 0);
                                    m_Application.Map.ActivedMapview.DisplayCoordSystem.ConvertToOrigin(ref point.X, ref point.Y, ref point.Z);
                                    mousedown.X =(float) point.X;
                                    mousedown.Y = (float)point.Y;
                                }
                            }
                        }
                        else
                        {
                            // Second click: the drag ends, and the label is built with the width
                            // left by the last MouseMove.
                            m_IsDown = false;


                            // This local shadows the tmpTextStyle field, so the preview style kept
                            // by MouseMove is not replaced here.
                            Entities.Styles.TextStyle tmpTextStyle = null;
                            // As on the method-one path, a style that cannot be fetched falls back
                            // to the default style below.
                            try
                            {
                                tmpTextStyle = (TALDANEX.Entities.Styles.TextStyle)m_Application.Map.MapToolCtrl.StyleProvider.GetStyle(StyleType.Text);
                                tmpTextStyle.textStyleProperties.BKColor = Color.Empty;
                            }
                            catch
                            {
                            }
                            
                            if (tmpTextStyle == null)
                            {

                                tmpTextStyle = new TALDANEX.Entities.Styles.TextStyle();
                                tmpTextStyle.GeneralStyleProperties.Color = System.Drawing.Color.Red;
                                tmpTextStyle.GeneralStyleProperties.LineWeight = 1;
                                m_FontFamily = tmpTextStyle.textStyleProperties.TextFont;
                            }
                            try
                            {
                                tmpTextStyle.textStyleProperties.LineSpacing = Convert.ToSingle(m_frmSetText.M_Linetext.Text.Trim());
                                // Height is twice the drag-derived width. For example, width 6.25
                                // gives height 12.5 and, with pitch 20, a spacing of 1.25.
                                tmpTextStyle.textStyleProperties.CharSpacing = Convert.ToSingle(m_frmSetText.M_Pitchtext.Text.Trim()) * width / 100;
                                tmpTextStyle.textStyleProperties.TextHeightg = width * 2;
                                tmpTextStyle.textStyleProperties.TextWidth = width;
                                tmpTextStyle.textStyleProperties.ViewDependable = m_frmSetText.M_yibili.Checked;
                                tmpTextStyle.textStyleProperties.TextFont = m_frmSetText.Font.Name;

                                
                            }
                            catch
                            {
                                tmpTextStyle.textStyleProperties.LineSpacing = 0;
                                tmpTextStyle.textStyleProperties.CharSpacing = 0;
                                tmpTextStyle.textStyleProperties.TextHeightg = 0;
                                tmpTextStyle.textStyleProperties.TextWidth = 0;
                                tmpTextStyle.textStyleProperties.ViewDependable = m_frmSetText.M_yibili.Checked;
                                
                            }
                            // Unlike mode one, the rotation goes on the geometry and the style's
                            // Angle is zeroed.
                            tmpTextStyle.textStyleProperties.Angle = 0;

                            TextGeometry textGeometry = new TextGeometry();
                            
                            //将角度值转换为弧度值
                            double degree = Convert.ToSingle(m_frmSetText.M_TxtCharacterAngle.Text.Trim());
                            double angle = degree * Math.PI / 180;
                            // The angle text is parsed outside any try block, so an unparsable
                            // value throws out of MouseDown before the label is added.
                            textGeometry.Angle = angle;
                            
                            textGeometry.TextLabel = m_frmSetText.M_TxtContent.Text;
                            textGeometry.Origin.X = (double)mouseclick1.X;
                            textGeometry.Origin.Y = (double)mouseclick1.Y;
                            textGeometry.Origin.Z = 0;
                            // BaseLeft puts the start of the baseline at the first click, the same
                            // point from which the drag measured the angle and width.
                            A = TextJustType.BaseLeft;
                            textGeometry.Justification = A;
                            textGeometry.TextLabel = m_frmSetText.M_TxtContent.Text;
                            textGeometry.FLabel = m_frmSetText.M_TxtContent.Text;

                            if (m_Application.Map.MapToolCtrl.ElementCtrl != null)
                            {
                                MapToolAddElementArgs E = new MapToolAddElementArgs();
                                E.Element = textGeometry;
                                E.Style = tmpTextStyle;
                                CustomProperties attr = new CustomProperties();
                                attr.SetValueByName("name", "文本");
                                E.Attribute = attr;
                                    m_Application.Map.MapToolCtrl.ElementCtrl.AddElement(null, E);
                            }


                            // Resets the click state for the next label. element becomes an empty
                            // GeometryElement, which Render skips because m_IsDown is now false.
                            mouseclick = new PointD[0];
                            m_Points.Clear();
                            element = new GeometryElement();
                        }
                    }
                }
            }
            m_Application.Map.ActivedMapview.IsRenderStart = true;
        }

        public void MouseUp(object sender, MapEventArgs mapEventArgs)
        {

        }

        public void MouseEnter(object sender, MapEventArgs mapEventArgs)
        {

        }

        /// <summary>
        /// Rebuilds the preview for the current mode on every move. In mode two it also derives
        /// angle and width from the drag and writes them into the form, so the form shows the
        /// values the next click will use.
        /// </summary>
        public void MouseMove(object sender, MapEventArgs mapEventArgs)
        {
            // Sets the Mark cursor on each move, since the close handler switches the cursor to
            // Hand.
            m_Application.Map.ActivedMapview.Cursor = MapViewCursors.Mark;
            
            m_Methods = m_frmSetText.M_fangfa.Text;
            mouse_move.X = mapEventArgs.WorldX;
            mouse_move.Y = mapEventArgs.WorldY;
            mousemove.X = mapEventArgs.WorldX;
            mousemove.Y = mapEventArgs.WorldY;
            if (m_Methods == "方法一" || m_Methods == null || m_Methods == "")
            {
                // Entering mode one clears m_IsDown, which stops mode-two drawing in Render.
                m_IsDown = false;

                try
                {
                    // Unlike MouseDown, this does not reset the background colour. A null result
                    // is replaced by the default style below, and a thrown exception keeps the
                    // field's previous style.
                    tmpTextStyle = (TALDANEX.Entities.Styles.TextStyle)m_Application.Map.MapToolCtrl.StyleProvider.GetStyle(StyleType.Text);
                    
                }
                catch
                {
                    
                }
                
                if (tmpTextStyle == null)
                    {

                        tmpTextStyle = new TALDANEX.Entities.Styles.TextStyle();
                        tmpTextStyle.GeneralStyleProperties.Color = System.Drawing.Color.Red;
                        tmpTextStyle.GeneralStyleProperties.LineWeight = 1;
                        m_FontFamily = tmpTextStyle.textStyleProperties.TextFont;
                    }
                    try
                    {
                        tmpTextStyle.textStyleProperties.LineSpacing = Convert.ToSingle(m_frmSetText.M_Linetext.Text.Trim());
                        tmpTextStyle.textStyleProperties.CharSpacing = Convert.ToSingle(m_frmSetText.M_Pitchtext.Text.Trim()) * Convert.ToSingle(m_frmSetText.M_TxtWidth.Text.Trim()) / 100;
                        tmpTextStyle.textStyleProperties.TextHeightg = Convert.ToSingle(m_frmSetText.M_TxtHeigth.Text.Trim());
                        tmpTextStyle.textStyleProperties.TextWidth = Convert.ToSingle(m_frmSetText.M_TxtWidth.Text.Trim());
                        tmpTextStyle.textStyleProperties.ViewDependable = m_frmSetText.M_yibili.Checked;
                        // The preview style's Angle is zeroed here, but Render reapplies the
                        // form's angle before drawing.
                        tmpTextStyle.textStyleProperties.Angle = 0;
                        tmpTextStyle.textStyleProperties.TextFont = m_frmSetText.Font.Name;

                    }
                    catch
                    {
                        tmpTextStyle.textStyleProperties.LineSpacing = 0;
                        tmpTextStyle.textStyleProperties.CharSpacing = 0;
                        tmpTextStyle.textStyleProperties.TextHeightg = 0;
                        tmpTextStyle.textStyleProperties.TextWidth = 0;
                        tmpTextStyle.textStyleProperties.ViewDependable = false;
                        tmpTextStyle.textStyleProperties.Angle = 0;
                    }


                    // With empty content, element is left as it was, so any earlier preview keeps
                    // being drawn.
                    if (m_frmSetText.M_TxtContent.Text != "")
                    {
                        // m_IsRender makes Update ask the renderer to draw this tool.
                        m_IsRender = true;
                        m_Application.Map.ActivedMapview.IsRenderStart = false;

                        TextGeometry textGeometry = new TextGeometry();
                        TextGeometry tmptempTextGeometry = new TextGeometry();

                        ComplexTextGeometry tmpComplexTextGeometry = new ComplexTextGeometry();
                        string tmpt = m_frmSetText.M_TxtContent.Text;

                        textGeometry.Angle = 0;
                        textGeometry.TextLabel = m_frmSetText.M_TxtContent.Text;
                        textGeometry.Origin.X = mapEventArgs.WorldX;
                        textGeometry.Origin.Y = mapEventArgs.WorldY;
                        textGeometry.Origin.Z = 0;
                        A = GetAlign(m_frmSetText.M_cobCharacterAlgin.SelectedIndex);
                        textGeometry.Justification = A;
                        textGeometry.FLabel = m_frmSetText.M_TxtContent.Text;
                        // A new element on each move makes the preview follow the cursor; here the
                        // origin is the cursor's world point, not a clicked point.
                        element = new GeometryElement();
                        element.Geometry = textGeometry;
                        element.Style = tmpTextStyle;
                        element.UserCustomStyle = true;
                    }
            }
            if (m_Methods == "方法二")
            {
                
                // This runs only between the first and the second click.
                if (m_IsDown)
                {
                    if (m_frmSetText.M_TxtContent.Text != "" && m_frmSetText.M_TxtContent.Text!=null)
                    {
                        if (m_frmSetText.M_yibili.Checked)
                        {
                            string coordSysType = Convert.ToString(m_Application.Map.ActivedMapview.DisplayCoordSystem.CoordSystemType);

                            if (coordSysType == "Geographic")
                            {
                                PointD point = new PointD(mousemove.X, mousemove.Y, 0);
                                m_Application.Map.ActivedMapview.DisplayCoordSystem.ConvertToOrigin(ref point.X, ref point.Y, ref point.Z);
                                mousemove.X = (float)point.X;
                                mousemove.Y =(float) point.Y;
                            }

                            // In map coordinates, negating JaoDu's result gives the plain atan2
                            // angle. Dragging from (0,0) to (10,10) gives π/4, shown in the form
                            // as 45.000.
                            jiaodu = -JaoDu(mousedown, mousemove);

                            // Example: from (0,0) to (30,40) gives a Width of 50.
                            Width = Math.Sqrt(Math.Abs(Math.Pow(mousemove.X - mousedown.X, 2) + Math.Pow(mousemove.Y - mousedown.Y, 2)));

                            // len counts the bytes of the untrimmed text in the system default
                            // encoding, while i counts trimmed characters. When len is exactly
                            // twice i, each character is treated as double width and the
                            // per-character width is halved.
                            int len = Encoding.Default.GetByteCount(m_frmSetText.M_TxtContent.Text);
                            int i = m_frmSetText.M_TxtContent.Text.Trim().Length;
                            try
                            {
                            if (len == 2 * i)
                            {
                                // Width is split over i characters plus i-1 gaps of pitch percent,
                                // then divided by scale. Width 50, four single-byte characters,
                                // pitch 0 and scale 2 give 12.5 / 2 = 6.25.
                                width = Width / (i + (i - 1) * (Convert.ToDouble(m_frmSetText.M_Pitchtext.Text.Trim()) / 100)) / 2 / scale;
                            }
                            else
                            {
                                width = Width / (i + (i - 1) * (Convert.ToDouble(m_frmSetText.M_Pitchtext.Text.Trim()) / 100)) / scale;
                            }
                            }
                            catch
                            {
                                // An unparsable pitch sets width to 0.
                                width = 0;
                            }
                            // The form shows width multiplied back by scale, so the example above
                            // displays 12.500 and a height of 25.000.
                            m_frmSetText.M_TxtWidth.Text = string.Format("{0:F3}", width * scale);
                            m_frmSetText.M_TxtHeigth.Text = string.Format("{0:F3}", width * scale * 2);
                        }
                        else
                        {
                            double outx;
                            double outy;
                            //将鼠标点转化成屏幕点
                            m_Application.Map.ActivedMapview.TransitionToWindow(mouse_down.X, mouse_down.Y, out outx,out outy);
                            // Without the view-dependable box, both ends are taken from their raw
                            // world points and converted to window coordinates, so the width
                            // follows window distance.
                            mousedown.X =(float) outx;
                            mousedown.Y = (float)outy;

                            double outmovex;
                            double outmovey;
                            //将鼠标点转化成屏幕点
                            m_Application.Map.ActivedMapview.TransitionToWindow(mouse_move.X, mouse_move.Y, out outmovex,out outmovey);
                            mousemove.X = (float)outmovex;
                            mousemove.Y =(float) outmovey;

                            // Unlike the map-coordinate branch, this result is not negated, so the
                            // Y direction of window coordinates decides the sign of the reported
                            // angle.
                            jiaodu = JaoDu(mousedown, mousemove);

                            Width = Math.Sqrt(Math.Abs(Math.Pow(mousemove.X - mousedown.X, 2) + Math.Pow(mousemove.Y - mousedown.Y, 2)));

                            int len = Encoding.Default.GetByteCount(m_frmSetText.M_TxtContent.Text);
                            int i = m_frmSetText.M_TxtContent.Text.Trim().Length;
                            try
                            {
                            if (len == 2 * i)
                            {
                                // The cast to int truncates. Width 100 over two double-byte
                                // characters with pitch 20 gives 100 / 2.2 / 2 ≈ 22.7, which is
                                // stored as 22.
                                width = (int)(Width / (i + (i - 1) * (Convert.ToDouble(m_frmSetText.M_Pitchtext.Text.Trim()) / 100)) / 2);
                            }
                            else
                            {
                                width = (int)(Width / (i + (i - 1) * (Convert.ToDouble(m_frmSetText.M_Pitchtext.Text.Trim()) / 100)));
                            }
                            }
                            catch
                            {
                                width = 0;
                            }
                            // The value is written without scaling or formatting; for example, 22
                            // and 44.
                            m_frmSetText.M_TxtWidth.Text = Convert.ToString(width);
                            m_frmSetText.M_TxtHeigth.Text = Convert.ToString(width * 2);
                        }

                        // The provider's style is refetched without a try block, and a null result
                        // falls back to the default style below.
                        tmpTextStyle = (TALDANEX.Entities.Styles.TextStyle)m_Application.Map.MapToolCtrl.StyleProvider.GetStyle(StyleType.Text);


                        double jiaodu1 = 0;
                        // jiaodu is converted to degrees for the form's angle box. Render parses
                        // this text back to radians to rotate the preview.
                        jiaodu1 = jiaodu * 180 / Math.PI;
                        m_frmSetText.M_TxtCharacterAngle.Text = string.Format("{0:F3}", jiaodu1);
                    }
                        
                    // This part runs on every move while m_IsDown is true, even with empty
                    // content, and sizes the preview style from width.
                    if (tmpTextStyle == null)
                    {

                        tmpTextStyle = new TALDANEX.Entities.Styles.TextStyle();
                        tmpTextStyle.GeneralStyleProperties.Color = System.Drawing.Color.Red;
                        tmpTextStyle.GeneralStyleProperties.LineWeight = 1;
                        m_FontFamily = tmpTextStyle.textStyleProperties.TextFont;
                    }
                    try
                    {
                        tmpTextStyle.textStyleProperties.LineSpacing = Convert.ToSingle(m_frmSetText.M_Linetext.Text.Trim());
                        tmpTextStyle.textStyleProperties.CharSpacing = Convert.ToSingle(m_frmSetText.M_Pitchtext.Text.Trim()) * width / 100;
                        tmpTextStyle.textStyleProperties.TextHeightg = width * 2;
                        tmpTextStyle.textStyleProperties.TextWidth = width;
                        tmpTextStyle.textStyleProperties.TextFont = m_frmSetText.Font.Name;


                    }
                    catch
                    {
                        tmpTextStyle.textStyleProperties.LineSpacing = 0;
                        tmpTextStyle.textStyleProperties.CharSpacing = 0;
                        tmpTextStyle.textStyleProperties.TextHeightg = 0;
                        tmpTextStyle.textStyleProperties.TextWidth = 0;
                        tmpTextStyle.textStyleProperties.TextFont = m_frmSetText.Font.Name;
                    }

                    if (m_frmSetText.M_TxtContent.Text != "")
                    {
                        m_IsRender = true;
                        m_Application.Map.ActivedMapview.IsRenderStart = false;

                        // The preview stays anchored at the first click with BaseLeft, matching
                        // what the second click adds. Its rotation comes from the style's Angle,
                        // which Render sets from the form.
                        TextGeometry MaxTextGeometry = new TextGeometry();

                        MaxTextGeometry.Angle = 0;

                        MaxTextGeometry.TextLabel = m_frmSetText.M_TxtContent.Text;
                        MaxTextGeometry.Origin.X = (double)mouseclick1.X;
                        MaxTextGeometry.Origin.Y = (double)mouseclick1.Y;
                        MaxTextGeometry.Origin.Z = 0;
                        MaxTextGeometry.Justification = TextJustType.BaseLeft;
                        MaxTextGeometry.TextLabel = m_frmSetText.M_TxtContent.Text;
                        MaxTextGeometry.FLabel = m_frmSetText.M_TxtContent.Text;
                        element = new GeometryElement();
                        element.Geometry = MaxTextGeometry;
                        element.Style = tmpTextStyle;
                        element.UserCustomStyle = true;
                    }
                }
            }
        }
        #endregion

        public void MouseLeave(object sender, MapEventArgs mapEventArgs)
        {

        }

        public void MouseHover(object sender, MapEventArgs mapEventArgs)
        {
        }


        /// <summary>
        /// A right click cancels: it abandons a mode-two drag, clears the preview and stops this
        /// tool's drawing.
        /// </summary>
        public void MouseClick(object sender, MapEventArgs mapEventArgs)
        {
            if (mapEventArgs.Button == System.Windows.Forms.MouseButtons.Right)
            {
                m_IsDown = false;
                m_Points.Clear();
                element = null;
                m_IsRender = false;
                m_Application.Map.ActivedMapview.IsRenderStart = true;
            }

        }

        public void MouseDoubleClick(object sender, MapEventArgs mapEventArgs)
        {

        }
        #region IRenderable2D 成员

        /// <summary>
        /// Always reports itself as initialised; assignments are ignored.
        /// </summary>
        public bool IsInitialized
        {
            get
            {
                return true;
            }
            set
            {
                
            }
        }


        /// <summary>
        /// Raises the renderer's IsRender flag only while this tool has a preview to draw; it never
        /// lowers the flag.
        /// </summary>
        public void Update(DrawArgs2D drawArgs)
        {
            try
            {
                if (m_IsRender)
                    drawArgs.Renderable.IsRender = true;
            }
            catch
            {
            }
        }
 
        
        /// <summary>
        /// Records the current scale for MouseMove, then restyles element from the form and draws
        /// it through the element's own IRenderable2D extension.
        /// </summary>
        public void Render(DrawArgs2D drawArgs)
        {
            // scale is captured before any mode check, so it is refreshed even when nothing is
            // drawn.
            scale = drawArgs.DataScale;

           
            if (m_Methods == "方法一" || m_Methods == null || m_Methods == "")
            {
                if (element != null)
                {
                    TALDANEX.Entities.Styles.TextStyle tmpTextStyle;
                    try
                    {
                        // The style is fetched and rebuilt from the form on each Render call, so
                        // form edits reach the preview without a mouse move.
                        tmpTextStyle = (TALDANEX.Entities.Styles.TextStyle)m_Application.Map.MapToolCtrl.StyleProvider.GetStyle(StyleType.Text);
                        tmpTextStyle.textStyleProperties.BKColor = Color.Empty;
                        
                    }
                    catch
                    {
                        tmpTextStyle = null;
                    }

                    if (tmpTextStyle == null)
                    {

                        tmpTextStyle = new TALDANEX.Entities.Styles.TextStyle();
                        tmpTextStyle.GeneralStyleProperties.Color = System.Drawing.Color.Red;
                        tmpTextStyle.GeneralStyleProperties.LineWeight = 1;
                        m_FontFamily = tmpTextStyle.textStyleProperties.TextFont;
                    }
                    try
                    {
                        tmpTextStyle.textStyleProperties.LineSpacing = Convert.ToSingle(m_frmSetText.M_Linetext.Text.Trim());
                        tmpTextStyle.textStyleProperties.CharSpacing = Convert.ToSingle(m_frmSetText.M_Pitchtext.Text.Trim()) * Convert.ToSingle(m_frmSetText.M_TxtWidth.Text.Trim()) / 100;
                        tmpTextStyle.textStyleProperties.TextHeightg = Convert.ToSingle(m_frmSetText.M_TxtHeigth.Text.Trim());
                        tmpTextStyle.textStyleProperties.TextWidth = Convert.ToSingle(m_frmSetText.M_TxtWidth.Text.Trim());
                        tmpTextStyle.textStyleProperties.ViewDependable = m_frmSetText.M_yibili.Checked;
                        // The angle is taken from the form here, overriding the zero that
                        // MouseMove set.
                        double degree = Convert.ToSingle(m_frmSetText.M_TxtCharacterAngle.Text.Trim());
                        double angle = degree * Math.PI / 180;
                        tmpTextStyle.textStyleProperties.Angle = angle;

                        tmpTextStyle.textStyleProperties.TextFont = m_frmSetText.Font.Name;
                    }
                    catch
                    {
                        tmpTextStyle.textStyleProperties.LineSpacing = 0;
                        tmpTextStyle.textStyleProperties.CharSpacing = 0;
                        tmpTextStyle.textStyleProperties.TextHeightg = 0;
                        tmpTextStyle.textStyleProperties.TextWidth = 0;
                        tmpTextStyle.textStyleProperties.ViewDependable = false;
                        tmpTextStyle.textStyleProperties.Angle = 0;
                    }
                    element.Style = tmpTextStyle;
                    element.UserCustomStyle = true;
                    drawArgs.RenderStyle = RenderStyle.General;
                    // Drawing is delegated to the element's IRenderable2D extension; if the
                    // element provides none, the method returns without drawing.
                    object obj = element.GetExtension(typeof(IRenderable2D));
                    if (obj == null)
                        return;
                    drawArgs.RenderPriority = RenderPriority.MapObjects;
                    IRenderable2D renderable = (IRenderable2D)obj;
                    renderable.Render( drawArgs);

                }
            }
            if (m_Methods == "方法二")
            {
                if (element != null)
                {

                    // Mode two draws only during a drag, so the empty element left after the
                    // second click is skipped.
                    if (m_IsDown)
                    {
                        double angle = JaoDu(mousedown, mousemove);

                        TALDANEX.Entities.Styles.TextStyle tmpTextStyle;
                        try
                        {
                            tmpTextStyle = (TALDANEX.Entities.Styles.TextStyle)m_Application.Map.MapToolCtrl.StyleProvider.GetStyle(StyleType.Text);
                            tmpTextStyle.textStyleProperties.BKColor = Color.Empty;
                        }
                        catch
                        {
                            tmpTextStyle = null;
                        }

                        if (tmpTextStyle == null)
                        {

                            tmpTextStyle = new TALDANEX.Entities.Styles.TextStyle();
                            tmpTextStyle.GeneralStyleProperties.Color = System.Drawing.Color.Red;
                            tmpTextStyle.GeneralStyleProperties.LineWeight = 1;
                            m_FontFamily = tmpTextStyle.textStyleProperties.TextFont;
                        }
                        try
                        {
                            tmpTextStyle.textStyleProperties.LineSpacing = Convert.ToSingle(m_frmSetText.M_Linetext.Text.Trim());
                            // Sizes come from width as last computed by MouseMove, not from the
                            // form's width box.
                            tmpTextStyle.textStyleProperties.CharSpacing = Convert.ToSingle(m_frmSetText.M_Pitchtext.Text.Trim()) * width / 100;
                            tmpTextStyle.textStyleProperties.TextHeightg = width * 2;
                            tmpTextStyle.textStyleProperties.TextWidth = width;
                            tmpTextStyle.textStyleProperties.ViewDependable = m_frmSetText.M_yibili.Checked;
                            tmpTextStyle.textStyleProperties.TextFont = m_frmSetText.Font.Name;
                            
                        }
                        catch
                        {
                            tmpTextStyle.textStyleProperties.LineSpacing = 0;
                            tmpTextStyle.textStyleProperties.CharSpacing = 0;
                            tmpTextStyle.textStyleProperties.TextHeightg = 0;
                            tmpTextStyle.textStyleProperties.TextWidth = 0;
                            tmpTextStyle.textStyleProperties.ViewDependable = m_frmSetText.M_yibili.Checked;
                        }

                        

                        // The angle box holds the degrees MouseMove wrote from the drag, so the
                        // preview turns with the cursor; for example, 45.000 becomes about 0.7854
                        // radians.
                        double degree = Convert.ToSingle(m_frmSetText.M_TxtCharacterAngle.Text.Trim());
                        double Radians = degree * Math.PI / 180;
                        tmpTextStyle.textStyleProperties.Angle = Radians;


                        element.Style = tmpTextStyle;
                        element.UserCustomStyle = true;
                        drawArgs.RenderStyle = RenderStyle.General;
                        object obj = element.GetExtension(typeof(IRenderable2D));
                        if (obj == null)
                            return;
                        drawArgs.RenderPriority = RenderPriority.MapObjects;
                        IRenderable2D renderable = (IRenderable2D)obj;
                        renderable.Render(drawArgs);
                    }
                }
            }
        }

        /// <summary>
        /// No setup is needed here, since IsInitialized already reports true.
        /// </summary>
        public void Initialize(DrawArgs2D drawArgs)
        {
        }


        public RenderStyle RenderStyle
        {
            get
            {
                throw new Exception("The method or operation is not implemented.");
            }
            set
            {
                throw new Exception("The method or operation is not implemented.");
            }
        }
        #endregion


        protected override void OnDispose()
        {
        }

        #region ITool 成员

        /// <summary>
        /// Only records the application; the form and its handlers are set up by the constructor.
        /// </summary>
        public override void Initialize(object TALDANEXApplication)
        {
            m_Application = (Frame.Application)TALDANEXApplication;
        }

        #endregion

        /// <summary>
        /// Returns the negated atan2 angle of the vector from A to B, in radians with a magnitude
        /// of at most π. For example, A (0,0) and B (0,1) give -π/2, and each caller keeps or flips
        /// the sign to suit its coordinate system.
        /// </summary>
        private double JaoDu(PointD A, PointD B)
        {

            double angle = Math.Atan2(B.Y - A.Y, B.X - A.X);
            angle *= -1;

            return angle;
        }
        /// <summary>
        /// Maps the alignment combo index onto a three-by-three grid read row by row: 0 to 2 are
        /// the baseline left, middle and right, 3 to 5 the middle row, and 6 to 8 the top row. Any
        /// other index throws.
        /// </summary>
        private TextJustType GetAlign(int index)
        {
            switch (index)
            {
                case 0:
                    return TextJustType.BaseLeft;
                case 1:
                    return TextJustType.BaseMiddle;
                case 2:
                    return TextJustType.BaseRight;
                case 3:
                    return TextJustType.MiddleLeft;
                case 4:
                    return TextJustType.Center;
                case 5:
                    return TextJustType.MiddleRight;
                case 6:
                    return TextJustType.TopLeft;
                case 7:
                    return TextJustType.TopMiddle;
                case 8:
                    return TextJustType.TopRight;
                default:
                    throw new Exception("Error");
            }
        }
    }



}

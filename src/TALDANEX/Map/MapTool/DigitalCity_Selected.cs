/*
 * Runs a map-view tool with three mouse actions. A left click locates one feature near the
 * pointer. Dragging with the button held pans the view. A left release after the pointer has moved
 * sideways locates features inside a rectangle. When a located element's text label equals one of
 * a fixed set of names, DW zooms the view to a hard-coded pair of corners. Initialize must run
 * first: it stores the application, loads the cursor and hooks key events so Ctrl state is kept in
 * m_IsControlPress, which decides whether the selection is cleared first. MouseMove records the
 * pointer position that MouseClick, MouseUp and Render read later.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using TALDANEX.Map.Rendering;
using TALDANEX.Types;
using System.Drawing;
using TALDANEX.Frame.Extension;
using TALDANEX.Map.Layers;
using TALDANEX.Entities.MapEntities;
using TALDANEX.Map.View;
using TALDANEX.Frame;
using AxMyDataInPutLib;
using TALDANEX.Server.Agent;
using TALDANEX.Frame.ArgEventArgs;
using TALDANEX.Entities.BaseEntityClass;
using TALDANEX.Entities.ConditionEntity;
using TALDANEX.Entities.DataClass;
using TALDANEX.Entities.FeatureEntity;
using TALDANEX.Entities.Geometries;
using TALDANEX.Entities.Styles;
using TALDANEX.Map.Elements;
using TALDANEX.Map.EnvironmentPath;
using TALDANEX.Map.SelectObject;
using TALDANEX.Utilities;
using Rectangle = System.Drawing.Rectangle;
using ToolTip = System.Windows.Forms.ToolTip;

namespace TALDANEX.Map.MapTool
{
   //克拉玛依区  529115.75	5063215
   //乌尔禾区  582141.5	5122934
   //白碱滩区  547271.5625	5076915.5 
   //独山子区  511894.1250	4920085.0
 



    public class DigitalCity_Selected : ViewTool, IMapEvents, IRenderable2D
    {

      public ListView listView1;
      private SelectObjectForm selectObjectForm;
      private string m_Element;

      /// <summary>
      /// Set by Initialize from the object it receives. Every mouse handler and DW reach the map
      /// through it, so they need Initialize to have run first.
      /// </summary>
      private TALDANEX.Frame.Application m_Application = null;
        /// <summary>
        /// 应用程序对象
        /// </summary>
        public TALDANEX.Frame.Application Application
        {
            get
            {
                return m_Application;
            }
            set
            {
                m_Application = value;
            }
        }

        /// <summary>
        /// 像素容差
        /// </summary>
        public int PixelTolerance
        {
            // Write-only. Its value is overwritten by the view's LocateTolerance in Initialize and
            // again on every MouseMove, so a value set here only lasts until the next mouse move.
            set
            {
                m_PixelTolerance = value;
            }
        }


        private ListViewItem listViewItem = new ListViewItem();
        private List<object> obj_list = new List<object>();
        /// <summary>
        /// 要素类名
        /// </summary>
        private string m_ElementClassName = "";
        /// <summary>
        /// 元素字段值
        /// </summary>
        private string m_ElementValues = "";
        /// <summary>
        /// 鼠标位置的窗口X坐标
        /// </summary>
        private int windowX = 0;
        /// <summary>
        /// 鼠标位置的窗口Y坐标
        /// </summary>
        private int windowY = 0;
        /// <summary>
        /// World-space pointer position from the latest MouseMove. MouseClick builds its locate
        /// point from it, not from the click event's own coordinates.
        /// </summary>
        private double worldX = 0;
        private double worldY = 0;
        /// <summary>
        /// 矩形起始点
        /// </summary>
        private PointD m_rectanglePoint;
        /// <summary>
        /// 矩形终止点
        /// </summary>
        private PointD m_rectanglejiesu;
        /// <summary>
        /// 实体类
        /// </summary>
        private TALDANEX.Entities.DataClass.MetaClasses m_MetaClasses;

        /// <summary>
        /// 鼠标移动位置坐标转化为PointF的形式
        /// </summary>
        private PointF mouse_move = new PointF();
        /// <summary>
        /// Window position of the pointer at MouseDown.
        /// </summary>
        private PointF mouse_point = new PointF();
        private System.Windows.Forms.Timer m_MuoseMoveTimer;
        /// <summary>
        /// Results of the latest point locate made by MouseClick.
        /// </summary>
        private object[] obj;
        private SelectForm m_SelectForm;
        /// <summary>
        /// Cursor built in Initialize from the Select resource bytes. MouseClick compares the map
        /// view's current cursor against this instance.
        /// </summary>
        private Cursor m_Select;


        /// <summary>
        /// Delays are configured in Initialize.
        /// </summary>
        private ToolTip tt;
        private bool IsLoad;
        /// <summary>
        /// 绘制移动矩形框
        /// </summary>
        private bool m_Move = false;
        /// <summary>
        /// Shared pen. Render switches it to a dashed style after drawing.
        /// </summary>
        private Pen pen = new Pen(Color.Black, 1);
        public override void Initialize(object TALDANEXApplication)
        {

            // The cast throws if the argument is not a TALDANEX.Frame.Application. That happens
            // before the try block, so the exception reaches the caller.
            this.m_Application = (TALDANEX.Frame.Application)TALDANEXApplication;
          
            // Every step below shares one empty catch. A failure part way, such as the cursor
            // resource or the metaclass lookup, silently skips all later steps, including the
            // key-event hookups and the tolerance read.
            try
            {
                MemoryStream _Stream = new MemoryStream(TALDANEX.Map.MapTool.Properties.Resources.Select);
                m_Select = new Cursor(_Stream);
                TALDANEX.Server.Agent.ServerCallAgent _ServerCallAgent = new ServerCallAgent(m_Application.Connection);

                // The metaclasses are looked up by the SystemID of the connection wrapped in a new
                // ServerCallAgent.
                m_MetaClasses = m_Application.MetaClassMGR.GetMetaClasses(_ServerCallAgent.Connection.SystemID);
                tt = new ToolTip();
                tt.AutomaticDelay = 100;
                tt.AutoPopDelay = 4000;
                tt.ReshowDelay = 100;
                ((Control)m_Application.Map.ActivedMapview).KeyDown += new KeyEventHandler(ActivedMapview_KeyDown);
                ((Control)m_Application.Map.ActivedMapview).KeyUp += new KeyEventHandler(ActivedMapview_KeyUp);
                m_Application.Map.ActivedMapview.OnKeyUpEvent += new OnKeyUpEventHandler(ActivedMapview_OnKeyUpEvent);
                // Starts the ring radius and locate tolerance from the view's value. The cast to
                // int drops any fraction, for example 6.8 becomes 6.
                m_PixelTolerance = (int)m_Application.Map.ActivedMapview.LocateTolerance;
            }
            catch
            { }
        }
        /// <summary>
        /// True while Ctrl is held over the map view. While it is true, point and rectangle
        /// selection add to the current selection instead of clearing it first.
        /// </summary>
        private bool m_IsControlPress = false;


        /// <summary>
        /// Any key-up reported through the map view's own event clears the Ctrl flag, not only the
        /// Ctrl key itself.
        /// </summary>
        void ActivedMapview_OnKeyUpEvent(TALDANEX.Map.View.MapView MapView, MapEventArgs eventArgs)
        {
            m_IsControlPress = false;
        }

        void ActivedMapview_KeyUp(object sender, KeyEventArgs e)
        {
            // Only releasing the Ctrl key itself clears the flag here. Other key-ups on this path
            // leave it set.
            if (e.KeyCode == Keys.ControlKey)
            {
                m_IsControlPress = false;
            }
        }

        void ActivedMapview_KeyDown(object sender, KeyEventArgs e)
        {
            // Checks the Control modifier, so a key pressed while Ctrl is held also sets the flag.
            if (e.Control)
            {
                m_IsControlPress = true;
            }
        }


       /// <summary>
       /// Reading or setting this member throws.
       /// </summary>
       bool TALDANEX.Map.Rendering.IRenderable2D.IsInitialized {
			get {
				throw new System.Exception("The method or operation is not implemented.");
			}
			set {
				throw new System.Exception("The method or operation is not implemented.");
			}
		}

		/// <summary>
		/// Throws on every call.
		/// </summary>
		void TALDANEX.Map.Rendering.IRenderable2D.Initialize (TALDANEX.Map.Rendering.DrawArgs2D drawArgs)
		{
			throw new System.Exception("The method or operation is not implemented.");
		}
       


        /// <summary>
        /// 底图上需要绘制的元素
        /// </summary>
        /// <param name="drawArgs"></param>
        void TALDANEX.Map.Rendering.IRenderable2D.Render(TALDANEX.Map.Rendering.DrawArgs2D drawArgs)
        {
            // The view's world transform is saved and replaced with identity, so the ellipse is
            // drawn in window pixels. The transform is restored afterward so later drawing is
            // unaffected.
            System.Drawing.Drawing2D.Matrix drawingMatrix = drawArgs.Graphics.Transform.Clone();
            drawArgs.Graphics.Transform = new System.Drawing.Drawing2D.Matrix();
            // Draws a ring of radius m_PixelTolerance centred on the last pointer position. For
            // example, tolerance 6 and pointer (100, 50) give the rectangle (94, 44, 12, 12).
            drawArgs.Graphics.DrawEllipse(new Pen(Color.Black),new Rectangle (windowX-m_PixelTolerance ,windowY - m_PixelTolerance ,m_PixelTolerance*2 ,m_PixelTolerance*2 ));
            drawArgs.Graphics.Transform = drawingMatrix;
            pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
        }

        void TALDANEX.Map.Rendering.IRenderable2D.Update(TALDANEX.Map.Rendering.DrawArgs2D drawArgs)
        {
        }

        /// <summary>
        /// Both accessors throw.
        /// </summary>
        TALDANEX.Map.Rendering.RenderStyle TALDANEX.Map.Rendering.IRenderable2D.RenderStyle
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



        int IHScrollBarValue = 0;
        /// <summary>
        /// 像素数
        /// </summary>
        private int m_PixelTolerance = 6;
        /// <summary>
        /// 绘制移动矩形框
        /// </summary>
        private int m_Movecount = 0;

        /// <summary>
        /// True means the press is treated as a click, so MouseClick does a point locate. Three
        /// moves while the button is held set it false, and only a move with the button up sets it
        /// back to true.
        /// </summary>
        private bool m_MouseMoveis = true;//鼠标移动状态
        #region IMapEvents 成员

        /// <summary>
        /// 鼠标单击
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="mapEventArgs"></param>
        public void MouseClick(object sender, MapEventArgs mapEventArgs)
        {
            //鼠标左边单击
            if (mapEventArgs.Button == System.Windows.Forms.MouseButtons.Left)
            {
                // Skips point selection when the mouse has moved three or more times since the
                // press.
                if (m_MouseMoveis)//小范围窗口 
                {
                    // Without Ctrl the previous selection is cleared before locating.
                    if (!m_IsControlPress)
                    {
                        m_Application.Map.SelectedObjects.Clear();
                    }
                    // Writes the tolerance back to the view so Locate uses the same pixel radius
                    // that Render draws. MouseMove reads it back, so the value round-trips.
                    m_Application.Map.ActivedMapview.LocateTolerance = m_PixelTolerance;
                    PointGeometry m_point = new PointGeometry();
                    // Z is fixed at 0. X and Y come from the last MouseMove.
                    m_point.Origin = new Entities.Geometries.Point(worldX, worldY, 0);
                    obj = m_Application.Map.ActivedMapview.Locate(m_point);
                    // Nothing happens when Locate returns null or an empty array.
                    if (obj != null && obj.Length > 0)

                        if (obj.Length == 1)//单个
                        {
                            TALDANEX.Frame.BaseExtension geoVisitor = obj[0] as TALDANEX.Frame.BaseExtension;

                            // The whole click is abandoned if the single hit is not a
                            // BaseExtension.
                            if (geoVisitor == null) return;

                            // With exactly one hit, this loop body runs once and works on
                            // geoVisitor, not on obj[i].
                            for (int i = 0; i < obj.Length; i++)//循环取值，获取标签属性
                            {


                                // Objects that are BaseExtension but not GeometryElement are
                                // skipped, so no zoom and no selection happen for them.
                                TALDANEX.Map.Elements.GeometryElement geoElement = geoVisitor as TALDANEX.Map.Elements.GeometryElement;

                                
                                    if (geoElement == null) continue;
                                    string s = "";
                                    try
                                    {
                                        // The label comes from the first normal graph. If the list
                                        // is empty or its first entry is not a GraphText, the
                                        // exception is swallowed by the catch below and the click
                                        // does nothing more.
                                        s = ((GraphText)geoElement.NormalGraphs[0]).TextLabel;
                                        PointF mm;
                                        PointF mn;
                                        // Each if compares the label against one fixed name and
                                        // passes DW two corners in map units, larger X and Y
                                        // first. At most one branch can match a given label, so
                                        // the checks do not need else.
                                        if (s == "克拉玛依区")
                                        {
                                            //邻近范围
                                            mm = new PointF(529115.75f, 5063215f);
                                            mn = new PointF(455654.9f, 4945424);
                                            // Zooms the view to the box spanned by the two corners
                                            // before the element joins the selection.
                                            DW(mm, mn);
                                            m_Application.Map.SelectedObjects.Add(geoVisitor);
                                        }
                                        if (s == "白碱滩区")
                                        {
                                            //邻近范围
                                            mm = new PointF(547271.56f, 5076915.5f);
                                            mn = new PointF(495218.16f, 5030897.5f);
                                            DW(mm, mn);
                                            m_Application.Map.SelectedObjects.Add(geoVisitor);
                                        }
                                        if (s == "乌尔禾区")
                                        {
                                            //邻近范围
                                            mm = new PointF(582141.5f, 5122934f);
                                            mn = new PointF(516089.8f, 5061911.5f);
                                            DW(mm, mn);

                                        }
                                        if (s == "独山子区")
                                        {
                                            //邻近范围
                                            mm = new PointF(511894.12f, 4920085f);
                                            mn = new PointF(476345.3f, 4885686);
                                            DW(mm, mn);
                                            m_Application.Map.SelectedObjects.Add(geoVisitor);

                                        }

                                        // These branches use smaller corner pairs than the ones
                                        // above, so their zoom shows a tighter extent.
                                        if (s == "天山路街道办事处")
                                        {
                                            //邻近范围
                                            mm = new PointF(494047.62f, 4916101f);
                                            mn = new PointF(484968.94f, 4908664);
                                            DW(mm, mn);
                                            m_Application.Map.SelectedObjects.Add(geoVisitor);
                                        }
                                        if (s == "银河路街道办事处")
                                        {
                                            //邻近范围
                                            mm = new PointF(490378.88f, 5054175f);
                                            mn = new PointF(487513.6f, 5051996.5f);
                                            DW(mm, mn);
                                            m_Application.Map.SelectedObjects.Add(geoVisitor);
                                        }
                                        if (s == "胜利路街道办事处")
                                        {
                                            //邻近范围
                                            mm = new PointF(491676f, 5053036);
                                            mn = new PointF(489237.3f, 5050951.5f);
                                            DW(mm, mn);
                                            m_Application.Map.SelectedObjects.Add(geoVisitor);
                                          }
                                        if (s == "昆仑路街道办事处")
                                        {
                                            //邻近范围
                                            mm = new PointF(492665.97f, 5051509f);
                                            mn = new PointF(488368.1f, 5047513);
                                            DW(mm, mn);
                                            m_Application.Map.SelectedObjects.Add(geoVisitor);
                                        }
                                        if (s == "金龙镇街道办事处")
                                        {
                                            //邻近范围
                                            mm = new PointF(500898.06f, 5050650.5f);
                                            mn = new PointF(498036.84f, 5047982.5f);
                                            DW(mm, mn);
                                            m_Application.Map.SelectedObjects.Add(geoVisitor);
                                          }
                                        if (s == "三平镇街道办事处")
                                        {
                                            //邻近范围
                                            mm = new PointF(505427.22f, 5055347f);
                                            mn = new PointF(503044.88f, 5053069);
                                            DW(mm, mn);
                                            m_Application.Map.SelectedObjects.Add(geoVisitor);
                                            }
                                       if (s == "中兴路街道办事处")
                                        {
                                            //邻近范围
                                            mm = new PointF(547720.4f, 5077214.5f);
                                            mn = new PointF(495208.94f, 5030346);
                                            DW(mm, mn);
                                            m_Application.Map.SelectedObjects.Add(geoVisitor);
                                        }
                                       if (s == "柳树街街道办事处")
                                        {
                                            //邻近范围
                                            mm = new PointF(553383.9f, 5107134.5f);
                                            mn = new PointF(552902.2f, 5106481);
                                            DW(mm, mn);
                                            m_Application.Map.SelectedObjects.Add(geoVisitor);
                                        }
                                       if (s == "金山路街道办事处")
                                        {
                                            //邻近范围
                                            mm = new PointF(490430.2f, 4914228.5f);
                                            mn = new PointF(485522.62f, 4908868f);
                                            DW(mm, mn);
                                            m_Application.Map.SelectedObjects.Add(geoVisitor);
                                        }
                                        if (s == "西宁路街道办事处")
                                        {
                                            //邻近范围
                                            mm = new PointF(492850.75f, 4914521f);
                                            mn = new PointF(489144.44f, 4909414.5f);
                                            DW(mm, mn);
                                            m_Application.Map.SelectedObjects.Add(geoVisitor);
                                        }
                                        if (s == "小拐乡乡政府")
                                        {
                                            //邻近范围
                                            mm = new PointF(516614.25f, 5016139f);
                                            mn = new PointF(493786.62f, 4988085.5f);
                                            DW(mm, mn);
                                            m_Application.Map.SelectedObjects.Add(geoVisitor);
                                        }
                                        if (s == "乌尔禾乡乡政府")
                                        {
                                            //邻近范围
                                            mm = new PointF(554184f, 5113789f);
                                            mn = new PointF(546958.5f, 5107297);
                                            DW(mm, mn);
                                            m_Application.Map.SelectedObjects.Add(geoVisitor);
                                        }


                                    }
                                    catch { }

                                }
                            }
                        else
                        {
                            // Runs only when Locate returned more than one object. It checks
                            // whether the tool's own cursor is the active one on the view.
                            if (((Control)m_Application.Map.ActivedMapview).Cursor == m_Select)
                            {
                                TALDANEX.Frame.BaseExtension geoVisitor = obj[0] as TALDANEX.Frame.BaseExtension;
                                if (geoVisitor == null) return;

                            }
                        }
                    }
            }
        }

        /// <summary>
        /// 鼠标双击
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="mapEventArgs"></param>
        public void MouseDoubleClick(object sender, MapEventArgs mapEventArgs)
        {


            // The sender is cast to MapView, so a sender of any other type throws
            // InvalidCastException here.
            MapView pMapview = (MapView)sender;
      

        }

        //鼠标按下

        private bool IsDown;
        /// <summary>
        /// World point under the cursor at MouseDown. MouseMove uses it as the pan anchor while the
        /// button is held.
        /// </summary>
        double DownWorldX;
        double DownWorldY;
        /// <summary>
        /// Window position of the pointer during a drag, refreshed on every MouseMove while IsDown
        /// is set.
        /// </summary>
        int MoveWindowX;
        int MoveWindowY;
        public void MouseDown(object sender, MapEventArgs mapEventArgs)
        {
            // Starts the move count that separates a click from a drag, and records the
            // rectangle's start corner in world units.
            m_Move = true;
            m_rectanglePoint.X = mapEventArgs.WorldX;
            m_rectanglePoint.Y = mapEventArgs.WorldY;
            mouse_point.X = mapEventArgs.WindowX;
            mouse_point.Y = mapEventArgs.WindowY;
            // Reads WorldLocation while the rectangle corner uses WorldX and WorldY. The pan
            // anchor and the rectangle start come from these two sources.
            DownWorldX = mapEventArgs.WorldLocation.X;
            DownWorldY = mapEventArgs.WorldLocation.Y;
            IsDown = true;
        }

        public void MouseEnter(object sender, MapEventArgs mapEventArgs)
        {

        }



        public void MouseHover(object sender, MapEventArgs mapEventArgs)
        {

        }

        public void MouseLeave(object sender, MapEventArgs mapEventArgs)
        {

        }

        //鼠标移动

        public void MouseMove(object sender, MapEventArgs mapEventArgs)
        {

            // Re-reads the view's tolerance on every move, so Render's ring follows any change
            // made to the view elsewhere.
            m_PixelTolerance = (int)m_Application.Map.ActivedMapview.LocateTolerance;
            if (m_Move)
            {
                m_Movecount = m_Movecount + 1;
                // The third move while pressed marks the gesture as a drag and restarts the count.
                // The flag then stays false until a move with the button up.
                if (m_Movecount == 3)
                {
                    m_MouseMoveis = false;
                    m_Movecount = 0;
                }
            }
            else
            {
                m_MouseMoveis = true;//小范围窗口 
            }

            
            if (m_MuoseMoveTimer != null)
            {
                m_MuoseMoveTimer.Stop();
                m_MuoseMoveTimer.Dispose();
            }

            // Stores the pointer in window and world units for Render and MouseClick to use later.
            mouse_move.X = mapEventArgs.WindowX;
            mouse_move.Y = mapEventArgs.WindowY;

            windowX = mapEventArgs.WindowLocation.X;
            windowY = mapEventArgs.WindowLocation.Y;
            worldX = mapEventArgs.WorldLocation.X;
            worldY = mapEventArgs.WorldLocation.Y;

            // The rectangle's end corner follows every move, even with no button down. MouseUp
            // compares it against the MouseDown corner.
            m_rectanglejiesu.X = mapEventArgs.WorldX;
            m_rectanglejiesu.Y = mapEventArgs.WorldY;
            // Highlights are cleared on every mouse move.
            m_Application.Map.HighlightObjects.ClearHighlightObject();
            if (IsDown)
            {
                MoveWindowX = mapEventArgs.WindowLocation.X;
                MoveWindowY = mapEventArgs.WindowLocation.Y;
                Types.Angle angl = new Angle();
                angl.Radians = m_Application.Map.ActivedMapview.Angle.Radians;
				// Builds a world-to-window matrix from the view and world sizes and the view
				// angle. It is anchored so the world point grabbed at MouseDown sits under the
				// current pointer.
				System.Drawing.Drawing2D.Matrix matrix = MakeMatrix.CreateMartix ((float)mapEventArgs.ViewPoint2D.ViewWidth, (float)mapEventArgs.ViewPoint2D.ViewHeight, (float)mapEventArgs.ViewPoint2D.WorldWidth, (float)mapEventArgs.ViewPoint2D.WorldHeight, angl, new System.Drawing.PointF ((float)DownWorldX, (float)DownWorldY), new System.Drawing.PointF ((float)MoveWindowX, (float)MoveWindowY));
   
           PointF [] point=new PointF[1];
           // The view's centre pixel. Integer halves of Width and Height are taken before the
           // conversion to float.
           point[0]=new PointF((float)( this.m_Application.Map.ActivedMapview.Width/2),(float)(this.m_Application.Map.ActivedMapview.Height/2));
           
            // The inverted matrix maps window pixels back to world coordinates. The view centre
            // therefore becomes the world point that now lies under the middle of the window,
            // which drags the map along with the pointer.
            matrix.Invert ();
            matrix.TransformPoints (point );

            //近似平移（放大倍率10以下平移有角度）
        m_Application.Map.ActivedMapview.CenterX = point[0].X;
        m_Application.Map.ActivedMapview.CenterY=point[0].Y;
            }

        }
        #endregion

        #region IMapEvents 成员

        public void MouseUp(object sender, MapEventArgs mapEventArgs)
        {
            // Ends both the pan and the move count before handling any button, so a right-button
            // release also stops panning.
            IsDown = false;
            m_Move = false;
            if (mapEventArgs.Button == System.Windows.Forms.MouseButtons.Left)
            {
                // Rectangle selection needs the start and end X to differ. A release with no
                // sideways movement since MouseDown is ignored here.
                if ((m_rectanglePoint.X - m_rectanglejiesu.X) != 0)
                {
                    m_Application.Map.HighlightObjects.ClearHighlightObject();
                    TALDANEX.Entities.Geometries.RectangleGeometry m_RectangleGeometry = new RectangleGeometry();
                    // Four rows by three columns, with rows 0 to 2 filled below. Row 3 stays all
                    // zero.
                    m_RectangleGeometry.Vectors = new double[4, 3];
                    //起点
                    double num1 = m_rectanglejiesu.X > m_rectanglePoint.X ? m_rectanglePoint.X : m_rectanglejiesu.X;
                    double num2 = m_rectanglejiesu.X > m_rectanglePoint.X ? m_rectanglejiesu.X : m_rectanglePoint.X;
                    double num3 = m_rectanglejiesu.Y > m_rectanglePoint.Y ? m_rectanglePoint.Y : m_rectanglejiesu.Y;
                    double num4 = m_rectanglejiesu.Y > m_rectanglePoint.Y ? m_rectanglejiesu.Y : m_rectanglePoint.Y;
                    // Row 0 is the minimum corner; rows 1 and 2 are the maximum corner and the
                    // corner at (max X, min Y), as offsets from row 0. Z is always 0.
                    m_RectangleGeometry.Vectors[0, 0] = num1;
                    m_RectangleGeometry.Vectors[0, 1] = num3;
                    m_RectangleGeometry.Vectors[0, 2] = 0;
                    //终点
                    m_RectangleGeometry.Vectors[1, 0] = num2 - num1;
                    m_RectangleGeometry.Vectors[1, 1] = num4 - num3;
                    m_RectangleGeometry.Vectors[1, 2] = 0;

					m_RectangleGeometry.Vectors [2, 0] = num2 - num1;
					m_RectangleGeometry.Vectors [2, 1] = 0;
					m_RectangleGeometry.Vectors [2, 2] = 0;
                    // Locates with the rectangle, then clears the selection unless Ctrl is held.
                    // This clear happens even when nothing was found.
                    object[] locateObjs = m_Application.Map.ActivedMapview.Locate(m_RectangleGeometry);
                    if (!m_IsControlPress)
                    {
                        m_Application.Map.SelectedObjects.Clear();
                    }
                    if (locateObjs != null && locateObjs.Length > 0)
                    {
                        for (int i = 0; i < locateObjs.Length; i++)
                        {
                            // Non-BaseExtension hits are skipped. geoVisitor is not used further
                            // in this loop.
                            TALDANEX.Frame.BaseExtension geoVisitor = locateObjs[i] as TALDANEX.Frame.BaseExtension;
                            if (geoVisitor == null) continue;

                            // Labels are read from the located objects. This check runs once for
                            // each located object, so the same zoom can be applied several times.
                            for (int j = 0; j < locateObjs.Length; j++)
                            {
                                // Every hit that is a GeometryElement is checked against the fixed
                                // label list.
                                TALDANEX.Map.Elements.GeometryElement geoElement = locateObjs[j] as TALDANEX.Map.Elements.GeometryElement;
                              
                               if (geoElement == null) continue;
                                    string s = "";
                                    try
                                    {
                                        // A missing or non-text first graph throws and is
                                        // swallowed, which skips only this element.
                                        s = ((GraphText)geoElement.NormalGraphs[0]).TextLabel;
                                        PointF mm;
                                        PointF mn;
                                        // Uses the same label-to-corner table as MouseClick. The
                                        // difference is that these branches only zoom and never
                                        // change the selection.
                                        if (s == "克拉玛依区")
                                        {
                                            //邻近范围
                                            mm = new PointF(529115.75f, 5063215f);
                                            mn = new PointF(455654.9f, 4945424);
                                            DW(mm, mn);

                                        }
                                        if (s == "白碱滩区")
                                        {
                                            //邻近范围
                                            mm = new PointF(547271.56f, 5076915.5f);
                                            mn = new PointF(495218.16f, 5030897.5f);
                                            DW(mm, mn);

                                        }
                                        if (s == "乌尔禾区")
                                        {
                                            //邻近范围
                                            mm = new PointF(582141.5f, 5122934f);
                                            mn = new PointF(516089.8f, 5061911.5f);
                                            DW(mm, mn);

                                        }
                                        if (s == "独山子区")
                                        {
                                            //邻近范围
                                            mm = new PointF(511894.12f, 4920085f);
                                            mn = new PointF(476345.3f, 4885686);
                                            DW(mm, mn);

                                        }

                                        if (s == "天山路街道办事处")
                                        {
                                            //邻近范围
                                            mm = new PointF(494047.62f, 4916101f);
                                            mn = new PointF(484968.94f, 4908664);
                                            DW(mm, mn);

                                        }
                                        if (s == "银河路街道办事处")
                                        {
                                            //邻近范围
                                            mm = new PointF(490378.88f, 5054175f);
                                            mn = new PointF(487513.6f, 5051996.5f);
                                            DW(mm, mn);

                                        }
                                        if (s == "胜利路街道办事处")
                                        {
                                            //邻近范围
                                            mm = new PointF(491676f, 5053036);
                                            mn = new PointF(489237.3f, 5050951.5f);
                                            DW(mm, mn);

                                        }
                                        if (s == "昆仑路街道办事处")
                                        {
                                            //邻近范围
                                            mm = new PointF(492665.97f, 5051509f);
                                            mn = new PointF(488368.1f, 5047513);
                                            DW(mm, mn);

                                        }
                                        if (s == "金龙镇街道办事处")
                                        {
                                            //邻近范围
                                            mm = new PointF(500898.06f, 5050650.5f);
                                            mn = new PointF(498036.84f, 5047982.5f);
                                            DW(mm, mn);

                                        }
                                        if (s == "三平镇街道办事处")
                                        {
                                            //邻近范围
                                            mm = new PointF(505427.22f, 5055347f);
                                            mn = new PointF(503044.88f, 5053069);
                                            DW(mm, mn);

                                        }
                                        if (s == "中兴路街道办事处")
                                        {
                                            //邻近范围
                                            mm = new PointF(547720.4f, 5077214.5f);
                                            mn = new PointF(495208.94f, 5030346);
                                            DW(mm, mn);

                                        }
                                        if (s == "柳树街街道办事处")
                                        {
                                            //邻近范围
                                            mm = new PointF(553383.9f, 5107134.5f);
                                            mn = new PointF(552902.2f, 5106481);
                                            DW(mm, mn);

                                        }
                                        if (s == "金山路街道办事处")
                                        {
                                            //邻近范围
                                            mm = new PointF(490430.2f, 4914228.5f);
                                            mn = new PointF(485522.62f, 4908868f);
                                            DW(mm, mn);

                                        }
                                        if (s == "西宁路街道办事处")
                                        {
                                            //邻近范围
                                            mm = new PointF(492850.75f, 4914521f);
                                            mn = new PointF(489144.44f, 4909414.5f);
                                            DW(mm, mn);

                                        }
                                        if (s == "小拐乡乡政府")
                                        {
                                            //邻近范围
                                            mm = new PointF(516614.25f, 5016139f);
                                            mn = new PointF(493786.62f, 4988085.5f);
                                            DW(mm, mn);

                                        }
                                        if (s == "乌尔禾乡乡政府")
                                        {
                                            //邻近范围
                                            mm = new PointF(554184f, 5113789f);
                                            mn = new PointF(546958.5f, 5107297);
                                            DW(mm, mn);

                                        }


                                    }
                                    catch { }

                            }
                        }
                    }

                }
            }
            else if (mapEventArgs.Button == System.Windows.Forms.MouseButtons.Right)
            {
                // Opens the context menu only when something is selected. It uses the first
                // selected object at the release point, converted from map-view to screen
                // coordinates.
                if (m_Application.Map.SelectedObjects.Count > 0)
                {
                    TALDANEX.Frame.ContextMenu.PopupMenu(m_Application.Map.SelectedObjects[0],
                        ((MapView)sender).PointToScreen(new System.Drawing.Point(mapEventArgs.WindowX, mapEventArgs.WindowY)));
                }
            }
        }

        /// <summary>
        /// 定位到邻近视野范围
        /// </summary>
        /// <param name="ReghtPoint"></param>
        /// <param name="LeftPoint"></param>
        private void DW(PointF ReghtPoint, PointF LeftPoint)
        {
            // prePoint takes the smaller X and the smaller Y of the two corners, which is the
            // lower-left corner of the box.
            PointF prePoint;
            prePoint = new PointF ();
            if (ReghtPoint.X > LeftPoint.X)
            { prePoint.X = LeftPoint.X; }
            else
            { prePoint.X = ReghtPoint.X; }
            if (ReghtPoint.Y > LeftPoint.Y)
            { prePoint.Y = LeftPoint.Y; }
            else
            { prePoint.Y = ReghtPoint.Y; }
           // Width and height are signed differences, taken right minus left. Every caller in this
           // class passes the corner with the larger X and Y first, so both come out positive.
           double width = ReghtPoint.X - LeftPoint.X;
            double heihgt = ReghtPoint.Y - LeftPoint.Y;

            // Centre = half the signed extent plus the minimum corner. For (529115.75, 5063215)
            // and (455654.9, 4945424): width 73460.85, height 117791, centre (492385.325,
            // 5004319.5).
            double centeX = ((ReghtPoint.X - LeftPoint.X) / 2) + prePoint.X;
            double centeY = ((ReghtPoint.Y - LeftPoint.Y) / 2) + prePoint.Y;

        // The view rotation is reset to 0 degrees, so the zoomed extent is axis-aligned.
        Angle ted;ted=new Angle ();ted.Degrees=0;
        // Centres the view on the box with z 0, the box's width and height, and no rotation.
        m_Application.Map.ActivedMapview.SetView(centeX, centeY, 0, width,heihgt, ted);
        // Called right after SetView, so the new view is passed on through AddViewCommand.
        m_Application.Map.ActivedMapview.AddViewCommand();

        }
        #endregion
    }
}

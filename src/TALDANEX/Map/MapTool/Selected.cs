/*
 * Lets the user pick objects on the active map view with the mouse. A left click selects the
 * object under the pointer, a left drag draws a red rubber-band rectangle and selects what it
 * covers, and a right release opens a context menu for the first selected object. MouseMove
 * highlights the object under the pointer. When several objects overlap, timers let a one-second
 * rest arm a multi-select click, which opens a list chooser, a numbered-button chooser, or both;
 * these index into the shared hit array obj. Initialize must run first, because it stores the
 * application and creates the tooltip that later handlers use.
 */
using System;

using System.Windows.Forms;

using TALDANEX.Entities.Geometries;
using TALDANEX.Frame;
using TALDANEX.Entities.DataClass;
using TALDANEX.Entities.BaseEntityClass;
using TALDANEX.Map.Elements;
using TALDANEX.Map.EnvironmentPath;
using TALDANEX.Entities.FeatureEntity;
using TALDANEX.Map.View;
using TALDANEX.Controls.ElementInfo;

using System.Drawing;

using Point = TALDANEX.Entities.Geometries.Point;

namespace TALDANEX.Map.MapTool
{
    /// <summary>
    /// Map tool driven by the map view's mouse and key events. The Ctrl state decides whether a
    /// pick adds to the selection or replaces it.
    /// </summary>
    public class Selected : ViewTool, TALDANEX.Types.IMapEvents
    {
        #region Field

        /// <summary>
        /// Set only by a left-button press in MouseDown and cleared in MouseUp. While it is true,
        /// MouseMove draws the drag rectangle, and any pixel of movement marks the gesture as a
        /// drag rather than a click.
        /// </summary>
        bool m_IsDown = false;
        /// <summary>
        /// List-mode chooser created by Yuting. A new chooser closes it before opening, and
        /// BtnClick closes it after a choice.
        /// </summary>
        SelectObjectForm selectObjectForm;
        /// <summary>
        /// Armed by the rest-timer tick and consumed by a left click in MouseClick. Every MouseMove
        /// clears it, so the chooser opens only if the user clicks without moving after the cursor
        /// changes.
        /// </summary>
        bool IsMselect = false;
        /// <summary>
        /// 记录点击的点的世界坐标x
        /// </summary>
        private double DownWorldX;
        /// <summary>
        /// 记录点击的点的世界坐标y
        /// </summary>
        private double DownWorldY;
        /// <summary>
        /// 记录在窗体中点击的点的坐标x
        /// </summary>
        private int DownWindowX;
        /// <summary>
        /// 记录在窗体中点击的点的坐标y
        /// </summary>
        private int DownWindowY;
        /// <summary>
        /// 记录鼠标移动时的坐标x
        /// </summary>
        private int MoveWindowX;
        /// <summary>
        /// 记录鼠标移动时的坐标y
        /// </summary>
        private int MoveWindowY;
        /// <summary>
        /// 记录鼠标移动时世界坐标x
        /// </summary>
        private double MoveWorldX;
        /// <summary>
        /// 记录鼠标移动时世界坐标y
        /// </summary>
        private double MoveWorldY;
        /// <summary>
        /// 选中时图形的颜色
        /// </summary>
        private Pen pen = new Pen(System.Drawing.Color.Black, 1.0F);

        private TALDANEX.Frame.Application m_Application;

        /// <summary>
        /// Class definitions for the connection's system, loaded in Initialize. GetDisplyValue
        /// looks a feature's class up here to find its default display attribute. When this is
        /// null, the chooser text lookups are skipped.
        /// </summary>
        private TALDANEX.Entities.DataClass.MetaClasses m_MetaClasses;

        /// <summary>
        /// 列表框鼠标键盘滚动事件触发标记
        /// </summary>
        private int IHScrollBarValue = 0;
        /// <summary>
        /// ctrl按下标记
        /// </summary>
        private bool m_IsControlPress = false;

        /// <summary>
        /// 获取或设置应用程序的业务对象
        /// </summary>
        public TALDANEX.Frame.Application Application
        {
            get { return m_Application; }
            set { m_Application = value; }
        }

        /// <summary>
        /// Locate tolerance in pixels. Initialize and every MouseMove overwrite it from the view's
        /// LocateTolerance, so a value set through PixelTolerance lasts only until the next move.
        /// MouseClick writes it back to the view before locating.
        /// </summary>
        private int m_PixelTolerance = 6;
        public int PixelTolerance
        {
            set {
                 m_PixelTolerance = value;
            }
        }

        //鼠标记时器
        private System.Windows.Forms.Timer m_MouseMoveTimer;
        /// <summary>
        /// One-second timer created in MouseMove only when more than one object lies under the
        /// pointer. Every move stops, disposes and replaces both timers, so only an uninterrupted
        /// rest at one spot reaches a tick.
        /// </summary>
        private System.Windows.Forms.Timer m_MouseRestTimer;
        /// <summary>
        /// Snapshot of the hits taken at the multi-select click. Button and list indexes in both
        /// choosers are positions in this array.
        /// </summary>
        private object[] obj;
        /// <summary>
        /// False once the pointer moves while the left button is down, and true again only after a
        /// move with the button up. The click that ends a drag therefore skips the point pick in
        /// MouseClick.
        /// </summary>
        private bool m_MouseMoveis = true;
        /// <summary>
        /// Numbered-button chooser built by Excute. It shows five buttons whose objects are offset
        /// into obj by the scroll bar value.
        /// </summary>
        SelectForm m_SelectForm;
        /// <summary>
        /// 选择标记,用于重写Tooltip事件标记
        /// </summary>
        private bool IsSelect = true;

        /// <summary>
        /// Attribute window opened by a double-click. The previous one is closed first, so one is
        /// open at a time.
        /// </summary>
        private InfomationPick pick;
        private GeometryElement g;
        private Feature m_Feature;
        /// <summary>
        /// Screen position recorded by MouseMoveTimer when the pointer rests. The next MouseMove
        /// clears it together with m_CtrTolerance.
        /// </summary>
        private Point m_Point;
        #endregion
        /// <summary>
        /// 鼠标放在按钮上显示的文字和颜色
        /// </summary>
        ToolTip tt;
        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="TALDANEXApplication"></param>
        public override void Initialize(object TALDANEXApplication)
        {
            // This cast sits outside the try, so an argument that is not a Frame.Application
            // throws to the caller.
            m_Application = (Frame.Application)TALDANEXApplication;
            try
            {
                // The locate tolerance setting chooses the cursor: 1, 3 and 5 have their own
                // cursors, and any other number gets the plain select cursor. A value that does
                // not parse as an int throws into the empty catch. That also skips the meta class
                // load, tooltip creation and key subscriptions below it.
                SettingValue setting = m_Application.Environment.Setting[GeneralSettingPathes.LocateTolerancePath];
                if (int.Parse(setting.Value.ToString()) == 1)
                {
                    m_Application.Map.ActivedMapview.Cursor = MapViewCursors.Slec_1;
                }
                else if (int.Parse(setting.Value.ToString()) == 3)
                {
                    m_Application.Map.ActivedMapview.Cursor = MapViewCursors.Slec_3;
                }
                else if (int.Parse(setting.Value.ToString()) == 5)
                {
                    m_Application.Map.ActivedMapview.Cursor = MapViewCursors.Slec_5;
                }
                else
                {
                    m_Application.Map.ActivedMapview.Cursor = MapViewCursors.SelectCur;
                }

                // The agent is built only to reach the connection's SystemID, which keys the meta
                // class set.
                TALDANEX.Server.Agent.ServerCallAgent m_serverAgent = new TALDANEX.Server.Agent.ServerCallAgent(m_Application.Connection);
                m_MetaClasses = m_Application.MetaClassMGR.GetMetaClasses(m_serverAgent.Connection.SystemID);

                #region ToolTip初始化

                // Short delays make the tooltip over chooser buttons and list items appear almost
                // at once. AutoPopDelay hides it after 4000 ms.
                tt = new System.Windows.Forms.ToolTip();
                tt.AutomaticDelay = 100;
                tt.AutoPopDelay = 4000;
                tt.ReshowDelay = 100;
                #endregion ToolTip初始化

                // The key handlers keep m_IsControlPress current for clicks, drags and chooser
                // picks.
                m_Application.Map.ActivedMapview.KeyDown += new KeyEventHandler(ActivedMapview_KeyDown);
                m_Application.Map.ActivedMapview.KeyUp += new KeyEventHandler(ActivedMapview_KeyUp);
                // Casting to int drops any fractional part of the view's tolerance.
                m_PixelTolerance = (int)(m_Application.Map.ActivedMapview.LocateTolerance);//初始化选择精度
            }
            catch
            {
            }
        }

        #region IMapEvents 成员

        /// <summary>
        /// The flag is cleared only when the released key is Ctrl itself, while KeyDown sets it for
        /// any key pressed with Ctrl held.
        /// </summary>
        private void ActivedMapview_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.ControlKey)
            {
                m_IsControlPress = false;
            }
        }

        private void ActivedMapview_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Control)
            {
                m_IsControlPress = true;
            }
        }

        /// <summary>
        /// Point pick. It runs only when the press did not turn into a drag, and then either
        /// selects the first hit or, if a rest armed IsMselect, opens the choosers for all hits.
        /// </summary>
        public void MouseClick(object sender, TALDANEX.Types.MapEventArgs mapEventArgs)
        {

            // Turning off view centring on a right click keeps the right-button path from
            // recentring the view.
            if (mapEventArgs.Button == MouseButtons.Right)
            {
                this.m_Application.Map.ActivedMapview.IsViewCenter = false;
            }
            // Stopping the rest timer stops a tick that comes after the click from switching the
            // cursor and arming IsMselect.
            if (m_MouseRestTimer != null)
            {
                m_MouseRestTimer.Stop();
                m_MouseRestTimer.Dispose();
            }
            if (m_MouseMoveis)
            {
                m_Application.Map.HighlightObjects.ClearHighlightObject();
                m_Application.Map.ActivedMapview.LocateTolerance = m_PixelTolerance;
                PointGeometry rectg = new PointGeometry();
                // Locates at the position from the last MouseMove, not the click's own
                // coordinates. These match when the pointer has not moved since.
                rectg.Origin = new Point(MoveWorldX, MoveWorldY, 0);

                object[] hits = m_Application.Map.ActivedMapview.Locate(rectg);

                // A click on empty map clears both the selection and the highlight.
                if (hits == null || hits.Length == 0)
                {
                    m_Application.Map.SelectedObjects.Clear();
                    m_Application.Map.HighlightObjects.ClearHighlightObject();
                }
                else
                {
                    if (hits.Length < 1)
                    {
                        return;
                    }
                    else
                    {
                        // Clears the flag and snapshots hits into obj, so later hover changes
                        // cannot alter the items the choosers show.
                        if (IsMselect&&mapEventArgs.Button ==MouseButtons.Left)
                        {
                            IsMselect = false;
                            obj = hits;
                            try
                            {
                                // Open choosers are closed before new ones are built. Errors from
                                // closing are ignored.
                                if (m_SelectForm != null && !m_SelectForm.IsDisposed)
                                    m_SelectForm.Close();
                                if (selectObjectForm != null && !selectObjectForm.IsDisposed)
                                    selectObjectForm.Close();
                            }
                            catch 
                            { }

                            // Both settings must exist, and each is cast to bool. When both are
                            // true, the list form opens without blocking and then the numbered
                            // form opens modally. If either setting is missing, no chooser
                            // appears.
                            SettingValue IsUseListModelSetVal = m_Application.Environment.Setting[GeneralSettingPathes.IsUseListModelPath];
                            SettingValue IsUseNumberModelSetVal = m_Application.Environment.Setting[GeneralSettingPathes.IsUseNumberModelPath];
                            if (IsUseListModelSetVal != null && IsUseNumberModelSetVal != null)
                            {
                                if ((bool)IsUseListModelSetVal.Value)
                                {
                                    Yuting();
                                }
                                if ((bool)IsUseNumberModelSetVal.Value)
                                {
                                    Excute();
                                }
                            }
                        }
                        else
                        {
                            // With Ctrl held, the first hit is appended to the selection and the
                            // view is not recentred.
                            if (m_IsControlPress)
                            {
                                this.m_Application.Map.ActivedMapview.IsViewCenter = false;
                                m_Application.Map.SelectedObjects.Add(hits[0]);
                            }
                            else
                            {
                                // Without Ctrl, the first hit replaces the selection and the view
                                // centres on the middle of its GraphRange. For example, X from 10
                                // to 30 gives SelectedX 20. An element with no range centres on
                                // the pointer's world position instead.
                                m_Application.Map.SelectedObjects.Clear();
                                m_Application.Map.SelectedObjects.Add(hits[0]);
                                GeometryElement geo = hits[0] as GeometryElement;
                                this.m_Application.Map.ActivedMapview.IsViewCenter = true;
                                if (geo != null && geo.GraphRange!=null)
                                {
                                    this.m_Application.Map.ActivedMapview.SelectedX = (geo.GraphRange.XHigh + geo.GraphRange.XLow) / 2;
                                    this.m_Application.Map.ActivedMapview.SelectedY = (geo.GraphRange.YHigh + geo.GraphRange.YLow) / 2;
                                }
                                else
                                {
                                    this.m_Application.Map.ActivedMapview.SelectedX = MoveWorldX;
                                    this.m_Application.Map.ActivedMapview.SelectedY = MoveWorldY;
                                }
                            }

                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Opens the attribute window for the first geometry element under the pointer. A
        /// right-button double-click does nothing.
        /// </summary>
        public void MouseDoubleClick(object sender, TALDANEX.Types.MapEventArgs mapEventArgs)
        {
            if (mapEventArgs.Button == MouseButtons.Right)
                return;

            PointGeometry rectg = new PointGeometry();
            rectg.Origin = new Point(MoveWorldX, MoveWorldY, 0);
            object[] obj = m_Application.Map.ActivedMapview.Locate(rectg);

            // On empty map, listeners are notified of the cleared selection. A null result then
            // throws on obj.Length inside the try, and the catch ends the call.
            if (obj == null || obj.Length == 0)
            {
                m_Application.Map.SelectedObjects.Clear();
                m_Application.Map.HighlightObjects.ClearHighlightObject();
                m_Application.Map.SelectedObjects.OnMouseClick();
            }
            try
            {
                if (obj.Length != 0)
                {
                    // Only a GeometryElement whose MetaClassName is non-empty gets a window. Any
                    // other first hit ends the call.
                    g = obj[0] as GeometryElement;
                    if (g == null)
                        return;
                    if (g.MetaClassName != "")
                    {
                        m_Feature = g.GetFeature();
                        string pp = m_Feature.GetAttrByName("SystemID").ToString();

                        if (pick != null && !pick.IsDisposed)
                        {
                            pick.Close();
                        }
                        pick = new InfomationPick(m_Feature, m_Application);
                        // The window is placed at the screen position of the map view's top-left
                        // corner.
                        System.Drawing.Point point = m_Application.Map.ActivedMapview.PointToScreen(new System.Drawing.Point(0, 0));
                        pick.Location = point;
                        // The window is shown only when it reports content.
                        if (!pick.IsEmpyt)
                            pick.Show(m_Application.Map.ActivedMapview);
                    }
                    else
                    {
                        return;
                    }

                }
            }
            catch (Exception ee)
            {
            }
        }


        /// <summary>
        /// Shows the current attribute window, owned by the map view, when str is non-empty, and
        /// always returns null. A double-click must already have set pick.
        /// </summary>
        public string IsShowDialog(string str)
        {
            if (!string.IsNullOrEmpty(str))
                pick.Show(m_Application.Map.ActivedMapview);

            return null;

        }

        /// <summary>
        /// Records the start of a possible drag in both world and window coordinates. Only the left
        /// button starts one.
        /// </summary>
        public void MouseDown(object sender, TALDANEX.Types.MapEventArgs mapEventArgs)
        {
            if (mapEventArgs.Button == MouseButtons.Left)
            {
                this.m_IsDown = true;
                this.DownWorldX = mapEventArgs.WorldLocation.X;
                this.DownWorldY = mapEventArgs.WorldLocation.Y;
                this.DownWindowX = mapEventArgs.WindowLocation.X;
                this.DownWindowY = mapEventArgs.WindowLocation.Y;
            }
        }

        public void MouseEnter(object sender, TALDANEX.Types.MapEventArgs mapEventArgs)
        {
        }

        public void MouseHover(object sender, TALDANEX.Types.MapEventArgs mapEventArgs)
        {
        }

        public void MouseLeave(object sender, TALDANEX.Types.MapEventArgs mapEventArgs)
        {
        }
        //记录鼠标移动的位置
        private bool m_CtrTolerance = false;
        private int SelectThis = 0;
        /// <summary>
        /// Text of the list item under the pointer, shown as the list's tooltip.
        /// </summary>
        private string MouseMoveItemValue = "";
        /// <summary>
        /// Runs on every pointer move. It refreshes the tolerance, detects a drag, resets the
        /// timers and cursor, records the position, draws the rubber band, updates the hover
        /// highlight, and arms the timers over overlapping objects.
        /// </summary>
        public void MouseMove(object sender, TALDANEX.Types.MapEventArgs mapEventArgs)
        {

            m_PixelTolerance = (int)(m_Application.Map.ActivedMapview.LocateTolerance);//初始化选择精度
            if (this.m_IsDown)
            {
                if (DownWindowX != mapEventArgs.WindowX || DownWindowY != mapEventArgs.WindowY)
                {
                    m_MouseMoveis = false;
                }
            }
            else
            {
                m_MouseMoveis = true;
            }


            // Both timers are discarded on every move, so their 500 ms and 1 s countdowns restart
            // from the latest position.
            if (this.m_MouseMoveTimer != null)
            {
                this.m_MouseMoveTimer.Stop();
                this.m_MouseMoveTimer.Dispose();
            }
            if (m_MouseRestTimer != null)
            {
                m_MouseRestTimer.Stop();
                m_MouseRestTimer.Dispose();
            }


            // Resets the cursor from the tolerance setting, which undoes any multi-select cursor
            // set by the rest timer. There is no try here, so a setting that does not parse as an
            // int throws out of MouseMove.
            SettingValue setting = m_Application.Environment.Setting[GeneralSettingPathes.LocateTolerancePath];
            if (int.Parse(setting.Value.ToString()) == 1)
            {
                m_Application.Map.ActivedMapview.Cursor = MapViewCursors.Slec_1;
            }
            else if (int.Parse(setting.Value.ToString()) == 3)
            {
                m_Application.Map.ActivedMapview.Cursor = MapViewCursors.Slec_3;
            }
            else if (int.Parse(setting.Value.ToString()) == 5)
            {
                m_Application.Map.ActivedMapview.Cursor = MapViewCursors.Slec_5;
            }
            else
            {
                m_Application.Map.ActivedMapview.Cursor = MapViewCursors.SelectCur;
            }
            // Any movement disarms the multi-select click.
            IsMselect = false;
            // Clears the rest point that MouseMoveTimer recorded.
            if (m_CtrTolerance)
            {
                if (m_Point != null)
                    {
                        m_CtrTolerance = false;
                        m_Point = null;
                    }
                IsMselect = false;
            }
            this.MoveWindowX = mapEventArgs.WindowLocation.X;
            this.MoveWindowY = mapEventArgs.WindowLocation.Y;
            this.MoveWorldX = mapEventArgs.WorldLocation.X;
            this.MoveWorldY = mapEventArgs.WorldLocation.Y;
            // The rubber band is drawn directly on the view after Refresh erases the previous
            // frame. Its corner uses the smaller window coordinates: a press at (50,40) with a
            // move to (20,70) gives x 20, y 40, width 30 and height 30.
            if (this.m_IsDown)
            {

                float width = System.Math.Abs(this.MoveWindowX - this.DownWindowX);
                float height = System.Math.Abs(this.MoveWindowY - this.DownWindowY);
                // The sender must be a MapView, or the cast throws.
                MapView m_MapView = (TALDANEX.Map.View.MapView)sender;
                System.Drawing.Graphics g = m_MapView.CreateGraphics();
                m_MapView.Refresh();
                float x = this.DownWindowX > this.MoveWindowX ? this.MoveWindowX : this.DownWindowX;
                float y = this.DownWindowY > this.MoveWindowY ? this.MoveWindowY : this.DownWindowY;
                using (Pen boxPen = new Pen(Color.Red))
                    g.DrawRectangle(boxPen, x, y, width, height);
                g.Dispose();
            }

            PointGeometry rectg = new PointGeometry();
            rectg.Origin = new Point(MoveWorldX, MoveWorldY, 0);
            object[] Result = m_Application.Map.ActivedMapview.Locate(rectg);
            if (Result != null && Result.Length >= 1 && Result[0] != null)
            {
                if (Result[0] != null)
                {
                    // The first hit is highlighted only if it is neither selected nor already
                    // highlighted, which avoids clearing and re-adding the same object on every
                    // move. The new highlight replaces any earlier one.
                    if (!m_Application.Map.SelectedObjects.Contains(Result[0]) && !m_Application.Map.HighlightObjects.Contains(Result[0]))
                    {

                        m_Application.Map.HighlightObjects.ClearHighlightObject();

                        m_Application.Map.HighlightObjects.AddHighlightObject(Result[0]);

                    }
                }


                // Timers start only when several objects overlap under the pointer, because only
                // then is there a choice to make.
                if (Result.Length > 1)
                {
                    m_MouseMoveTimer = new System.Windows.Forms.Timer();
                    m_MouseMoveTimer.Interval = 500;
                    m_MouseMoveTimer.Tick += new EventHandler(m_MouseMoveTimer_Tick);
                    m_MouseMoveTimer.Start();
                    m_MouseRestTimer = new System.Windows.Forms.Timer();
                    m_MouseRestTimer.Interval = 1 * 1000;
                    m_MouseRestTimer.Start();
                    m_MouseRestTimer.Tick += new EventHandler(m_MouseRestTimer_Tick);
                }
            }
            else
            {

                // Over empty map, any hover highlight is removed.
                if (m_Application.Map.HighlightObjects.Count > 0)
                    m_Application.Map.HighlightObjects.ClearHighlightObject();
            }
        }

        /// <summary>
        /// Fires once per rest. It arms IsMselect and shows the multi-select cursor variant for
        /// tolerance 1, 3 or 5. For any other tolerance the flag is still armed but the cursor is
        /// left unchanged.
        /// </summary>
        void m_MouseRestTimer_Tick(object  sender, EventArgs e)
        {

            if (m_MouseRestTimer != null)
            {
                IsMselect = true;
                m_MouseRestTimer.Stop();
                m_MouseRestTimer.Enabled = false;

                SettingValue setting = m_Application.Environment.Setting[GeneralSettingPathes.LocateTolerancePath];
                if (int.Parse(setting.Value.ToString()) == 1)
                {
                    m_Application.Map.ActivedMapview.Cursor = MapViewCursors.MSelectCur_1;
                }
                else if (int.Parse(setting.Value.ToString()) == 3)
                {
                    m_Application.Map.ActivedMapview.Cursor = MapViewCursors.MSelectCur;
                }
                else if (int.Parse(setting.Value.ToString()) == 5)
                {
                    m_Application.Map.ActivedMapview.Cursor = MapViewCursors.MSelectCur_5;
                }
                m_MouseRestTimer.Dispose();
            }
        }

        /// <summary>
        /// A left release ends the drag and selects by rectangle if the pointer moved after the
        /// press, and otherwise only notifies listeners of a non-empty selection. A right release
        /// opens the context menu.
        /// </summary>
        public void MouseUp(object sender, TALDANEX.Types.MapEventArgs mapEventArgs)
        {
            if (mapEventArgs.Button == MouseButtons.Left)
            {
                MapView mapView = (MapView)sender;

                this.m_IsDown = false;
                // Refreshing removes the rubber band drawn during MouseMove.
                mapView.Refresh();
                if (MoveWindowX - DownWindowX != 0 || MoveWindowY - DownWindowY != 0)
                {
                    RectangleGeometry rectg = new RectangleGeometry();
                    // The rectangle is given as three corners (low-left, then high-right and
                    // low-right as offsets from it) with z = 0. The fourth row is left at zero.
                    rectg.Vectors = new double[4, 3];

                    // Corners are normalised so the order of the drag does not matter. A press at
                    // (5,8) and a move to (2,12) give xL 2, xH 5, yL 8 and yH 12, so the rows
                    // become (2,8,0), (3,4,0) and (3,0,0).
                    double xL = MoveWorldX > DownWorldX ? DownWorldX : MoveWorldX;
                    double xH = MoveWorldX > DownWorldX ? MoveWorldX : DownWorldX;
                    double yL = MoveWorldY > DownWorldY ? DownWorldY : MoveWorldY;
                    double yH = MoveWorldY > DownWorldY ? MoveWorldY : DownWorldY;
                    rectg.Vectors[0, 0] = xL;
                    rectg.Vectors[0, 1] = yL;
                    rectg.Vectors[0, 2] = 0;
                    rectg.Vectors[1, 0] = xH - xL;
                    rectg.Vectors[1, 1] = yH - yL;
                    rectg.Vectors[1, 2] = 0;
                    rectg.Vectors[2, 0] = xH - xL;
                    rectg.Vectors[2, 1] = 0;
                    rectg.Vectors[2, 2] = 0;
                   
                    // Without Ctrl, the rectangle replaces the selection. With Ctrl, its hits are
                    // added, and objects that are already selected are skipped.
                    if (!this.m_IsControlPress)
                        m_Application.Map.SelectedObjects.Clear();

                    m_Application.Map.HighlightObjects.ClearHighlightObject();

                    object[] obj = m_Application.Map.ActivedMapview.Locate(rectg);

                    // An empty rectangle still notifies listeners, so they see the cleared
                    // selection.
                    if (obj == null || obj.Length == 0)
                    {
                        m_Application.Map.SelectedObjects.OnMouseClick();
                    }

                    if (obj != null && obj.Length != 0)
                    {
                        for (int i = 0; i < obj.Length; i++)
                        {
                            if (obj[i] != null && !m_Application.Map.SelectedObjects.Contains(obj[i]))
                            {
                                m_Application.Map.SelectedObjects.Add(obj[i]);
                            }
                        }
                    }

                    if (m_Application.Map.SelectedObjects != null && m_Application.Map.SelectedObjects.Count > 0)
                    {
                        m_Application.Map.SelectedObjects.OnMouseClick();
                    }
                }
				 else if (m_Application.Map.SelectedObjects != null && m_Application.Map.SelectedObjects.Count > 0)
                    m_Application.Map.SelectedObjects.OnMouseClick();
               
            }
            else if (mapEventArgs.Button == MouseButtons.Right)
            {
                // With a selection, the menu opens for the first selected object at the pointer's
                // screen position, and the cursor returns to the plain select cursor.
                if (m_Application.Map.SelectedObjects.Count > 0)
                {
                    // The context menu takes the application through a static property, which must
                    // be set before PopupMenu.
                    TALDANEX.Frame.ContextMenu.Application = m_Application;
                    TALDANEX.Frame.ContextMenu.PopupMenu(m_Application.Map.SelectedObjects[0], ((MapView)sender).PointToScreen(new System.Drawing.Point(mapEventArgs.WindowX, mapEventArgs.WindowY)));
                    m_Application.Map.ActivedMapview.Cursor = MapViewCursors.SelectCur;
                }

                if (m_Application.Map.SelectedObjects != null && m_Application.Map.SelectedObjects.Count > 0)
                {
                    m_Application.Map.SelectedObjects.OnMouseClick();
                }
            }
            m_IsRender = false;
            // Cleared for any button, so a right release also ends the drag state.
            m_IsDown = false;
        }


        /// <summary>
        /// Fires once, 500 ms after the pointer stops over overlapping objects.
        /// </summary>
        private void m_MouseMoveTimer_Tick(object sender, EventArgs e)
        {
            if (m_MouseMoveTimer != null)
            {
                m_MouseMoveTimer.Stop();
                m_MouseMoveTimer.Enabled = false;
                MouseMoveTimer();
            }
        }


#endregion

        /// <summary>
        /// 鼠标停留后记录当前位置
        /// </summary>
        private void MouseMoveTimer()
        {
            // The rest point is recorded only when no drag is in progress. It uses screen
            // coordinates from Control.MousePosition, not world coordinates.
            if (!this.m_IsDown)
            {
                m_MouseMoveTimer.Dispose();
                m_CtrTolerance = true;
                m_Point = new Point(System.Windows.Forms.Control.MousePosition.X, System.Windows.Forms.Control.MousePosition.Y, 0);
            }
        }
       
        /// <summary>
        /// 执行列表框操作
        /// </summary>
        private void Excute()
        {
            // Builds the numbered chooser, sized from the hit count. Button N shows
            // obj[IHScrollBarValue + N - 1], and the offset restarts at 0 for each new form.
            m_SelectForm = new SelectForm(obj.Length);

           IHScrollBarValue=0;

           m_SelectForm.IHScrollBar.ValueChanged += new EventHandler(IHScrollBar_ValueChanged);


            m_SelectForm.Btn1.MouseClick += new MouseEventHandler(Btn1_MouseClick);
            m_SelectForm.Btn2.MouseClick += new MouseEventHandler(Btn2_MouseClick);    
            m_SelectForm.Btn3.MouseClick += new MouseEventHandler(Btn3_MouseClick);    
            m_SelectForm.Btn4.MouseClick += new MouseEventHandler(Btn4_MouseClick);    
            m_SelectForm.Btn5.MouseClick += new MouseEventHandler(Btn5_MouseClick);    

          
            // Entering a button highlights its object and sets its tooltip through BtnEntry.
            m_SelectForm.Btn1.MouseEnter += new EventHandler(btn1_MouseEnter);
            m_SelectForm.Btn2.MouseEnter += new EventHandler(btn2_MouseEnter);
            m_SelectForm.Btn3.MouseEnter += new EventHandler(btn3_MouseEnter);
            m_SelectForm.Btn4.MouseEnter += new EventHandler(btn4_MouseEnter);
            m_SelectForm.Btn5.MouseEnter += new EventHandler(btn5_MouseEnter);

 
            // The form opens at the pointer's screen position. The Manual start position makes the
            // form honour this Location.
            m_SelectForm.Location = new System.Drawing.Point(System.Windows.Forms.Control.MousePosition.X, System.Windows.Forms.Control.MousePosition.Y);
            m_SelectForm.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            try
            {

                // The first button is marked blue and its object highlighted before the form
                // shows, so the first hit is previewed immediately.
                m_SelectForm.Btn1.BackColor = System.Drawing.Color.Blue;
              
                btn1_MouseEnter(null, null);
  
                // ShowDialog blocks until the form closes. The focus calls run only afterwards.
                m_SelectForm.ShowDialog(m_Application.Map.ActivedMapview);

                m_Application.Map.ActivedMapview.Focus();
                m_SelectForm.Focus();
            }
            catch 
            { }
        }

        /// <summary>
        /// Relabels the buttons with 1-based numbers. With scroll value 3 the labels read 4 to 8
        /// and map to obj[3] through obj[7]. A blue button has its highlight and tooltip redone for
        /// its new object.
        /// </summary>
        void IHScrollBar_ValueChanged(object sender, EventArgs e)
        {
            IHScrollBarValue = m_SelectForm.IHScrollBar.Value;
            int i = 1 + m_SelectForm.IHScrollBar.Value;
            m_SelectForm.Btn1.Text = i.ToString();
            if (m_SelectForm.Btn1.BackColor == Color.Blue)
            {
                btn1_MouseEnter(sender, e);
            }

            int j = 2 + m_SelectForm.IHScrollBar.Value;
            m_SelectForm.Btn2.Text = j.ToString();
            if (m_SelectForm.Btn2.BackColor == Color.Blue)
            {
                btn2_MouseEnter(sender, e);
            }
             int k = 3 + m_SelectForm.IHScrollBar.Value;
             m_SelectForm.Btn3.Text = k.ToString();
             if (m_SelectForm.Btn3.BackColor == Color.Blue)
             {
                 btn3_MouseEnter(sender, e);
             }
             int m = 4 + m_SelectForm.IHScrollBar.Value;
             m_SelectForm.Btn4.Text = m.ToString();
             if (m_SelectForm.Btn4.BackColor == Color.Blue)
             {
                 btn4_MouseEnter(sender, e);
             }
             int n = 5 + m_SelectForm.IHScrollBar.Value;
             m_SelectForm.Btn5.Text = n.ToString();
             if (m_SelectForm.Btn5.BackColor == Color.Blue)
             {
                 btn5_MouseEnter(sender, e);
             }
        }

        /// <summary>
        /// 获得实体在窗口中显示的值
        /// </summary>
        /// <param name="tem"></param>
        /// <returns></returns>
        private string GetDisplyValue(Feature tem)
        {
            // Returns the value of the first attribute flagged IsDefaultDisplay in the feature's
            // class. It falls back to the class name when no attribute is flagged or the value is
            // null, and returns "" for a null feature. If the class lookup throws, the result is
            // ""; if the string cast throws, it is the class name.
            string str = "";
            try
            {
                if (tem != null)
                {
                    GeneralClass generalClass = (GeneralClass)m_MetaClasses[tem.MetaClassName];
                    str = tem.MetaClassName;
                    int count = generalClass.classDefs.Count;
                    for (int k = 0; k < count; k++)
                    {
                        if (generalClass.classDefs[k].IsDefaultDisplay)
                        {
                            str = (string)tem.GetAttrByName(generalClass.classDefs[k].AttrName);
                            if (str == null)
                            {
                                str = tem.MetaClassName;
                            }
                            break;
                        }
                    }
                }
            }
            catch
            {
                return str;
            }
            return str;
        }

        /// <summary>
        /// 设置选择按钮上要显示的内容，和显示按钮数目
        /// </summary>
        /// <param name="index"></param>
        /// <param name="control"></param>
        private void BtnEntry(int index, Control control)
        {
            // Sets a button's tooltip from obj[index]. A Feature is read directly and a
            // GeometryElement through its Feature. The highlight step is outside the try, so index
            // must lie within obj.
            string str = "";
            try
            {
                if (this.m_MetaClasses != null)
                {
                    if (this.obj[index] is Feature)
                    {
                        Feature feature = (Feature)(this.obj[index]);
                        str = GetDisplyValue(feature);
                    }
                    else if (this.obj[index] is GeometryElement)
                    {
                        GeometryElement geometryElement = (GeometryElement)(this.obj[index]);
                        str = GetDisplyValue(geometryElement.Feature);
                    }
                }
            }
            catch 
            { }
            tt.SetToolTip(control, str);

            m_Application.Map.HighlightObjects.ClearHighlightObject();
            m_Application.Map.HighlightObjects.AddHighlightObject(this.obj[index]);
           
        }

        #region 数字标志

        /// <summary>
        /// Each button handler passes its offset into obj: button 1 gets IHScrollBarValue, button 2
        /// that value plus 1, and so on up to button 5.
        /// </summary>
        private void btn1_MouseEnter(object sender, EventArgs e)
        {
            int i =  IHScrollBarValue;
            BtnEntry(i, m_SelectForm.Btn1);
        }

        private void btn2_MouseEnter(object sender, EventArgs e)
        {
            int i = 1 + this.IHScrollBarValue;
            BtnEntry(i, m_SelectForm.Btn2);        
        }

        private void btn3_MouseEnter(object sender, EventArgs e)
        {
            int i = 2 + this.IHScrollBarValue;
            BtnEntry(i, m_SelectForm.Btn3);                
        }

        private void btn4_MouseEnter(object sender, EventArgs e)
        {
            int i = 3 + this.IHScrollBarValue;
            BtnEntry(i, m_SelectForm.Btn4);              
        }

        private void btn5_MouseEnter(object sender, EventArgs e)
        {
            int i = 4 + this.IHScrollBarValue;
            BtnEntry(i, m_SelectForm.Btn5);  
        }



        /// <summary>
        /// The click handlers use the same offsets as the mouse-enter handlers, so the object that
        /// was previewed is the one selected.
        /// </summary>
        private void Btn5_MouseClick(object sender, MouseEventArgs e)
        {
            int i = 4 + IHScrollBarValue;
            BtnClick(i);
        }
       
        private void Btn4_MouseClick(object sender, MouseEventArgs e)
        {
            int i = 3 + IHScrollBarValue;
            BtnClick(i);
        }
       
        private void Btn3_MouseClick(object sender, MouseEventArgs e)
        {
            int i = 2 + this.IHScrollBarValue;
            BtnClick(i);
        }

        private void Btn2_MouseClick(object sender, MouseEventArgs e)
        {
            int i = 1 + this.IHScrollBarValue;
            BtnClick(i);  
        }
        /// <summary>
        /// 选中指定序号的对象
        /// </summary>
        /// <param name="index"></param>
        private void BtnClick(int index)
        {
            // The highlight is cleared first. An index of -1, such as a list click off any item,
            // then does nothing further.
            m_Application.Map.HighlightObjects.ClearHighlightObject();

            if (index > -1)
            {
                // Without Ctrl, the choice replaces the selection and recentres the view, using
                // the same rule as a single click in MouseClick.
                if (!m_IsControlPress)
                {
                    m_Application.Map.SelectedObjects.Clear();
                    GeometryElement geo = obj[index] as GeometryElement;
                    m_Application.Map.ActivedMapview.IsViewCenter = true;
                    if (geo != null && geo.GraphRange != null)
                    {
                        m_Application.Map.ActivedMapview.SelectedX = (geo.GraphRange.XHigh + geo.GraphRange.XLow) / 2;
                        m_Application.Map.ActivedMapview.SelectedY = (geo.GraphRange.YHigh + geo.GraphRange.YLow) / 2;
                    }
                    else
                    {
                        m_Application.Map.ActivedMapview.SelectedX = MoveWorldX;
                        m_Application.Map.ActivedMapview.SelectedY = MoveWorldY;
                    }

                }

                m_Application.Map.SelectedObjects.Add(obj[index]);
                // Listeners are told of the chooser selection once the object has been added.
                m_Application.Map.SelectedObjects.OnMouseClick();
                // Only the list chooser is closed here. Its field keeps the closed form until the
                // next chooser replaces it.
                if (selectObjectForm != null)
                    selectObjectForm.Close();
                ((MapView)m_Application.Map.ActivedMapview).Focus();
           
            }
        }
        private void Btn1_MouseClick(object sender, MouseEventArgs e)
        {
            // Converting an int gives the same value, so button 1 selects obj[IHScrollBarValue].
            int i = Convert.ToInt32(IHScrollBarValue);
            BtnClick(i);
        }

        #endregion

        #region 列表模式
        /// <summary>
        /// Opens the list chooser without blocking. Items are added in obj order, so a list index
        /// is also an obj index.
        /// </summary>
        public void Yuting()
        {
            selectObjectForm = new SelectObjectForm();

            selectObjectForm.IListBox.MouseMove += new MouseEventHandler(IListBox_MouseMove);
            selectObjectForm.IListBox.MouseClick += new MouseEventHandler(IListBox_MouseClick);

            FormInitialize();
            selectObjectForm.Location = new System.Drawing.Point(System.Windows.Forms.Control.MousePosition.X, System.Windows.Forms.Control.MousePosition.Y);
            selectObjectForm.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            selectObjectForm.Show(m_Application.Map.ActivedMapview);
        }

        /// <summary>
        /// 移动时资源框选择指定的对象
        /// </summary>
        private void IListBox_MouseMove(object sender, MouseEventArgs e)
        {

            int poinY = e.Y;
            int index = 0;
            ListBox listBox = sender as ListBox;

            // IndexFromPoint returns -1 when the pointer is not over an item, and then nothing
            // happens.
            index = listBox.IndexFromPoint(new System.Drawing.Point(e.X, e.Y));
            if (index == -1)
            {
                return;
            }
            else 
            {
                // Hovering selects the item, shows its text as a tooltip, and highlights the
                // matching obj entry on the map.
                MouseMoveItemValue = listBox.Items[index].ToString();
                tt.SetToolTip((Control)listBox, MouseMoveItemValue);

                listBox.SetSelected(index, true);
                this.m_Application.Map.HighlightObjects.ClearHighlightObject();
                this.m_Application.Map.HighlightObjects.AddHighlightObject(this.obj[index]);
                BaseExtension exten = this.obj[index] as BaseExtension;
            }
        } 
        /// <summary>
        /// 通过列表模式选中对象
        /// </summary>
        private void IListBox_MouseClick(object sender, MouseEventArgs e)
        {
            ListBox listBox = sender as ListBox;
            int index = listBox.IndexFromPoint(new System.Drawing.Point(e.X, e.Y));
            // The clicked index goes straight to BtnClick, so a click off any item (-1) selects
            // nothing.
            BtnClick(index);
        }
        /// <summary>
        /// 列表模式窗体显示
        /// </summary>
        private void FormInitialize()
        {
            // Adds one line per hit: "(Class)Value", or "(Class)" when the display value is the
            // class name itself. With a null m_MetaClasses both strings stay "", so every line
            // reads "()". Items that are neither Feature nor GeometryElement reuse the previous
            // item's strings. An exception stops the loop and leaves fewer lines than hits.
            int arrayLength = obj.Length;
            string value = "";
            string metaClassName = "";
            string Contents = "";
            try
            {
                for (int i = 0; i < arrayLength; i++)
                {
                    if (this.m_MetaClasses != null)
                    {
                        if (this.obj[i] is Feature)
                        {
                            Feature feature = (Feature)(this.obj[i]);
                            metaClassName = feature.MetaClassName;
                            value = GetDisplyValue(feature);
                        }
                        if (this.obj[i] is GeometryElement)
                        {
                            GeometryElement geometryElement = (GeometryElement)(this.obj[i]);
                            metaClassName = geometryElement.Feature.MetaClassName;
                            value = GetDisplyValue(geometryElement.Feature);
                        }
                    }
                    if (value == metaClassName)
                    {
                        Contents = "(" + metaClassName + ")";
                        selectObjectForm.IListBox.Items.Add(Contents);
                    }
                    else
                    {
                        Contents = "(" +metaClassName + ")" + value;
                        selectObjectForm.IListBox.Items.Add(Contents);
                    }
                }
            }
            catch 
            { }
        }
        #endregion 列表模式
    }
}

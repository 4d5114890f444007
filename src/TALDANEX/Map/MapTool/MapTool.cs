/*
 * Holds a base class for map tools, two zoom-out tools, a feature list form and a loader for a
 * per-application drawing layer. MapTool passes drawn world points to subscribers through
 * OnAfterDrawEvent. Each zoom tool works in three steps: MouseDown stores the press point,
 * MouseMove tracks the pointer for a rubber-band box, and MouseUp turns the press and release
 * points into a new view centre and extent, unless the current scale already exceeds
 * ZoomOutMapFactor. DataPositioning queries features by a condition and lists one numbered row per
 * feature; selecting rows locates those features on the map. LoadElement settles an app ID, then
 * reads or creates that ID's drawing-layer folder and puts the layer at the front of the map's
 * drawing-layer list.
 */
using System;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using TALDANEX.Types;
using TALDANEX.Entities;
using TALDANEX.Entities.Serialize;
using TALDANEX.Entities.Serialize.CommonClass;
using TALDANEX.Entities.Geometries;
using TALDANEX.Entities.Styles;
using TALDANEX.Entities.MapEntities;
using TALDANEX.Entities.BaseEntityClass;
using TALDANEX.Entities.DataClass;
using TALDANEX.Entities.FeatureEntity;
using TALDANEX.Frame;
using TALDANEX.Controls.ElementInfo;
using TALDANEX.Controls.ElementLocate;
using TALDANEX.Controls;
using TALDANEX.Server.Agent;
using TALDANEX.Map.Rendering;
using DataInPut;
using TALDANEX.Map.View;
using SpatialAnalysis.Buffer;
using TALDANEX.Map.SelectObject;
using TALDANEX.Map.Elements;
using TALDANEX.Map.GeometryVisit;
using TALDANEX.Map.Layers;
using TALDANEX.Map.SpatialOperate;
using TALDANEX.Map.Legend;
using TALDANEX.Map.LegendControl;
using TALDANEX.Map.GraphDrawEdit;
using TALDANEX.Serialize.LocalDataSerialize;
using TALDANEX.Map.UserManage;
using TALDANEX.Math;
using SpatialAnalysis.LineProfile;
using CommonFunction;
using SpatialAnalysis.SpacialQuery;
using TALDANEX.Entities.SpatialIndex;
using TALDANEX.Frame.Extension;
using TALDANEX.Map.SymbolForms;
using TALDANEX.Map.EnvironmentPath;
using TALDANEX.Utilities;
using TALDANEX.CoordSystem;

namespace TALDANEX.Map.MapTool
{
    /// <summary>
    /// 绘制结束时交出所画的世界坐标点
    /// </summary>
    public delegate void OnAfterDrawEventHandler(PointD[] pts);

    /// <summary>
    /// 地图工具的基类:MapToolCtrl 设置工具时调用 Initialize,并置 Active;换下工具时置 Active 为 false 并调用 Dispose
    /// </summary>
    public class MapTool : BaseExtension, IDisposable
    {
        /// <summary>
        /// 工具是否有要绘制的临时图形
        /// </summary>
        protected bool m_IsRender = false;

        /// <summary>
        /// Backing field for Active. Nothing else in this class reads or writes it.
        /// </summary>
        private bool m_Active = false;

        /// <summary>
        /// 绘制结束时发生
        /// </summary>
        public event OnAfterDrawEventHandler OnAfterDrawEvent;

        /// <summary>
        /// 初始化工具,参数为 TALDANEX.Frame.Application
        /// </summary>
        public virtual void Initialize(object TALDANEXApplication)
        {
        }

        /// <summary>
        /// 活动目标类返回true;反之false
        /// </summary>
        public virtual bool Active
        {
            get { return m_Active; }
            set { m_Active = value; }
        }

        /// <summary>
        /// 工具被换下时回收资源
        /// </summary>
        protected virtual void OnDispose()
        {
        }

        /// <summary>
        /// Only forwards to OnDispose, so subclasses release their resources by overriding
        /// OnDispose rather than this method.
        /// </summary>
        public void Dispose()
        {
            OnDispose();
        }

        /// <summary>
        /// 引发 OnAfterDrawEvent
        /// </summary>
        protected void AfterDrawing(PointD[] pts)
        {
            // With no subscriber the points are dropped and nothing else happens.
            if (OnAfterDrawEvent != null)
                OnAfterDrawEvent(pts);
        }
    }

    /// <summary>
    /// 缩小地图
    /// </summary>
    /// <remarks>
    /// 该方式缩小是保持地图的横纵比不变
    /// </remarks>
    public class DigitalCity_ZoomOutMap : ViewTool, IMapEvents, IRenderable2D
    {

        #region --字段--

        /// <summary>
        /// Despite the Window names, these four hold world coordinates taken from WorldX and
        /// WorldY. MouseUp compares them to size and centre the new view.
        /// </summary>
        private double DownWindowX = 0;
        private double DownWindowY = 0;
        private double UpWindowX = 0;
        private double UpWindowY = 0;

        /// <summary>
        /// Multiplier for a click or a one-axis drag. With 2, a 1000 by 800 world extent becomes
        /// 2000 by 1600.
        /// </summary>
        private int m_ZoomFactor = 2;
        //控制判断缩小信号
        private bool m_Ctrl = false;

        /// <summary>
        /// True from a left press until the left release. Render draws the dashed box only while it
        /// is set.
        /// </summary>
        private bool m_rectangle = false;

        //矩形开始画得点
        private PointF m_rectanglePoint = new PointF();
        //矩形结束画得点
        private PointF m_rectanglejiesu = new PointF();
        /// <summary>
        /// Window-pixel positions of the pointer and of the press point. Render draws with these
        /// because it switches the Graphics to an identity transform.
        /// </summary>
        private PointF mouse_move = new PointF();
        private PointF mouse_point = new PointF();

        //缩小最大比例
        private double m_ZoomOutMapFactor = 5000000;
        /// <summary>
        /// Limit tested in MouseUp with a strict greater-than, so a scale exactly equal to it still
        /// allows zooming out.
        /// </summary>
        public double ZoomOutMapFactor
        {
            get { return m_ZoomOutMapFactor; }
            set { m_ZoomOutMapFactor = value; }
        }

        /// <summary>
        /// Shared by every Render call. Render sets its DashStyle to dashed each time before
        /// drawing.
        /// </summary>
        private Pen pen = new Pen(Color.Black, 1);

        /// <summary>
        /// Used at the end of MouseUp to replace the map's active tool.
        /// </summary>
        private TALDANEX.Frame.Application m_Application;

        #endregion

        #region --构造函数--

        public DigitalCity_ZoomOutMap(TALDANEX.Frame.Application Application)
        {
            m_Application = Application;
        }

        #endregion

        #region ---方法---

        /// <summary>
        /// Acts only on the left button: it stores the press point in world and window coordinates
        /// and starts the box.
        /// </summary>
        public void MouseDown(object sender, MapEventArgs mapEventArgs)
        {
            if (mapEventArgs.Button == MouseButtons.Left)
            {
                //地图窗体
                MapView mapView = (MapView)sender;

                //设置缩小地图光标
                if (mapView != null)
                    mapView.Cursor = Cursors.Cross;

                // World press point, paired with the release point in MouseUp to give the drag
                // size and the view centre.
                DownWindowX = mapEventArgs.WorldX;
                DownWindowY = mapEventArgs.WorldY;

                m_rectangle = true;
                m_rectanglePoint.X = (float)mapEventArgs.WorldX;
                m_rectanglePoint.Y = (float)mapEventArgs.WorldY;
                // Window-pixel corner that stays fixed while Render stretches the box to
                // mouse_move.
                mouse_point.X = (float)mapEventArgs.WindowX;
                mouse_point.Y = (float)mapEventArgs.WindowY;
            }
            return;
        }

        /// <summary>
        /// A release that returns early because of the scale limit skips AddViewCommand, the cursor
        /// reset and the tool swap at the end. Any other release, of any button, reaches them.
        /// </summary>
        public void MouseUp(object sender, MapEventArgs mapEventArgs)
        {
            //地图窗体
            MapView mapView = (MapView)sender;

            if (mapEventArgs.Button == MouseButtons.Left)
            {

                //计算比例，判断缩小的倍数大小，如果已经超过限定比例 则不能缩小
                double dBili = 0;

                // Projected systems use the view's own DisplayScale for the limit test.
                dBili = mapView.DisplayScale;

                // Geographic systems derive a value from the datum's Equatorial, the world width
                // and the pixel width. For example, Equatorial 6,378,137, WorldWidth 10 and Width
                // 1000 give 2×6378137×10/π/1000 ≈ 40,605.
                if (mapView.DisplayCoordSystem.CoordSystemType != CoordSystemType.Geographic)
                {
                    if (dBili > m_ZoomOutMapFactor)
                    {
                        // Stays set until one of the branches below reads and clears it.
                        m_Ctrl = true;
                    }
                }
                else
                {
                    //地理坐标系
                    dBili = 2 * mapView.DisplayCoordSystem.Datum.Equatorial * mapView.WorldWidth / System.Math.PI / mapView.Width;

                    if (dBili > m_ZoomOutMapFactor)
                    {
                        m_Ctrl = true;
                    }
                }

                // Ends the box drawing in Render before the view changes.
                m_rectangle = false;

                UpWindowX = mapEventArgs.WorldX;
                UpWindowY = mapEventArgs.WorldY;


                //按宽高比计算纵横比
                float rate = (float)mapView.Height / (float)mapView.Width;

                //屏幕X距离
                double xlength = System.Math.Abs(DownWindowX - UpWindowX);

                //屏幕Y距离
                double ylength = System.Math.Abs(DownWindowY - UpWindowY);

                // Despite their names, xmin and ymin are the midpoint of the drag and become the
                // new view centre. A press at (100,200) and a release at (300,260) centre the view
                // on (200,230).
                double xmin = (DownWindowX + UpWindowX) / 2;

                double ymin = (DownWindowY + UpWindowY) / 2;


                if (xlength != 0 && ylength != 0)
                {
                    // Wider than tall: the new width is WorldWidth²/xlength, and the height
                    // follows from the pixel aspect. With WorldWidth 1000, xlength 250 and a
                    // 800×600 control (rate 0.75), the new extent is 4000 by 3000. A smaller drag
                    // zooms out further. A drag with equal non-zero sides matches none of the
                    // branches here, so the view is left unchanged.
                    if (xlength > ylength)
                    {
                        //缩小的倍数已经超过限定比例 则不能使用鼠标左键来缩小

                        if (m_Ctrl == true)
                        {
                            m_Ctrl = false;
                            return;
                        }

                        mapView.SetView(xmin, ymin, 0, mapView.WorldWidth * (mapView.WorldWidth / xlength),
                                mapView.WorldWidth * (mapView.WorldWidth / xlength) * rate, mapView.Angle);
                    }
                }
                // A vertical-only drag is left to the fixed-factor branch below.
                if (xlength != 0 && xlength < ylength)
                {

                    //缩小的倍数已经超过限定比例 则不能使用鼠标左键来缩小
                    if (m_Ctrl == true)
                    {
                        m_Ctrl = false;
                        return;
                    }

                    // Taller than wide: the new height is WorldHeight²/ylength, and the width is
                    // that height divided by rate. With WorldHeight 600, ylength 200 and rate
                    // 0.75, the result is 1800 high and 2400 wide.
                    mapView.SetView(xmin, ymin, 0, mapView.WorldHeight * (mapView.WorldHeight / ylength) / rate,
                        mapView.WorldHeight * (mapView.WorldHeight / ylength), mapView.Angle);
                }
                // A click without movement: the stored extent is multiplied by m_ZoomFactor first,
                // then passed to SetView around the click point.
                if (xlength == 0 && ylength == 0)
                {
                    //缩小的倍数已经超过限定比例 则不能使用鼠标左键来缩小
                    if (m_Ctrl == true)
                    {
                        m_Ctrl = false;
                        return;
                    }

                    mapView.WorldHeight = mapView.WorldHeight * m_ZoomFactor;
                    mapView.WorldWidth = mapView.WorldWidth * m_ZoomFactor;

                    mapView.SetView(xmin, ymin, 0, mapView.WorldWidth,
                                      mapView.WorldHeight, mapView.Angle);
                }
                // A purely vertical drag gets the same fixed-factor zoom as a click.
                if (xlength == 0 && ylength != 0)
                {
                    //缩小的倍数已经超过限定比例 则不能使用鼠标左键来缩小
                    if (m_Ctrl == true)
                    {
                        m_Ctrl = false;
                        return;
                    }

                    mapView.WorldHeight = mapView.WorldHeight * m_ZoomFactor;
                    mapView.WorldWidth = mapView.WorldWidth * m_ZoomFactor;

                    mapView.SetView(xmin, ymin, 0, mapView.WorldWidth,
                                    mapView.WorldHeight, mapView.Angle);
                }
                // A purely horizontal drag also falls back to the fixed factor.
                if (xlength != 0 && ylength == 0)
                {
                    //缩小的倍数已经超过限定比例 则不能使用鼠标左键来缩小
                    if (m_Ctrl == true)
                    {
                        m_Ctrl = false;
                        return;
                    }

                    mapView.WorldHeight = mapView.WorldHeight * m_ZoomFactor;
                    mapView.WorldWidth = mapView.WorldWidth * m_ZoomFactor;

                    mapView.SetView(xmin, ymin, 0, mapView.WorldWidth,
                                    mapView.WorldHeight, mapView.Angle);
                }
            }
            // Runs on every release that did not return early, including non-left buttons.
            mapView.AddViewCommand();
            ((MapView)sender).Cursor = Cursors.Default;
            // Replaces this tool with DigitalCity_Selected, so each zoom-out needs the tool chosen
            // again.
            m_Application.Map.MapToolCtrl.MapTool = new DigitalCity_Selected();
        }

        public void MouseEnter(object sender, MapEventArgs mapEventArgs)
        {
        }

        /// <summary>
        /// Updates both pointer positions on every move, whether or not a button is down. Render
        /// reads the window pair only while m_rectangle is set.
        /// </summary>
        public void MouseMove(object sender, MapEventArgs mapEventArgs)
        {
            ((MapView)sender).Cursor = MapViewCursors.ZoomOut;
            m_rectanglejiesu.X = (float)mapEventArgs.WorldX;
            m_rectanglejiesu.Y = (float)mapEventArgs.WorldY;

            mouse_move.X = (float)mapEventArgs.WindowX;
            mouse_move.Y = (float)mapEventArgs.WindowY;

        }

        public void MouseLeave(object sender, MapEventArgs mapEventArgs)
        {
        }

        public void MouseHover(object sender, MapEventArgs mapEventArgs)
        {
        }

        public void MouseClick(object sender, MapEventArgs mapEventArgs)
        {
        }

        public void MouseDoubleClick(object sender, MapEventArgs mapEventArgs)
        {
        }

        /// <summary>
        /// 实现IRenderable2D接口中的IsInitialized属性的设置或获取方法
        /// </summary>
        public bool IsInitialized
        {
            // Both accessors throw, so this member of IRenderable2D cannot be read or set on this
            // tool.
            get
            {
                throw new Exception("The method or operation is not implemented.");
            }
            set
            {
                throw new Exception("The method or operation is not implemented.");
            }
        }

        //更新窗体图层中的内容
        public void Update(DrawArgs2D drawArgs)
        {
        }


        /// <summary>渲染制图。</summary>
        /// <param name="drawArgs">绘图参数对象。</param>
        public void Render(DrawArgs2D drawArgs)
        {
            // Makes the box outline dashed.
            pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
            if (m_rectangle == true)
            {
                //点击缩小按钮 单机拖动显示矩形区域框

                //保存地图系统中原有的矩阵
                System.Drawing.Drawing2D.Matrix old =
                drawArgs.Graphics.Transform.Clone();

                //新定义矩阵  (Matrix类是将直线源图形变换到目标图形的过程中的一个3×3的控制矩阵)
                System.Drawing.Drawing2D.Matrix newM = new System.Drawing.Drawing2D.Matrix();

                // Takes the smaller coordinate on each axis so that dragging up or left still
                // gives a valid rectangle. A press at (200,150) with the pointer at (120,90) draws
                // at (120,90), 80 wide and 60 high.
                float X = mouse_move.X > mouse_point.X ? mouse_point.X : mouse_move.X;
                float Y = mouse_move.Y > mouse_point.Y ? mouse_point.Y : mouse_move.Y;

                float width = (float)System.Math.Abs(mouse_move.X - mouse_point.X);
                float height = (float)System.Math.Abs(mouse_move.Y - mouse_point.Y);

                //将地图中原有的矩阵设置为初始化单位矩阵,该矩阵为3X3单位矩阵
                drawArgs.Graphics.Transform = newM;

                // Drawn in window pixels because the transform is now identity. The saved matrix
                // is restored right after.
                drawArgs.Graphics.DrawRectangle(pen, X, Y, width, height);

                //将图矩阵对象还原，地图图层只能绘制在原来指定的区域
                drawArgs.Graphics.Transform = old;
            }

        }

        /// <summary>初始化绘图参数对象。</summary>
        /// <param name="drawArgs">绘图参数对象。</param>
        public void Initialize(DrawArgs2D drawArgs)
        {
        }

        /// <summary>
        /// 渲染样式。
        /// </summary>
        public TALDANEX.Map.Rendering.RenderStyle RenderStyle
        {
            set
            {
            }
            get
            {
                // Always General; the setter ignores its value.
                return TALDANEX.Map.Rendering.RenderStyle.General;
            }
        }

        #endregion
    }

    /// <summary>
    /// 按照名称查询的图元然后实现数据定位
    /// </summary>
    public class DataPositioning : Form
    {
        #region 构造函数
        /// <summary>
        /// 空构造
        /// </summary>
        public DataPositioning()
        {
        }

        /// <summary>
        /// 按照名称查询的图元然后实现数据定位
        /// </summary>
        /// <param name="condition">条件</param>
        /// <param name="metaClass">属性结构</param>
        /// <param name="App">应用程序对象</param>
        public DataPositioning(string condition, MetaClass metaClass, TALDANEX.Frame.Application App)
        {
            // Order matters here: the feature array must exist before rows are built, and
            // InitializeComponent must create listViewEx1 before any column or row is added. An
            // exception in any step is caught and ignored, leaving the form partly filled.
            try
            {
                //获取地图对象
                m_Application = App;

                //获取属性结构
                m_MetaClass = metaClass;

                //获取查询条件
                setFeatureArray(condition, metaClass, App);

                InitializeComponent();

                AddAttributeTags();

                AddListViewItem();
            }
            catch (Exception exc) { }

        }
        #endregion

        #region 方法

        /// <summary>
        /// 窗口关闭前方法
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DataPositioning_FormClosing(object sender, FormClosingEventArgs e)
        {
            this.Hide();
        }

        /// <summary>
        /// ListView的SelectItemChange事件（实现定位子元素）
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void listViewEx1_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            try
            {
                TALDANEX.Controls.localizer localizer = null;

                Features m_Features = null;
                // With several rows selected, all their features go to one Locate call. With one
                // row, only that feature is located. When a change leaves nothing selected,
                // nothing happens. Each branch creates a new localizer. Any exception, such as a
                // row number that does not parse, is ignored.
                if (listViewEx1.SelectedIndices.Count > 1)
                {
                    m_Features = new Features();
                    for (int i = 0; i < listViewEx1.SelectedIndices.Count; i++)
                    {
                        // SelectedIndices are positions in the list view. Rows can be skipped in
                        // AddListViewItem, so the feature is found by the row's number (index + 1).
                        m_Features.Append(m_FeatureArray[int.Parse(listViewEx1.Items[listViewEx1.SelectedIndices[i]].Text) - 1]);
                    }
                    localizer = new TALDANEX.Controls.localizer(m_Application);
                    localizer.Locate(m_Features);
                }
                else
                {
                    if (listViewEx1.SelectedIndices.Count > 0)
                    {
                        localizer = new TALDANEX.Controls.localizer(m_Application);

                        m_Features = new Features();
                        m_Features.Append(m_FeatureArray[int.Parse(listViewEx1.Items[listViewEx1.SelectedIndices[0]].Text) - 1]);

                        localizer.Locate(m_Features);
                    }
                }
            }
            catch (Exception exc) { }
        }

        /// <summary>
        /// 获取FeatureArray
        /// </summary>
        /// <param name="condition">条件</param>
        /// <param name="metaClass">属性结构</param>
        private void setFeatureArray(string condition, MetaClass metaClass, TALDANEX.Frame.Application App)
        {
            try
            {
                // Runs the query through SpatialAnalyse, using the system ID of the application's
                // connection.
                SpatialAnalyse m_SpatialAnalyse = new SpatialAnalyse(App);

                m_Features = m_SpatialAnalyse.GetFeatures(condition, metaClass, App.Connection.SystemID);

                // A null result leaves m_FeatureArray null, so AddListViewItem adds no rows.
                if (m_Features == null)
                    return;

                m_FeatureArray = new Feature[m_Features.Count];

                for (int i = 0; i < m_FeatureArray.Length; i++)
                {
                    // Each item is cast to Feature. A failing cast ends the loop inside the catch,
                    // and the remaining slots stay null; AddListViewItem skips those.
                    m_FeatureArray[i] = (Feature)m_Features[i];
                }
            }
            catch (Exception exc) { }
        }

        /// <summary>
        /// 添加属性头
        /// </summary>
        private void AddAttributeTags()
        {
            ColumnHeader header = null;

            try
            {
                // Visible attribute names, one column each. With none, no columns are added and
                // AddListViewItem returns before adding rows.
                m_VisibleAttribute = m_MetaClass.GetVisbleAttrbute();

                if (m_VisibleAttribute == null || m_VisibleAttribute.Length == 0)
                    return;

                // Column 0 holds the row number that listViewEx1_ItemSelectionChanged parses back
                // into an array index.
                header = new ColumnHeader();
                header.Text = "序号";

                listViewEx1.Columns.Add(header);

                // Starts at 1 because column 0 is taken. Header i shows attribute i-1, so three
                // attributes give columns 1 to 3.
                for (int i = 1; i < m_VisibleAttribute.Length + 1; i++)
                {
                    header = new ColumnHeader();
                    header.Text = m_VisibleAttribute[i - 1];

                    listViewEx1.Columns.Add(header);

                }
            }
            catch (Exception exc) { }

        }

        /// <summary>
        /// 添加ListViewItem
        /// </summary>
        private void AddListViewItem()
        {
            ListViewItem lvItem = null;

            // Counts the empty cells in the current row. It is reset for each feature.
            int nullNum = 0;

            if (m_FeatureArray == null || m_FeatureArray.Length == 0)
                return;

            if (m_VisibleAttribute == null || m_VisibleAttribute.Length == 0)
                return;

            try
            {
                for (int i = 0; i < m_FeatureArray.Length; i++)
                {
                    nullNum = 0;

                    // A null feature is skipped but still uses up its number, so the numbers shown
                    // can have gaps.
                    if (m_FeatureArray[i] == null)
                        continue;

                    lvItem = new ListViewItem();

                    // One-based number taken from the array index: the feature at index 4 shows
                    // "5", and selecting it maps back to index 4.
                    lvItem.SubItems[0].Text = (i + 1).ToString();

                    for (int j = 0; j < m_VisibleAttribute.Length; j++)
                    {
                        object obj = null;

                        // A null attribute name still adds an empty cell, so later values stay
                        // under the right headers.
                        if (m_VisibleAttribute[j] == null)
                        {
                            nullNum++;
                            lvItem.SubItems.Add(string.Empty);
                            continue;
                        }

                        obj = m_FeatureArray[i].GetAttrByName(m_VisibleAttribute[j]);

                        if (obj == null)
                        {
                            nullNum++;
                            lvItem.SubItems.Add(string.Empty);
                        }
                        else
                            lvItem.SubItems.Add(obj.ToString());

                    }
                    // Keeps the row only if at least one cell has a value. With three visible
                    // attributes all empty, nullNum is 3, which is not less than 3, so the row is
                    // dropped.
                    if (nullNum < m_VisibleAttribute.Length)
                        this.listViewEx1.Items.Add(lvItem);
                }
            }
            catch (Exception exc) { }

        }
        #endregion

        #region 变量
        //Map 地图视图
        private TALDANEX.Frame.Application m_Application = null;
        //MetaClass 属性结构
        private MetaClass m_MetaClass = null;
        //Featrue图元数组
        private Feature[] m_FeatureArray = null;
        //Features图元几何集合
        private Features m_Features = null;
        //可视属性数组
        private string[] m_VisibleAttribute = null;
        #endregion
        #region 控件属性
        /// <summary>
        /// Created in InitializeComponent. Its first column is read back as the feature number.
        /// </summary>
        private 可编辑listview.ListViewEx listViewEx1;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            // Disposes the component container when there is one, then lets Form release the rest.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The list is anchored on all four sides, so it resizes with the form. Full-row selection
        /// lets a click on any cell select the row. The form uses a fixed dialog border and opens
        /// at a manual position of (215,245). Selection changes are routed to
        /// listViewEx1_ItemSelectionChanged.
        /// </summary>
        private void InitializeComponent()
        {
            this.listViewEx1 = new 可编辑listview.ListViewEx();
            this.SuspendLayout();
            // 
            // listViewEx1
            // 
            this.listViewEx1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.listViewEx1.FullRowSelect = true;
            this.listViewEx1.GridLines = true;
            this.listViewEx1.Location = new System.Drawing.Point(1, 2);
            this.listViewEx1.Name = "listViewEx1";
            this.listViewEx1.Size = new System.Drawing.Size(446, 255);
            this.listViewEx1.TabIndex = 0;
            this.listViewEx1.UseCompatibleStateImageBehavior = false;
            this.listViewEx1.View = System.Windows.Forms.View.Details;
            this.listViewEx1.ItemSelectionChanged += new System.Windows.Forms.ListViewItemSelectionChangedEventHandler(this.listViewEx1_ItemSelectionChanged);
            // 
            // DataPositioning
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(446, 256);
            this.Controls.Add(this.listViewEx1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Location = new System.Drawing.Point(215, 245);
            this.Name = "DataPositioning";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "数据定位";
            this.ResumeLayout(false);
        }



        #endregion
    }

    /// <summary>
    /// 缩小地图
    /// </summary>
    /// <remarks>
    /// 该方式缩小是保持地图的横纵比不变
    /// </remarks>
    public class ZoomOutMap : ViewTool, IMapEvents
    {
        #region --字段--

        /// <summary>
        /// World coordinates of the press and the release, read from WorldX and WorldY despite the
        /// Window names.
        /// </summary>
        private double DownWindowX = 0;
        private double DownWindowY = 0;
        private double UpWindowX = 0;
        private double UpWindowY = 0;

        /// <summary>
        /// Extent multiplier for a click or a one-axis drag. With 2, the visible width and height
        /// double.
        /// </summary>
        private int m_ZoomFactor = 2;

        //控制判断缩小信号
        private bool m_Ctrl = false;


        private PointF mouse_move = new PointF();
        private PointF mouse_point = new PointF();
        /// <summary>
        /// True between a left press and a left release. MouseMove draws the box only while it is
        /// set.
        /// </summary>
        private bool m_IsDown = false;

        //缩小最大比例
        private double m_ZoomOutMapFactor = 5000000;
        /// <summary>
        /// Scale ceiling: once the current scale exceeds it, a left release changes nothing.
        /// </summary>
        public double ZoomOutMapFactor
        {
            get { return m_ZoomOutMapFactor; }
            set { m_ZoomOutMapFactor = value; }
        }

        private TALDANEX.Frame.Application m_Application;

        #endregion

        #region --构造函数--

        public ZoomOutMap(TALDANEX.Frame.Application Application)
        {
            m_Application = Application;
        }

        #endregion

        #region ---方法---

        /// <summary>
        /// Left button only. Stores the world press point for MouseUp and the window point as the
        /// fixed box corner.
        /// </summary>
        public void MouseDown(object sender, MapEventArgs mapEventArgs)
        {
            if (mapEventArgs.Button == MouseButtons.Left)
            {
                m_IsDown = true;
                DownWindowX = mapEventArgs.WorldX;
                DownWindowY = mapEventArgs.WorldY;
                mouse_point.X = (float)mapEventArgs.WindowX;
                mouse_point.Y = (float)mapEventArgs.WindowY;
            }
            return;
        }

        /// <summary>
        /// The whole body sits in a try with an empty catch, so any failure, such as a sender that
        /// is not a MapView, ends the release silently.
        /// </summary>
        public void MouseUp(object sender, MapEventArgs mapEventArgs)
        {
            try
            {
                //地图窗体
                MapView mapView = (MapView)sender;

                if (mapEventArgs.Button == MouseButtons.Left)
                {
                    m_IsDown = false;

                    // Repaints the view, which clears the red box that MouseMove drew directly on
                    // the control.
                    mapView.Refresh();

                    //计算比例，判断缩小的倍数大小，如果已经超过限定比例 则不能缩小
                    double dBili = 0;
                    dBili = mapView.DisplayScale;

                    // Same limit test as DigitalCity_ZoomOutMap: DisplayScale for projected
                    // systems, and a value derived from Equatorial for geographic ones.
                    if (mapView.DisplayCoordSystem.CoordSystemType != CoordSystemType.Geographic)
                    {
                        if (dBili > m_ZoomOutMapFactor)
                        {
                            m_Ctrl = true;
                        }
                    }
                    else
                    {
                        //地理坐标系
                        dBili = 2 * mapView.DisplayCoordSystem.Datum.Equatorial * mapView.WorldWidth / System.Math.PI / mapView.Width;

                        if (dBili > m_ZoomOutMapFactor)
                        {
                            m_Ctrl = true;
                        }
                    }    

                    UpWindowX = mapEventArgs.WorldX;
                    UpWindowY = mapEventArgs.WorldY;

                    //按宽高比计算纵横比
                    float rate = (float)mapView.Height / (float)mapView.Width;

                    //屏幕X距离
                    double xlength = System.Math.Abs(DownWindowX - UpWindowX);

                    //屏幕Y距离
                    double ylength = System.Math.Abs(DownWindowY - UpWindowY);

                    // Midpoint of the drag, used as the new view centre.
                    double xmin = (DownWindowX + UpWindowX) / 2;

                    double ymin = (DownWindowY + UpWindowY) / 2;


                    // Unlike DigitalCity_ZoomOutMap, a drag with equal non-zero sides takes the
                    // height branch below. For example, sides 200 and 200 with WorldHeight 600 and
                    // rate 0.75 give 1800 by 2400.
                    if (xlength != 0 && ylength != 0)
                    {
                        //缩小的倍数已经超过限定比例 则不能使用鼠标左键来缩小

                        if (m_Ctrl == true)
                        {
                            m_Ctrl = false;
                            return;
                        }

                        //按比例缩小
                        if (xlength > ylength)
                        {
                            // Width-driven: WorldWidth²/xlength. WorldWidth 1000 and xlength 250
                            // give 4000, with height 4000×rate.
                            mapView.SetView(xmin, ymin, 0, mapView.WorldWidth * (mapView.WorldWidth / xlength),
                                    mapView.WorldWidth * (mapView.WorldWidth / xlength) * rate, mapView.Angle);
                        }
                        else
                        {
                            mapView.SetView(xmin, ymin, 0, mapView.WorldHeight * (mapView.WorldHeight / ylength) / rate,
                                mapView.WorldHeight * (mapView.WorldHeight / ylength), mapView.Angle);
                        }
                    }
                    else
                    {
                        //缩小的倍数已经超过限定比例 则不能使用鼠标左键来缩小
                        if (m_Ctrl == true)
                        {
                            // Reached by a click or a one-axis drag. The limit check also applies
                            // here.
                            m_Ctrl = false;
                            return;
                        }

                        //定点缩小
                        double tempH = mapView.WorldHeight * m_ZoomFactor;
                        double tempW = mapView.WorldWidth * m_ZoomFactor;
                                             

                        mapView.SetView(xmin, ymin, 0, tempW,
                                        tempH, mapView.Angle);                        


                    }
                    // Records the view change and flags the view's renderable to draw again.
                    // Unlike DigitalCity_ZoomOutMap, this tool stays active afterwards.
                    mapView.AddViewCommand();
                    mapView.Renderable.IsRender = true;
                    m_IsRender = false;
                }
            }
            catch
            {

            }
            finally 
            { 

            }
        }

        public void MouseEnter(object sender, MapEventArgs mapEventArgs)
        {
        }

        /// <summary>
        /// Sets the zoom-out cursor on every move. While the button is down, each move repaints the
        /// view and then draws a red box straight onto the control, so the previous box disappears.
        /// </summary>
        public void MouseMove(object sender, MapEventArgs mapEventArgs)
        {
            ((MapView)sender).Cursor = MapViewCursors.ZoomOut;
            if (m_IsDown)
            {
                mouse_move.X = (float)mapEventArgs.WindowX;
                mouse_move.Y = (float)mapEventArgs.WindowY;

                float width = System.Math.Abs(mouse_move.X - mouse_point.X);
                float height = System.Math.Abs(mouse_move.Y - mouse_point.Y);

                MapView mapView = (MapView)sender;
                Graphics g = mapView.CreateGraphics();
                mapView.Refresh();
                // Smaller coordinate on each axis, so a drag up or left from the press point still
                // draws correctly.
                float X = mouse_point.X > mouse_move.X ? mouse_move.X : mouse_point.X;
                float Y = mouse_point.Y > mouse_move.Y ? mouse_move.Y : mouse_point.Y;
                g.DrawRectangle(new Pen(Color.Red), (float)X, (float)Y, width, height);
                g.Dispose();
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
        }

        public void MouseDoubleClick(object sender, MapEventArgs mapEventArgs)
        {
        }

        #endregion

    }


    /// <summary>
    /// Finds or creates the drawing layer for an app ID under BasePath and inserts it at the front
    /// of the map's drawing-layer list.
    /// </summary>
    public class LoadElement
    {
        public LoadElement(object TaldanexApplication)
        {
            m_TALDANEXApplication = (TALDANEX.Frame.Application)TaldanexApplication;
        }

        #region --属性--
        public TALDANEX.Map.Layers.GraphLayer GraphLayer
        {
            get { return m_GraphLayer; }
        }

        public FeatureLayer FeatureLayer
        {
            get { return m_FeatureLayer; }
        }

        /// <summary>
        /// Root folder. Render appends m_AppID to it to get the layer folder.
        /// </summary>
        public string BasePath
        {
            get { return basepath; }
            set { basepath = value; }
        }

        public string AppID
        {
            get { return m_AppID; }
            set { m_AppID = value; }
        }

        //是否可以执行
        private bool isExecute = false;


        //基础路径
        private string basepath = @"C:\Program Files\Common Files\TALDANEX Shared\BuffData";

        public string MapName
        {
            get { return m_MapName; }
            set { m_MapName = value; }
        }
        private string m_MapName = "";
        #endregion

        private TALDANEX.Frame.Application m_TALDANEXApplication;

        private string m_AppID;
        //绘制层
        private GraphLayer m_GraphLayer;
        private FeatureLayer m_FeatureLayer;

        /// <summary>
        /// Any exception from the layer's Clear is swallowed.
        /// </summary>
        public void Clear()
        {
            try
            {
                m_FeatureLayer.Clear();
            }
            catch { }
        }

        private void Render()
        {
            // The folder for this app ID, for example BasePath\abc when m_AppID is "abc".
            string path = Path.Combine(basepath, m_AppID);
            DirectoryInfo dirInfo = new DirectoryInfo(path);

            // No folder yet: creates it with a "绘制层" subfolder and builds a new hidden,
            // scale-dependent, locatable layer that cannot be removed and points at that
            // subfolder.
            if (!dirInfo.Exists == true)
            {
                dirInfo.Create();
                Directory.CreateDirectory(Path.Combine(path, "绘制层"));
                m_GraphLayer = new GraphLayer();
                m_GraphLayer.ID = m_AppID;
                m_GraphLayer.Visible = false;
                m_GraphLayer.ByScale = true;
                m_GraphLayer.ClipEnable = false;
                m_GraphLayer.Locatable = true;
                m_GraphLayer.EntryLabel = null;
                m_GraphLayer.CanRemove = false;
                m_GraphLayer.Name = "绘制层";
                m_GraphLayer.Path = Path.Combine(path, "绘制层");
            }
            else
            {
                // The folder exists: the first entry returned by GetDirectories is read as the
                // layer, whatever its name.
                DirectoryInfo[] di = dirInfo.GetDirectories();
                if (di.Length > 0)
                {
                    DirectoryInfo tg = di[0];
                    TALDANEX.Serialize.LocalDataSerialize.LocalDataSerialize serialize = new TALDANEX.Serialize.LocalDataSerialize.LocalDataSerialize(tg.FullName, m_TALDANEXApplication);
                    m_GraphLayer = serialize.Read(tg);
                }
                else
                {
                    // The folder exists but has no subfolder, so the same default layer is created
                    // as for a missing folder.
                    Directory.CreateDirectory(Path.Combine(path, "绘制层"));
                    m_GraphLayer = new GraphLayer();
                    m_GraphLayer.ID = m_AppID;
                    m_GraphLayer.Visible = false;
                    m_GraphLayer.ByScale = true;
                    m_GraphLayer.ClipEnable = false;
                    m_GraphLayer.Locatable = true;
                    m_GraphLayer.EntryLabel = null;
                    m_GraphLayer.CanRemove = false;
                    m_GraphLayer.Name = "绘制层";
                    m_GraphLayer.Path = Path.Combine(path, "绘制层");
                }
            }
            // 绘制层交给地图的“绘制层”列表:标绘工具从那里取得它,视图绘制它
            m_TALDANEXApplication.Map.DrawingLayer.ObjectList.Insert(0, m_GraphLayer);
        }

        /// <summary>
        /// Returns the text between the first '=' and the next ';'. For example, "name=Roads;x=1"
        /// gives "Roads", and "a=b=c;" gives "b=c". The result is null when Params is null, when
        /// either character is missing, or when no ';' follows the '='.
        /// </summary>
        private string GetMapName(string Params)
        {

            if (Params == null) return null;
            if (Params.Contains("=") && Params.Contains(";"))
            {
                string destr = "";
                char[] strchars = Params.ToCharArray();
                for (int i = 0; i < strchars.Length; i++)
                {
                    if (strchars[i] == '=')
                    {
                        for (int j = i + 1; j < strchars.Length; j++)
                        {
                            if (strchars[j] == ';')
                                return destr;

                            destr += strchars[j];
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// The first element becomes the app ID. A missing or empty ID is replaced by a fixed
        /// default before Render builds the folder path.
        /// </summary>
        public void Execute(string[] Params)
        {
            if (Params != null && Params.Length > 0)
            {
                m_AppID = Params[0];
            }


            if (m_AppID == null || m_AppID.Length == 0)
            {
                m_AppID = "{00000000-0000-0000-0000-000000000000}";
            }
            Render();

            isExecute = true;
        }

        /// <summary>
        /// The three function names are compared without regard to case. Params is split on ':' and
        /// its first part becomes the app ID. String.Split always returns at least one element, so
        /// the length check always passes.
        /// </summary>
        public void Execute(IAppFunctionCtrl AppFunCtrl, string Func, string Params)
        {
            if (string.Compare(Func, "ExecuteAppID", true) == 0 ||
                string.Compare(Func, "OpenStaticMap", true) == 0 ||
                string.Compare(Func, "OpenDynamicMap", true) == 0)
            {
                string[] args = Params.Split(':');
                if (args.Length > 0)
                {
                    m_AppID = args[0];
                    string Type = "";
                    if (args.Length >= 2)
                    {
                        Type = args[1];
                    }
                    Render();
                    isExecute = true;
                }
            }
            //普通的先执行
            if (!isExecute)
            {
                string[] args = Params.Split(':');
                if (args.Length > 0)
                {
                    m_AppID = args[0];
                    string Type = "";
                    if (args.Length >= 2)
                    {
                        Type = args[1];
                    }
                    else
                    {
                        m_AppID = "000-000-000";
                    }
                    Render();
                }
                isExecute = true;
            }
            if (string.Compare(Func, "ExecuteMapTool", true) == 0)
            {

            }
        }


    }
}

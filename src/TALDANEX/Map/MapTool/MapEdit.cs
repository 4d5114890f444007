/*
 * Lets the user reshape one map geometry element interactively and then commit it locally or to
 * the feature database. AddPoints copies the element's vertices into the working array LineStrip,
 * which every edit operation changes in place. TransformToWindow converts LineStrip into the
 * screen array pts, and Paint and GetNearest both work from pts. Mouse events hit-test against
 * pts, snap the cursor to nearby features with CatchPoint, then drag a vertex or a segment. The
 * context-menu handlers insert, delete, reverse, commit or cancel. Refer turns LineStrip back into
 * a geometry through SetGeometry, projects it into the feature class's coordinate system and
 * writes it through the server agent; StopEdit or Cancel then detaches the tool from the map view.
 */
using System;
using System.Collections.Generic;
using TALDANEX.Frame;
using TALDANEX.Types;
using TALDANEX.Map.Rendering;
using TALDANEX.Map.View;
using System.Drawing;
using System.Drawing.Drawing2D;
using TALDANEX.Entities.Geometries;
using TALDANEX.Server.Agent;
using System.Windows.Forms;
using TALDANEX.Map.EnvironmentPath;
using TALDANEX.Map.Elements;
using TALDANEX.Environment;
using TALDANEX.CoordSystem;
using TALDANEX.Entities.FeatureEntity;
using TALDANEX.Entities.BaseEntityClass;
using TALDANEX.Map.MapToolBase;
using TALDANEX.Map.GeometryVisitExtension;
using TALDANEX.Math;
using RenderStyle = TALDANEX.Map.Rendering.RenderStyle;

namespace TALDANEX.Map.MapTool
{
    /// <summary>
    /// Map tool that edits a single element's vertex list. It receives mouse events as an
    /// IMapEvents handler and draws the edit overlay as an IRenderable2D while the element is in
    /// edit mode.
    /// </summary>
    public class MapEdit : DigitizeTool, IMapEvents, IRenderable2D
    {
        #region 成员变量

        /// <summary>
        /// Side panel that lists the vertices; AddPointToList rebuilds its list view, and the mouse
        /// handlers write into its rows directly.
        /// </summary>
        public MapEditForm MapEditForm
        {
            get
            {
                return m_MapEditForm;
            }
        }
        /// <summary>
        /// When true, Refer asks the user with an OK/Cancel box before writing to the database.
        /// Initialize reads it from the environment settings.
        /// </summary>
        protected bool IsAffirmRefer = false;//确认提交
        private bool isMouseDown = false;
        /// <summary>
        /// Screen-space copy of LineStrip, rebuilt by TransformToWindow. It holds the same number
        /// of entries as LineStrip, and GetNearest and Paint index it in step with LineStrip.
        /// </summary>
        protected PointF[] pts = new PointF[0];

        private Color PointColor = Color.Brown;
        private Color LineColor = Color.CadetBlue;
        private Color LocatedPointColor = Color.LightCoral;
        private Color LocatedLineColor = Color.LightGreen;

        private int PointSize = 5;
        private int LocatedPointSize = 8;
        private int LineWidth = 2;
        private int LocateSegWidth = 3;

        /// <summary>
        /// Hit tolerance in pixels when GetNearest compares against pts. CatchPoint and
        /// GetShortPoint multiply it by the view's DisplayScale before comparing it with world
        /// coordinates.
        /// </summary>
        private int LocateTolerance = 10; //点选的容限
        public GeometrytoGraphVisitor _GeometrytoGraphVisitor = new GeometrytoGraphVisitor();//将生成的图形几何元素转换为图形元素

        /// <summary>
        /// Set by AddPoints when the element is a point geometry; MouseDown then hides the insert,
        /// delete and reverse menu items.
        /// </summary>
        private bool m_IsEditPoint = false;//是否是点元素
        public bool IsEditPoint
        {
            get
            {
                return m_IsEditPoint;
            }
            set
            {
                m_IsEditPoint = value;
            }
        }

        /// <summary>
        /// Set by AddPoints for circles. In this mode, dragging a vertex regenerates the whole ring
        /// around CircleCenter, and GetNearest skips segment hits.
        /// </summary>
        private bool m_IsEditCircle = false;//是否是圆元素
        public bool IsEditCircle
        {
            get
            {
                return m_IsEditCircle;
            }
            set
            {
                m_IsEditCircle = value;
            }
        }

        /// <summary>
        /// Circle center captured from the circle geometry in AddPoints. SetGeometry and the drag
        /// code measure the new radius from this point.
        /// </summary>
        private TALDANEX.Entities.Geometries.Point m_CircleCenter = new TALDANEX.Entities.Geometries.Point();//圆心
        public TALDANEX.Entities.Geometries.Point CircleCenter
        {
            get
            {
                return m_CircleCenter;
            }
            set
            {
                m_CircleCenter = value;
            }
        }

        private double m_Radius = 0.0;//半径
        public double Radius
        {
            get
            {
                return m_Radius;
            }
            set
            {
                m_Radius = value;
            }
        }

        private bool m_IsRectangle = false;//是否矩形
        public bool IsRectangle
        {
            get
            {
                return m_IsRectangle;
            }
            set
            {
                m_IsRectangle = value;
            }
        }

        /// <summary>
        /// Marks a closed ring whose last entry duplicates the first. InsertPoint, DeletePoint,
        /// DeleteSegment, MoveSegment and MouseMove keep both ends equal while this is set.
        /// </summary>
        private bool m_IsArea = false;//是否是面元素
        public bool IsArea
        {
            get
            {
                return m_IsArea;
            }
            set
            {
                m_IsArea = value;
            }
        }

        /// <summary>
        /// Set for B-spline geometries, whose vertex list AddPoints extends with a copy of the
        /// first vertex. Refer drops that extra entry before it rebuilds the geometry.
        /// </summary>
        private bool m_IsBSplineShape = false;//是否是样条线或样条面
        public bool IsBSplineShape
        {
            get
            {
                return m_IsBSplineShape;
            }
            set
            {
                m_IsBSplineShape = value;
            }
        }

        private bool isMoveState = false;//是否是移动整个要素状态
        public bool IsMoveState
        {
            get
            {
                return isMoveState;
            }
            set
            {
                isMoveState = value;
            }
        }

        private bool m_IsInsertPoint = false;//是否插入其他要素的点
        public bool IsInsertPoint
        {
            get
            {
                return m_IsInsertPoint;
            }
            set
            {
                m_IsInsertPoint = value;
            }
        }

        /// <summary>
        /// Working vertex list in world coordinates, and the single source of truth during an edit.
        /// StopEdit and Cancel set it to null.
        /// </summary>
        protected PointD[] LineStrip = new PointD[0];
        /// <summary>
        /// Assigning replaces the working vertices and immediately refreshes the vertex list panel
        /// and requests a redraw.
        /// </summary>
        public PointD[] EditPoints
        {
            get
            {
                return LineStrip;
            }
            set
            {
                this.LineStrip = value;
                AddPointToList();
            }

        }
        
        /// <summary>
        /// Index of the segment from LineStrip[i] to LineStrip[i+1] under the cursor, or -1.
        /// GetNearest sets it to -1 whenever a vertex is hit, so a vertex hit and a segment hit
        /// never coexist after a hit-test.
        /// </summary>
        protected int CurrSegmentIndex = -1;
        public int SegmentIndex
        {
            get
            {
                return CurrSegmentIndex;
            }
            set
            {
                CurrSegmentIndex = value;
            }
        }
        /// <summary>
        /// Index of the vertex under the cursor, or -1. MouseDown and MouseMove pass this backing
        /// field directly as an out argument to GetNearest.
        /// </summary>
        protected int _CurrPointIndex = -1;
        public int CurrPointIndex
        {
            get
            {
                return _CurrPointIndex;
            }
            set
            {
                _CurrPointIndex = value;
            }
        }
        /// <summary>
        /// Second name for CurrPointIndex; both read and write the same field.
        /// </summary>
        public int PointIndex
        {
            get
            {
                return CurrPointIndex;
            }
            set
            {
                CurrPointIndex = value;
            }
        }

        /// <summary>
        /// Snap-to-endpoint flag. It defaults to true until GetCatchValueFromEnvironment overwrites
        /// it from the ZhongSelectPath setting.
        /// </summary>
        private bool _IsEnd = true;
        public bool IsEnd
        {
            get { return _IsEnd; }
            set { _IsEnd = value; }
        }

        /// <summary>
        /// Snap-to-interior-vertex flag, loaded from the DingSelectPath setting.
        /// </summary>
        private bool _IsPeak = true;
        public bool IsPeak
        {
            get { return _IsPeak; }
            set { _IsPeak = value; }
        }

        /// <summary>
        /// Snap-to-point-feature flag, loaded from the YuanSelectPath setting.
        /// </summary>
        private bool _IsOrigin = true;
        public bool IsOrigin
        {
            get { return _IsOrigin; }
            set { _IsOrigin = value; }
        }

        /// <summary>
        /// Snap-to-intersection flag, loaded from the JiaoSelectPath setting. It gates every
        /// GetIntersectPoints call in CatchPoint and LoadPoints.
        /// </summary>
        private bool _IsIntersection = true;
        public bool IsIntersection
        {
            get { return _IsIntersection; }
            set { _IsIntersection = value; }
        }

        /// <summary>
        /// Draw arguments of the view. Paint replaces them on each call, so TransformToWindow
        /// always uses the current ViewRange center.
        /// </summary>
        DrawArgs2D m_drawArgs;//地图窗口
        private Frame.Application m_Application;
        /// <summary>
        /// Element being edited. AddPoints assigns it, and SetGeometry swaps its Geometry in place.
        /// </summary>
        TALDANEX.Map.Elements.GeometryElement m_GeometryElement;//当前正在编辑的
        /// <summary>
        /// Graphics transform copied from the view. Paint refreshes it before each redraw so
        /// TransformToWindow follows pans and zooms.
        /// </summary>
        Matrix m_Matrix;

        ServerCallAgent m_ServerCallAgent;//数据服务对象

        MapEditForm m_MapEditForm;//编辑窗体

        private double xMouseMove;
        private double yMouseMove;
        private double xOffset;
        private double yOffset;
        private GeometryMove geometryMove;
        private GeometryElement geometryElementA;
        private GeometryElement geometryElementB;
        private Feature featureA;
        private Feature featureB;
        private Feature featureP;
        /// <summary>
        /// Vectors that Cancel writes back into the geometry when the element was being moved as a
        /// whole.
        /// </summary>
        private double[,] originalRelatedVectors;
        /// <summary>
        /// World position of the last mouse event, possibly replaced by a snapped vertex. Segment
        /// drags use it as the previous position to compute the movement delta, and the insert
        /// command uses it as the new vertex.
        /// </summary>
        private PointD CursorPoint;
        
        #endregion

        #region 构造函数
        /// <summary>
        /// Only stores the draw arguments. Every member that uses m_Application, such as
        /// Initialize, AddPoints and the mouse handlers, needs the other constructor.
        /// </summary>
        public MapEdit(DrawArgs2D drawArgs)
        {
            m_drawArgs = drawArgs;
        }

        /// <summary>
        /// Wires the tool to the active map view: draw arguments, current transform, server agent,
        /// context-menu hook and edit panel. It also loads the snap flags. The panel is given a
        /// back reference to this tool so its controls can call into the edit operations.
        /// </summary>
        public MapEdit(Frame.Application Application)
        {
            m_Application = Application;
            m_drawArgs = (DrawArgs2D)(m_Application.Map.ActivedMapview).M_SdrawArgs2D;
            m_ServerCallAgent = new ServerCallAgent(Application.Connection);
            m_Matrix = m_Application.Map.ActivedMapview.M_SdrawArgs2D.Graphics.Transform;
            m_Application.Map.ActivedMapview.OnContextMenue += new TALDANEX.Map.View.OnContextMenueEventHandler(ActivedMapview_OnContextMenue);
            m_MapEditForm = new MapEditForm(Application);
            m_MapEditForm.MapEdit = this;
            GetCatchValueFromEnvironment();
        }
        #endregion

        #region 接口实现


        /// <summary>
        /// Tool activation: sets the marker cursor and loads the pick tolerance and the
        /// commit-confirmation flag. int.Parse and bool.Parse throw if the stored setting text is
        /// malformed.
        /// </summary>
        public override void Initialize(object TALDANEXApplication)
        {
            //设置鼠标状态
            m_Application.Map.ActivedMapview.Cursor = MapViewCursors.Mark;

            SettingValue SelectRowColor = m_Application.Environment.Setting[GeneralSettingPathes.LocateTolerancePath];
            LocateTolerance = int.Parse(SelectRowColor.Value.ToString());

            SettingValue IsAffirm = m_Application.Environment.Setting[CatchSettingPathes.AffirmReferPath];
            IsAffirmRefer = bool.Parse(IsAffirm.Value.ToString());
        }

        private void ActivedMapview_OnContextMenue(MapView MapView, MapEventArgs eventArgs)
        {
            // A new menu strip is built each time the view raises its context-menu event.
            // MouseDown later hides items by their text.
            ContextMenuStrip contextStrip = new ContextMenuStrip();

            //添加菜单
            contextStrip.Items.AddRange(new ToolStripItem[]
            {
                 new ToolStripMenuItem("插入")
                , new ToolStripMenuItem("删除")
                , new ToolStripMenuItem("反向")
                , new ToolStripMenuItem("提交")
                , new ToolStripMenuItem("取消")
            });
            // Handlers are attached by position, so the order of AddRange above (insert, delete,
            // reverse, commit, cancel) must match these indexes.
            contextStrip.Items[0].Click += new EventHandler(插入ToolStripMenuItem_Click);
            contextStrip.Items[1].Click += new EventHandler(删除ToolStripMenuItem_Click);
            contextStrip.Items[2].Click += new EventHandler(反向ToolStripMenuItem_Click);
            contextStrip.Items[3].Click += new EventHandler(提交ToolStripMenuItem_Click);
            contextStrip.Items[4].Click += new EventHandler(取消ToolStripMenuItem_Click);

            m_Application.Map.ActivedMapview.ContextMenuStrip = contextStrip;
        }

        public void GetCatchValueFromEnvironment()
        {

            // Reads the four snap settings; Convert.ToBoolean throws if a stored value is not a
            // boolean-compatible value.
            SettingValue dingValue = this.m_Application.Environment.Setting[CatchSettingPathes.DingSelectPath];
            SettingValue zhongValue = this.m_Application.Environment.Setting[CatchSettingPathes.ZhongSelectPath];
            SettingValue jiaoValue = this.m_Application.Environment.Setting[CatchSettingPathes.JiaoSelectPath];
            SettingValue yuanValue = this.m_Application.Environment.Setting[CatchSettingPathes.YuanSelectPath];

            this._IsEnd = Convert.ToBoolean(zhongValue.Value);
            this._IsPeak = Convert.ToBoolean(dingValue.Value);
            this._IsOrigin = Convert.ToBoolean(yuanValue.Value);
            this._IsIntersection = Convert.ToBoolean(jiaoValue.Value);
        }

        /// <summary>
        /// 获取最近的点或者线
        /// </summary>
        /// <param name="P"></param>
        /// <param name="PointIndex"></param>
        /// <param name="SegIndex"></param>
        private void GetNearest(PointD P, out int PointIndex, out int SegIndex)
        {
            // Both outputs start at -1 so that a miss, a null LineStrip or an exception caught
            // below reports nothing under the cursor.
            PointIndex = -1;
            SegIndex = -1;

            if (this.LineStrip == null)
            {
                return;
            }

            try
            {
                // Vertices take priority over segments: the first vertex of pts within
                // LocateTolerance pixels wins and returns at once. P is in window coordinates,
                // matching pts.
                for (int i = 0; i < pts.Length; i++)//点
                {
                    PointD PD = new PointD(pts[i].X, pts[i].Y, 0);
                    double length = CalcLength(PD, P);
                    // The cursor shape tells the user which kind of vertex is hovered: the end
                    // cursor for the first or last vertex, the peak cursor for interior ones.
                    if (length <= LocateTolerance)
                    {
                        //修改鼠标状态
                        if (i == 0 || i == pts.Length - 1)
                        {
                            m_Application.Map.ActivedMapview.Cursor = MapViewCursors.EndP;
                        }
                        else
                        {
                            m_Application.Map.ActivedMapview.Cursor = MapViewCursors.Peak;
                        }

                        PointIndex = i;
                        return;
                    }
                }
                if (!m_IsEditCircle)
                {
                    #region 修改线的位置
                    // Segment test: project P onto each segment's line, reject feet outside the
                    // segment's bounding box, and accept when the foot is within tolerance. The
                    // loop does not break, so when segments overlap the highest matching index
                    // wins.
                    for (int i = 0; i < pts.Length - 1; i++)//线
                    {
                        PointD pp1, pp2;
                        pp1 = new PointD();
                        pp2 = new PointD();
                        pp1.X = pts[i].X; pp1.Y = pts[i].Y;
                        pp2.X = pts[i + 1].X; pp2.Y = pts[i + 1].Y;
                        PointD PVert = GetVertPointOfLine(P, pp1, pp2);

                        // These four bounds checks keep only feet that lie between the two
                        // endpoints. Without them, a point far beyond the end of a segment but
                        // close to its extended line would select that segment.
                        if (PVert.X > System.Math.Max(pp1.X, pp2.X))
                        {
                            continue;
                        }
                        else if (PVert.X < System.Math.Min(pp1.X, pp2.X))
                        {
                            continue;
                        }
                        else if (PVert.Y > System.Math.Max(pp1.Y, pp2.Y))
                        {
                            continue;
                        }
                        else if (PVert.Y < System.Math.Min(pp1.Y, pp2.Y))
                        {
                            continue;
                        }
                        else
                        {
                            double length = CalcLength(P, PVert);
                            if (length <= LocateTolerance)
                            {
                                SegIndex = i;
                            }
                        }
                    }
                    #endregion
                }

                // Requests a repaint so the highlight drawn by Paint follows the hover result.
                m_Application.Map.ActivedMapview.Renderable.IsRender = true;

            }
            catch { }
        }

        /// <summary>
        /// 画点
        /// </summary>
        /// <param name="g"></param>
        /// <param name="P"></param>
        private void DrawPoint(Graphics g, PointF P)
        {
            // Centers a filled PointSize circle on P. With the default size 5 and integer
            // division, the square starts 2 pixels up and left of P.
            int Size = PointSize / 2;
            g.DrawEllipse(new Pen(PointColor), new Rectangle((int)(P.X - Size), (int)(P.Y - Size), PointSize, PointSize));
            g.FillEllipse(new SolidBrush(PointColor), new Rectangle((int)(P.X - Size), (int)(P.Y - Size), PointSize, PointSize));
        }

        /// <summary>
        /// 画线
        /// </summary>
        /// <param name="g"></param>
        private void DrawLine(Graphics g)
        {
            // Needs at least two vertices, and pts must already be rebuilt from LineStrip because
            // DrawLines is given the screen array.
            if (LineStrip.Length > 1)
                g.DrawLines(new Pen(LineColor, LineWidth), pts);
        }

        /// <summary>
        /// Loads an element for editing. It resets the mode flags, derives the vertex list from the
        /// geometry type, opens or recreates the edit panel, closes ring-shaped types, and fills
        /// the list. Only SimpleGeometry elements are accepted, and any exception is swallowed,
        /// which leaves the previous state partly updated.
        /// </summary>
        public void AddPoints(GeometryElement GeometryElement)
        {
            try
            {
                if (GeometryElement != null)
                {
                    if (GeometryElement.Geometry is SimpleGeometry)
                    {
                        m_IsEditCircle = false;
                        m_IsArea = false;
                        m_IsEditPoint = false;
                        m_IsBSplineShape = false;

                        if (GeometryElement == null || GeometryElement.Geometry == null) return;
                        m_GeometryElement = GeometryElement;
                        PointD[] pointds = new PointD[0];


                        //加载点 
                        if (GeometryElement.Geometry.GType == GeometryType.GeoCircle)
                        {
                            m_IsEditCircle = true;
                            CircleGeometry cig = GeometryElement.Geometry as CircleGeometry;
                            this.CircleCenter = cig.Center;
                            this.Radius = cig.Radius;
                            if (GeometryElement.NormalGraphs[0] != null)
                                pointds = GeometryElement.NormalGraphs[0].Vertex.Clone() as PointD[];
                        }
                        else if (GeometryElement.Geometry is PointGeometry)
                        {
                            // A point geometry becomes a one-entry vertex list built from its
                            // origin.
                            m_IsEditPoint = true;
                            TALDANEX.Entities.Geometries.Point point = (GeometryElement.Geometry as PointGeometry).Origin;
                            pointds = new PointD[1];
                            pointds[0].X = point.X;
                            pointds[0].Y = point.Y;
                            pointds[0].Z = point.Z;
                        }
                        else if (GeometryElement.NormalGraphs[0] != null)
                        {
                            pointds = GeometryElement.NormalGraphs[0].Vertex.Clone() as PointD[];
                        }

                        // For B-splines, a copy of the first vertex is appended here so the ring
                        // check below sees the list as already closed; Refer removes this entry
                        // again before saving.
                        if (m_GeometryElement.Geometry.GType == GeometryType.GeoBSpline)
                        {
                            m_IsBSplineShape = true;
                            Array.Resize(ref pointds, pointds.Length + 1);
                            pointds[pointds.Length - 1] = pointds[0];
                        }


                        // An empty result leaves the previous LineStrip in place instead of
                        // clearing it.
                        if (pointds != null && pointds.Length > 0)
                        {
                            this.LineStrip = pointds;
                        }

                        // The panel is recreated if the user closed it, because a disposed form
                        // cannot be shown again.
                        if (this.m_MapEditForm == null || this.m_MapEditForm.IsDisposed)
                        {
                            this.m_MapEditForm = new MapEditForm(this.m_Application);
                            this.m_MapEditForm.MapEdit = this;
                        }
                        if (!this.m_MapEditForm.Visible)
                        {
                            this.m_MapEditForm.MapEdit = this;
                            this.m_MapEditForm.Show(m_Application.Map.ActivedMapview);
                        }

                        //后加，线是封闭的，如矩形，椭圆，多边形等
                        if (m_GeometryElement.Geometry.GType == GeometryType.GeoRectangle
                                || m_GeometryElement.Geometry.GType == GeometryType.GeoPolygon
                                || m_GeometryElement.Geometry.GType == GeometryType.GeoEllipse
                                || m_GeometryElement.Geometry.GType == GeometryType.GeoCircle
                                || m_GeometryElement.Geometry.GType == GeometryType.GeoMultiPolygon
                                || m_GeometryElement.Geometry.GType == GeometryType.GeoMultiRectangle
                                || m_GeometryElement.Geometry.GType == GeometryType.GeoBSpline
                                || m_GeometryElement.Geometry.GType == GeometryType.GeoSpline
                                || m_GeometryElement.Geometry.GType == GeometryType.GeoMultiSpline
                                || m_GeometryElement.Geometry.GType == GeometryType.GeoMultiBSpline)
                        {
                            if (!LineStrip[0].Equals(LineStrip[LineStrip.Length - 1]))
                            {
                                Array.Resize(ref LineStrip, LineStrip.Length + 1);
                                LineStrip[LineStrip.Length - 1] = LineStrip[0];
                            }
                            IsArea = true;
                        }



                        AddPointToList();
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Rebuilds the panel's vertex table from LineStrip: one row per entry with the index and
        /// X, Y, Z. It uses the "G17" format, which writes enough digits to read the double back
        /// exactly. The redraw request runs even when the panel is missing or disposed.
        /// </summary>
        public void AddPointToList()
        {
            if (m_MapEditForm != null && !m_MapEditForm.IsDisposed)
            {
                if (m_MapEditForm.ListViewEx.Items.Count != 0)
                {
                    m_MapEditForm.ListViewEx.Items.Clear();
                }
                for (int i = 0; i < LineStrip.Length; i++)
                {
                    ListViewItem listViewItem = new ListViewItem();
                    listViewItem.SubItems[0].Text = i.ToString();
                    listViewItem.SubItems.Add(LineStrip[i].X.ToString("G17"));
                    listViewItem.SubItems.Add(LineStrip[i].Y.ToString("G17"));
                    listViewItem.SubItems.Add(LineStrip[i].Z.ToString("G17"));
                    m_MapEditForm.ListViewEx.Items.Add(listViewItem);
                }
            
            }
            m_Application.Map.ActivedMapview.Renderable.IsRender = true;
        }


        /// <summary>
        /// Maps each world vertex to pixels: subtract the view-range center, then apply the saved
        /// graphics transform. This assumes that transform is built around the view center. pts is
        /// reallocated at LineStrip's length, so both arrays stay index-aligned.
        /// </summary>
        protected void TransformToWindow()
        {
            //地图坐标转换成屏幕坐标
            pts = new PointF[LineStrip.Length];
            for (int i = 0; i < LineStrip.Length; i++)
            {
                pts[i].X = (float)(LineStrip[i].X - m_drawArgs.ViewRange.Center.X);
                pts[i].Y = (float)(LineStrip[i].Y - m_drawArgs.ViewRange.Center.Y);
            }

            if (pts.Length > 0)
            {
                m_Matrix.TransformPoints(pts); //屏幕坐标乘以矩阵,求出绘制点坐标
            }

            m_Application.Map.ActivedMapview.Renderable.IsRender = true;
        }

        /// <summary>
        /// Draws the edit overlay in pixel space: the polyline, every vertex, and a highlight on
        /// the hovered vertex or segment. The vertex highlight takes precedence over the segment
        /// highlight. The graphics transform is cleared to identity while drawing because pts
        /// already holds device coordinates.
        /// </summary>
        public void Paint(DrawArgs2D DrawArgs)
        {

            try
            {
                if (LineStrip == null || LineStrip.Length == 0)
                    return;

                m_drawArgs = DrawArgs;
                // The transform is copied before TransformToWindow runs, so the screen positions
                // match the frame being painted.
                m_Matrix = DrawArgs.Graphics.Transform.Clone();

                TransformToWindow();
                

                Matrix tmpMatrix = DrawArgs.Graphics.Transform.Clone();
                Graphics g = DrawArgs.Graphics;
                Matrix oldMatrix = g.Transform.Clone();
                g.Transform = new Matrix();
                g.SmoothingMode = SmoothingMode.AntiAlias;

                
                DrawLine(g);

                // A hovered vertex is redrawn larger in LocatedPointColor on top of the normal
                // vertex dots.
                if (CurrPointIndex >= 0 && CurrPointIndex < LineStrip.Length)
                {
                    for (int i = 0; i < pts.Length; i++)
                    {
                        DrawPoint(g, pts[i]);
                    }

                    PointF P = pts[CurrPointIndex];
                    int Size = LocatedPointSize / 2;
                    g.DrawEllipse(new Pen(LocatedPointColor), new Rectangle((int)(P.X - Size), (int)(P.Y - Size), LocatedPointSize, LocatedPointSize));
                    g.FillEllipse(new SolidBrush(LocatedPointColor), new Rectangle((int)(P.X - Size), (int)(P.Y - Size), LocatedPointSize, LocatedPointSize));
                }
                else if (CurrSegmentIndex >= 0 && CurrSegmentIndex < LineStrip.Length - 1)
                {
                    g.DrawLine(new Pen(LocatedLineColor, LocateSegWidth), pts[CurrSegmentIndex], pts[CurrSegmentIndex + 1]);
                    for (int i = 0; i < LineStrip.Length; i++)
                    {
                        DrawPoint(g, pts[i]);
                    }

                }
                else
                {
                    for (int i = 0; i < LineStrip.Length; i++)
                    {
                        DrawPoint(g, pts[i]);
                    }
                }

                // Restores the view's own transform so later renderers draw in map space again.
                DrawArgs.Graphics.Transform = tmpMatrix;

            }
            catch { }
        }

        #endregion

        #region 点到线距离计算

        /// <summary>
        /// 求垂线
        /// </summary>
        /// <param name="Origin">点1</param>
        /// <param name="P1">点2</param>
        /// <param name="P2">点3</param>
        /// <returns></returns>
        private static PointD GetVertPointOfLine(PointD Origin, PointD P1, PointD P2)
        {
            // Returns the foot of the perpendicular from Origin onto the infinite line through P1
            // and P2. It normalizes P1→P2 and projects P1→Origin onto it. Example: Origin (3,4),
            // P1 (0,0), P2 (10,0) gives unit (1,0), dot product 3, result (3,0). When P1 equals
            // P2, Origin itself is returned. Z is left at its default.
            PointD sub1;
            sub1 = new PointD();
            sub1.X = Origin.X - P1.X;
            sub1.Y = Origin.Y - P1.Y;

            PointD sub2;
            sub2 = new PointD();
            sub2.X = P2.X - P1.X;
            sub2.Y = P2.Y - P1.Y;
            double si = System.Math.Sqrt(sub2.X * sub2.X + sub2.Y * sub2.Y);

            if (si == 0)
            {
                return Origin;
            }
            else
            {
                sub2.X = sub2.X / si;
                sub2.Y = sub2.Y / si;

                si = sub1.X * sub2.X + sub1.Y * sub2.Y;

                PointD Result = new PointD();
                Result.X = sub2.X * si + P1.X;
                Result.Y = sub2.Y * si + P1.Y;

                return Result;
            }

        }

        /// <summary>
        /// 计算两点间距离
        /// </summary>
        /// <param name="P1"></param>
        /// <param name="P2"></param>
        /// <returns></returns>
        private static double CalcLength(PointD P1, PointD P2)
        {
            // Planar Euclidean distance; Z is ignored, so callers may pass any Z.
            return System.Math.Sqrt(
                (P1.X - P2.X) * (P1.X - P2.X)
                + (P1.Y - P2.Y) * (P1.Y - P2.Y));
        }

        /// <summary>
        /// 两点相加
        /// </summary>
        /// <param name="P1"></param>
        /// <param name="P2"></param>
        /// <returns></returns>
        private static PointD AddPoint(PointD P1, PointD P2)
        {
            // Component-wise sum including Z; MoveSegment uses it to shift vertices by a drag
            // vector.
            return new PointD(P1.X + P2.X, P1.Y + P2.Y, P1.Z + P2.Z);
        }

        /// <summary>
        /// 点相减
        /// </summary>
        /// <param name="P1"></param>
        /// <param name="P2"></param>
        /// <returns></returns>
        private static PointD DecPoint(PointD P1, PointD P2)
        {
            // Component-wise difference; MouseMove uses it to compute the drag delta from the
            // previous cursor position to the current one.
            return new PointD(P1.X - P2.X, P1.Y - P2.Y, P1.Z - P2.Z);
        }

        private static PointD MulPoint(PointD P, int X)
        {
            return new PointD(P.X * X, P.Y * X, P.Z * X);
        }

        #endregion

        #region 编辑

        //插入点
        public void InsertPoint(PointD p, int PointIndex)
        {
            // Inserts p after position PointIndex by growing the array and shifting the tail up
            // one slot. PointIndex -1 prepends, and Length-1 appends. Example: 4 entries and index
            // 1 resize to 5, move entries 2 and 3 to 3 and 4, then put p at 2.
            Array.Resize(ref LineStrip, LineStrip.Length + 1);
            Array.Copy(LineStrip, PointIndex + 1, LineStrip, PointIndex + 2, this.LineStrip.Length - 1 - PointIndex - 1);
            LineStrip[PointIndex + 1] = p;

            // On a closed ring, a new first or last entry also replaces the other end, so first
            // and last stay equal.
            if (IsArea)
            {
                if (PointIndex == -1)
                {
                    LineStrip[LineStrip.Length - 1] = p;
                }
                if (PointIndex + 1 == LineStrip.Length - 1)
                {
                    LineStrip[0] = p;
                }
            }
            AddPointToList();
        }

        //修改点
        public void ChangePoint(PointD P, int PointIndex)
        {
            // Replaces one entry; out-of-range indexes are ignored. On a closed ring the duplicate
            // end is not updated here, so MouseMove calls this twice for the first or last vertex.
            if (PointIndex >= 0 && PointIndex < LineStrip.Length)
            {
                this.LineStrip[PointIndex] = P;//1.首点的修改，末点的修改不受影响，2.末点的修改首点的修改不影响。
            }
        }

        //移动线
        private void MoveSegment(PointD Vector, int SegmentIndex)
        {
            // Translates both endpoints of segment SegmentIndex by Vector. On a closed ring,
            // moving segment 0 or the last segment also copies the moved end onto its duplicate.
            try
            {
                if (SegmentIndex >= 0 && SegmentIndex <= LineStrip.Length - 2)
                {
                    LineStrip[SegmentIndex] = AddPoint(LineStrip[SegmentIndex], Vector);
                    LineStrip[SegmentIndex + 1] = AddPoint(LineStrip[SegmentIndex + 1], Vector);
                }

                //如果是闭合线
                if (IsArea)
                {
                    if (SegmentIndex == 0)
                    {
                        LineStrip[LineStrip.Length - 1] = LineStrip[0];
                    }
                    if (SegmentIndex == LineStrip.Length - 2)
                    {
                        LineStrip[0] = LineStrip[LineStrip.Length - 1];
                    }
                }
            }
            catch 
            { }
        }

        //删除点
        private void DeletePoint(int PointIndex)
        {
            // Removes one entry by shifting the tail down and shrinking the array. For a ring,
            // deleting the first entry makes the new first the closing value, and deleting the
            // last entry (index equal to the new length) copies the new last onto the first.
            Array.Copy(LineStrip, PointIndex + 1, LineStrip, PointIndex, LineStrip.Length - 1 - PointIndex);
            Array.Resize(ref LineStrip, LineStrip.Length - 1);
            if (IsArea)
            {
                if (PointIndex == 0)
                {
                    LineStrip[LineStrip.Length - 1] = LineStrip[0];
                }
                if (PointIndex == LineStrip.Length)
                {
                    LineStrip[0] = LineStrip[LineStrip.Length - 1];
                }
            }
        }

        //删除线
        private void DeleteSegment(int SegIndex)
        {
            // Removes both endpoints of segment SegIndex. Example: 6 entries and index 1 copy
            // entries 3 to 5 down to 1 to 3 and shrink to 4, leaving original indexes 0, 3, 4, 5.
            // The closed-ring handling mirrors DeletePoint.
            Array.Copy(LineStrip, SegIndex + 2, LineStrip, SegIndex, LineStrip.Length - 1 - SegIndex - 1);
            Array.Resize(ref LineStrip, LineStrip.Length - 2);
            if (IsArea)
            {
                if (SegIndex == 0)
                {
                    LineStrip[LineStrip.Length - 1] = LineStrip[0];
                }
                if (SegIndex == LineStrip.Length)
                {
                    LineStrip[0] = LineStrip[LineStrip.Length - 1];
                }
            }
        }

        /// <summary>
        /// Insert command. The new vertex comes from CursorPoint, set by the last mouse event or
        /// snap.
        /// </summary>
        public void 插入ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            //绘制点
            if (this.LineStrip.Length < 2)
            {
                Array.Resize(ref LineStrip, LineStrip.Length + 1);
                LineStrip[LineStrip.Length - 1] = CursorPoint;
            }
            //线上插点
            else if (CurrSegmentIndex >= 0 && CurrSegmentIndex < LineStrip.Length - 1)
            {
                PointD P1 = LineStrip[CurrSegmentIndex];
                PointD P2 = LineStrip[CurrSegmentIndex + 1];
                PointD P = GetVertPointOfLine(CursorPoint, P1, P2);
                InsertPoint(P, CurrSegmentIndex);
                CurrPointIndex = CurrSegmentIndex + 1;
                CurrSegmentIndex = -1;
            }
            //线后插点
            else
            {
                // With nothing hovered, the cursor is projected onto the lines through the first
                // two and the last two vertices. The new vertex goes at the end whose projection
                // lies closer to its end vertex. Example: strip (0,0),(10,0),(20,0) and cursor
                // (-5,3) give H=5 and D=25, so a=-1 and the point is prepended.
                PointD PTmp1 = LineStrip[0], PTmp2 = LineStrip[1];

                PointD p = GetVertPointOfLine(
                    CursorPoint,
                    PTmp2,
                    PTmp1
                    );
                // Distances are rounded to int, so ends within half a unit of each other compare
                // equal, and equality chooses appending.
                int H = Convert.ToInt32(CalcLength(p, PTmp1));

                PointD PTmp3 = LineStrip[LineStrip.Length - 1], PTmp4 = LineStrip[LineStrip.Length - 2];
                PointD b = GetVertPointOfLine(
                    CursorPoint,
                    PTmp4,
                    PTmp3
                    );
                int D = Convert.ToInt32(CalcLength(b, PTmp3));

                int  a = H < D ? -1 : LineStrip.Length - 1;
                
                InsertPoint(CursorPoint, a);
            }

            TransformToWindow();

            m_Application.Map.ActivedMapview.Renderable.IsRender = true;

        }

        /// <summary>
        /// Deletes the hovered vertex, or else the hovered segment, then clears both selections
        /// because the indexes no longer refer to the same entries.
        /// </summary>
        public void Delete()
        {
            //删除点
            if (CurrPointIndex >= 0 && CurrPointIndex < LineStrip.Length)
            {
                DeletePoint(CurrPointIndex);
            }
            //删除线
            else if (CurrSegmentIndex >= 0 && CurrSegmentIndex <= LineStrip.Length - 2)
            {
                DeleteSegment(CurrSegmentIndex);
            }

            CurrPointIndex = -1;
            CurrSegmentIndex = -1;

            TransformToWindow();
            //添加点到列表
            AddPointToList();

            m_Application.Map.ActivedMapview.Renderable.IsRender = true;
        }

        public void 删除ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // A closed ring of four entries is a triangle plus its closing duplicate. Deleting
            // below that would leave no polygon, so the command does nothing.
            if(IsArea && LineStrip.Length <=4)
            { return;}
            Delete();
        }

        /// <summary>
        /// Abandons the edit: reloads the element's stored vertices through AddPoints, then clears
        /// the working arrays, leaves edit mode on the view and installs the selection tool. The
        /// context-menu unsubscription works with a new delegate because delegates compare equal by
        /// target and method.
        /// </summary>
        public void Cancel()
        {
            //还原到没经编辑之前
            AddPoints(m_GeometryElement);

            LineStrip = null;
            pts = null;
            m_Application.Map.ActivedMapview.MapEdit = null;
            m_Application.Map.ActivedMapview.IsEdit = false;
            CurrPointIndex = -1;
            CurrSegmentIndex = -1;
            m_Application.Map.ActivedMapview.Renderable.IsRender = true;
            m_Application.Map.ActivedMapview.ContextMenuStrip = null;
            m_Application.Map.ActivedMapview.OnContextMenue -= new TALDANEX.Map.View.OnContextMenueEventHandler(ActivedMapview_OnContextMenue);
            m_Application.Map.MapToolCtrl.MapTool = new Selected();
            // For a whole-feature move with a nonzero offset, the geometry's vectors are put back
            // from originalRelatedVectors.
            if (isMoveState && (xOffset != 0 || yOffset != 0))
            {
                ((SimpleGeometry)(object)(m_GeometryElement.Geometry)).Vectors = originalRelatedVectors;
                originalRelatedVectors = null;
                isMove = false;
            }
        }

        /// <summary>
        /// Cancel as called from the menu; it also reports the cancel in the status bar and hides
        /// the panel.
        /// </summary>
        public void 取消ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Cancel();
            m_Application.UI.ShowMessage("取消编辑");
            if (m_MapEditForm != null && !m_MapEditForm.IsDisposed)
            {
                m_MapEditForm.Hide(); 
            }
        }

        /// <summary>
        /// Reverses vertex order in place by swapping X and Y of entries i and Length-1-i over the
        /// first half. Example: 5 entries swap 0↔4 and 1↔3, and entry 2 stays. Z values are not
        /// swapped. A closed ring stays closed because its equal ends trade places.
        /// </summary>
        public void 反向ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                PointD P = new PointD();
                int count = LineStrip.Length / 2;
                int z = LineStrip.Length - 1;
                for (int i = 0; i < count; i++)
                {
                    P.X = LineStrip[i].X;
                    P.Y = LineStrip[i].Y;
                    LineStrip[i].X = LineStrip[z - i].X;
                    LineStrip[i].Y = LineStrip[z - i].Y;
                    LineStrip[z - i].X = P.X;
                    LineStrip[z - i].Y = P.Y;
                }
                //添加点到列表
                AddPointToList();
            }
            catch { }
        }
        /// <summary>
        /// 保存当前元素点串信息相对于第一个点的坐标值
        /// </summary>
        double[,] originalVector=null;
        /// <summary>
        /// Snapshot state for RecoverOriginGeometry: the feature's property text, and an empty
        /// instance of the same geometry class created in SaveCurrentGeometryInfo.
        /// </summary>
        string propertyData;
        object obj;
        /// <summary>
        /// Records the vertex list in the vector layout used by SimpleGeometry: row 0 holds the
        /// first vertex absolutely, and later rows hold offsets from it, with Z forced to 0. It
        /// also saves the property data. Must run before RecoverOriginGeometry, which does nothing
        /// while obj is not a SimpleGeometry.
        /// </summary>
        public void SaveCurrentGeometryInfo()
        {
            originalVector = new double[LineStrip.Length, 3];
            for (int i = 0; i < LineStrip.Length; i++)
            {
                if (i == 0)
                {
                    originalVector[i, 0] = LineStrip[i].X;
                    originalVector[i, 1] = LineStrip[i].Y;
                    originalVector[i, 2] = 0;
                }
                else
                {
                    originalVector[i, 0] = LineStrip[i].X - LineStrip[0].X;
                    originalVector[i, 1] = LineStrip[i].Y - LineStrip[0].Y;
                    originalVector[i, 2] = 0;
                }
            }
            Type type = this.m_GeometryElement.Geometry.GetType();
            // Creates the new instance through the type's parameterless constructor, found by
            // reflection.
            obj = type.InvokeMember(null, System.Reflection.BindingFlags.CreateInstance, null, null, null);
            propertyData = m_GeometryElement.Feature.CustomProperties.PropertyData;
        }
        /// <summary>
        /// 还原编辑之前当前要素几何对象的属性值
        /// </summary>
        Geometry m_Geometry;//用来一处值
        /// <summary>
        /// Rebuilds the element's geometry from the vectors saved by SaveCurrentGeometryInfo,
        /// restores the property text, and reloads the edit vertices through AddPoints.
        /// </summary>
        public void RecoverOriginGeometry()
        {
            if (this.obj is SimpleGeometry)
            {
                (this.obj as SimpleGeometry).Vectors = originalVector;
            
                m_Geometry = this.obj as Geometry;
                m_GeometryElement.CustomProperties.PropertyData = propertyData;
                m_GeometryElement.Geometry = m_Geometry;
                AddPoints(m_GeometryElement);
            }
            
        }

        //转换多段线几何对象存储投影坐标系
        private Geometry TransformPointTostorage(string MetaClassName, Geometry _Geometry, ServerCallAgent AppServer)
        {
            // Returns a copy of the geometry reprojected into the coordinate system that the
            // server records for the given class, or an unchanged copy when the display system
            // already matches. The name lookup and the data lookup are two server round trips.
            string SystemId = m_Application.Connection.SystemID;
            string TemDBGeometryPropertiesCoordSysName
            = AppServer.QueryTemDBGeometryPropertiesCoordSystem(MetaClassName);
            //查询图形属性表中图形数据所在投影坐标系ID
            TALDANEX.CoordSystem.CoordSystem _CoordSystemID = new TALDANEX.CoordSystem.CoordSystem();
            _CoordSystemID.Data = TemDBGeometryPropertiesCoordSysName;
            //获取当前的投影坐标系
            string StrCoordSysData = AppServer.QueryCoordSysData(_CoordSystemID.ID);
            TALDANEX.CoordSystem.CoordSystem _currCoordSys = new TALDANEX.CoordSystem.CoordSystem();
            _currCoordSys.Data = StrCoordSysData;
            //创建几何对象的副本
            Geometry NewGeometry = _Geometry.Clone();
            //若当前显示坐标系不等于数据库要素类投影坐标系时，进行坐标系转换
            if (!m_Application.Map.ActivedMapview.DisplayCoordSystem.Equals(_currCoordSys))
                m_Application.Map.ActivedMapview.DisplayCoordSystem.Transform(NewGeometry, _currCoordSys);

            return NewGeometry;
        }

        //重置几何属性
        private void SetGeometry()
        {
            //处理圆修改半径的问题
            if (IsEditCircle)//不是由半径信息计算，而是是即时获得其他信息计算
            {
                
                // Circle: the radius is recomputed as the distance from the first working vertex
                // to the stored center, on a clone of the current circle, so the other circle
                // fields carry over.
                CircleGeometry cg = new CircleGeometry();
                cg = m_GeometryElement.Geometry.Clone() as CircleGeometry;
                cg.Radius = CalcLength(this.LineStrip[0], new PointD(this.CircleCenter.X, this.CircleCenter.Y, this.CircleCenter.Z));
                
                 
                m_GeometryElement.Geometry = cg;
                m_GeometryElement.Feature.Geometry = cg;



            }
            else
            {
                // Other shapes: the vertex list becomes a vector table with row 0 absolute and
                // later rows as offsets from row 0, including Z. Example: (10,20,0),(13,24,0)
                // becomes [[10,20,0],[3,4,0]].
                double[,] Vectors = new double[LineStrip.Length, 3];

                if (m_GeometryElement.Geometry is PointGeometry)
                {

                    // A point is stored as two rows: its position, then a fixed (1,0,0) row.
                    Vectors = new double[2, 3];
                    Vectors[0, 0] = LineStrip[0].X;
                    Vectors[0, 1] = LineStrip[0].Y;
                    Vectors[0, 2] = LineStrip[0].Z;
                    Vectors[1, 0] = 1;
                    Vectors[1, 1] = 0;
                    Vectors[1, 2] = 0;
                }
                else
                {

                    for (int i = 0; i < LineStrip.Length; i++)
                    {
                        if (i == 0)
                        {
                            Vectors[i, 0] = LineStrip[i].X;
                            Vectors[i, 1] = LineStrip[i].Y;
                            Vectors[i, 2] = LineStrip[i].Z;
                        }
                        else
                        {
                            Vectors[i, 0] = LineStrip[i].X - LineStrip[0].X;
                            Vectors[i, 1] = LineStrip[i].Y - LineStrip[0].Y;
                            Vectors[i, 2] = LineStrip[i].Z - LineStrip[0].Z;
                        }
                    }
                }

                TALDANEX.Entities.Geometries.Geometry _Geometry;

                Type type = this.m_GeometryElement.Geometry.GetType();
                // A fresh instance of the same geometry class receives the vectors. Multi-polygons
                // are replaced by a single PolygonGeometry, since the working list holds one ring
                // only.
                object obj = type.InvokeMember(null, System.Reflection.BindingFlags.CreateInstance, null, null, null);
                if (m_GeometryElement.Geometry.GType == GeometryType.GeoMultiPolygon)
                {
                    obj = new PolygonGeometry();
                }

                // Only SimpleGeometry types take a vector table; for any other type the element
                // keeps its old geometry.
                if (obj is SimpleGeometry)
                {
                    (obj as SimpleGeometry).Vectors = Vectors;

                    _Geometry = obj as Geometry;
                    m_GeometryElement.Geometry = _Geometry;
                    m_GeometryElement.Feature.Geometry = _Geometry;
                }


            }
        }
        /// <summary>
        /// 提交事件
        /// </summary>
        public void Refer()
        {
            // Commits the edit. Elements of the special default-style class are re-added through
            // the local element store and not written to the database. Otherwise, once the commit
            // is confirmed, the geometry is rebuilt, reprojected to the feature class's coordinate
            // system and written with UpdateFeature. Every path, including failures, ends in
            // StopEdit.
            try
            {

                if (m_IsBSplineShape)
                {
                    // Drops the closing vertex that AddPoints appended for B-splines, so the
                    // stored spline keeps its own vertex count.
                    Array.Resize(ref LineStrip, LineStrip.Length - 1);
                }
                string MetaclassName = m_GeometryElement.MetaClassName;
                if (MetaclassName == "绘制的默认样式特征")
                {
                    // The local store is updated by removing the element and adding it back with
                    // its rebuilt geometry, style and attributes.
                    SetGeometry();

                    LocalDataSaveElementCtrl InAddCtrl = new LocalDataSaveElementCtrl(this.m_Application);
                    MapToolRemoveArgs removeEventArgs = new MapToolRemoveArgs();
                    removeEventArgs.Element = (object)m_GeometryElement;
                    InAddCtrl.RemoveElement(null, removeEventArgs);

                    MapToolAddElementArgs mapToolAddElementArgs = new MapToolAddElementArgs();
                    mapToolAddElementArgs.Element = m_GeometryElement;
                    mapToolAddElementArgs.Style = m_GeometryElement.Style;
                    mapToolAddElementArgs.Attribute = m_GeometryElement.CustomProperties;
                    InAddCtrl.AddElement(null, mapToolAddElementArgs);
                    StopEdit();
                    m_Application.UI.ShowMessage("默认绘制特征不能保存到数据库!");
                    return;
                }
                // When no table-name map is loaded, nothing is written and the tool only stops
                // editing.
                if (m_Application.EditTableName.FCName_TableName !=null)
                {
                    // Maps the class name to its display name for the prompt and for
                    // UpdateFeature; an unknown class falls back to its own name.
                    object TableName = m_Application.EditTableName.FCName_TableName[MetaclassName];//显示的名字
                    if (TableName == null)
                    {
                        TableName = MetaclassName;
                    }
                    bool IsRefer = false;
                    if (IsAffirmRefer)
                    {
                        string Message = "是否提交数据到" + TableName.ToString() + "?";
                        DialogResult ReferChecked = MessageBox.Show(Message, "提交", MessageBoxButtons.OKCancel);

                        if (ReferChecked == DialogResult.OK)
                        {
                            IsRefer = true;
                        }
                    }
                    else
                    {
                        IsRefer = true;
                    }
                    if (IsRefer)
                    {
                        //重置几何属性
                        SetGeometry();


                        Connection TALDANEXConnection = m_Application.Connection;
                        ServerCallAgent m_SeviceAgent = new ServerCallAgent(TALDANEXConnection);

                        string SystemId = m_Application.Connection.SystemID;
                        string CurrCoordSysClassID = m_SeviceAgent.QueryCoordSystemIdByFeatureClassName(m_GeometryElement.Feature.MetaClassName, SystemId);
                        //查询当前投影坐标系的格式信息
                        string CurrCoordSysClassFormat = m_SeviceAgent.QueryCoordSysData(CurrCoordSysClassID);
                        //封装为坐标系对象
                        TALDANEX.CoordSystem.CoordSystem CurrCoordSys = new TALDANEX.CoordSystem.CoordSystem();
                        CurrCoordSys.Data = CurrCoordSysClassFormat;
                        CurrCoordSys.ID = CurrCoordSysClassID;
                        //创建几何对象的副本
                        Geometry NewGeometry = m_GeometryElement.Geometry.Clone();
                        //如果当前投影坐标系不等于数据库要素类投影坐标系，对几何对象坐标投影转换
                        if (!m_Application.Map.ActivedMapview.DisplayCoordSystem.Equals(CurrCoordSys))
                            m_Application.Map.ActivedMapview.DisplayCoordSystem.Transform(NewGeometry, CurrCoordSys);

                        // A new Feature carries the same ObjectID and class name, so UpdateFeature
                        // replaces the existing record instead of adding one.
                        Feature Feature = new Feature();
                        if (m_GeometryElement != null && m_GeometryElement.Feature.CustomProperties != null && m_GeometryElement.Feature.CustomProperties.PropertyData != null)
                        Feature.CustomProperties.PropertyData = m_GeometryElement.Feature.CustomProperties.PropertyData;
                        Feature.Geometry = NewGeometry;
                        Feature.MetaClassName = m_GeometryElement.MetaClassName;
                        Feature.ObjectID = m_GeometryElement.ObjectID;

                        Features Features = new Features();
                        Features.Append(Feature);

                        if (TableName != null)
                        {
                            m_Application.UI.ShowMessage("正在往数据库中写数据，请稍候。。。");

                            // Writes through the agent created in the constructor; the agent
                            // created just above is used only for the coordinate-system lookups.
                            bool mark = m_ServerCallAgent.UpdateFeature(Features, TableName.ToString(), m_Application.Connection.SystemID);
                            if (mark)
                            {
                                m_Application.UI.ShowMessage("修改数据成功");

                                // On success, the shared change-hint control is told that this
                                // table changed, and a log entry names the table and ObjectID.
                                ChangeHintControl SingleChangeHintControl = ChangeHintControl.GetChangeHintControl();
                                SingleChangeHintControl.TALDANEXApplication = m_Application;
                                SingleChangeHintControl.WriteHint(TableName.ToString());

                                string Logstr = ("编辑:向特征类名为" + (TableName.ToString() + ("的表中修改ObjectID为" + (Feature.ObjectID + "的记录。"))));
                                m_Application.Log.AddLog(Frame.Log.LogTypes.共享工具, Logstr, false, "");
                            }
                            else
                            {
                                MessageBox.Show("修改数据失败!");
                                m_Application.UI.ShowMessage("修改数据失败");
                            }
                        }
                    }
                    else
                    {
                        m_Application.UI.ShowMessage("提交取消");
                    }
                }
                StopEdit();
            }
            catch (Exception)
            {
                StopEdit();
                MessageBox.Show("修改数据失败!");
                m_Application.UI.ShowMessage("提交失败");
            }
            // Move flags are reset on every path, including the failure path.
            isMove = false;
            isMoveState = false;
        }

        /// <summary>
        /// Detaches the tool after a commit: clears the working list and selection, leaves edit
        /// mode, removes the context menu and its handler, hides the panel and restores the
        /// selection tool. Unlike Cancel, it does not reload the element's vertices.
        /// </summary>
        private void StopEdit()
        {
            LineStrip = null;
            m_Application.Map.ActivedMapview.MapEdit = null;
            m_Application.Map.ActivedMapview.IsEdit = false;
            CurrPointIndex = -1;
            CurrSegmentIndex = -1;
            m_Application.Map.ActivedMapview.Renderable.IsRender = true;
            m_Application.Map.ActivedMapview.ContextMenuStrip = null;
            m_Application.Map.ActivedMapview.OnContextMenue -= new TALDANEX.Map.View.OnContextMenueEventHandler(ActivedMapview_OnContextMenue);
            m_MapEditForm.Hide(); //隐藏编辑窗口
            m_Application.Map.ActivedMapview.Focus();
            m_Application.Map.MapToolCtrl.MapTool = new Selected();
        }

        public void 提交ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Refer();
        }

        #endregion

        #region 捕捉
        /// <summary>
        /// Snaps the cursor to a nearby feature point. It returns false and replaces CursorPoint
        /// when a snap target is found within LocateTolerance times DisplayScale, and returns true
        /// when none is found or on any exception. The mouse handlers show the plain marker cursor
        /// on true.
        /// </summary>
        public bool CatchPoint(double x, double y)
        {
            try
            {
                #region 查询范围内的要素缓冲区几何对象集合，得到结果倒序索引小结出来：上部分开始位置索引小于下部分；部分结束位置索引正好相反
                PointGeometry EqualPoint = new PointGeometry();//当前点坐标
                EqualPoint.Origin = new Entities.Geometries.Point(x, y, 0);
                // Asks the view which elements lie at the cursor; the single-element and
                // multi-element cases below use different search strategies.
                object[] GeometryElements = m_Application.Map.ActivedMapview.Locate(EqualPoint);
                #endregion
                if (GeometryElements != null)
                {
                    if (GeometryElements.Length > 0)
                    {
                        #region 捕捉
                        // With one element, the vertices are scanned in order and the first one in
                        // range is taken. Point features need IsOrigin, area vertices need IsPeak,
                        // line ends need IsEnd, and interior line vertices need IsPeak. A vertex
                        // whose kind is disabled is skipped and the scan continues.
                        if (GeometryElements.Length == 1)
                        {
                            GeometryElement GeometryElementVisiter;
                            GeometryElementVisiter = GeometryElements[0] as GeometryElement;
                            for (int j = 0; j < GeometryElementVisiter.NormalGraphs.Length; j++)
                            {
                                if (GeometryElementVisiter.NormalGraphs[j] != null)
                                {
                                    for (int k = 0; k < GeometryElementVisiter.NormalGraphs[j].Vertex.Length; k++)
                                    {
                                        PointD pointd = GeometryElementVisiter.NormalGraphs[j].Vertex[k];
                                        PointD po = new PointD(x, y, 0);
                                        double length = CalcLength(pointd, po);
                                        if (length <= LocateTolerance * m_Application.Map.ActivedMapview.DisplayScale)
                                        {
                                            if (GeometryElementVisiter.Geometry is PointGeometry || GeometryElementVisiter.Geometry is PointGeometries)
                                            {
                                                #region 点
                                                if (IsOrigin)
                                                {
                                                    m_Application.Map.ActivedMapview.Cursor = MapViewCursors.Origin;
                                                    CursorPoint = pointd;
                                                    return false;
                                                }
                                                #endregion
                                            }
                                            else if (GeometryElementVisiter.NormalGraphs[j] is GraphArea) //面
                                            {
                                                #region 顶点
                                                if (IsPeak)
                                                {
                                                    m_Application.Map.ActivedMapview.Cursor = MapViewCursors.Peak;
                                                    CursorPoint = pointd;
                                                    return false;
                                                }
                                                #endregion

                                            }
                                            else
                                            {
                                                //线
                                                if (k == 0 || k == GeometryElementVisiter.NormalGraphs[j].Vertex.Length - 1)
                                                {
                                                    #region 端点
                                                    if (IsEnd)
                                                    {
                                                        m_Application.Map.ActivedMapview.Cursor = MapViewCursors.EndP;
                                                        CursorPoint = pointd;
                                                        return false;
                                                    }
                                                    #endregion
                                                }
                                                else
                                                {
                                                    #region 顶点
                                                    if (IsPeak)
                                                    {
                                                        m_Application.Map.ActivedMapview.Cursor = MapViewCursors.Peak;
                                                        CursorPoint = pointd;
                                                        return false;
                                                    }
                                                    #endregion
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            // With several elements, candidates are gathered in four groups: end
                            // points, interior vertices, intersections and point features. The
                            // nearest candidate in range is then chosen across all groups.
                            PointD[] EndPf = new PointD[0];
                            PointD[] PeakPf = new PointD[0];
                            PointD[] intersectionPf = new PointD[0];
                            PointD[] Originpf = null;
                            #region 上部分

                            // Each non-point element is paired with the next element in the array:
                            // outer and inner rings of both add vertices, and their pairwise
                            // intersections are computed. The last element contributes only as the
                            // partner of the one before it.
                            for (int i = 0; i < GeometryElements.Length; i++)
                            {
                                #region 面的内环顶点都不捕获
                                GeometryElement GeometryElementVisiter;
                                GeometryElementVisiter = GeometryElements[i] as GeometryElement;
                                if (GeometryElementVisiter.Geometry is PointGeometry || GeometryElementVisiter.Geometry is PointGeometries)
                                {
                                    if (IsOrigin)
                                    {
                                        // Each point element replaces Originpf, so only the
                                        // vertices of the last point element in the array remain
                                        // candidates.
                                        Originpf = GeometryElementVisiter.NormalGraphs[0].Vertex.Clone() as PointD[];
                                    }
                                }
                                else
                                {
                                    GraphMath mgm = new GraphMath();//计算交点
                                    if (i != GeometryElements.Length - 1)
                                    {
                                        GeometryElement GeometryElementVisiter2;
                                        GeometryElementVisiter2 = GeometryElements[i + 1] as GeometryElement;
                                        for (int j = 0; j < GeometryElementVisiter.NormalGraphs.Length; j++)
                                        {
                                            if (GeometryElementVisiter.NormalGraphs[j] != null)
                                            {
                                                PointD[] p1 = GeometryElementVisiter.NormalGraphs[j].Vertex.Clone() as PointD[];
                                                List<PointD[]> PointDS = new List<PointD[]>();
                                                // An area's outer ring contributes interior vertices
                                                // only; its inner rings are fetched so they can be
                                                // intersected and added below.
                                                if (GeometryElementVisiter.NormalGraphs[j] is GraphArea)
                                                {
                                                    AddToPeak(p1, ref PeakPf);
                                                    GraphArea p1ga = GeometryElementVisiter.NormalGraphs[j] as GraphArea;
                                                    if (p1ga != null)
                                                    {
                                                        PointDS = GetInsidepointsfromGraphArea(p1ga);
                                                    }
                                                }
                                                else
                                                    AddToEndPeak(p1, ref EndPf, ref PeakPf);
                                                for (int o = 0; o < GeometryElementVisiter2.NormalGraphs.Length; o++)
                                                {
                                                    if (GeometryElementVisiter2.NormalGraphs[o] != null)
                                                    {
                                                        PointD[] p2 = GeometryElementVisiter2.NormalGraphs[o].Vertex.Clone() as PointD[];
                                                        List<PointD[]> PointDS2 = new List<PointD[]>();
                                                        if (IsIntersection)
                                                        {
                                                            #region 交点的计算
                                                            PointD[] intersectioppp = mgm.GetIntersectPoints(p1, p2);
                                                            AddPointF(intersectioppp, ref intersectionPf);
                                                            #endregion
                                                        }
                                                        if (GeometryElementVisiter2.NormalGraphs[o] is GraphArea)
                                                        {
                                                            AddToPeak(p2, ref PeakPf);
                                                            GraphArea p2ga = GeometryElementVisiter2.NormalGraphs[o] as GraphArea;
                                                            if (p2ga != null)
                                                            {
                                                                PointDS2 = GetInsidepointsfromGraphArea(p2ga);
                                                            }

                                                            #region 捕捉的多边形内环顶点
                                                            for (int n = 0; n < PointDS2.Count; n++)
                                                            {
                                                                if (IsIntersection)
                                                                {
                                                                    #region 交点的计算
                                                                    PointD[] intersectioppp = mgm.GetIntersectPoints(p1, PointDS2[n]);
                                                                    AddPointF(intersectioppp, ref intersectionPf);
                                                                    #endregion
                                                                }
                                                                AddToPeak(PointDS2[n], ref PeakPf);

                                                                if (PointDS.Count > 0)
                                                                {
                                                                    for (int q = 0; q < PointDS.Count; q++)
                                                                    {
                                                                        if (IsIntersection)
                                                                        {
                                                                            PointD[] intersectioppp2 = mgm.GetIntersectPoints(PointDS[q], PointDS2[n]);
                                                                            AddPointF(intersectioppp2, ref intersectionPf);
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                            #endregion
                                                        }
                                                        else
                                                            AddToEndPeak(p2, ref EndPf, ref PeakPf);
                                                        if (PointDS != null && PointDS.Count > 0)
                                                        {
                                                            for (int m = 0; m < PointDS.Count; m++)
                                                            {
                                                                if (IsIntersection)
                                                                {
                                                                    #region 交点的计算
                                                                    PointD[] intersectioppp = mgm.GetIntersectPoints(PointDS[m], p2);
                                                                    AddPointF(intersectioppp, ref intersectionPf);
                                                                    #endregion
                                                                }
                                                                AddToPeak(PointDS[m], ref PeakPf);
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                                #endregion
                            }
                            #endregion

                            #region 下部分
                            // The group order must match PointsName, because ComputeCatchPoint
                            // reports the winning group by its index and the switch below picks
                            // the cursor from that name.
                            List<PointD[]> Pointfs = new List<PointD[]>();
                            Pointfs.Add(EndPf);
                            Pointfs.Add(PeakPf);
                            Pointfs.Add(intersectionPf);
                            Pointfs.Add(Originpf);
                            string[] PointsName = new string[] { "End", "Peak", "intersection", "Origin" };
                            PointD MousePoint = new PointD(x, y, 0);
                            string PointN = null;
                            PointD Point1 = this.ComputeCatchPoint(Pointfs, PointsName, MousePoint, ref PointN);
                            if (PointN != null)
                            {
                                this.CursorPoint = Point1;

                                switch (PointN)
                                {
                                    case "End":
                                        m_Application.Map.ActivedMapview.Cursor = MapViewCursors.EndP;
                                        break;
                                    case "Peak":
                                        m_Application.Map.ActivedMapview.Cursor = MapViewCursors.Peak;
                                        break;
                                    case "intersection":
                                        m_Application.Map.ActivedMapview.Cursor = MapViewCursors.Intersection;
                                        break;
                                    case "Origin":
                                        m_Application.Map.ActivedMapview.Cursor = MapViewCursors.Origin;
                                        break;
                                    default:
                                        break;
                                }
                                return false;
                            }
                            else
                            {
                                return true;
                            }
                            #endregion
                        }
                        #endregion
                    }
                }
            }
            catch { }
            return true;
        }

        /// <summary>
        /// 自身捕捉
        /// </summary>
        /// <param name="EndPf"></param>
        /// <param name="PeakPf"></param>
        /// <param name="intersectionPf"></param>
        public void LoadPoints(GeometryElement tmpGeometryElement, GeometryElement _tmpGeometryElement, ref PointD[] EndPf, ref PointD[] PeakPf, ref PointD[] intersectionPf)
        {

            // Fills the three candidate arrays from two given elements, using the same ring and
            // intersection handling as the multi-element branch of CatchPoint. Here every ring,
            // areas included, passes through AddToEndPeak, so ring ends are also offered as end
            // points. Arrays passed by ref are grown in place.
            GraphMath mgm = new GraphMath();//计算交点
            #region 面的顶点不捕捉
            for (int j = 0; j < tmpGeometryElement.NormalGraphs.Length; j++)
            {
                if (tmpGeometryElement.NormalGraphs[j] != null)
                {
                    PointD[] p1 = tmpGeometryElement.NormalGraphs[j].Vertex.Clone() as PointD[];
                    AddToEndPeak(p1, ref EndPf, ref PeakPf);
                    List<PointD[]> PointDS = new List<PointD[]>();
                    if (tmpGeometryElement.NormalGraphs[j] is GraphArea)
                    {
                        GraphArea p1ga = tmpGeometryElement.NormalGraphs[j] as GraphArea;
                        PointDS = GetInsidepointsfromGraphArea(p1ga);
                    }
                    for (int k = 0; k < _tmpGeometryElement.NormalGraphs.Length; k++)
                    {
                        if (_tmpGeometryElement.NormalGraphs[k] != null)
                        {
                            PointD[] p2 = _tmpGeometryElement.NormalGraphs[k].Vertex.Clone() as PointD[];
                            AddToEndPeak(p2, ref EndPf, ref PeakPf);
                            List<PointD[]> PointDS2 = new List<PointD[]>();
                            if (IsIntersection)
                            {
                                #region 交点的计算
                                PointD[] intersectioppp = mgm.GetIntersectPoints(p1, p2);
                                AddPointF(intersectioppp, ref intersectionPf);
                                #endregion
                            }
                            if (_tmpGeometryElement.NormalGraphs[k] is GraphArea)
                            {
                                GraphArea p2ga = _tmpGeometryElement.NormalGraphs[k] as GraphArea;
                                PointDS2 = GetInsidepointsfromGraphArea(p2ga);
                                #region 捕捉的多边形内环顶点
                                for (int o = 0; o < PointDS2.Count; o++)
                                {
                                    if (IsIntersection)
                                    {
                                        #region 交点的计算
                                        PointD[] intersectioppp = mgm.GetIntersectPoints(p1, PointDS2[o]);
                                        AddPointF(intersectioppp, ref intersectionPf);
                                        #endregion
                                    }
                                    AddToEndPeak(PointDS2[o], ref EndPf, ref PeakPf);
                                    if (PointDS.Count > 0)
                                    {
                                        for (int n = 0; n < PointDS.Count; n++)
                                        {
                                            if (IsIntersection)
                                            {
                                                PointD[] intersectioppp = mgm.GetIntersectPoints(PointDS[n], PointDS2[o]);
                                                AddPointF(intersectioppp, ref intersectionPf);
                                            }
                                        }
                                    }
                                }
                                #endregion
                            }
                            if (PointDS.Count > 0)
                            {
                                for (int m = 0; m < PointDS.Count; m++)
                                {
                                    if (IsIntersection)
                                    {
                                        PointD[] intersectioppp = mgm.GetIntersectPoints(PointDS[m], p2);
                                        AddPointF(intersectioppp, ref intersectionPf);
                                    }
                                    AddToEndPeak(PointDS[m], ref EndPf, ref PeakPf);
                                }
                            }
                        }
                    }
                }
            }
            #endregion
        }

        /// <summary>
        /// 获取面的内部顶点
        /// </summary>
        /// <param name="m_GraphArea"></param>
        /// <returns></returns>
        private List<PointD[]> GetInsidepointsfromGraphArea(GraphArea m_GraphArea)
        {
            // Returns the inner rings of an area as a new list that holds the same ring arrays,
            // not copies of them.
            List<PointD[]> insidepoints = new List<PointD[]>();
            if (m_GraphArea.InsideVertex.Count > 0)
            {
                for (int i = 0; i < m_GraphArea.InsideVertex.Count; i++)
                {
                    PointD[] v = m_GraphArea.InsideVertex[i];
                    insidepoints.Add(v);
                }
            }
            return insidepoints;
        }

        /// <summary>
        /// Finds the nearest in-range point within each group, then the nearest of those winners,
        /// and sets PointName to that group's name. PointName stays null when GetShortPoint never
        /// finds a winner within tolerance, which tells CatchPoint that nothing snapped.
        /// </summary>
        private PointD ComputeCatchPoint(List<PointD[]> Pointfs, string[] PointsName, PointD MousePoint, ref string PointName)
        {
            PointD[] ResultPointd = new PointD[Pointfs.Count];//各个类型的捕捉点
            PointD catchpoint;
            catchpoint = new PointD();
            int indexJ = -1;
            for (int i = 0; i < Pointfs.Count; i++)
            {
                int index = -1;
                ResultPointd[i] = GetShortPoint(Pointfs[i], MousePoint, ref index);
            }
            for (int i = 0; i < ResultPointd.Length; i++)
            {
                catchpoint = GetShortPoint(ResultPointd, MousePoint, ref indexJ);
                if (indexJ != -1)
                {
                    PointName = PointsName[indexJ];
                }
            }
            return catchpoint;
        }

        /// <summary>
        /// Returns the closest point of p1 to MousePoint when it lies within the scaled tolerance,
        /// and sets index to its position. When nothing is in range, index keeps its incoming value
        /// and a default PointD is returned. The comparison is strict, so on ties the earlier entry
        /// wins.
        /// </summary>
        private PointD GetShortPoint(PointD[] p1, PointD MousePoint, ref int index)
        {
            PointD ResultPoint;
            ResultPoint = new PointD();
            if (p1 != null && p1.Length > 0)
            {
                double leng = CalcLength(p1[0], MousePoint);
                if (leng <= LocateTolerance * m_Application.Map.ActivedMapview.DisplayScale)
                {
                    index = 0;
                    ResultPoint = p1[0];
                }
                for (int i = 0; i < p1.Length; i++)
                {
                    double length = CalcLength(p1[i], MousePoint);
                    if (length < leng)
                    {
                        leng = length;
                        if (leng <= LocateTolerance * m_Application.Map.ActivedMapview.DisplayScale)
                        {
                            index = i;
                            ResultPoint = p1[i];
                        }
                    }
                }
            }
            return ResultPoint;
        }

        /// <summary>
        /// Appends every entry of P1 to P2, resizing P2 once per entry.
        /// </summary>
        private void AddPointF(PointD[] P1, ref PointD[] P2)
        {
            for (int k = 0; k < P1.Length; k++)
            {
                Array.Resize(ref P2, P2.Length + 1);
                P2[P2.Length - 1] = P1[k];
            }
        }

        /// <summary>
        /// Splits a vertex run into end points (first and last) and interior vertices, each gated
        /// by its snap flag. The run needs at least two entries; with one entry the interior array
        /// size is -1 and the constructor throws, which CatchPoint's catch absorbs.
        /// </summary>
        private void AddToEndPeak(PointD[] p1, ref PointD[] EndPf, ref PointD[] PeakPf)
        {
            if (IsEnd)
            {
                PointD[] EndPf2 = new PointD[2];
                EndPf2[0] = p1[0];
                EndPf2[1] = p1[p1.Length - 1];
                AddPointF(EndPf2, ref EndPf);
            }
            if (IsPeak)
            {
                PointD[] PeakPf2 = new PointD[p1.Length - 2];
                for (int i = 1; i < p1.Length - 1; i++)
                {
                    PeakPf2[i - 1] = p1[i];
                }
                AddPointF(PeakPf2, ref PeakPf);
            }

        }

        private void AddToEnd(PointD[] p1, ref PointD[] EndPf)
        {
            if (IsEnd)
            {
                PointD[] EndPf2 = new PointD[2];
                EndPf2[0] = p1[0];
                EndPf2[1] = p1[p1.Length - 1];
                AddPointF(EndPf2, ref EndPf);
            }

        }

        /// <summary>
        /// Adds only the interior vertices, skipping the first and last entries. The same two-entry
        /// minimum applies.
        /// </summary>
        private void AddToPeak(PointD[] p1, ref PointD[] PeakPf)
        {
            if (IsPeak)
            {
                PointD[] PeakPf2 = new PointD[p1.Length - 2];
                for (int i = 1; i < p1.Length - 1; i++)
                {
                    PeakPf2[i - 1] = p1[i];
                }
                AddPointF(PeakPf2, ref PeakPf);
            }

        }

        #endregion

        /// <summary>
        /// Set by MoveGeometry to mark a pending whole-feature move; Refer and Cancel clear it.
        /// </summary>
        bool isMove = false;

        public void MoveGeometry()
        {
            isMove = true;
        }

        //画圆
        public PointD[] VisitCircle(PointD center, double Radius)
        {
            // Samples a circle every 10 degrees from 0 to 350, giving 36 points, and stores a copy
            // of the first point at index 36 so the ring is closed. Example: center (0,0) and
            // radius 5 give entry 0 at (5,0) and entry 9 at about (0,5). Z stays at its default.
            PointD[] circlepoint = new PointD[37];
            double angle = 0;
            int i = 0;
            while (angle < 360)
            {
                circlepoint[i].X = center.X + Radius * System.Math.Cos(angle * System.Math.PI / 180);
                circlepoint[i].Y = center.Y + Radius * System.Math.Sin(angle * System.Math.PI / 180);
                i++;
                angle += 10;
            }
            circlepoint[36] = circlepoint[0];
            return circlepoint;
        }

        //画圆的另一种方式
        public PointD[] VisitCircle(PointD center, PointD PointOnCircle)
        {
            // Same ring as the overload above, with the radius taken as the distance from the
            // center to the given point.
            double Radius = CalcLength(center, PointOnCircle);

            PointD[] circlepoint = new PointD[37];
            double angle = 0;
            int i = 0;
            while (angle < 360)
            {
                circlepoint[i].X = center.X + Radius * System.Math.Cos(angle * System.Math.PI / 180);
                circlepoint[i].Y = center.Y + Radius * System.Math.Sin(angle * System.Math.PI / 180);
                i++;
                angle += 10;
            }
            circlepoint[36] = circlepoint[0];
            return circlepoint;
        }

        //拖动元素改变元素列表中的坐标
        private void SetValueToList()
        {
            // Overwrites the X and Y text of each row with default number formatting instead of
            // rebuilding the list. If the list has fewer rows than LineStrip, the index error is
            // swallowed after the rows that do exist are updated.
            try
            {
                int Count = this.LineStrip.Length;
                ListView.ListViewItemCollection listViewItemCollection = m_MapEditForm.ListViewEx.Items;
                for (int i = 0; i < Count; i++)
                {
                    listViewItemCollection[i].SubItems[1].Text = this.LineStrip[i].X.ToString();
                    listViewItemCollection[i].SubItems[2].Text = this.LineStrip[i].Y.ToString();
                }
            }
            catch { }

        }

        #region IMapEventForEditTool 成员

        /// <summary>
        /// A right click on a point or circle hides the insert, delete and reverse items, since
        /// those edits do not apply to a single vertex or a generated ring. Any click then stores
        /// the world cursor and hit-tests in window coordinates. This fixes which vertex or segment
        /// a following drag will move.
        /// </summary>
        public void MouseDown(object sender, MapEventArgs mapEventArgs)
        {
            //如果是简单元素，按下右键只有反向和捕捉可用

            //对于面，捕捉可用
            try
            {
                if (mapEventArgs.Button == MouseButtons.Right)
                {
                    if (m_IsEditPoint || m_IsEditCircle)
                    {
                        ContextMenuStrip contextStrip = m_Application.Map.ActivedMapview.ContextMenuStrip;

                        ToolStripItemCollection items = contextStrip.Items;
                        int count = (int)items.Count;
                        for (int i = 0; i < count; i++)
                        {
                            string Text = items[i].Text;
                            if (Text == "插入" || Text == "删除" || Text == "反向")
                            {
                                items[i].Visible = false;
                            }
                        }
                    }
                }
                
            }
            catch { }

            isMouseDown = true;
            CursorPoint.X = mapEventArgs.WorldX;
            CursorPoint.Y = mapEventArgs.WorldY;
            CursorPoint.Z = mapEventArgs.WorldZ;
            // The third coordinate passed here is a world Z, but CalcLength ignores Z, so only the
            // window X and Y matter.
            GetNearest(new PointD(mapEventArgs.WindowX, mapEventArgs.WindowY, mapEventArgs.WorldZ), out _CurrPointIndex, out CurrSegmentIndex);
        }

        /// <summary>
        /// Records that the button was released; the drag handling in MouseMove relies on the
        /// reported button state instead of this flag.
        /// </summary>
        public void MouseUp(object sender, MapEventArgs mapEventArgs)
        {
            isMouseDown = false;
        }

        public void MouseEnter(object sender, MapEventArgs mapEventArgs)
        {

        }

        /// <summary>
        /// Handles both hover and left-drag while the element is in edit mode. Hover re-runs
        /// hit-testing and snapping. Dragging moves the selected vertex to the cursor or snapped
        /// point, or moves the selected segment by the mouse delta, keeps closed rings closed and
        /// updates the matching panel rows.
        /// </summary>
        public void MouseMove(object sender, MapEventArgs mapEventArgs)
        {
            //当元素要素处于编辑状态
            if (m_GeometryElement.IsEdit)
            {
                try
                {

                    bool b;
                    //处于查找状态
                    if (mapEventArgs.Button == MouseButtons.None)
                    {
                        CursorPoint.X = mapEventArgs.WorldX;
                        CursorPoint.Y = mapEventArgs.WorldY;
                        CursorPoint.Z = mapEventArgs.WorldZ;
                        GetNearest(new PointD(mapEventArgs.WindowX, mapEventArgs.WindowY,
                            mapEventArgs.WorldZ), out _CurrPointIndex, out CurrSegmentIndex);
                        if (CurrPointIndex != -1 || CurrSegmentIndex != -1)
                        {
                            m_Application.UI.ShowMessage("按下左键移动点 线，右键删除");
                        }
                        else
                        {
                            m_Application.UI.ShowMessage("右键插入点，反向 提交 取消 ");
                        }
                        b = CatchPoint(mapEventArgs.WorldX, mapEventArgs.WorldY);
                        if (b)
                        {
                            m_Application.Map.ActivedMapview.Cursor = MapViewCursors.Mark;
                        }
                    }
                    //处于编辑状态
                    else if (mapEventArgs.Button == MouseButtons.Left)
                    {
                        //移动点
                        if (CurrPointIndex >= 0 && CurrPointIndex < LineStrip.Length)
                        {
                            // The snap may replace CursorPoint with a nearby feature vertex, so
                            // the dragged vertex lands exactly on it.
                            CursorPoint.X = mapEventArgs.WorldX;
                            CursorPoint.Y = mapEventArgs.WorldY;
                            b = CatchPoint(mapEventArgs.WorldX, mapEventArgs.WorldY);

                            if (b)
                            {
                                m_Application.Map.ActivedMapview.Cursor = MapViewCursors.Mark;
                            }
                            #region 处理圆
                            // For circles, the dragged vertex only sets the new radius, and the
                            // whole 37-entry ring is regenerated around the stored center.
                            if (m_IsEditCircle)
                            {
                                PointD center = new PointD(this.CircleCenter.X, this.CircleCenter.Y, this.CircleCenter.Z);
                                double radius = CalcLength(CursorPoint, center);
                                LineStrip = VisitCircle(center, radius);

                                SetValueToList();
                            }
                            #endregion

                            #region 处理面
                            else if (IsArea && (CurrPointIndex == 0 || CurrPointIndex == LineStrip.Length - 1))
                            {
                                ChangePoint(CursorPoint, 0);
                                ChangePoint(CursorPoint, LineStrip.Length - 1);
                                m_MapEditForm.ListViewEx.Items[0].SubItems[1].Text = CursorPoint.X.ToString();
                                m_MapEditForm.ListViewEx.Items[0].SubItems[2].Text = CursorPoint.Y.ToString();
                                m_MapEditForm.ListViewEx.Items[LineStrip.Length - 1].SubItems[1].Text = CursorPoint.X.ToString();
                                m_MapEditForm.ListViewEx.Items[LineStrip.Length - 1].SubItems[2].Text = CursorPoint.Y.ToString();
                            }
                            #endregion

                            #region 处理折线
                            else
                            {
                                ChangePoint(CursorPoint, CurrPointIndex);
                                m_MapEditForm.ListViewEx.Items[CurrPointIndex].SubItems[1].Text = CursorPoint.X.ToString();
                                m_MapEditForm.ListViewEx.Items[CurrPointIndex].SubItems[2].Text = CursorPoint.Y.ToString();
                            }
                            #endregion
                        }
                        //移动线
                        else if (CurrSegmentIndex >= 0 && CurrSegmentIndex < LineStrip.Length - 1)
                        {
                            // The delta is measured from the previous cursor position, and
                            // CursorPoint is then advanced. Each move event therefore applies only
                            // the increment since the last one. Example: previous (100,50) and
                            // mouse (103,54) shift both endpoints by (3,4).
                            PointD Vector = DecPoint(
                                new PointD(mapEventArgs.WorldX, mapEventArgs.WorldY, mapEventArgs.WorldZ),
                                CursorPoint
                            );

                            MoveSegment(Vector, CurrSegmentIndex);

                            CursorPoint.X = mapEventArgs.WorldX;
                            CursorPoint.Y = mapEventArgs.WorldY;

                            #region 闭合线
                            // Copies the moved end of a first or last segment onto its duplicate,
                            // the same closure step that MoveSegment applies.
                            if (this.IsArea && (SegmentIndex == 0 || SegmentIndex == LineStrip.Length - 2))
                            {
                                if (SegmentIndex == 0)
                                {
                                    this.LineStrip[LineStrip.Length - 1] = LineStrip[0];
                                }
                                if (SegmentIndex == LineStrip.Length - 2)
                                {
                                    this.LineStrip[0] = LineStrip[SegmentIndex + 1];
                                }
                            }
                            #endregion

                            if (SegmentIndex >= 0 && SegmentIndex <= this.LineStrip.Length - 2)
                            {
                                PointD pointD1 = AddPoint(LineStrip[SegmentIndex], Vector);
                                PointD pointD2 = AddPoint(LineStrip[SegmentIndex + 1], Vector);
                                m_MapEditForm.ListViewEx.Items[SegmentIndex].SubItems[1].Text = pointD1.X.ToString();
                                m_MapEditForm.ListViewEx.Items[SegmentIndex].SubItems[2].Text = pointD1.Y.ToString();
                                m_MapEditForm.ListViewEx.Items[SegmentIndex + 1].SubItems[1].Text = pointD2.X.ToString();
                                m_MapEditForm.ListViewEx.Items[SegmentIndex + 1].SubItems[2].Text = pointD2.Y.ToString();

                                if (this.IsArea && SegmentIndex == 0)
                                {
                                    m_MapEditForm.ListViewEx.Items[LineStrip.Length - 1].SubItems[1].Text = pointD1.X.ToString();
                                    m_MapEditForm.ListViewEx.Items[LineStrip.Length - 1].SubItems[2].Text = pointD1.Y.ToString();
                                }
                                if (this.IsArea && SegmentIndex == LineStrip.Length - 2)
                                {
                                    m_MapEditForm.ListViewEx.Items[0].SubItems[1].Text = pointD2.X.ToString();
                                    m_MapEditForm.ListViewEx.Items[0].SubItems[2].Text = pointD2.Y.ToString();
                                }
                            }
                        }
                        else
                        {
                            return;
                        }
                    }



                    m_Application.Map.ActivedMapview.Renderable.IsRender = true;

                }
                catch { }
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

        #region OverwriteMapEvents 成员

        /// <summary>
        /// Always reports the tool as initialized; assignments are ignored.
        /// </summary>
        public bool IsInitialized
        {
            get
            {
                return true;
            }
            set { }
        }

        #endregion

        #region IRenderable2D 成员

        //更新图形
        public void Update(DrawArgs2D drawArgs)
        {
        }

        //绘制图形
        public void Render(DrawArgs2D drawArgs)
        {
            // The overlay is drawn only while the element is visible and flagged as being edited,
            // so a finished or hidden edit leaves no handles on screen.
            if (!m_GeometryElement.Visible)
                return;

            if (m_GeometryElement.IsEdit)
            {
                Paint(drawArgs);
            }
        }

        //初始化图形
        public void Initialize(DrawArgs2D drawArgs)
        {
        }

        //图形渲染样式
        public RenderStyle RenderStyle
        {
            // Reads and writes go straight to the edited element's render style; the tool keeps no
            // style of its own.
            get
            {
                return m_GeometryElement.RenderStyle;
            }
            set
            {
                m_GeometryElement.RenderStyle = value;
            }
        }

        #endregion
    }
}

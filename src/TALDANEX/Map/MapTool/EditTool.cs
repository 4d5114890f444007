/*
 * Lets the user edit one line feature on the active map view and send the result to the server.
 * The vertices live in LineStrip in map coordinates. Each Paint rebuilds the window-space copy
 * pts, which GetNearest hit-tests to set CurrPointIndex or CurrSegmentIndex; insert, delete and
 * move steps change LineStrip and then ask the view to redraw. CatchPoint snaps the mouse to
 * nearby end points, vertices, intersections or point features and stores the result in
 * CatchPointFAtFeature, which the insert steps use. A split runs SaveCurrentGeometryInfo, then an
 * insertion, then DivideLine, which queues new features for the submit menu; a plain edit is
 * submitted by Refer(). Stored geometry keeps row 0 as the first vertex in absolute coordinates
 * and each later row as an offset from it.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using TALDANEX.Frame;
using TALDANEX.Map.Rendering;
using TALDANEX.Map.View;
using TALDANEX.Entities.Geometries;
using System.Drawing;
using TALDANEX.Map.Elements;
using TALDANEX.Entities.MapEntities;
using System.Drawing.Drawing2D;
using System.Runtime.CompilerServices;
using TALDANEX.Entities.FeatureEntity;
using TALDANEX.Entities.Styles;
using TALDANEX.Map.GeometryVisitExtension;
using TALDANEX.Entities.BaseEntityClass;
using System.Drawing.Imaging;
using TALDANEX.Frame.Extension;
using TALDANEX.Entities.DataClass;
using TALDANEX.Serialize.LocalDataSerialize;
using TALDANEX.Utilities;
using TALDANEX.Map.Layers;
using TALDANEX.Server.Agent;
using TALDANEX.CoordSystem;
using TALDANEX.Math;
using TALDANEX.Types;
namespace TALDANEX.Map.MapTool
{
    /// <summary>
    /// The edit session state lives in fields shared by the menu handlers, so the order of calls
    /// matters. AddPoints must load a geometryElement before painting or editing.
    /// RecoverOriginGeometry can only undo what SaveCurrentGeometryInfo captured earlier.
    /// </summary>
    public class EditTool : DigitizeTool
    {
        #region 字段和属性

        /// <summary>
        /// Host application. Almost every method reaches the map view, settings and server
        /// connection through it, so it must be set before any of them runs.
        /// </summary>
        protected TALDANEX.Frame.Application application;      
        protected DrawArgs2D drawArgs;          
        /// <summary>
        /// Graphics transform cloned in the constructor and again in each Paint. Paint calls
        /// TransformToWindow before refreshing this matrix, so each frame maps vertices with the
        /// transform captured on the previous Paint or in the constructor.
        /// </summary>
        protected System.Drawing.Drawing2D.Matrix m_Matrix;
        protected MapEditForm m_MapEditForm;
 
        /// <summary>
        /// Mouse position in map coordinates that Move compares with the selected vertex. xOffset
        /// and yOffset keep the resulting shift, and Cancel restores the saved geometry only when
        /// one of them is nonzero.
        /// </summary>
        private double xMouseMove;
        private double yMouseMove;
        private double xOffset;
        private double yOffset;        

        private bool endpoint = false;
        private bool Peak = false;
        private bool origin = false;

        
        /// <summary>
        /// Snapping switches for end points, interior vertices, point features and intersections,
        /// read by CatchPoint and the AddTo helpers. All start enabled, and
        /// GetCatchValueFromEnvironment overwrites them from settings.
        /// </summary>
        private bool _IsEnd = true;
       
        private bool _IsPeak = true;

        private bool _IsOrigin = true;

        private bool _IsIntersection = true;

        protected FeatureLayer m_FeatureLayer = new FeatureLayer();

        /// <summary>
        /// The element under edit, set by AddPoints. Cancel, Refer, DivideLine and the snapshot
        /// methods all read it and replace its geometry.
        /// </summary>
        protected GeometryElement geometryElement;
        //保存修改点之前的坐标数组
        private double[,] originalVector ;
        /// <summary>
        /// m_Geometry, propertyData and obj hold the snapshot from SaveCurrentGeometryInfo together
        /// with originalVector. obj is a blank geometry of the edited element's type, which
        /// RecoverOriginGeometry fills and installs.
        /// </summary>
        private TALDANEX.Entities.Geometries.Geometry m_Geometry;
        private string propertyData;
        object obj;
        /// <summary>
        /// Server agent built in the constructor from the application connection. Refer() recreates
        /// it if it has become null.
        /// </summary>
        TALDANEX.Server.Agent.ServerCallAgent m_ServerCallAgent;
        
        /// <summary>
        /// When true, every submit asks OK/Cancel per target table before uploading; Initialize
        /// reads it from the settings.
        /// </summary>
        protected bool IsAffirmRefer = false;
        /// <summary>
        /// Marks that the whole line was moved, so Cancel and a declined Refer() write
        /// originalRelatedVectors back into the geometry.
        /// </summary>
        protected bool isMoveState = false;
        private TALDANEX.Map.GeometryVisitExtension.GeometryMove geometryMove;

        /// <summary>
        /// Halves and features built by DivideLine. geometryElementA and geometryElementB are the
        /// display elements, featureA and featureB the records queued for upload, and featureP the
        /// optional point at the split vertex.
        /// </summary>
        private GeometryElement geometryElementA;

        private GeometryElement geometryElementB;

        private TALDANEX.Entities.FeatureEntity.Feature featureA;

        private TALDANEX.Entities.FeatureEntity.Feature featureB;

        private TALDANEX.Entities.FeatureEntity.Feature featureP;
        //保存移动线整体之前的坐标值
        protected double[,] originalRelatedVectors;

        private bool isMove = false;  

        /// <summary>
        /// Gate for Move: the line is not shifted unless this is true.
        /// </summary>
        protected bool t = false;
       
        /// <summary>
        /// Last snapped point in map coordinates. CatchPoint writes it when it returns false and
        /// the insert steps read it; a failed snap leaves the old value in place.
        /// </summary>
        protected  PointF CatchPointFAtFeature;

        public MapEditForm MapEditForm
        {
            get { return m_MapEditForm; }
        }

        public bool IsMoveState
        {
            get { return isMoveState; }
            set { isMoveState = value; }
        }
        private System.Drawing.PointF VertPoint = new PointF();

        private System.Drawing.PointF sp = new PointF(50, 100);
        private System.Drawing.PointF ep = new PointF(200, 300);

        /// <summary>
        /// Vertices being edited, in absolute map coordinates. Cancel and Refer set it to null, and
        /// most methods index it without a null check, so a fresh AddPoints call is needed before
        /// editing again.
        /// </summary>
        protected PointF[] LineStrip = new PointF[] { };


        /// <summary>
        /// Window-pixel copy of LineStrip, rebuilt by TransformToWindow. GetNearest, DrawLine and
        /// Paint read it, so it only matches LineStrip after the next transform.
        /// </summary>
        protected PointF[] pts = new PointF[] { };
        /// <summary>
        /// Selected segment and vertex, with -1 meaning none; segment i runs from vertex i to
        /// vertex i+1. Paint and Delete check the vertex first, so a valid vertex index hides any
        /// segment index.
        /// </summary>
        protected int CurrSegmentIndex = -1;
        protected int CurrPointIndex = -1;
        private Color PointColor = Color.Brown;
        private Color LineColor = Color.CadetBlue;
        protected Color LocatedPointColor = Color.LightCoral;
        protected Color LocatedLineColor = Color.LightGreen;
        private int PointSize = 5;
        protected int LocatedPointSize = 8;
        private int LineWidth = 2;
        private int LocateSegWidth = 3;
        /// <summary>
        /// Pick radius. GetNearest uses it in window pixels, and CatchPoint multiplies it by the
        /// view's DisplayScale to get map units. Initialize replaces the default of 10 from
        /// settings.
        /// </summary>
        protected int LocateTolerance = 10;

        private FeatureLayer m_SummitLayer = new FeatureLayer();

        /// <summary>
        /// Batches queued by a fully accepted DivideLine for the submit menu; m_Features[i] is sent
        /// to table m_TableName[i]. After a successful add, the drawing elements join their layers,
        /// and the removing elements are deleted from the server and from their layer.
        /// </summary>
        protected List<Features> m_Features = new List<Features>();
        protected List<string> m_TableName = new List<string>();

        protected List<GeometryElement> m_DrawingGeometryElement = new List<GeometryElement>();
        protected List<GeometryElement> m_RemovingGeometryElement = new List<GeometryElement>();
        /// <summary>
        /// When true, DivideLine also creates a point feature at the split vertex and asks for its
        /// attributes. The split handlers set it before calling DivideLine.
        /// </summary>
        public bool IsInsertPoint
        {
            get { return isInsertPoint; }
            set { isInsertPoint = value; }
        }
        private bool isInsertPoint = false;

        #endregion

        #region 构造函数

        /// <summary>
        /// Leaves application, drawArgs and m_Matrix unset; they must be assigned before
        /// Initialize, Paint or any menu handler runs.
        /// </summary>
        public EditTool()
        {
        }

        /// <summary>
        /// Binds the tool to the active map view. It keeps the view's draw args, clones the current
        /// graphics transform for TransformToWindow, subscribes to the context-menu event so
        /// right-click offers submit and cancel, and creates the server agent. Cancel and both
        /// submit paths unsubscribe with a new delegate for the same handler, which removes this
        /// subscription because delegates compare by target and method.
        /// </summary>
        public EditTool(TALDANEX.Frame.Application Application)
        {
            application = Application;
            drawArgs = application.Map.ActivedMapview.M_SdrawArgs2D;
            m_Matrix = application.Map.ActivedMapview.M_SdrawArgs2D.Graphics.Transform.Clone();
            application.Map.ActivedMapview.OnContextMenue += new OnContextMenueEventHandler(ActivedMapview_OnContextMenue);
            m_ServerCallAgent = new TALDANEX.Server.Agent.ServerCallAgent(application.Connection);
        }

        #endregion

        #region 方法

        /// <summary>
        /// Sets the marker cursor and loads the pick tolerance and the confirm-before-submit
        /// switch. The tolerance goes through int.Parse, so a setting that is not integer text
        /// throws here. The switch likewise needs text that bool.Parse accepts, such as True or
        /// False.
        /// </summary>
        public override void Initialize(object TALDANEXApplication)
        {
            application.Map.ActivedMapview.Cursor = MapViewCursors.Mark;
            //获取系统配置文件中的配置
            TALDANEX.Frame.SettingValue setting = application.Environment.Setting[TALDANEX.Map.EnvironmentPath.GeneralSettingPathes.LocateTolerancePath];
            this.LocateTolerance = int.Parse(setting.Value.ToString());
            //获取是否询问

            TALDANEX.Frame.SettingValue setting1 = application.Environment.Setting[TALDANEX.Map.EnvironmentPath.CatchSettingPathes.AffirmReferPath];
            this.IsAffirmRefer = bool.Parse(setting1.Value.ToString());
        }

        /// <summary>
        /// Builds a fresh two-item menu on every right-click and installs it on the view, replacing
        /// the previous one. The items route to the submit and cancel handlers.
        /// </summary>
        private void ActivedMapview_OnContextMenue(TALDANEX.Map.View.MapView MapView, TALDANEX.Types.MapEventArgs eventArgs)
        {
            ContextMenuStrip contextMenuStrip = new ContextMenuStrip();
            contextMenuStrip.Items.AddRange(new ToolStripItem[] 
            { 
                new ToolStripMenuItem("提交", null, this.提交ToolStripMenuItem_Click),
                new ToolStripMenuItem("取消",null,this.取消ToolStripMenuItem_Click)
            });

            application.Map.ActivedMapview.ContextMenuStrip = contextMenuStrip;

        }


        #region 右击下级菜单事件
        /// <summary>
        /// 设置捕捉参数
        /// </summary>
        public void GetCatchValueFromEnvironment()
        {
            // The settings map by path: the end flag takes ZhongSelectPath, the vertex flag
            // DingSelectPath, the point flag YuanSelectPath and the intersection flag
            // JiaoSelectPath. Each value goes through Convert.ToBoolean, so it must be a bool or
            // convertible text.
            TALDANEX.Frame.SettingValue catchDigeTend = application.Environment.Setting[TALDANEX.Map.EnvironmentPath.CatchSettingPathes.DingSelectPath];
            TALDANEX.Frame.SettingValue catchDigePoint = application.Environment.Setting[TALDANEX.Map.EnvironmentPath.CatchSettingPathes.ZhongSelectPath];
            TALDANEX.Frame.SettingValue catchDigeNode = application.Environment.Setting[TALDANEX.Map.EnvironmentPath.CatchSettingPathes.JiaoSelectPath];
            TALDANEX.Frame.SettingValue catchOrigin = application.Environment.Setting[TALDANEX.Map.EnvironmentPath.CatchSettingPathes.YuanSelectPath];

            this._IsEnd = Convert.ToBoolean(catchDigePoint.Value);
            this._IsPeak = Convert.ToBoolean(catchDigeTend.Value);
            this._IsOrigin = Convert.ToBoolean(catchOrigin.Value);
            this._IsIntersection = Convert.ToBoolean(catchDigeNode.Value);
        }


        /// <summary>
        /// Exposes the LineStrip array itself, not a copy. Setting it does not refresh pts or the
        /// list view until the next Paint or AddPointToList.
        /// </summary>
        public PointF[] EditPoints
        {
            get { return LineStrip; }
            set { LineStrip = value; }
        }

        public int SegmentIndex
        {
            get { return CurrSegmentIndex; }
            set { CurrSegmentIndex = value; }
        }

        public int PointIndex
        {
            get { return CurrPointIndex; }
            set { CurrPointIndex = value; }
        }

        public bool IsEnd
        {
            get { return _IsEnd; }
            set { _IsEnd = value; }
        }

        public bool IsPeak
        {
            get { return _IsPeak; }
            set { _IsPeak = value; }
        }

        public bool IsOrigin
        {
            get { return _IsOrigin; }
            set { _IsOrigin = value; }
        }

        public bool IsIntersection
        {
            get { return _IsIntersection; }
            set { _IsIntersection = value; }
        }

        #endregion
        /// <summary>
        /// Hit-tests the window point P against pts, checking vertices first. The first vertex
        /// within LocateTolerance pixels sets PointIndex, switches the cursor (end shape for the
        /// first and last vertex, vertex shape otherwise) and returns at once. Otherwise every
        /// segment whose perpendicular foot lies inside the segment's bounding box and within
        /// tolerance sets SegIndex, so the last such segment wins. Example: pts (0,0),(100,0) and P
        /// (50,4) with tolerance 10 match no vertex; the foot is (50,0) at distance 4, so SegIndex
        /// is 0.
        /// </summary>
        protected virtual void GetNearest(PointF P, out int PointIndex, out int SegIndex)
        {
            PointIndex = -1;
            SegIndex = -1;
            // Guards LineStrip but loops over pts. Any exception leaves both outputs at -1,
            // because the catch block ignores it.
            if (LineStrip == null) return;

            try
            {
                int i = 0;
                for (i = 0; i < pts.Length; i++)
                {
                    // CalcLength truncates, so a distance of 10.9 pixels counts as 10 and passes a
                    // tolerance of 10.
                    double d = CalcLength(pts[i], P);
                    if (d <= LocateTolerance)
                    {
                        if (i == 0 || i == pts.Length - 1)
                        {
                            application.Map.ActivedMapview.Cursor = MapViewCursors.EndP;
                        }
                        else
                        {
                            application.Map.ActivedMapview.Cursor = MapViewCursors.Peak;
                        }
                        PointIndex = i;
                        return;
                    }
                }

                for (i = 0; i < pts.Length - 1; i++)
                {
                    PointF p1, p2;
                    p1 = pts[i];
                    p2 = pts[i + 1];
                    PointF Vp = GetVertPointOfLine(P, p1, p2);
                    double maxX = System.Math.Max(p1.X, p2.X);
                    double minX = System.Math.Min(p1.X, p2.X);
                    double maxY = System.Math.Max(p1.Y, p2.Y);
                    double minY = System.Math.Min(p1.Y, p2.Y);
                    // Rejects feet that fall on the line's extension beyond either end of the
                    // segment.
                    if ((Vp.X <= maxX) && (Vp.X >= minX) && (Vp.Y <= maxY) && (Vp.Y >= minY))
                    {
                        double d = CalcLength(P, Vp);
                        if (d <= LocateTolerance)
                        {
                            SegIndex = i;
                        }
                    }
                }
                //把mapcontrol设置为需要绘图
                application.Map.ActivedMapview.Renderable.IsRender = true;
            }
            catch { }
        }

        /// <summary>
        /// Draws a filled dot PointSize pixels wide. Integer division makes the offset 2 for size
        /// 5, so the square spans X-2 to X+3.
        /// </summary>
        protected void DrawPoint(Graphics g, PointF P)
        {
            int offset = PointSize / 2;
            g.DrawEllipse(new Pen(PointColor), new Rectangle((int)(P.X - offset), (int)(P.Y - offset), PointSize, PointSize));
            g.FillEllipse(new SolidBrush(PointColor), new Rectangle((int)(P.X - offset), (int)(P.Y - offset), PointSize, PointSize));
        }

        /// <summary>
        /// Tests LineStrip but draws pts, so pts must already hold the same points; DrawLines needs
        /// at least two.
        /// </summary>
        protected void DrawLine(Graphics g)
        {
            if (LineStrip.Length > 1)
                g.DrawLines(new Pen(LineColor, LineWidth), pts);
        }

        /// <summary>
        /// Loads the element's vertices from GetVectors into LineStrip as absolute map points and
        /// remembers the element. A null or empty vector array keeps the previous LineStrip but
        /// still switches geometryElement. Selection indices and pts are left as they were.
        /// </summary>
        public virtual void AddPoints(GeometryElement GeometryElement)
        {
            try
            {
                if (GeometryElement == null || GeometryElement.Geometry == null)
                    return;
                geometryElement = GeometryElement;
                PointF[] tmpvs = GeometryElement.Geometry.GetVectors();

                if (tmpvs != null && tmpvs.Length > 0)
                {
                    LineStrip = tmpvs;

                }
            }
            catch { }
        }

        /// <summary>
        /// 向窗口属性添加内容
        /// </summary>
        public void AddPointToList()
        {
            // Rebuilds the list view from scratch, one row per vertex: its index, X and Y in G17
            // round-trip format, and a fourth column that stays 0 because tmpEditIndex never
            // changes. Does nothing when no edit form is attached.
            if (m_MapEditForm != null)
            {
                if (m_MapEditForm.ListViewEx.Items.Count != 0)
                {
                    m_MapEditForm.ListViewEx.Items.Clear();
                }
                int tmpEditIndex = 0;
                for (int i = 0; i < LineStrip.Length; i++)
                {
                    ListViewItem item = new ListViewItem();
                    item.SubItems[0].Text = i.ToString();
                    item.SubItems.Add(LineStrip[i].X.ToString("G17"));
                    item.SubItems.Add(LineStrip[i].Y.ToString("G17"));
                    item.SubItems.Add(tmpEditIndex.ToString("G17"));

                    m_MapEditForm.ListViewEx.Items.Add(item);
                }

                application.Map.ActivedMapview.Renderable.IsRender = true;
            }
        }

        /// <summary>
        /// Converts LineStrip to window pixels by subtracting the view-range centre and then
        /// applying m_Matrix. Example: vertex (1005, 2003) with centre (1000, 2000) becomes (5, 3)
        /// before the matrix scales and places it. The subtraction happens in float, since the
        /// centre is cast down first.
        /// </summary>
        protected void TransformToWindow()
        {
            pts = new PointF[LineStrip.Length];
            for (int i = 0; i < LineStrip.Length; i++)
            {
                pts[i].X = LineStrip[i].X - (float)drawArgs.ViewRange.Center.X;
                pts[i].Y = LineStrip[i].Y - (float)drawArgs.ViewRange.Center.Y;
            }
            m_Matrix.TransformPoints(pts);
            application.Map.ActivedMapview.Renderable.IsRender = true;
        }

        /// <summary>
        /// Draws the edit overlay each frame: the line, every vertex, and either a larger dot on
        /// the selected vertex or a thicker stroke on the selected segment. A null or empty
        /// LineStrip draws nothing. Any exception is swallowed, so a drawing failure never reaches
        /// the map view.
        /// </summary>
        public virtual void Paint(TALDANEX.Map.Rendering.DrawArgs2D DrawArgs)
        {
            try
            {
                if ((LineStrip == null) || (LineStrip.Length == 0)) return;
                drawArgs = DrawArgs;
                TransformToWindow();
                // TransformToWindow above still used the previous matrix; only the next frame uses
                // the one taken here.
                m_Matrix = DrawArgs.Graphics.Transform.Clone();
                Matrix oldTran = DrawArgs.Graphics.Transform.Clone();
                Graphics g = DrawArgs.Graphics;
                Matrix oldTran1 = g.Transform.Clone();
                // pts already hold window pixels, so an identity transform keeps them from being
                // transformed twice. oldTran restores the view's transform afterwards.
                g.Transform = new Matrix();
                g.SmoothingMode = SmoothingMode.AntiAlias;
                DrawLine(g);

                // The vertex highlight is tested first, so a valid CurrPointIndex wins over
                // CurrSegmentIndex.
                if (CurrPointIndex >= 0 && CurrPointIndex < LineStrip.Length)
                {
                    for (int i = 0; i < pts.Length; i++)
                    {
                        DrawPoint(g, pts[i]);
                    }
                    PointF Pt = pts[CurrPointIndex];
                    int offset = LocatedPointSize / 2;
                    g.DrawEllipse(new Pen(LocatedPointColor), new Rectangle((int)(Pt.X - offset), (int)(Pt.Y - offset), LocatedPointSize, LocatedPointSize));
                    g.FillEllipse(new SolidBrush(LocatedPointColor), new Rectangle((int)(Pt.X - offset), (int)(Pt.Y - offset), LocatedPointSize, LocatedPointSize));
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
                DrawArgs.Graphics.Transform = oldTran;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Returns the foot of the perpendicular from Origin onto the infinite line through P1 and
        /// P2. For example, Origin (5,5) on the line from (0,0) to (10,0) gives (5,0).
        /// </summary>
        private static PointF GetVertPointOfLine(PointF Origin, PointF P1, PointF P2)
        {
            PointF OP = new PointF();
            OP.X = Origin.X - P1.X;
            OP.Y = Origin.Y - P1.Y;
            PointF P1P2 = new PointF();
            P1P2.X = P2.X - P1.X;
            P1P2.Y = P2.Y - P1.Y;
            // When P1 equals P2 the length is zero and the float division yields NaN, so the
            // returned point is NaN. GetNearest's range comparisons then fail, and that segment is
            // skipped.
            float Mod = (float)System.Math.Sqrt(P1P2.X * P1P2.X + P1P2.Y * P1P2.Y);
            P1P2.X = P1P2.X / Mod;
            P1P2.Y = P1P2.Y / Mod;
 
            // Mod now holds the signed distance from P1 to the foot along the unit direction. It
            // can be negative or longer than the segment.
            Mod = OP.X * P1P2.X + OP.Y * P1P2.Y;
            PointF Ret = new PointF { X = P1P2.X * Mod + P1.X, Y = P1P2.Y * Mod + P1.Y };
            return Ret;
        }

        /// <summary>
        /// Euclidean distance truncated toward zero: (0,0) to (3,4) gives 5, and (0,0) to (1,1)
        /// gives 1, not 1.41.
        /// </summary>
        protected static int CalcLength(PointF P1, PointF P2)
        {
            return (int)System.Math.Sqrt((P1.X - P2.X) * (P1.X - P2.X) + (P1.Y - P2.Y) * (P1.Y - P2.Y));
        }

        /// <summary>
        /// Component-wise sum; MoveSegment uses it to shift vertices, and subclasses may override
        /// it.
        /// </summary>
        protected virtual PointF AddPoint(PointF P1, PointF P2)
        {
            return new PointF(P1.X + P2.X, P1.Y + P2.Y);
        }

        protected static PointF DecPoint(PointF P1, PointF P2)
        {
            return new PointF(P1.X - P2.X, P1.Y - P2.Y);
        }

        private static PointF MulPoint(PointF P, int X)
        {
            return new PointF(P.X * X, P.Y * X);
        }

        /// <summary>
        /// Inserts p after index PointIndex, so -1 puts it at the front and Length-1 at the end.
        /// Example: [A,B,C] with PointIndex 0 grows to four slots, shifts C and then B right, and
        /// stores p in slot 1, giving [A,p,B,C]. The list view is refreshed, but pts is not.
        /// </summary>
        public void InsertPoint(System.Drawing.PointF p,int PointIndex)
        {
            Array.Resize<PointF>(ref LineStrip, LineStrip.Length + 1);
            for (int i = LineStrip.Length - 1; i > PointIndex + 1; i--)
            {
                LineStrip[i] = LineStrip[i - 1];
            }
            LineStrip[PointIndex + 1] = p;
            AddPointToList();
        }


        /// <summary>
        /// Replaces one vertex; an out-of-range index is ignored rather than thrown.
        /// </summary>
        public virtual void ChangePoint(PointF P, int PointIndex)
        {
            if (PointIndex >= 0 && PointIndex < LineStrip.Length)
            {
                LineStrip[PointIndex] = P;
            }
        }

        /// <summary>
        /// Translates both ends of the segment by Vector. The neighbouring segments share those
        /// vertices, so they stretch as well.
        /// </summary>
        protected virtual void MoveSegment(PointF Vector, int SegmentIndex)
        {
            if (SegmentIndex >= 0 && SegmentIndex <= LineStrip.Length - 2)
            {
                LineStrip[SegmentIndex] = AddPoint(LineStrip[SegmentIndex], Vector);
                LineStrip[SegmentIndex + 1] = AddPoint(LineStrip[SegmentIndex + 1], Vector);
            }
        }

        /// <summary>
        /// Shifts later vertices left over the removed one and shrinks the array by one; the caller
        /// checks the range. Deleting the only vertex leaves an empty array.
        /// </summary>
        private void DeletePoint(int PointIndex)
        {
            for (int i = PointIndex; i < LineStrip.Length - 1; i++)
            {
                LineStrip[i] = LineStrip[i + 1];
            }
            Array.Resize<PointF>(ref LineStrip, LineStrip.Length - 1);
        }

        /// <summary>
        /// Removes both end vertices of the segment. Example: [A,B,C,D] with SegIndex 1 copies D
        /// into slot 1 and shrinks to two, giving [A,D]; SegIndex 0 gives [C,D].
        /// </summary>
        private void DeleteSegment(int SegIndex)
        {
            for (int i = SegIndex; i < LineStrip.Length - 1 - 1; i++)
            {
                LineStrip[i] = LineStrip[i + 2];
            }
            Array.Resize<PointF>(ref LineStrip, LineStrip.Length - 2);
        }

        /// <summary>
        /// 在捕捉点处插入一个点
        /// </summary>
        public void InsertPoint()
        {
            // Adds the snapped point CatchPointFAtFeature. With fewer than two vertices it is
            // appended. With a segment selected, the foot of its perpendicular on that segment is
            // inserted after the segment's start and becomes the selected vertex. Otherwise the
            // line is extended at whichever end is nearer, judged along the first and last
            // segments' lines. Exceptions, such as a null LineStrip, are swallowed.
            try
            {
                if (LineStrip.Length < 2)
                {
                    // This branch appends without refreshing the list view, unlike the other two,
                    // which go through InsertPoint(p, index).
                    Array.Resize<PointF>(ref LineStrip, LineStrip.Length + 1);
                    PointF pnt = Cursor.Position;
                    LineStrip[LineStrip.Length - 1] = CatchPointFAtFeature;
                    
                }
                else if (CurrSegmentIndex >= 0 && CurrSegmentIndex < LineStrip.Length - 1)
                {
                    PointF P1, P2;
                    P1 = LineStrip[CurrSegmentIndex];
                    P2 = LineStrip[CurrSegmentIndex + 1];
                    PointF _pnt = GetVertPointOfLine(this.CatchPointFAtFeature, P1, P2);
                    this.InsertPoint(_pnt, CurrSegmentIndex);
                    // Selecting the new vertex and clearing the segment lets a following
                    // DivideLine split at exactly this vertex.
                    CurrPointIndex = CurrSegmentIndex + 1;
                    CurrSegmentIndex = -1;
                }
                else
                {
                    PointF P1, P2, Pn, Pn_1;
                    P1 = LineStrip[0];
                    P2 = LineStrip[1];
                    // L1 is the distance from the first vertex to the snap point's foot on the
                    // first segment's line, and Ln the same for the last vertex. Example: line
                    // (0,0),(10,0),(20,0) and snap point (25,1) give the foot (25,0) on both
                    // lines, so L1 = 25 and Ln = 5 and the point is appended. Equal distances also
                    // append.
                    int L1 = CalcLength(GetVertPointOfLine(this.CatchPointFAtFeature, P2, P1), P1);
                    Pn = LineStrip[LineStrip.Length - 1];
                    Pn_1 = LineStrip[LineStrip.Length - 2];
                    int Ln = CalcLength(GetVertPointOfLine(this.CatchPointFAtFeature, Pn_1, Pn), Pn);
                    // -1 makes InsertPoint place the point before vertex 0.
                    int tmpIndex = L1 < Ln ? -1 : LineStrip.Length - 1;
                    this.InsertPoint(CatchPointFAtFeature, tmpIndex);
                }
                TransformToWindow();
                application.Map.ActivedMapview.Renderable.IsRender = true;
            }
            catch
            {

            }
        }

        /// <summary>
        /// Same insertion as InsertPoint() but without its try/catch, so a failure reaches the
        /// caller. Both split handlers call this before DivideLine.
        /// </summary>
        public void 插入ToolStripMenuItem_Click(object sender, EventArgs e)
        {

            if (LineStrip.Length < 2)
            {
                Array.Resize<PointF>(ref LineStrip, LineStrip.Length + 1);
                PointF pnt = Cursor.Position;
                LineStrip[LineStrip.Length - 1] = CatchPointFAtFeature;
            }
            else if (CurrSegmentIndex >= 0 && CurrSegmentIndex < LineStrip.Length - 1)
            {
                PointF P1, P2;
                P1 = LineStrip[CurrSegmentIndex];
                P2 = LineStrip[CurrSegmentIndex + 1];
                PointF _pnt = GetVertPointOfLine(this.CatchPointFAtFeature, P1, P2);
                this.InsertPoint(_pnt, CurrSegmentIndex);
                CurrPointIndex = CurrSegmentIndex + 1;
                CurrSegmentIndex = -1;
            }
            else
            {
                PointF P1, P2, Pn, Pn_1;
                P1 = LineStrip[0];
                P2 = LineStrip[1];
                int L1 = CalcLength(GetVertPointOfLine(this.CatchPointFAtFeature, P2, P1), P1);
                Pn = LineStrip[LineStrip.Length - 1];
                Pn_1 = LineStrip[LineStrip.Length - 2];
                int Ln = CalcLength(GetVertPointOfLine(this.CatchPointFAtFeature, Pn_1, Pn), Pn);
                int tmpIndex = L1 < Ln ? -1 : LineStrip.Length - 1;
                this.InsertPoint(CatchPointFAtFeature, tmpIndex);
            }
            TransformToWindow();
            //把mapcontrol设置为需要绘图
            application.Map.ActivedMapview.Renderable.IsRender = true;
        }

        /// <summary>
        /// Deletes the selected vertex or, if none is selected, both ends of the selected segment;
        /// with neither, only the refresh steps run. Both selections are then cleared, because the
        /// old indices no longer point at the same vertices.
        /// </summary>
        public void Delete()
        {
            if (CurrPointIndex >= 0 && CurrPointIndex < LineStrip.Length)
            {
                DeletePoint(CurrPointIndex);
            }
            else if (CurrSegmentIndex >= 0 && CurrSegmentIndex <= LineStrip.Length - 2)
            {
                DeleteSegment(CurrSegmentIndex);
            }
            CurrPointIndex = -1;
            CurrSegmentIndex = -1;
            TransformToWindow();
            AddPointToList();
            //把mapcontrol设置为需要绘图
            application.Map.ActivedMapview.Renderable.IsRender = true;
        }

        /// <summary>
        /// Ends the session without uploading and does nothing if no element was loaded. It clears
        /// the vertices and selection, detaches the edit from the view, removes the submit/cancel
        /// menu and its handler, and switches the map to the Selected tool. When the whole line was
        /// moved by a nonzero offset, the copy taken by Move is written back into the geometry.
        /// </summary>
        public virtual void Cancel()
        {
            if (geometryElement != null)
            {
                AddPoints(geometryElement);
                LineStrip = null;
                pts = null;
                application.Map.ActivedMapview.MapEdit = null;
                application.Map.ActivedMapview.IsEdit = false;
                CurrPointIndex = -1;
                CurrSegmentIndex = -1;
                application.Map.ActivedMapview.Renderable.IsRender = true;
                //移除提交取消右键菜单
                application.Map.ActivedMapview.ContextMenuStrip = null;
                application.Map.ActivedMapview.OnContextMenue -= new OnContextMenueEventHandler(ActivedMapview_OnContextMenue);
                application.Map.MapToolCtrl.MapTool = new Selected();
                //取消修改后还原到原始的点位置。
                //还原到修改之前
                if (isMoveState)
                {
                    // Restores only when Move actually shifted the line.
                    if (xOffset != 0 || yOffset != 0)
                    {
                        (geometryElement.Geometry as SimpleGeometry).Vectors = originalRelatedVectors;
                        originalRelatedVectors = null;
                        isMove = false;
                    }
                }
            }
        }



        public void 取消ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Shows the cancel notice on the status bar before tearing the session down.
            application.UI.ShowMessage("取消编辑");
            Cancel();
        }

      
        /// <summary>
        /// 上传修改后数据到服务器
        /// </summary>
        public void Refer()
        {
            // Uploads the edited line as an update of the existing feature. The table comes from
            // FCName_TableName keyed by the element's MetaClassName, falling back to that name
            // itself. When the map is null the upload is skipped and only the teardown below runs.
            // On any exception the same teardown runs, a failure message shows and the exception
            // is rethrown.
            try
            {
                //如果ismove为true则改为false; 把坐标转化为数组；获取layer名称，根据名称获取表名上传

                #region 数据上传
                // 取消提交时按移动前的状态还原
                bool moved = IsMoveState;
                // The flag is cleared before uploading, so moved keeps the old value for the
                // decline branch below.
                if (IsMoveState)
                {
                    IsMoveState = false;
                }
                string id = geometryElement.MetaClassName;
                if (application.EditTableName.FCName_TableName != null)
                {
                    object _tablename = application.EditTableName.FCName_TableName[id];
                    if (_tablename == null)
                    {
                        _tablename = id;
                    }
                    bool isRefer = false;
                    // With confirmation turned off, every submit goes straight to the upload.
                    if (IsAffirmRefer)
                    {
                        string tishi = "是否提交数据到" + _tablename.ToString() + "?";
                        DialogResult result = MessageBox.Show(tishi, "提交", MessageBoxButtons.OKCancel);
                        if (result == DialogResult.OK)
                        {
                            isRefer = true;
                        }
                    }
                    else
                    {
                        isRefer = true;
                    }
                    if (isRefer)
                    {
                        // Converts to storage layout: row 0 is absolute, later rows are relative
                        // to row 0, and Z is always 0. Example: (100,200) and (110,205) become
                        // rows (100,200,0) and (10,5,0).
                        double[,] v = new double[LineStrip.Length, 3];
                        for (int i = 0; i < LineStrip.Length; i++)
                        {
                            if (i == 0)
                            {
                                v[i, 0] = LineStrip[i].X;
                                v[i, 1] = LineStrip[i].Y;
                                v[i, 2] = 0;
                            }
                            else
                            {
                                v[i, 0] = LineStrip[i].X - LineStrip[0].X;
                                v[i, 1] = LineStrip[i].Y - LineStrip[0].Y;
                                v[i, 2] = 0;
                            }
                        }
                        TALDANEX.Entities.Geometries.Geometry geo;
                        // A new instance of the element's own geometry type receives the vectors
                        // and replaces the element's geometry. Activator needs that type to have a
                        // public parameterless constructor. For a type that is not SimpleGeometry,
                        // the old geometry stays in place.
                        object _S = System.Activator.CreateInstance((geometryElement.Geometry).GetType());
                        if (_S is SimpleGeometry)
                        {
                            (_S as SimpleGeometry).Vectors = v;
                            geo = (_S as TALDANEX.Entities.Geometries.Geometry);
                            geometryElement.Geometry = geo;
                        }

                        if (m_ServerCallAgent == null)
                        {
                            m_ServerCallAgent = new TALDANEX.Server.Agent.ServerCallAgent(application.Connection);
                        }
                        string sysid = application.Connection.SystemID;
                        // Fetches the table's stored coordinate system by name. The upload uses a
                        // clone converted into it only when it differs from the display system, so
                        // the element on screen keeps display coordinates.
                        string coordinate = m_ServerCallAgent.QueryTemDBGeometryPropertiesCoordSystem(_tablename.ToString());

                        TALDANEX.CoordSystem.CoordSystem coordSystem = new TALDANEX.CoordSystem.CoordSystem();
                        coordSystem.Data = coordinate;
                        TALDANEX.Entities.Geometries.Geometry _geometry = geometryElement.Geometry.Clone();
                        if (!application.Map.ActivedMapview.DisplayCoordSystem.Equals(coordSystem))
                            application.Map.ActivedMapview.DisplayCoordSystem.Transform(_geometry, coordSystem);

                        //修改特征
                        TALDANEX.Entities.FeatureEntity.Feature _Feature = new TALDANEX.Entities.FeatureEntity.Feature();
                        // The uploaded feature copies the element's property data when present,
                        // plus its ObjectID and MetaClassName, which UpdateFeatures uses to target
                        // the existing record.
                        if (geometryElement != null && geometryElement.Feature.CustomProperties != null && geometryElement.Feature.CustomProperties.PropertyData != null)
                            _Feature.CustomProperties.PropertyData = geometryElement.Feature.CustomProperties.PropertyData;

                        _Feature.Geometry = _geometry;
                        _Feature.MetaClassName = geometryElement.MetaClassName;
                        _Feature.ObjectID = geometryElement.ObjectID;

                        Features allFeatures = new Features();
                        allFeatures.Append(_Feature);

                        if (_tablename != null)
                        {
                            //提交
                            bool isSucess = m_ServerCallAgent.UpdateFeatures(allFeatures, _tablename.ToString());
                            if (isSucess)
                            {
                                MessageBox.Show("成功提交到：" + _tablename.ToString());
                                application.UI.ShowMessage("提交成功");
                            }
                            else
                            {
                                application.UI.ShowMessage("提交失败");
                            }
                        }
                    }
                    else
                    {
                        // Declining restores the vectors Move saved if the line had been moved, so
                        // the element returns to where it was.
                        if (moved)
                        {
                            if (originalRelatedVectors != null)
                            {
                                (geometryElement.Geometry as SimpleGeometry).Vectors = originalRelatedVectors;
                                originalRelatedVectors = null;
                            }
                        }
                        application.UI.ShowMessage("提交取消");
                    }
                }


                #endregion

                // Teardown shared with Cancel, plus closing the edit form when it is still open
                // and returning focus to the map view.
                LineStrip = null;
                application.Map.ActivedMapview.MapEdit = null;
                application.Map.ActivedMapview.IsEdit = false;
                CurrPointIndex = -1;
                CurrSegmentIndex = -1;
                application.Map.ActivedMapview.Renderable.IsRender = true;
                //移除提交取消右键菜单
                application.Map.ActivedMapview.ContextMenuStrip = null;
                application.Map.ActivedMapview.OnContextMenue -= new OnContextMenueEventHandler(ActivedMapview_OnContextMenue);
                if (m_MapEditForm != null && !m_MapEditForm.IsDisposed)
                {
                    m_MapEditForm.Close();
                }

                application.Map.ActivedMapview.Focus();

                application.Map.MapToolCtrl.MapTool = new Selected();
            }
            catch (Exception e)
            {
                // The same teardown, but without closing the form; the exception is rethrown after
                // the failure message.
                LineStrip = null;
                application.Map.ActivedMapview.MapEdit = null;
                application.Map.ActivedMapview.IsEdit = false;
                CurrPointIndex = -1;
                CurrSegmentIndex = -1;
                application.Map.ActivedMapview.Renderable.IsRender = true;
                //移除提交取消右键菜单
                application.Map.ActivedMapview.ContextMenuStrip = null;
                application.Map.ActivedMapview.OnContextMenue -= new OnContextMenueEventHandler(ActivedMapview_OnContextMenue);
                application.Map.ActivedMapview.Focus();

                application.Map.MapToolCtrl.MapTool = new Selected();
                application.UI.ShowMessage("提交失败");
                throw e;
            }

        }
        #region 提交属性
        public void 反向ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Reverses the vertex order of the element's geometry in place and reloads LineStrip.
            // The selection indices are kept, so they now refer to positions in the reversed
            // order.
            TALDANEX.Map.GeometryVisitExtension.GeometryReverse geometryReverse = new TALDANEX.Map.GeometryVisitExtension.GeometryReverse();
            geometryReverse.ReverseGeometry(geometryElement.Geometry);
            AddPoints(geometryElement);
        }

        private void CutGeometryElement(GeometryElement m_GeometryElement, ref GeometryElement geometryElementA, ref GeometryElement geometryElementB)
        {
        }

        /// <summary>
        /// 执行断开
        /// </summary>
        /// <param name="PointTableName"></param>
        /// <param name="p"></param>
        /// <returns></returns>
        public bool DivideLine(string PointTableName, TALDANEX.Entities.Geometries.PointGeometry p)
        {
            // Splits the line at the selected segment or vertex into two new elements A and B. It
            // asks for the attributes of each, and of a new point feature when IsInsertPoint is
            // set, then queues everything for the submit menu once all are accepted. Returns false
            // only in that queued case; cancelling, an unsupported geometry, a missing table map
            // or an exception all return true. Cancelling A or B, or an exception, restores the
            // snapshot from SaveCurrentGeometryInfo.
            try
            {
                if (geometryElement.Geometry is SimpleGeometry)
                {
                    //創建要素AB
                    TALDANEX.Types.Range m_Range = new TALDANEX.Types.Range();
                    m_Range.XHigh = geometryElement.GraphRange.XHigh;
                    m_Range.XLow = geometryElement.GraphRange.XLow;
                    m_Range.YHigh = geometryElement.GraphRange.YHigh;
                    m_Range.YLow = geometryElement.GraphRange.YLow;

                    geometryElementA = new GeometryElement();
                    geometryElementB = new GeometryElement();


                    // Both halves start as clones of the whole geometry; their vectors are
                    // replaced below.
                    geometryElementA.Geometry = geometryElement.Geometry.Clone();
                    geometryElementB.Geometry = geometryElement.Geometry.Clone();

                    geometryElementA.angle = geometryElement.angle;
                    geometryElementB.angle = geometryElement.angle;

                    geometryElementA.GraphRange = m_Range;
                    geometryElementB.GraphRange = m_Range;

                    geometryElementA.IsEdit = geometryElement.IsEdit;
                    geometryElementB.IsEdit = geometryElement.IsEdit;

                    geometryElementA.LayerID = geometryElement.LayerID;
                    geometryElementB.LayerID = geometryElement.LayerID;

                    geometryElementA.MetaClassName = geometryElement.MetaClassName;
                    geometryElementB.MetaClassName = geometryElement.MetaClassName;

                    geometryElementA.RenderStyle = geometryElement.RenderStyle;
                    geometryElementB.RenderStyle = geometryElement.RenderStyle;

                    geometryElementA.Style = geometryElement.Style;
                    geometryElementB.Style = geometryElement.Style;

                    geometryElementA.Style.GeneralStyleProperties.AColor = geometryElement.Style.GeneralStyleProperties.AColor;
                    geometryElementB.Style.GeneralStyleProperties.AColor = geometryElement.Style.GeneralStyleProperties.AColor;
                    geometryElementA.Style.GeneralStyleProperties.AFillColor = geometryElement.Style.GeneralStyleProperties.AFillColor;
                    geometryElementB.Style.GeneralStyleProperties.AFillColor = geometryElement.Style.GeneralStyleProperties.AFillColor;
                    geometryElementA.Style.GeneralStyleProperties.Color = geometryElement.Style.GeneralStyleProperties.Color;
                    geometryElementB.Style.GeneralStyleProperties.Color = geometryElement.Style.GeneralStyleProperties.Color;
                    geometryElementA.Style.GeneralStyleProperties.CustomLineStyle = geometryElement.Style.GeneralStyleProperties.CustomLineStyle;
                    geometryElementB.Style.GeneralStyleProperties.CustomLineStyle = geometryElement.Style.GeneralStyleProperties.CustomLineStyle;
                    geometryElementA.Style.GeneralStyleProperties.FillColor = geometryElement.Style.GeneralStyleProperties.FillColor;
                    geometryElementB.Style.GeneralStyleProperties.FillColor = geometryElement.Style.GeneralStyleProperties.FillColor;
                    geometryElementA.Style.GeneralStyleProperties.FrameColor = geometryElement.Style.GeneralStyleProperties.FrameColor;
                    geometryElementB.Style.GeneralStyleProperties.FrameColor = geometryElement.Style.GeneralStyleProperties.FrameColor;
                    geometryElementA.Style.GeneralStyleProperties.Level = geometryElement.Style.GeneralStyleProperties.Level;
                    geometryElementB.Style.GeneralStyleProperties.Level = geometryElement.Style.GeneralStyleProperties.Level;

                    geometryElementA.Style.GeneralStyleProperties.LineStyle = geometryElement.Style.GeneralStyleProperties.LineStyle;
                    geometryElementB.Style.GeneralStyleProperties.LineStyle = geometryElement.Style.GeneralStyleProperties.LineStyle;
                    geometryElementA.Style.GeneralStyleProperties.LineWeight = geometryElement.Style.GeneralStyleProperties.LineWeight;
                    geometryElementB.Style.GeneralStyleProperties.LineWeight = geometryElement.Style.GeneralStyleProperties.LineWeight;
                    geometryElementA.Style.GeneralStyleProperties.TextDrawMode = geometryElement.Style.GeneralStyleProperties.TextDrawMode;
                    geometryElementB.Style.GeneralStyleProperties.TextDrawMode = geometryElement.Style.GeneralStyleProperties.TextDrawMode;
                    geometryElementA.Style.GeneralStyleProperties.Version = geometryElement.Style.GeneralStyleProperties.Version;
                    geometryElementB.Style.GeneralStyleProperties.Version = geometryElement.Style.GeneralStyleProperties.Version;
                    geometryElementA.Style.Version = geometryElement.Style.Version;
                    geometryElementB.Style.Version = geometryElement.Style.Version;
                    geometryElementA.UserCustomStyle = false;
                    geometryElementB.UserCustomStyle = false;

                    geometryElementA.Flags = true;
                    geometryElementB.Flags = true;
                    //计算断开点和线的坐标
                    List<PointF> pointFA = new List<PointF>();
                    List<PointF> pointFB = new List<PointF>();
                    int DisConnectIndex = -1;
                    //选中线段断开（除第0个和第n个点），此时选中线段
                    if (CurrSegmentIndex != -1)
                    {
                        // With segment s selected, the split vertex is s+1 and both halves keep
                        // it. Example: for five vertices and s = 1, A gets vertices 0 to 2 and B
                        // gets 2 to 4.
                        DisConnectIndex = CurrSegmentIndex + 1;

                        for (int i = 0; i < CurrSegmentIndex + 2; i++)
                        {
                            pointFA.Add(LineStrip[i]);
                        }
                        for (int i = CurrSegmentIndex + 1; i < LineStrip.Length; i++)
                        {
                            pointFB.Add(LineStrip[i]);
                        }
                    }
                    else//选中点断开（第0个和第n个点）
                    {
                        // With vertex c selected, A takes vertices 0 to c and B takes c to the
                        // end, sharing c. With neither a segment nor a vertex selected, the index
                        // is -1, indexing LineStrip with it throws, and the catch block restores
                        // the snapshot.
                        DisConnectIndex = CurrPointIndex;

                        for (int i = 0; i <= CurrPointIndex; i++)
                        {
                            pointFA.Add(LineStrip[i]);
                        }
                        for (int i = CurrPointIndex; i < LineStrip.Length; i++)
                        {
                            pointFB.Add(LineStrip[i]);
                        }
                    }
                    //更改插入点
                    (p).Origin.X = LineStrip[DisConnectIndex].X;
                    (p).Origin.Y = LineStrip[DisConnectIndex].Y;

                    // Each half is stored in the row-0-absolute layout relative to its own first
                    // vertex, so B's offsets start from the split vertex.
                    double[,] vA = new double[pointFA.Count, 3];
                    double[,] vB = new double[pointFB.Count, 3];
                    double[,] P1 = new double[3, 3];
                    vA[0, 0] = pointFA[0].X;
                    vA[0, 1] = pointFA[0].Y;
                    vA[0, 2] = 0;
                    for (int i = 1; i < pointFA.Count; i++)
                    {
                        vA[i, 0] = pointFA[i].X - pointFA[0].X;
                        vA[i, 1] = pointFA[i].Y - pointFA[0].Y;
                        vA[i, 2] = 0;
                    }

                    vB[0, 0] = pointFB[0].X;
                    vB[0, 1] = pointFB[0].Y;
                    vB[0, 2] = 0;
                    for (int i = 1; i < pointFB.Count; i++)
                    {
                        vB[i, 0] = pointFB[i].X - pointFB[0].X;
                        vB[i, 1] = pointFB[i].Y - pointFB[0].Y;
                        vB[i, 2] = 0;
                    }

                    (geometryElementA.Geometry as SimpleGeometry).Vectors = vA;
                    (geometryElementB.Geometry as SimpleGeometry).Vectors = vB;

                    // A fresh agent converts both halves into the storage coordinate system of the
                    // original feature's class. The feature geometries hold those converted
                    // copies.
                    TALDANEX.Server.Agent.Connection _con = application.Connection;
                    TALDANEX.Server.Agent.ServerCallAgent agent = new TALDANEX.Server.Agent.ServerCallAgent(_con);
                    featureA = new TALDANEX.Entities.FeatureEntity.Feature();
                    featureB = new TALDANEX.Entities.FeatureEntity.Feature();
                    featureA.MetaClassName = geometryElement.Feature.MetaClassName;
                    featureA.Geometry = TransformPointTostorage(featureA.MetaClassName, geometryElementA.Geometry, agent);
                    featureB.MetaClassName = geometryElement.Feature.MetaClassName;
                    featureB.Geometry = TransformPointTostorage(featureB.MetaClassName, geometryElementB.Geometry, agent);
                    application.UI.ShowMessage("填写属性值，右键提交 取消");

                    GeometryElement pointgeometryelement = null;

                    // The inserted point gets its own feature in PointTableName, a style from the
                    // tool's style provider or a red/green default, a new GUID object ID and an
                    // attribute dialog. Cancelling that dialog clears the highlight and returns
                    // true before either half is asked about.
                    if (IsInsertPoint)
                    {
                        featureP = new TALDANEX.Entities.FeatureEntity.Feature();
                        featureP.MetaClassName = PointTableName;
                        featureP.Geometry = TransformPointTostorage(PointTableName, p, agent);

                        pointgeometryelement = new GeometryElement();
                        pointgeometryelement.Feature = featureP;
                        pointgeometryelement.Geometry = p;
                        PointStyle pointStyle;
                        if (application.Map.MapToolCtrl.StyleProvider == null)
                        {
                            pointStyle = null;
                        }
                        else
                        {
                            pointStyle = (PointStyle)application.Map.MapToolCtrl.StyleProvider.GetStyle(StyleType.PointStyle);
                        }

                        if (pointStyle == null)
                        {
                            //创建缺省显示渲染
                            pointStyle = new PointStyle();
                            pointStyle.GeneralStyleProperties.Color = Color.Red;
                            pointStyle.GeneralStyleProperties.FillColor = Color.Green;
                            pointStyle.GeneralStyleProperties.LineStyle = 5;
                            pointStyle.GeneralStyleProperties.LineWeight = 5;
                            pointStyle.pointStyleProperties.SymbolName = "";
                            pointStyle.pointStyleProperties.ViewDependable = false;
                        }
                        pointgeometryelement.Style = pointStyle;
                        pointgeometryelement.MetaClassName = PointTableName;

                        m_DrawingGeometryElement.Add(pointgeometryelement);

                        string[,] fieldsName = m_ServerCallAgent.QueryTemTableFields(PointTableName);

                        string pointObjectID = Guid.NewGuid().ToString();
                        featureP.ObjectID = pointObjectID;
                        Attributes attributesForm1 = new Attributes(featureP, fieldsName);
                        attributesForm1.Text = "添加" + PointTableName + "属性值";
                        application.Map.HighlightObjects.AddHighlightObject(pointgeometryelement);
                        if (attributesForm1.ShowDialog() == DialogResult.OK)
                        {
                            // The connection's SystemID is written into the accepted attributes.
                            // The display element takes the same properties and ID so it matches
                            // the queued feature.
                            featureP.CustomProperties.SetValueByName("SystemID", application.Connection.SystemID);
                            //把添加的属性和不完整的节点属性对应上
                            pointgeometryelement.CustomProperties = featureP.CustomProperties;
                            pointgeometryelement.ObjectID = featureP.ObjectID;
                            pointgeometryelement.Feature = featureP;
                            attributesForm1.Close();
                        }
                        else
                        {
                            attributesForm1.Dispose();
                            application.Map.HighlightObjects.ClearHighlightObject();
                            application.UI.ShowMessage("取消断开");
                            return true;
                        }
                    }

                    // The field lists for both halves come from the table named by the original
                    // feature's "表名" attribute, and A and B each get a new GUID object ID.
                    string[,] fieldsNameA = m_ServerCallAgent.QueryTemTableFields(geometryElement.Feature.GetAttrByName("表名").ToString());
                    string objectID = Guid.NewGuid().ToString();
                    featureA.ObjectID = objectID;
                    Attributes attributesForm2 = new Attributes(featureA, fieldsNameA);
                    attributesForm2.Text = "添加" + geometryElement.Feature.GetAttrByName("表名").ToString() + "属性值";

                    string objectIDB = Guid.NewGuid().ToString();
                    featureB.ObjectID = objectIDB;
                    Attributes attributesForm3 = new Attributes(featureB, fieldsNameA);
                    attributesForm3.Text = "添加" + geometryElement.Feature.GetAttrByName("表名").ToString() + "属性值";

                    application.Map.SelectedObjects.Clear();
                    application.Map.HighlightObjects.ClearHighlightObject();
                    // A's display vertices are rebuilt from LineStrip so the highlight shows only
                    // the first part. Example: with DisConnectIndex 2, A gets vertices 0, 1 and 2.
                    geometryElementA.NormalGraphs[0].Vertex = new PointD[DisConnectIndex + 1];
                    m_DrawingGeometryElement.Add(geometryElementA);
                    for (int i = 0; i <= DisConnectIndex; i++)
                    {
                        geometryElementA.NormalGraphs[0].Vertex[i].X = LineStrip[i].X;
                        geometryElementA.NormalGraphs[0].Vertex[i].Y = LineStrip[i].Y;
                        geometryElementA.NormalGraphs[0].Vertex[i].Z = 0;
                    }
                    application.Map.HighlightObjects.AddHighlightObject(geometryElementA);

                    if (attributesForm2.ShowDialog() == DialogResult.OK)
                    {
                        featureA.CustomProperties.SetValueByName("SystemID", application.Connection.SystemID);
                        geometryElementA.CustomProperties = featureA.CustomProperties;
                        geometryElementA.ObjectID = featureA.ObjectID;
                        geometryElementA.Feature = featureA;


                        this.CurrSegmentIndex = -1;
                        attributesForm2.Close();
                        attributesForm2.Dispose();
                        application.Map.HighlightObjects.ClearHighlightObject();
                        // B shows LineStrip from DisConnectIndex to the end. Example: with five
                        // vertices and index 2, B gets three vertices, 2 to 4.
                        geometryElementB.NormalGraphs[0].Vertex = new PointD[LineStrip.Length - DisConnectIndex];
                        m_DrawingGeometryElement.Add(geometryElementB);
                        for (int i = 0; i < LineStrip.Length - DisConnectIndex; i++)
                        {
                            geometryElementB.NormalGraphs[0].Vertex[i].X = LineStrip[i + DisConnectIndex].X;
                            geometryElementB.NormalGraphs[0].Vertex[i].Y = LineStrip[i + DisConnectIndex].Y;
                            geometryElementB.NormalGraphs[0].Vertex[i].Z = 0;
                        }
                        application.Map.HighlightObjects.AddHighlightObject(geometryElementB);

                        application.Map.ActivedMapview.Focus();
                        if (attributesForm3.ShowDialog() == DialogResult.OK)
                        {
                            featureB.CustomProperties.SetValueByName("SystemID", application.Connection.SystemID);
                            geometryElementB.CustomProperties = featureB.CustomProperties;

                            geometryElementB.ObjectID = featureB.ObjectID;
                            geometryElementB.Feature = featureB;

                            application.Map.HighlightObjects.ClearHighlightObject();
                            attributesForm3.Close();
                            attributesForm3.Dispose();
                            //判断服务对象是否不为null
                            string id = geometryElement.MetaClassName;
                            // Anything is queued only when a table map exists: first the point
                            // feature under PointTableName, then A and B as one batch under the
                            // resolved line table, with the original element added to the removal
                            // list. Without the map, both dialogs have already run, nothing is
                            // queued, and true is returned.
                            if (application.EditTableName.FCName_TableName != null)
                            {
                                object _tablename = application.EditTableName.FCName_TableName[id];
                                if (_tablename == null)
                                {
                                    _tablename = id;
                                }

                                if (IsInsertPoint)
                                {
                                    m_TableName.Add(PointTableName);
                                    Features oneFeature = new Features();
                                    oneFeature.Append(featureP);
                                    m_Features.Add(oneFeature);
                                    pointgeometryelement.Feature.SetAttrByName("表名", PointTableName);
                                }

                                m_TableName.Add(_tablename.ToString());
                                Features features = new Features();
                                features.Append(featureA);
                                features.Append(featureB);
                                geometryElementA.Feature.SetAttrByName("表名", _tablename.ToString());
                                geometryElementB.Feature.SetAttrByName("表名", _tablename.ToString());
                                m_Features.Add(features);
                                m_RemovingGeometryElement.Add(geometryElement);
                                // Each displayed half gets a clone of its storage-coordinate
                                // feature geometry with the display-coordinate vectors vA or vB
                                // put back, so the map keeps drawing in display coordinates.
                                TALDANEX.Entities.Geometries.Geometry _geA = featureA.Geometry.Clone();
                                (_geA as SimpleGeometry).Vectors = vA;
                                TALDANEX.Entities.Geometries.Geometry _geB = featureB.Geometry.Clone();
                                (_geB as SimpleGeometry).Vectors = vB;
                                geometryElementA.Geometry = _geA;
                                geometryElementB.Geometry = _geB;

                                if (IsInsertPoint && pointgeometryelement != null)
                                {
                                    pointgeometryelement.Geometry = p;
                                }
                                // false tells the caller that the split is waiting for submit.
                                return false;
                            }

                            return true;
                        }
                        else
                        {
                            attributesForm3.Dispose();
                            application.Map.HighlightObjects.ClearHighlightObject();
                            RecoverOriginGeometry();
                            application.UI.ShowMessage("取消断开");

                            return true;
                        }
                    }
                    else
                    {
                        attributesForm2.Dispose();
                        application.Map.HighlightObjects.ClearHighlightObject();
                        RecoverOriginGeometry();
                        application.UI.ShowMessage("取消断开");
                        return true;
                    }
                }
                else
                {
                    application.UI.ShowMessage("断开失败");
                    return true;
                }
            }
            catch
            {
                // Any failure in the split clears highlights and restores the snapshot; without a
                // prior snapshot, nothing is restored.
                application.Map.HighlightObjects.ClearHighlightObject();
                RecoverOriginGeometry();
                application.UI.ShowMessage("断开失败");
                return true;
            }
        }

        /// <summary>
        /// Sends each queued batch with AddFeatures to its table, asking once per table when
        /// IsAffirmRefer is set. boolarray[i] stays true unless the add failed or the user
        /// declined, and a declined table restores the snapshot. For each table still marked true,
        /// queued removal elements with the same MetaClassName are then deleted on the server and
        /// taken out of their layer. Any exception shows a failure message and is rethrown;
        /// otherwise the map switches to the Selected tool.
        /// </summary>
        public void Refer(List<Features> Features, List<string> TableNames, List<GeometryElement> DrawingGeometryelement)
        {
            try
            {
                //根据返回的bool值判断是否移除、添加GeometryElement
                bool[] boolarray = new bool[TableNames.Count];
                for (int i = 0; i < TableNames.Count; i++)
                {
                    boolarray[i] = true;
                    //判断图层是否为FeatureLayer
                    string _tablename = TableNames[i];
                    //找到附属的图层
                    TALDANEX.Map.Layers.FeatureLayer _layer = null;
                    // Finds the open FeatureLayer named after the table, and the last match wins.
                    // If none matches, _layer stays null and adding the drawn elements below
                    // throws into the catch block.
                    for (int j = 0; j < application.Map.AllOpenMap.Count; j++)
                    {
                        if (application.Map.AllOpenMap[j] is FeatureLayer)
                        {
                            if ((application.Map.AllOpenMap[j] as FeatureLayer).Name == _tablename)
                            {
                                _layer = (application.Map.AllOpenMap[j] as FeatureLayer);
                            }
                        }
                    }
                    TALDANEX.Entities.FeatureEntity.Features features = Features[i];
                    bool isAccept = false;
                    if (IsAffirmRefer)
                    {
                        string tishi = "是否提交数据到" + _tablename.ToString() + "?";
                        DialogResult result = MessageBox.Show(tishi, "提交", MessageBoxButtons.OKCancel);
                        if (result == DialogResult.OK)
                        {
                            isAccept = true;
                        }
                    }
                    else
                    {
                        isAccept = true;
                    }

                    if (isAccept)
                    {
                        if (_tablename != null)
                        {
                            //提交
                            bool isSucess = m_ServerCallAgent.AddFeatures(features, _tablename.ToString());
                            if (isSucess)
                            {
                                MessageBox.Show("成功提交到：" + _tablename.ToString());
                                application.UI.ShowMessage("提交成功");
                                // Only drawn elements whose MetaClassName equals this table join
                                // the layer, and an element already present is not added twice.
                                for (int j = 0; j < DrawingGeometryelement.Count; j++)
                                {
                                    if (DrawingGeometryelement[j] != null && DrawingGeometryelement[j].MetaClassName == _tablename)
                                    {
                                        if (!_layer.GeometryElements.Contains(DrawingGeometryelement[j]))
                                        {
                                            _layer.GeometryElements.Add(DrawingGeometryelement[j]);
                                        }
                                    }
                                }
                            }
                            else
                            {
                                boolarray[i] = isSucess;
                            }
                            // This teardown runs after every accepted table, whether the add
                            // succeeded or not. The lists passed into this call are left
                            // unchanged.
                            LineStrip = null;
                            application.Map.ActivedMapview.MapEdit = null;
                            application.Map.ActivedMapview.IsEdit = false;
                            application.Map.ActivedMapview.Renderable.IsRender = true;
                            //移除提交取消右键菜单
                            application.Map.ActivedMapview.ContextMenuStrip = null;
                            if (m_MapEditForm != null && !m_MapEditForm.IsDisposed)
                            {
                                m_MapEditForm.Close();
                            }

                            application.Map.ActivedMapview.Focus();
                        }
                    }
                    else
                    {
                        boolarray[i] = false;
                        RecoverOriginGeometry();
                        application.UI.ShowMessage("提交取消");
                    }
                }
                for (int i = 0; i < boolarray.Length; i++)
                {
                    if (boolarray[i])
                    {
                        // For a split with an inserted point, TableNames holds the point table and
                        // then the line table, and only a removal element whose MetaClassName
                        // equals one of them is deleted. Blanking MetaClassName afterwards stops a
                        // later entry with the same table name from deleting it again.
                        for (int j = 0; j < m_RemovingGeometryElement.Count; j++)
                        {
                            if (TableNames[i] == m_RemovingGeometryElement[j].MetaClassName)
                            {
                                TALDANEX.Map.Layers.FeatureLayer _layer1 = null;
                                for (int k = 0; k < application.Map.AllOpenMap.Count; k++)
                                {
                                    if (application.Map.AllOpenMap[k] is FeatureLayer)
                                    {
                                        if ((application.Map.AllOpenMap[k] as FeatureLayer).Name == TableNames[i])
                                        {
                                            _layer1 = (application.Map.AllOpenMap[k] as FeatureLayer);
                                        }
                                    }
                                }
                                //应用服务器端操作数据库
                                TALDANEX.Entities.FeatureEntity.Features temFeatures = new Features();
                                // The server deletion comes first, then the element is removed
                                // from the matched layer. A null _layer1 throws at the Contains
                                // call into the catch block.
                                temFeatures.Append(m_RemovingGeometryElement[j].Feature);
                                m_ServerCallAgent.DeleteFeatures(temFeatures, m_RemovingGeometryElement[j].MetaClassName);
                                if (_layer1.GeometryElements.Contains(m_RemovingGeometryElement[j]))
                                {
                                    _layer1.GeometryElements.Remove(m_RemovingGeometryElement[j]);
                                }
                                m_RemovingGeometryElement[j].MetaClassName = "";
                                geometryElement.NormalGraphs = null;
                            }

                        }
                    }
                }
            }
            catch (Exception e)
            {
                application.UI.ShowMessage("提交失败");
                throw e;
            }
            application.Map.MapToolCtrl.MapTool = new Selected();
        }
        #endregion

        #region 重置数据成初始状态

        public void SaveCurrentGeometryInfo()
        {
            // Snapshots the current vertices in storage layout into originalVector, a blank
            // instance of the geometry's type into obj, and the feature's property data, all for
            // RecoverOriginGeometry. The split handlers call it before inserting, so an undo also
            // removes the inserted vertex. It needs a non-null LineStrip and an element that has a
            // feature.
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

            Type t = geometryElement.Geometry.GetType();
            obj = System.Activator.CreateInstance(t);
            propertyData = geometryElement.Feature.CustomProperties.PropertyData;
        }

        public void RecoverOriginGeometry()
        {
            // Puts the snapshot back: fills obj with originalVector, restores the property data,
            // installs obj as the element's geometry and reloads LineStrip. Without a snapshot obj
            // is null and nothing happens; a second call reuses the same obj instance.
            if (obj is SimpleGeometry)
            {
                (obj as SimpleGeometry).Vectors = originalVector;
                m_Geometry = obj as TALDANEX.Entities.Geometries.Geometry;
                geometryElement.CustomProperties.PropertyData = propertyData;
                geometryElement.Geometry = m_Geometry;
                AddPoints(geometryElement);
            }
        }


        #endregion
        #region 右击提交等后弹出框相关响应方法
        public void 提交ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Queued split batches take priority: when both queues hold entries, they are added as
            // new features. Otherwise the loaded line is sent as an update.
            if (m_Features.Count > 0 && m_TableName.Count > 0)
            {
                Refer(m_Features, m_TableName, m_DrawingGeometryElement);
            }
            else
            {
                Refer();
            }
        }

        public void 断开ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // A split without a point takes the snapshot, inserts the snapped point and then
            // splits there. The PointGeometry only receives the split vertex as its origin, and
            // DivideLine's return value is not used here.
            IsInsertPoint = false;
            TALDANEX.Entities.Geometries.PointGeometry pntGeo = new PointGeometry();

            SaveCurrentGeometryInfo();
            插入ToolStripMenuItem_Click(sender, e);
            DivideLine("", pntGeo);

        }
        public void 插入点并断开ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Like a plain split, but it first asks for a point table. An empty answer undoes the
            // inserted vertex through the snapshot; a table name turns on IsInsertPoint, so
            // DivideLine also creates a point feature.
            SaveCurrentGeometryInfo();

            插入ToolStripMenuItem_Click(sender, e);

            frm_SelectFeature ss = new frm_SelectFeature(application);
            string tablename = ss.ShowOwn();
            if (tablename != "")
            {
                IsInsertPoint = true;
                PointGeometry pointGeometry = new PointGeometry();

                DivideLine(tablename, pointGeometry);
            }
            else
            {
                RecoverOriginGeometry();
            }
        }
        #endregion
        /// <summary>
        /// 移动线整体
        /// </summary>
        public void Move()
        {
            // Shifts the whole line so the selected vertex lands on (xMouseMove, yMouseMove), and
            // the first call keeps a deep copy of the stored vectors for Cancel and Refer. Stored
            // rows become absolute points by adding row 0 to the others: rows (100,200,0) and
            // (10,5,0) give (100,200) and (110,205). Example: with vertex 1 selected and the mouse
            // at (115,210), the offset is (5,5), which GeometryMove applies before LineStrip is
            // reloaded.
            if (t)
            {
                if (geometryElement.Geometry is SimpleGeometry)
                {
                    double[,] v = new double[(geometryElement.Geometry as SimpleGeometry).Vectors.GetLength(0), 3];
                    try
                    {
                        if (originalRelatedVectors == null)
                        {
                            originalRelatedVectors = new double[(geometryElement.Geometry as SimpleGeometry).Vectors.GetLength(0), 3];
                            for (int i = 0; i < v.GetLength(0); i++)
                            {
                                originalRelatedVectors[i, 0] = (geometryElement.Geometry as SimpleGeometry).Vectors[i, 0];
                                originalRelatedVectors[i, 1] = (geometryElement.Geometry as SimpleGeometry).Vectors[i, 1];
                                originalRelatedVectors[i, 2] = (geometryElement.Geometry as SimpleGeometry).Vectors[i, 2];
                            }
                        }
                        v[0, 0] = (geometryElement.Geometry as SimpleGeometry).Vectors[0, 0];
                        v[0, 1] = (geometryElement.Geometry as SimpleGeometry).Vectors[0, 1];
                        v[0, 2] = (geometryElement.Geometry as SimpleGeometry).Vectors[0, 2];
                        for (int i = 1; i < v.GetLength(0); i++)
                        {
                            v[i, 0] = (geometryElement.Geometry as SimpleGeometry).Vectors[i, 0] + (geometryElement.Geometry as SimpleGeometry).Vectors[0, 0];
                            v[i, 1] = (geometryElement.Geometry as SimpleGeometry).Vectors[i, 1] + (geometryElement.Geometry as SimpleGeometry).Vectors[0, 1];
                            v[i, 2] = (geometryElement.Geometry as SimpleGeometry).Vectors[i, 2] + (geometryElement.Geometry as SimpleGeometry).Vectors[0, 2];
                        }
                    }
                    catch
                    {

                    }
                    // Without a selected vertex nothing moves. If the copy above threw, v may keep
                    // zero rows, and the offset is then measured from the origin.
                    if (CurrPointIndex != -1)
                    {
                        xOffset = xMouseMove - v[CurrPointIndex, 0];//移动前的位置
                        yOffset = yMouseMove - v[CurrPointIndex, 1];
                        geometryMove = new TALDANEX.Map.GeometryVisitExtension.GeometryMove();
                        geometryMove.MoveGeometry(xOffset, yOffset, geometryElement.Geometry);
                        AddPoints(geometryElement);
                    }
                }
            }
        }

        #region 数据流处理
        /// <summary>
        /// 将内存中坐标转换为数据存储坐标
        /// </summary>
        /// <param name="_Geometry"></param>
        /// <returns></returns>
        private TALDANEX.Entities.Geometries.Geometry TransformPointTostorage(string MetaClassName, TALDANEX.Entities.Geometries.Geometry _Geometry, TALDANEX.Server.Agent.ServerCallAgent AppServer)
        {
            // Returns a clone of _Geometry converted into the coordinate system stored for
            // MetaClassName, or an unconverted clone when that system matches the display system.
            // The input geometry itself is not transformed. Server errors are rethrown.
            try
            {
                string sysid = application.Connection.SystemID;
                string coordinate = AppServer.QueryTemDBGeometryPropertiesCoordSystem(MetaClassName);
                TALDANEX.CoordSystem.CoordSystem coordSystem = new TALDANEX.CoordSystem.CoordSystem();
                coordSystem.Data = coordinate;
                TALDANEX.Entities.Geometries.Geometry _geometry = _Geometry.Clone();
                if (!application.Map.ActivedMapview.DisplayCoordSystem.Equals(coordSystem))
                    application.Map.ActivedMapview.DisplayCoordSystem.Transform(_geometry, coordSystem);
                return _geometry;
            }
            catch (Exception e)
            {
                throw e;
            }

        }
        #endregion

        #region 捕捉
        /// <summary>
        /// 通过捕捉当前时刻捕捉点（x,y）是否选中点或者线段上的点，选中则返回false，不选中返回true;
        /// </summary>
        public bool CatchPoint(double x, double y)
        {
            // Locates elements under (x, y) in map coordinates and snaps to one of their points
            // within LocateTolerance × DisplayScale map units, for example 10 × 2.5 = 25. On a
            // snap it sets CatchPointFAtFeature and the cursor and returns false. Otherwise it
            // returns true, including on any exception, such as a located object that is not a
            // GeometryElement in the multi-hit branch.
            try
            {
                TALDANEX.Entities.Geometries.PointGeometry _P = new PointGeometry();
                _P.Origin = new TALDANEX.Entities.Geometries.Point(x, y, 0);
                object[] tmpObjects = application.Map.ActivedMapview.Locate(_P);

                if (tmpObjects != null && tmpObjects.Length > 0)
                {
                    // With one hit, the first in-range vertex whose kind is enabled wins. Any
                    // vertex of a point geometry counts as a point feature, and every vertex of an
                    // area ring as a vertex; other graphs split into end points (first and last)
                    // and interior vertices. A vertex whose kind is disabled is skipped and the
                    // scan goes on.
                    if (tmpObjects.Length == 1)
                    {
                        GeometryElement tmpGeometryElement = tmpObjects[0] as GeometryElement;
                        if (tmpGeometryElement != null)
                        {
                            //去查找当前图形的坐标，这时候可以三种查找，一种是点，一种是线，一种是多边形
                            for (int i = 0; i < tmpGeometryElement.NormalGraphs.Length; i++)
                            {
                                if (tmpGeometryElement.NormalGraphs[i] != null)
                                {
                                    for (int j = 0; j < tmpGeometryElement.NormalGraphs[i].Vertex.Length; j++)
                                    {
                                        PointF p1 = tmpGeometryElement.NormalGraphs[i].Vertex[j].PointF;
                                        PointF p2 = new PointF((float)x, (float)y);
                                        double mod = CalcLength(p1, p2);
                                        // CalcLength truncates here in map units, so a distance of
                                        // 25.9 passes a tolerance of 25.
                                        if (mod <= LocateTolerance * application.Map.ActivedMapview.DisplayScale)
                                        {
                                            //如果是点则表示是原点
                                            if (tmpGeometryElement.Geometry is PointGeometry || tmpGeometryElement.Geometry is PointGeometries)
                                            {
                                                if (IsOrigin)
                                                {
                                                    application.Map.ActivedMapview.Cursor = MapViewCursors.Origin;
                                                    CatchPointFAtFeature = p1;
                                                    return false;
                                                }
                                            }
                                            else
                                            {
                                                if (tmpGeometryElement.NormalGraphs[i] is GraphArea)
                                                {
                                                    if (IsPeak)
                                                    {
                                                        application.Map.ActivedMapview.Cursor = MapViewCursors.Peak;
                                                        CatchPointFAtFeature = p1;
                                                        return false;
                                                    }
                                                }
                                                else
                                                {
                                                    if ((j == 0) || (j == tmpGeometryElement.NormalGraphs[i].Vertex.Length - 1))
                                                    {
                                                        if (IsEnd)
                                                        {
                                                            application.Map.ActivedMapview.Cursor = MapViewCursors.EndP;
                                                            CatchPointFAtFeature = p1;
                                                            return false;
                                                        }
                                                    }
                                                    else
                                                    {
                                                        if (IsPeak)
                                                        {
                                                            application.Map.ActivedMapview.Cursor = MapViewCursors.Peak;
                                                            CatchPointFAtFeature = p1;
                                                            return false;
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }

                                }

                            }
                        }
                    }
                    else//tmpObjects.Length>1
                    {
                        // With several hits, candidates are collected by kind: P1 end points, P2
                        // interior vertices, P3 intersections and P4 point-feature vertices. P4 is
                        // replaced by each point element, so only the last one counts. Each other
                        // element is intersected only with the element right after it in the
                        // Locate order, including that element's inner rings.
                        PointF[] P1 = new PointF[] { };
                        PointF[] P2 = new PointF[] { };
                        PointF[] P3 = new PointF[] { };
                        PointF[] P4 = null;
                        //循环相交每一个图形                      
                        for (int i = 0; i < tmpObjects.Length; i++)
                        {
                            GeometryElement tmpGeometryElement = tmpObjects[i] as GeometryElement;
                            //如果是点，则直接捕捉
                            if ((tmpGeometryElement.Geometry is PointGeometry || tmpGeometryElement.Geometry is PointGeometries))
                            {
                                if (IsOrigin)
                                {
                                    P4 = tmpGeometryElement.Geometry.GetVectors();
                                }
                            }
                            else
                            {
                                GraphMath _m_GraphMath = new GraphMath();
                                //最后一个图形不再与后面的图形求交
                                if (!(i == tmpObjects.Length - 1))
                                {
                                    //下一个图形
                                    GeometryElement _lastGeometryElement = tmpObjects[i + 1] as GeometryElement;
                                    //把当前的每一个跟下一个图形再循环一遍，把捕捉到的坐标放到各个对象的坐标集中,并且求出这个图形中的点和下一个图形中的点相交的交点                              
                                    for (int j = 0; j < tmpGeometryElement.NormalGraphs.Length; j++)
                                    {
                                        if (tmpGeometryElement.NormalGraphs[j] != null)
                                        {
                                            PointF[] tmpGeometryPtFSj = tmpGeometryElement.NormalGraphs[j].PointFS();
                                            List<PointF[]> tmpInsidePointsFSj = new List<PointF[]>();
                                            if (tmpGeometryElement.NormalGraphs[j] is GraphArea)
                                            {
                                                GraphArea m_GraphAreaj = tmpGeometryElement.NormalGraphs[j] as GraphArea;
                                                if (m_GraphAreaj != null)
                                                {
                                                    tmpInsidePointsFSj = GetInsidepointsfromGraphArea(m_GraphAreaj);

                                                }
                                                // Area rings feed only the vertex list; AddToPeak
                                                // skips their first and last entries.
                                                AddToPeak(tmpGeometryPtFSj, ref P2);
                                            }
                                            else
                                            {
                                                AddToEndPeak(tmpGeometryPtFSj, ref P1, ref P2);
                                            }
                                            for (int k = 0; k < _lastGeometryElement.NormalGraphs.Length; k++)
                                            {
                                                if (_lastGeometryElement.NormalGraphs[k] != null)
                                                {
                                                    PointF[] _lastGeometryPtFSk = _lastGeometryElement.NormalGraphs[k].PointFS();
                                                    List<PointF[]> tmpInsidePointsFSk = new List<PointF[]>();
                                                    if (IsIntersection)
                                                    {

                                                        PointF[] _intersectionPointFS = _m_GraphMath.GetIntersectPoints(tmpGeometryPtFSj, _lastGeometryPtFSk);
                                                        AddPointF(_intersectionPointFS, ref P3);
                                                    }
                                                    if (_lastGeometryElement.NormalGraphs[k] is GraphArea)
                                                    {
                                                        AddToPeak(_lastGeometryPtFSk, ref P2);
                                                        GraphArea _lastGraphAreak = _lastGeometryElement.NormalGraphs[k] as GraphArea;
                                                        if (_lastGraphAreak != null)
                                                        {
                                                            tmpInsidePointsFSk = GetInsidepointsfromGraphArea(_lastGraphAreak);
                                                        }
                                                        for (int m = 0; m < tmpInsidePointsFSk.Count; m++)
                                                        {

                                                            if (IsIntersection)
                                                            {
                                                                PointF[] _intersectionPointFSm ={ };
                                                                _intersectionPointFSm = _m_GraphMath.GetIntersectPoints(tmpGeometryPtFSj, tmpInsidePointsFSk[m]);
                                                                AddPointF(_intersectionPointFSm, ref P3);
                                                            }
                                                            AddToPeak(tmpInsidePointsFSk[m], ref P2);
                                                            if (tmpInsidePointsFSj.Count > 0)
                                                            {
                                                                for (int s = 0; s < tmpInsidePointsFSj.Count; s++)
                                                                {
                                                                    if (IsIntersection)
                                                                    {
                                                                        PointF[] _intersectionPointFSs ={ };
                                                                        _intersectionPointFSs = _m_GraphMath.GetIntersectPoints(tmpInsidePointsFSj[s], tmpInsidePointsFSk[m]);
                                                                        AddPointF(_intersectionPointFSs, ref P3);
                                                                    }
                                                                }
                                                            }

                                                        }
                                                    }
                                                    else
                                                    {
                                                        AddToEndPeak(_lastGeometryPtFSk, ref P1, ref P2);
                                                    }


                                                    if (tmpInsidePointsFSj != null && tmpInsidePointsFSj.Count > 0)
                                                    {
                                                        for (int s = 0; s < tmpInsidePointsFSj.Count; s++)
                                                        {
                                                            if (IsIntersection)
                                                            {
                                                                PointF[] _intersectionPointFSs ={ };
                                                                _intersectionPointFSs = _m_GraphMath.GetIntersectPoints(tmpInsidePointsFSj[s], _lastGeometryPtFSk);
                                                                AddPointF(_intersectionPointFSs, ref P3);
                                                            }
                                                            AddToPeak(tmpInsidePointsFSj[s], ref P2);
                                                        }
                                                    }
                                                }
                                            }

                                        }
                                    }
                                }
                            }
                        }

                        #region 找到捕捉到的点，并且与鼠标画的点比较，找出捕捉到的点离鼠标位置最近的点，从而显示出相应的图标
                        List<PointF[]> AllPointFs = new List<PointF[]>();
                        AllPointFs.Add(P1);
                        AllPointFs.Add(P2);
                        AllPointFs.Add(P3);
                        AllPointFs.Add(P4);
                        //将相对应的数组绑定
                        string[] AllPointNames ={ "End", "Peak", "intersection", "Origin" };
                        //用来接收结果的点。
                        PointF MousePoint = new PointF((float)x, (float)y);
                        string CatchPointType = null;
                        PointF PointTemp = ComputeCatchPoint(AllPointFs, AllPointNames, MousePoint, ref CatchPointType);
                        // A null type means no candidate of any kind was within tolerance, so the
                        // method falls through and returns true.
                        if (CatchPointType != null)
                        {
                            CatchPointFAtFeature = PointTemp;
                            switch (CatchPointType)
                            {
                                case "End":
                                    application.Map.ActivedMapview.Cursor = MapViewCursors.EndP;
                                    break;
                                case "Peak":
                                    application.Map.ActivedMapview.Cursor = MapViewCursors.Peak;
                                    break;
                                case "intersection":
                                    application.Map.ActivedMapview.Cursor = MapViewCursors.Intersection;
                                    break;
                                case "Origin":
                                    application.Map.ActivedMapview.Cursor = MapViewCursors.Origin;
                                    break;
                                default:
                                    break;

                            }

                            return false;
                        }


                        #endregion
                    }
                }
                return true;
            }
            catch
            {
                return true;
            }

        }
        /// <summary>
        /// 求出点
        /// </summary>
        /// <param name="tmpGeometryElement"></param>
        /// <param name="_tmpGeometryElement"></param>
        /// <param name="EndPf"></param>
        /// <param name="PeakPf"></param>
        /// <param name="intersectionPf"></param>
        public void LoadPoints(GeometryElement tmpGeometryElement, GeometryElement _tmpGeometryElement, ref PointF[] EndPf, ref PointF[] PeakPf, ref PointF[] intersectionPf)
        {
            // Collects snap candidates for a pair of elements into the caller's arrays: end points
            // and interior vertices of every graph and inner ring of both elements. When
            // IsIntersection is set, it also adds intersections between each graph or ring of the
            // first element and each of the second. Unlike CatchPoint, area rings contribute end
            // points here too. The ref arrays must be non-null, because AddPointF reads their
            // length before growing them.
            GraphMath _m_GraphMath = new GraphMath();
            for (int i = 0; i < tmpGeometryElement.NormalGraphs.Length; i++)
            {
                if (tmpGeometryElement.NormalGraphs[i] != null)
                {
                    PointF[] tmpGeometryPtFSi = tmpGeometryElement.NormalGraphs[i].PointFS();
                    //把当前图形的顶点用作捕捉
                    AddToEndPeak(tmpGeometryPtFSi, ref EndPf, ref PeakPf);
                    List<PointF[]> tmpInsidePointsFSi = new List<PointF[]>();
                    if (tmpGeometryElement.NormalGraphs[i] is GraphArea)
                    {
                        GraphArea m_GraphAreai = tmpGeometryElement.NormalGraphs[i] as GraphArea;
                        tmpInsidePointsFSi = GetInsidepointsfromGraphArea(m_GraphAreai);

                    }
                    //每一个图形用当前图形循环一遍
                    for (int j = 0; j < _tmpGeometryElement.NormalGraphs.Length; j++)
                    {
                        if (_tmpGeometryElement.NormalGraphs[j] != null)
                        {
                            PointF[] _tmpGeometryPtFSj = _tmpGeometryElement.NormalGraphs[j].PointFS();
                            AddToEndPeak(_tmpGeometryPtFSj, ref EndPf, ref PeakPf);
                            List<PointF[]> tmpInsidePointsFSj = new List<PointF[]>();

                            if (IsIntersection)
                            {
                                PointF[] _intersectionPointFS = _m_GraphMath.GetIntersectPoints(tmpGeometryPtFSi, _tmpGeometryPtFSj);
                                AddPointF(_intersectionPointFS, ref intersectionPf);
                            }

                            if (_tmpGeometryElement.NormalGraphs[j] is GraphArea)
                            {
                                GraphArea _m_GraphAreaj = _tmpGeometryElement.NormalGraphs[j] as GraphArea;

                                tmpInsidePointsFSj = GetInsidepointsfromGraphArea(_m_GraphAreaj);

                                for (int k = 0; k < tmpInsidePointsFSj.Count; k++)
                                {
                                    if (IsIntersection)
                                    {
                                        PointF[] _intersectionPointFSs = _m_GraphMath.GetIntersectPoints(tmpGeometryPtFSi, tmpInsidePointsFSj[k]);
                                        AddPointF(_intersectionPointFSs, ref intersectionPf);
                                    }
                                    AddToEndPeak(tmpInsidePointsFSj[k], ref EndPf, ref PeakPf);

                                    if (tmpInsidePointsFSi.Count > 0)
                                    {
                                        for (int m = 0; m < tmpInsidePointsFSi.Count; m++)
                                        {
                                            if (IsIntersection)
                                            {
                                                PointF[] _intersectionPointFSm = _m_GraphMath.GetIntersectPoints(tmpInsidePointsFSi[m], tmpInsidePointsFSj[k]);
                                                AddPointF(_intersectionPointFSm, ref intersectionPf);
                                            }
                                        }
                                    }

                                }

                            }

                            if (tmpInsidePointsFSi.Count > 0)
                            {
                                for (int s = 0; s < tmpInsidePointsFSi.Count; s++)
                                {
                                    if (IsIntersection)
                                    {
                                        PointF[] _intersectionPointFSs = _m_GraphMath.GetIntersectPoints(tmpInsidePointsFSi[s], _tmpGeometryPtFSj);
                                        AddPointF(_intersectionPointFSs, ref intersectionPf);
                                    }

                                    AddToEndPeak(tmpInsidePointsFSi[s], ref EndPf, ref PeakPf);
                                }
                            }
                        }
                    }

                }
            }

        }

        /// <summary>
        /// 求出geometryelement中的所有子图形的内部点
        /// </summary>
        /// <param name="m_GraphArea"></param>
        /// <returns></returns>
        protected List<PointF[]> GetInsidepointsfromGraphArea(GraphArea m_GraphArea)
        {
            // Converts each inner ring of the area from PointD to PointF. An area without inner
            // rings gives an empty list, never null.
            List<PointF[]> tmpAreaP = new List<PointF[]>();
            if (m_GraphArea.InsideVertex.Count > 0)
            {
                for (int k = 0; k < m_GraphArea.InsideVertex.Count; k++)
                {
                    PointD[] tmpAreaD = m_GraphArea.InsideVertex[k];
                    tmpAreaP.Add(m_GraphArea.PointD2F(tmpAreaD));
                }
            }
            return tmpAreaP;

        }
        /// <summary>
        /// 求出捕捉到的点
        /// </summary>
        /// <param name="Pointfs">需要捕捉的点</param>
        /// <param name="PointsName">捕捉点的类型</param>
        /// <param name="MousePoint">当前鼠标的点</param>
        /// <returns>返回的结果</returns>
        private PointF ComputeCatchPoint(List<PointF[]> Pointfs, string[] PointsName, PointF MousePoint, ref string PointName)
        {
            // Picks the nearest in-range point of each kind, then the nearest among those winners,
            // and reports the winner's kind through PointName. PointName stays as passed in when
            // nothing is within tolerance.
            PointF[] TempPoint = new PointF[Pointfs.Count];
            PointF tmpPoint = new PointF();
            int geterate = -1;
            for (int m = 0; m < Pointfs.Count; m++)
            {
                int TempIndex = -1;
                TempPoint[m] = GetShortPoint(Pointfs[m], MousePoint, ref TempIndex);
            }
            //在数组中找到最近的那个
            for (int m = 0; m < TempPoint.Length; m++)
            {
                tmpPoint = GetShortPoint(TempPoint, MousePoint, ref geterate);
                if (geterate != -1)
                {
                    PointName = PointsName[geterate];
                }
            }
            return tmpPoint;
        }

        /// <summary>
        /// 得到离鼠标最近的点
        /// </summary>
        /// <param name="p1"></param>
        /// <param name="MousePoint"></param>
        /// <param name="index"></param>
        /// <returns></returns>
        private PointF GetShortPoint(PointF[] p1, PointF MousePoint, ref int index)
        {
            // Returns the closest point within tolerance and sets index to its position; with none
            // in range, it returns (0,0) and leaves index unchanged. The running minimum starts at
            // element 0 even when that element is out of range, and ties keep the earlier point.
            // Example: tolerance 10 and distances 30, 8, 12 set index to 1.
            PointF tmpPoint = new PointF();
            if (p1 != null && p1.Length > 0)
            {

                double tmp = CalcLength(p1[0], MousePoint);
                if (tmp <= LocateTolerance * application.Map.ActivedMapview.DisplayScale)
                {
                    index = 0;
                    tmpPoint = p1[0];
                }
                for (int n = 0; n < p1.Length; n++)
                {
                    double tmp1 = CalcLength(p1[n], MousePoint);
                    //求在区域内而且又是最短的那个坐标
                    if (tmp1 < tmp)
                    {

                        tmp = tmp1;
                        if (tmp <= LocateTolerance * application.Map.ActivedMapview.DisplayScale)
                        {
                            index = n;
                            tmpPoint = p1[n];
                        }
                    }
                }
            }
            return tmpPoint;
        }
        /// <summary>
        /// 把坐标点数组全部加入点数组集合中
        /// </summary>
        /// <param name="P1"></param>
        /// <param name="P2"></param>
        private void AddPointF(PointF[] P1, ref PointF[] P2)
        {
            // Appends each point of P1 to P2, resizing once per point; P2 must be non-null.
            for (int i = 0; i < P1.Length; i++)
            {
                Array.Resize<PointF>(ref P2, P2.Length + 1);
                P2[P2.Length - 1] = P1[i];
            }
        }
        private void AddToEndPeak(PointF[] p1, ref PointF[] EndPf, ref PointF[] PeakPf)
        {
            // End points are the first and last entries, and vertices the ones between them:
            // [A,B,C,D] adds A and D to EndPf and B and C to PeakPf. A one-point array throws when
            // IsPeak is set, because the vertex array size becomes -1, and an empty array throws
            // as well.
            if (IsEnd)
            {
                PointF[] pEnd = new PointF[2];
                pEnd[0] = p1[0];
                pEnd[1] = p1[p1.Length - 1];
                AddPointF(pEnd, ref EndPf);
            }
            if (IsPeak)
            {
                PointF[] pPeak = new PointF[p1.Length - 2];
                for (int n = 1; n < p1.Length - 1; n++)
                {
                    pPeak[n - 1] = p1[n];
                }
                AddPointF(pPeak, ref PeakPf);
            }

        }
        private void AddToEnd(PointF[] p1, ref PointF[] EndPf)
        {
            // Adds only the first and last entries, and only when IsEnd is set.
            if (IsEnd)
            {
                PointF[] pEnd = new PointF[2];
                pEnd[0] = p1[0];
                pEnd[1] = p1[p1.Length - 1];
                AddPointF(pEnd, ref EndPf);
            }


        }

        private void AddToPeak(PointF[] p1, ref PointF[] PeakPf)
        {
            // Adds the entries between the first and the last when IsPeak is set; a two-point
            // array adds nothing.
            if (IsPeak)
            {
                PointF[] pPeak = new PointF[p1.Length - 2];
                for (int n = 1; n < p1.Length - 1; n++)
                {
                    pPeak[n - 1] = p1[n];
                }
                AddPointF(pPeak, ref PeakPf);
            }

        }
        #endregion
        public void MoveGeometry()
        {
            // Sets the flag that Cancel clears after restoring a moved line.
            isMove = true;
        }
        #endregion
    }
}

/*
 * Carries the shared state for one map render: viewport size and world range, colours, clip, print
 * page and margin settings, the display coordinate system, and theme-map control. DrawArgs2D turns
 * a Range into a ViewRange (center, world width and height, angle) and then reads Range back from
 * that viewport. The Width and Height setters also write into the same ViewRange, and
 * DisplayTolerance is derived from it. Renderable holds render and update flags and raises its
 * events when a flag is set true. ThemeMapCtrl recolours a feature's Style: it maps an attribute
 * through NAME_VALUE, tests each theme map's conditions and applies the rule's colour, and
 * Getsketchmap uses the same GradeColor so legend colours match rendered ones.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.CompilerServices;
using TALDANEX.CoordSystem;
using TALDANEX.Entities.BaseEntityClass;
using TALDANEX.Entities.ConditionEntity;
using TALDANEX.Entities.Geometries;
using TALDANEX.Entities.MapEntities;
using TALDANEX.Entities.Styles;
using TALDANEX.Map.Elements;
using TALDANEX.Map.Legend;
using TALDANEX.Types;
using IProgress = TALDANEX.Types.IProgress;
using Feature = TALDANEX.Entities.FeatureEntity.Feature;
using Range = TALDANEX.Types.Range;
using Rectangle = TALDANEX.Entities.Geometries.RectangleGeometry;
using Style = TALDANEX.Entities.Styles.Style;

namespace TALDANEX.Map.Rendering {
    /// <summary>
    /// 可渲染对象类
    /// </summary>
    [Serializable]
    public class Renderable {
        /// <summary>
        /// 用于加锁
        /// </summary>
        private static object obj = new object();

        /// <summary>
        /// 控制Renderable是否执行渲染操作
        /// </summary>
        private bool m_IsRender = false;

        /// <summary>
        /// 控制是否开启图片更新线程
        /// </summary>
        private bool m_IsUpdate = false;

        /// <summary>
        /// 控制UpdatePicture线程是否进入sleep状态以删除内存中的Image对象，以防出现OutOfMemoryException
        /// </summary>
        private bool m_IsSleep = true;

        /// <summary>
        /// 动态渲染的标识属性
        /// </summary>
        private bool m_DynamicRender = false;

        /// <summary>
        /// 待渲染Renderable对象列表，当渲染器绘图时，将把它中的Renderable对象的图片渲染到MapView上
        /// </summary>
        private ArrayList m_RenderList = new ArrayList();

        private bool m_Operation = false;

        /// <summary>
        /// 决定动态渲染图片是否被修改,更新
        /// </summary>
        public event ChangeState UpdateState = null;

        /// <summary>
        /// 动态渲染更新
        /// </summary>
        public event ChangeDynamicState UpdateDynamicState = null;

        /// <summary>
        /// Setting true stores the flag and raises UpdateState while the lock is still held, so
        /// handlers run inside the lock; setting false only stores the flag and raises nothing.
        /// </summary>
        public bool IsRender
        {
            get { return m_IsRender; }
            set
            {
                lock (obj)
                {
                    m_IsRender = value;
                    if (m_IsRender)
                        ChangeRenderState();
                }
            }
        }

        public bool IsSleep
        {
            get { return m_IsSleep; }
            set { m_IsSleep = value; }
        }

        public bool Operation
        {
            get
            {
                return m_Operation;
            }
            set
            {
                m_Operation = value;
            }
        }

        /// <summary>
        /// Works like IsRender but takes no lock: setting true raises UpdateDynamicState, and
        /// setting false raises nothing.
        /// </summary>
        public bool DynamicRender
        {
            get
            {
                return m_DynamicRender;
            }
            set
            {
                m_DynamicRender = value;
                if (m_DynamicRender)
                    ChangeDynamicRenderState();
            }
        }

        public bool IsUpdate
        {
            get { return m_IsUpdate; }
            set { m_IsUpdate = value; }
        }

        /// <summary>
        /// 置成true,快照将更新
        /// </summary>
        private void ChangeRenderState()
        {
            // The null test skips the call when no handler is subscribed; invoking an event with
            // no subscribers would throw NullReferenceException.
            if (UpdateState != null)
            {
                UpdateState();
            }
        }

        /// <summary>
        /// 改变动态渲染的标识位
        /// </summary>
        private void ChangeDynamicRenderState()
        {
            if (UpdateDynamicState != null)
                UpdateDynamicState();
        }

        /// <summary>
        /// Returns the live list, so callers add and remove entries directly; GetIsRender and
        /// Contains cast every element to RenderableList, so any other element type makes them
        /// throw InvalidCastException.
        /// </summary>
        public ArrayList RenderList
        {
            get { return m_RenderList; }
        }

        public delegate void ChangeState();

        public delegate void ChangeDynamicState();

        /// <summary>
        /// ORs IsRender across all entries; an empty list gives false. The loop keeps running after
        /// a true entry, but s stays true once set.
        /// </summary>
        public bool GetIsRender()
        {
            bool s = false;

            for (int i = 0; i < m_RenderList.Count; i++)
            {
                RenderableList wd = (RenderableList)m_RenderList[i];

                s = s || wd.IsRender;
            }

            return s;
        }

        /// <summary>
        /// Linear search comparing keys with string ==, which is ordinal and case-sensitive; an
        /// empty list gives false, and a null key matches an entry whose key is null.
        /// </summary>
        public bool Contains(string key)
        {
            bool wi = false;

            for (int i = 0; i < m_RenderList.Count; i++)
            {
                RenderableList wd = (RenderableList)m_RenderList[i];

                if (wd.key == key)
                    return true;
            }
            return wi;
        }
    }

    /// <summary>
    /// 可渲染对象列表
    /// </summary>
    public class RenderableList {
        /// <summary>
        /// Plain public fields with no change notification; setting IsRender here does not raise
        /// Renderable's events.
        /// </summary>
        public string key;

        public bool IsRender;
    }

    /// <summary>
    /// 绘图参数
    /// </summary>
    [Serializable]
    public class DrawArgs {
        private RenderableFlag m_renderableFlag;

        /// <summary>
        /// 背景颜色
        /// </summary>
        private Color m_BackgroundColor;

        /// <summary>
        /// 容差
        /// </summary>
        private double m_Tolerance;

        /// <summary>
        /// 视口宽度
        /// </summary>
        private int m_Width = 0;

        /// <summary>
        /// 视口高度
        /// </summary>
        private int m_Height = 0;

        ArrayList m_MousePoints = new ArrayList();

        /// <summary>
        /// GDI对象
        /// </summary>
        private Graphics m_Graphics;

        /// <summary>
        /// 是否绘图
        /// </summary>
        private bool m_Flag;

        private string m_MapviewID;

        private double m_DisplayScale;

        /// <summary>
        /// Both ranges start as real instances, so the Equals calls in the Range and PrintRange
        /// setters always have an object to call on for the first assignment.
        /// </summary>
        private Range m_Range = new Range();

        private Range m_PrintRange = new Range();

        private Geometry m_Clip;

        private RenderStyle m_RenderStyle;

        private RenderPriority m_RenderPriority;

        private Color m_SelectedColor;

        private Color m_HighBrightColor;

        private Color m_HighlightFillColor;

        private Color m_FillColor;

        /// <summary>
        /// 添加一个属性值：大比例视口下地图渲染映射比
        /// </summary>
        private double m_DisplayScaleByCoordSystem;

        private double m_ActiveMapScale;

        /// <summary>
        /// 添加一个样式属性
        /// </summary>
        private Style m_Style;

        private System.Drawing.Region M_region;

        private double m_DataScale;

        private System.Drawing.Drawing2D.Matrix m_RetrorseMatrix;

        /// <summary>
        /// GeoViewAttribues and TmpGeoViewAttribues both read and write this one field, and Flags
        /// is computed from it.
        /// </summary>
        GeoViewAttribues m_GeoViewAttribues = default(GeoViewAttribues);

        private IRenderGeometry m_RenderGeometry;

        /// <summary>
        /// 可渲染对象
        /// </summary>
        public Renderable Renderable = new Renderable();

        private IProgress m_Progress;

        private IExpress m_Express;

        /// <summary>
        /// DrawArgs2D declares its own pixelPermm; code that reaches the object through a DrawArgs
        /// reference reads this field, not the derived one.
        /// </summary>
        public double pixelPermm;

        /// <summary>
        /// 地图显示空间范围
        /// </summary>
        private Range m_ClipRange;

        /// <summary>
        /// 用于对附加在地图上的用户对象的快速定位，找到该附加对象，如一个应用程序
        /// </summary>
        private object m_Application;

        private double m_PageHeight = 0;
        private double m_PageWidth = 0;

        /// <summary>
        /// 系统页面高度
        /// </summary>
        public double m_PageScaleHeigh = 0;

        /// <summary>
        /// 系统页面宽度
        /// </summary>
        public double m_PageScaleWidth = 0;
        /// <summary>
        /// Resolution, view-to-paper scale and view-to-select scale all default to 1, and the angle
        /// defaults to Angle.Zero.
        /// </summary>
        private double m_Resolution = 1;
        private PrintDisplayInfo m_DisplayInfo = new PrintDisplayInfo();
        private PrintMargin m_Margin = new PrintMargin();
        private FrameInfos m_FrameInfo = default(FrameInfos);
        private Angle m_Angle = Angle.Zero;
        private double m_viewtopaperscale = 1;
        /// <summary>
        /// ThemeMaps starts null, while the ThemeMapCtrl at _ThemeMapCtrl is created eagerly, so
        /// ThemeMapCtrl is usable without setup.
        /// </summary>
        private ThemeMaps _ThemeMaps = null;


        /// <summary>
        /// A class, so DisplayInfo hands out a shared reference: changing its fields changes this
        /// DrawArgs. All four values start at 0.
        /// </summary>
        public class PrintDisplayInfo
        {
            public double LineWidthScale;
            public double TextWidthScale;
            public double Scale;
            public double Zoom;
        }

        /// <summary>
        /// A struct, so the FrameInfo getter returns a copy. To change a margin, modify a local
        /// copy and assign the whole value back through FrameInfo.
        /// </summary>
        public struct FrameInfos
        {
            public double LeftMargin;
            public double RightMargin;
            public double TopMargin;
            public double BottomMargin;
        }

        /// <summary>
        /// Created once and exposed without a setter, so ViewRange is always this instance. The
        /// Width and Height setters and the DrawArgs2D constructor write into it, and
        /// DisplayTolerance reads it.
        /// </summary>
        private ViewPort2D m_ViewRange = new ViewPort2D();

        //是否打印
        private bool m_IsPrint = false;

        private bool m_tracking = false;

        private ViewPort2D m_NextFrameViewRange = new ViewPort2D();
        private double m_ViewToSelectScale = 1;
        private bool _IsThemeMap = false;
        private ThemeMapCtrl _ThemeMapCtrl = new ThemeMapCtrl();
        /// <summary>
        /// 坐标系
        /// </summary>
        protected TALDANEX.CoordSystem.CoordSystem m_DisplayCoordSystem;

        /// <summary>
        /// 绘图图元
        /// </summary>
        public List<GeometryElement> DrawElements = new List<GeometryElement>();

        private bool isAddDrawElementEnd;

        /// <summary>
        /// Starts true, while AddDrawElementEnd starts false; both are only stored and returned
        /// here.
        /// </summary>
        private bool mComputeDrawElement = true;

        /// <summary>
        /// 要素标注类
        /// </summary>
        public EntryLableObject mEntryLbaelObject = new EntryLableObject();

        /// <summary>
        /// Stores the coordinate system that DisplayCoordSystem returns and starts with fresh print
        /// display info and margins.
        /// </summary>
        public DrawArgs(TALDANEX.CoordSystem.CoordSystem coordSystem) {
            m_DisplayInfo = new PrintDisplayInfo();
            m_Margin = new PrintMargin();
            m_DisplayCoordSystem = coordSystem;
        }

        /// <summary>
        /// Leaves DisplayCoordSystem null until it is assigned.
        /// </summary>
        public DrawArgs() {
        }

        public ThemeMapCtrl ThemeMapCtrl {
            get { return this._ThemeMapCtrl; }
            set { this._ThemeMapCtrl = value; }
        }

        /// <summary>
        /// 标识是否主题图
        /// </summary>
        public bool IsThemeMap
        {
            get { return this._IsThemeMap; }
            set { this._IsThemeMap = value; }
        }

        /// <summary>
        /// 地图集合
        /// </summary>
        public ThemeMaps ThemeMaps
        {
            get { return _ThemeMaps; }
            set { _ThemeMaps = value; }
        }

        /// <summary>
        /// 用于对附加在地图上的用户对象的快速定位，找到该附加对象，如一个应用程序
        /// </summary>
        public object Application
        {
            get { return m_Application; }
            set { m_Application = value; }
        }

        /// <summary>
        /// 图层
        /// </summary>
        public IRenderGeometry RenderGeometry
        {
            get { return m_RenderGeometry; }
            set { m_RenderGeometry = value; }
        }

        public double DataScale
        {
            get { return m_DataScale; }
            set { m_DataScale = value; }
        }

        public System.Drawing.Drawing2D.Matrix RetrorseMatrix
        {
            get { return m_RetrorseMatrix; }
            set { m_RetrorseMatrix = value; }
        }

        /// <summary>
        /// 样式属性
        /// </summary>
        public Style Style
        {
            get { return m_Style; }
            set { m_Style = value; }
        }

        /// <summary>
        /// 当前图层的比例尺
        /// </summary>
        public double ActiveMapScale
        {
            get { return m_ActiveMapScale; }
            set { m_ActiveMapScale = value; }
        }

        public System.Drawing.Region Region_Clip
        {
            get { return M_region; }
            set { M_region = value; }
        }

        /// <summary>
        /// 默认填充颜色
        /// </summary>
        public Color FillColor
        {
            get { return m_FillColor; }
            set { m_FillColor = value; }
        }

        /// <summary>
        /// 搞亮属性
        /// </summary>
        public Color HighlightColor
        {
            get { return m_HighBrightColor; }
            set { m_HighBrightColor = value; }
        }

        /// <summary>
        /// 被加亮的颜色
        /// </summary>
        public Color HighlightFillColor
        {
            get { return m_HighlightFillColor; }
            set { m_HighlightFillColor = value; }
        }

        /// <summary>
        /// 被选中的颜色
        /// </summary>
        public Color SelectedColor
        {
            get { return m_SelectedColor; }
            set { m_SelectedColor = value; }
        }

        /// <summary>
        /// 当前坐标
        /// </summary>
        public TALDANEX.CoordSystem.CoordSystem DisplayCoordSystem
        {
            get { return m_DisplayCoordSystem; }
            set { m_DisplayCoordSystem = value; }
        }

        public GeoViewAttribues GeoViewAttribues
        {
            get { return m_GeoViewAttribues; }
            set { m_GeoViewAttribues = value; }
        }

        /// <summary>
        /// The same storage as GeoViewAttribues, so writing either property changes what both
        /// return.
        /// </summary>
        public GeoViewAttribues TmpGeoViewAttribues
        {
            get { return m_GeoViewAttribues; }
            set { m_GeoViewAttribues = value; }
        }

        public RenderableFlag renderableFlag
        {
            get { return m_renderableFlag; }
            set { m_renderableFlag = value; }
        }

        public RenderPriority RenderPriority
        {
            get { return m_RenderPriority; }
            set { m_RenderPriority = value; }
        }

        public RenderStyle RenderStyle
        {
            get { return m_RenderStyle; }
            set { m_RenderStyle = value; }
        }

        /// <summary>
        /// 设置剪取区
        /// </summary>
        public Geometry Clip
        {
            get { return m_Clip; }
            set { m_Clip = value; }
        }

        public bool Flags
        {
            get
            {
                // True when any of nine flags is set: IsFill, IsLineStyles, IsLineWeights,
                // IsPatterns, IsRaster, IsSymbol, IsSymbolSizeConstant, IsText or
                // IsTextSizeConstant. It is false only when all nine are false.
                if (!(m_GeoViewAttribues.IsFill == false && m_GeoViewAttribues.IsLineStyles == false && m_GeoViewAttribues.IsLineWeights == false && m_GeoViewAttribues.IsPatterns == false && m_GeoViewAttribues.IsRaster == false && m_GeoViewAttribues.IsSymbol == false && m_GeoViewAttribues.IsSymbolSizeConstant == false && m_GeoViewAttribues.IsText == false) || m_GeoViewAttribues.IsTextSizeConstant == true)
                    return true;
                else
                    return false;
            }
        }

        /// <summary>
        /// 视口宽度
        /// </summary>
        public int Width
        {
            get { return this.m_Width; }
            set
            {
                this.m_Width = value;

                // Mirrors the pixel width into the viewport so that DisplayTolerance, which
                // divides by ViewRange.ViewWidth, sees the new size; Height does the same for
                // ViewHeight.
                ViewRange.ViewWidth = value;
            }
        }

        /// <summary>
        /// 视口高度
        /// </summary>
        public int Height
        {
            get { return this.m_Height; }
            set
            {
                this.m_Height = value;

                ViewRange.ViewHeight = value;
            }
        }

        /// <summary>
        /// 视口范围
        /// </summary>
        public ViewPort2D ViewRange
        {
            get { return this.m_ViewRange; }
        }

        public ViewPort2D NextFrameViewRange
        {
            get { return m_NextFrameViewRange; }
        }

        /// <summary>
        /// 大比例视口下地图渲染映射比
        /// </summary>
        public double DisplayScaleByCoordSystem
        {
            get { return m_DisplayScaleByCoordSystem; }
            set { this.m_DisplayScaleByCoordSystem = value; }
        }

        /// <summary>
        /// 获取地图渲染映射比
        /// </summary>
        public double DisplayScale
        {
            get { return this.m_DisplayScale; }
            set { m_DisplayScale = value; }
        }

        /// <summary>
        /// 容差
        /// </summary>
        public double DisplayTolerance
        {
            // World units per pixel on each axis, taking the smaller and doubling it. For example,
            // world 800×300 over view 400×100 gives 2 across and 3 down, so the tolerance is 2×2 =
            // 4 world units.
            get { return System.Math.Min(m_ViewRange.WorldHeight / m_ViewRange.ViewHeight, m_ViewRange.WorldWidth / m_ViewRange.ViewWidth) * 2; }
        }

        /// <summary>
        /// GDI对象
        /// </summary>
        public Graphics Graphics
        {
            get { return this.m_Graphics; }
            set { this.m_Graphics = value; }
        }

        /// <summary>
        /// 地图显示范围
        /// </summary>
        public Range Range {
            get { return m_Range; }
            set {
                // Assigns only when Range.Equals reports a difference; when the new value compares
                // equal, the existing instance is kept and the passed object is not stored.
                if (!m_Range.Equals(value)) {
                    m_Range = value;
                }
            }
        }

        /// <summary>
        /// Same rule as Range: an equal value leaves the current instance in place.
        /// </summary>
        public Range PrintRange {
            get { return m_PrintRange; }
            set {
                if (!m_PrintRange.Equals(value)) {
                    m_PrintRange = value;
                }
            }
        }

        /// <summary>
        /// 是否绘图
        /// </summary>
        public bool Flag
        {
            get { return m_Flag; }
            set { m_Flag = value; }
        }

        public double Tolerance
        {
            get { return this.m_Tolerance; }
            set { this.m_Tolerance = value; }
        }

        public ArrayList MousePoints
        {
            get { return m_MousePoints; }
            set { m_MousePoints = value; }
        }

        /// <summary>
        /// 地图渲染后的背景颜色
        /// </summary>
        public Color BackgroundColor
        {
            get { return this.m_BackgroundColor; }
            set { this.m_BackgroundColor = value; }
        }

        /// <summary>
        /// 用于对附加在地图上的用户地图控件进行快速定位
        /// </summary>
        public string MapviewID
        {
            get { return m_MapviewID; }
            set { m_MapviewID = value; }
        }

        public IProgress PrintProgress
        {
            get { return m_Progress; }
            set { m_Progress = value; }
        }

        public IExpress Express
        {
            get { return m_Express; }
            set { m_Express = value; }
        }

        public bool IsPrint
        {
            get { return m_IsPrint; }
            set { m_IsPrint = value; }
        }

        /// <summary>
        /// 地图显示范围（以图元坐标的形式存在）
        /// </summary>
        public Range ClipRange
        {
            get { return m_ClipRange; }
            set { m_ClipRange = value; }
        }

        public double ViewToPaperScale
        {
            get { return m_viewtopaperscale; }
            set { m_viewtopaperscale = value; }
        }

        public double ViewToSelectScale
        {
            get { return m_ViewToSelectScale; }
            set { m_ViewToSelectScale = value; }
        }

        public double PageHeight
        {
            get { return m_PageHeight; }
            set { m_PageHeight = value; }
        }

        public double PageWidth
        {
            get { return m_PageWidth; }
            set { m_PageWidth = value; }
        }

        public double PageScaleHeight
        {
            get { return m_PageScaleHeigh; }
            set { m_PageScaleHeigh = value; }
        }

        public double PageScaleWidth
        {
            get { return m_PageScaleWidth; }
            set { m_PageScaleWidth = value; }
        }

        public PrintDisplayInfo DisplayInfo
        {
            get { return m_DisplayInfo; }
            set { m_DisplayInfo = value; }
        }

        public PrintMargin Margin
        {
            get { return m_Margin; }
            set { m_Margin = value; }
        }

        public FrameInfos FrameInfo
        {
            get { return m_FrameInfo; }
            set { m_FrameInfo = value; }
        }

        public Angle Angle
        {
            get { return m_Angle; }
            set { m_Angle = value; }
        }
        /// <summary>
        ///  分辨率
        /// </summary>
        public double Resolution {
            set { m_Resolution = value; }
            get { return m_Resolution; }
        }

        public class PrintMargin
        {
            public double Left = 0;
            public double Right = 0;
            public double Top = 0;
            public double Bottom = 0;

        }
        public bool AddDrawElementEnd {
            get { return this.isAddDrawElementEnd; }
            set { this.isAddDrawElementEnd = value; }
        }

        public bool ComputeDrawElement {
            get { return mComputeDrawElement; }
            set { mComputeDrawElement = value; }
        }

    }

    public class CustomImage {
        private Image m_SymbolCacheImage;

        private bool m_IsBuilt;

        public CustomImage() {
            m_IsBuilt = false;
        }
    }

    /// <summary>
    /// 绘图参数
    /// </summary>
    public class DrawArgs2D : DrawArgs {
        /// <summary>
        /// A separate private field from the base class m_Express; the inherited Express property
        /// reads and writes the base field, not this one.
        /// </summary>
        private IExpress m_Express;

        public double pixelPermm;

        public DrawArgs2D() {
        }

        public DrawArgs2D(TALDANEX.CoordSystem.CoordSystem coordSys)
            : base(coordSys) {
        }

        /// <summary>
        /// 绘图参数
        /// </summary>
        /// <param name="color">渲染背景颜色</param>
        /// <param name="r">渲染范围</param>
        /// <param name="renderableFlag">渲染模式</param>
        /// <param name="coordSys">当前坐标系</param>
        public DrawArgs2D(Color color, Angle Angle, Range r, RenderableFlag renderableFlag, TALDANEX.CoordSystem.CoordSystem coordSys)
            : base(coordSys) {
            // The same coordinate system the base constructor already stored.
            this.m_DisplayCoordSystem = coordSys;

            this.BackgroundColor = color;

            this.renderableFlag = renderableFlag;

            // The angle is set on the viewport before center and size, so the later read of
            // ViewRange.ViewRange reflects it.
            ViewRange.Angle = Angle;

            // Center is the midpoint of r. For example, X 100..300 and Y 50..150 give center (200,
            // 100, 0), world width 200 and world height 100.
            ViewRange.Center = new PointD((r.XHigh + r.XLow) / 2, (r.YHigh + r.YLow) / 2, 0);

            ViewRange.WorldHeight = (r.YHigh - r.YLow);

            ViewRange.WorldWidth = (r.XHigh - r.XLow);


            // Range is read back from the viewport instead of copied from r, so the display range
            // is whatever ViewPort2D derives from the center, size and angle just set.
            Range = ViewRange.ViewRange;
        }
    }

    /// <summary>
    /// 地图定位参数
    /// </summary>
    [Serializable]
    public struct LocateArgs {
        /// <summary>
        /// LocateArgs is a value type: copying it copies the PointD array reference, so the copy
        /// and the original share the same point elements.
        /// </summary>
        private Range m_FitterRang;
        private LocateMethod m_LocateMethod;
        private PointD[] m_PointD;

        /// <summary>
        /// 适应视口最小粒度
        /// </summary>
        public Range FitterRang
        {
            get { return m_FitterRang; }
            set { m_FitterRang = value; }
        }

        /// <summary>
        /// 地图定位方式
        /// </summary>
        public LocateMethod LocateMethod
        {
            get { return m_LocateMethod; }
            set { m_LocateMethod = value; }
        }

        /// <summary>
        /// 中心点坐标
        /// </summary>
        public PointD[] PointD
        {
            get { return m_PointD; }
            set { m_PointD = value; }
        }
    }

    /// <summary>
    /// Keeps theme maps in insertion order, addressable by integer position or by ThemeMapName.
    /// GetStyle consults this list together with the NAME_VALUE table that maps source attribute
    /// values to reclassified values.
    /// </summary>
    [Serializable]
    public class ThemeMapCtrl {
        /// <summary>
        ///重分类后的属性名称与属性值对应的HashTable
        /// </summary>
        private Hashtable _NAME_VALUE = null;
        /// <summary>
        ///重分类后的属性名称与属性值对应的HashTable
        /// </summary>
        public Hashtable NAME_VALUE {
            // When this is null, GetStyle skips every theme map and returns false. Keys are looked
            // up by the feature attribute's ToString() text.
            get { return this._NAME_VALUE; }
            set { _NAME_VALUE = value; }
        }
        /// <summary>
        /// 添加一个主题图
        /// </summary>
        /// <param name="ThemeMap"></param>
        public void Add(ThemeMap ThemeMap) {
            // Does not check for duplicate names; with duplicates, lookup by name resolves to the
            // last one added.
            m_ObjList.Add(ThemeMap);
        }
        /// <summary>
        ///清除
        /// </summary>
        public void Clear() {
            m_ObjList.Clear();
        }
        /// <summary>
        /// 移除
        /// </summary>
        /// <param name="Index"></param>
        public void Delete(object Index) {
            // A name that is not found resolves to -1 and nothing is removed. A numeric index
            // outside the list makes RemoveAt throw ArgumentOutOfRangeException, and an
            // unsupported index type throws from GetIntIndex.
            int intTmp = GetIntIndex(Index);
            if (intTmp != -1) {
                m_ObjList.RemoveAt(intTmp);
            }
        }
        /// <summary>
        /// 获取主题图的总数
        /// </summary>
        public int Count {
            get { return m_ObjList.Count; }
        }
        /// <summary>
        /// 主题图集合数据结构
        /// </summary>
        private List<ThemeMap> m_ObjList = new List<ThemeMap>();

        /// <summary>
        /// 将索引从不同类型转化为int类型
        /// </summary>
        /// <param name="Index"></param>
        /// <returns></returns>
        public int GetIntIndex(object Index) {
            int result;
            // Only short, int, long, byte, ushort and uint are matched by exact type, so sbyte,
            // ulong, decimal and similar types throw. A long or uint above int.MaxValue makes
            // Convert.ToInt32 throw OverflowException, a null Index throws NullReferenceException,
            // and numeric values are not range-checked here.
            if (Index.GetType() == typeof(short) ||
                Index.GetType() == typeof(int) ||
                Index.GetType() == typeof(long) ||
                Index.GetType() == typeof(byte) ||
                Index.GetType() == typeof(ushort) ||
                Index.GetType() == typeof(uint)) {
                result = Convert.ToInt32(Index);
            } else if (Index.GetType() == typeof(string)) {
                int count = this.Count;
                string name = (string)Index;
                result = -1;
                // The loop does not stop at the first match, so the last match wins: with maps
                // named A, B, A, the name A resolves to 2. string.Compare here is
                // culture-sensitive and case-sensitive. An unmatched name leaves -1.
                for (int i = 0; i < count; i++) {
                    // this[i] boxes i and re-enters GetIntIndex through the numeric branch.
                    if (string.Compare(name, this[i].ThemeMapName) == 0) {
                        result = i;
                    }
                }
            } else {
                //E_ERRORINDEXTYPE_MSG, E_ERRORINDEXTYPE
                throw new Exception("E_ERRORINDEXTYPE_MSG, E_ERRORINDEXTYPE, 0");
            }
            return result;
        }

        /// <summary>
        /// 索引器，根据索引号来查找主题图
        /// </summary>
        /// <param name="Index"></param>
        /// <returns></returns>
        public ThemeMap this[object Index] {
            get {
                // Only a -1 result reaches this exception. Any other out-of-range number surfaces
                // as ArgumentOutOfRangeException from the list itself.
                int intTmp = GetIntIndex(Index);

                if (intTmp != -1) {
                    return m_ObjList[intTmp];
                } else {
                    throw new Exception("该索引值不能被转换");
                }
            }
        }

        // 获取样稿图上的信息（颜色和对应的属性值）
        public void Getsketchmap(out string[] names, out Color[] colors) {
            // Hidden maps are ignored, and each visible map with a value, range or grade rule
            // overwrites the previous result, so the output comes from the last such map. With no
            // match, both arrays stay empty.
            names = new string[0];
            colors = new Color[0];
            if (m_ObjList != null && m_ObjList.Count > 0) {
                for (int i = 0; i < m_ObjList.Count; i++) {
                    if (m_ObjList[i].Visible == true) {
                        if (m_ObjList[i].ThemeRules.ThemeRuleType == THEMERULETYPES.TheValue) {
                            ThemeByValueRule themebyvaluerule = (ThemeByValueRule)m_ObjList[i].ThemeRules;
                            colors = themebyvaluerule.Colors;
                            names = themebyvaluerule.Names;
                        }
                        if (m_ObjList[i].ThemeRules.ThemeRuleType == THEMERULETYPES.TheRange) {
                            ThemeByRangRule themebyrangrule = (ThemeByRangRule)m_ObjList[i].ThemeRules;
                            colors = themebyrangrule.Colors;
                            names = themebyrangrule.Names;
                        }
                        if (m_ObjList[i].ThemeRules.ThemeRuleType == THEMERULETYPES.TheGrade) {
                            // The number of legend colours follows the condition count, not the
                            // number of Names; colour k is the one GetStyle gives condition k.
                            int count = m_ObjList[i].Conditions.Count;
                            colors = new Color[count];
                            for (int k = 0; k < count; k++) {
                                colors[k] = GradeColor((ThemeGradeRule)m_ObjList[i].ThemeRules, k, count);
                            }
                            // The names come from the rule and are not resized to match colors, so
                            // the two arrays can differ in length.
                            names = ((ThemeGradeRule)m_ObjList[i].ThemeRules).Names;
                        }
                    }

                }
            } else {
                names = new string[0];
                colors = new Color[0];
            }
        }

        // 获取主题风格
        /// <summary>
        /// Colour k of count graded colours: the step per channel is the channel difference divided
        /// by the count less one, truncated per channel. For example, red 0→200 over 5 conditions
        /// gives a step of 50, so k=3 gives red 150.
        /// </summary>
        private static Color GradeColor(ThemeGradeRule rule, int k, int count) {
            // A descending channel gives a negative step and truncates toward zero. For example,
            // red 200→0 over 5 conditions gives a step of -50, so k=3 gives 50. For k from 0 to
            // count-1 every channel stays between the two end colours, and Color.FromArgb without
            // alpha makes the result opaque.
            Color max_color = rule.Maxcolor;
            Color min_color = rule.MinColor;
            // Max(count - 1, 1) prevents division by zero when there is only one condition; then
            // k=0 returns exactly MinColor.
            double R_level = (max_color.R - min_color.R) / (double)System.Math.Max(count - 1, 1);
            double G_level = (max_color.G - min_color.G) / (double)System.Math.Max(count - 1, 1);
            double B_level = (max_color.B - min_color.B) / (double)System.Math.Max(count - 1, 1);
            // Truncation can keep the last step short of Maxcolor. For example, red 0→100 over 4
            // conditions gives a step of 33.33, so k=3 gives 99, not 100.
            return Color.FromArgb(min_color.R + (int)(R_level * k), min_color.G + (int)(G_level * k), min_color.B + (int)(B_level * k));
        }

        /// <summary>
        /// Every visible theme map and every matching condition overwrites the Style colours, so
        /// the last match wins. Returns true when at least one condition applied a colour. Any
        /// exception escaping the inner catch abandons the remaining maps and returns the flag as
        /// reached so far.
        /// </summary>
        public bool GetStyle(Feature Feature, ref Style Style) {
            bool istrue = false;
            bool Isvalidate = false;
            string filedValue = "";
            object obj = null;

            try {
                for (int i = 0; i < m_ObjList.Count; i++) {
                    try {
                        // Reclassification step: the feature attribute named by AttributeFieldName
                        // is mapped through NAME_VALUE, and the result is written into the
                        // attribute named AttributeValueFieldName. This changes the Feature
                        // itself, and that written value is what the conditions below can test.
                        if (NAME_VALUE != null) {
                            object obj_1 = Feature.GetAttrByName(m_ObjList[i].AttributeFieldName);
                            if (obj_1 != null) filedValue = obj_1.ToString();
                            else continue;
                            // Hashtable returns null for a missing key, so a value with no
                            // reclassification entry skips this theme map.
                            obj = NAME_VALUE[filedValue];
                            if (obj != null) {
                                string attValue = m_ObjList[i].AttributeValueFieldName;
                                Feature.SetAttrByName(attValue, obj);
                            } else {
                                continue;
                            }
                        } else {
                            // An exception inside this block is swallowed and the condition test
                            // below still runs, using obj and filedValue as they stood when the
                            // exception occurred.
                            continue;
                        }
                    } catch {
                    }
                    Conditions con = m_ObjList[i].Conditions;
                    int k;
                    // k is declared outside the loop because the grade rule uses the index of the
                    // matching condition as its colour step.
                    for (k = 0; k < con.Count; k++) {
                        istrue = con[k].Validate(Feature);
                        if (istrue == true && m_ObjList[i].Visible == true) {
                            if (m_ObjList[i].ThemeRules.ThemeRuleType == THEMERULETYPES.TheValue) {
                                Color color = Style.GeneralStyleProperties.Color;
                                // The value compared is the reclassified NAME_VALUE entry, not the
                                // raw attribute.
                                string atvalue = obj.ToString();
                                ThemeByValueRule rule = ((ThemeByValueRule)m_ObjList[i].ThemeRules);
                                // The loop is bounded by Colors.Length, so rule.Value must have at
                                // least that many entries. With no equal value, the style's
                                // current colour is kept; with several, the last one wins.
                                int count = rule.Colors.Length;
                                for (int j = 0; j < count; j++) {
                                    if (atvalue == rule.Value[j]) {
                                        color = rule.Colors[j];
                                    }
                                }
                                Style.GeneralStyleProperties.Color = color;
                                Style.GeneralStyleProperties.FillColor = color;
                            }
                            if (m_ObjList[i].ThemeRules.ThemeRuleType == THEMERULETYPES.TheRange) {
                                Color color = Style.GeneralStyleProperties.Color;
                                // double.Parse uses the current culture. Unparsable text throws,
                                // and the outer catch then ends the whole method.
                                double atvalue = double.Parse(obj.ToString());
                                ThemeByRangRule rule = ((ThemeByRangRule)m_ObjList[i].ThemeRules);
                                int Count = rule.Colors.Length;
                                for (int j = 0; j < Count; j++) {
                                    // Half-open intervals [MinValue, MaxValue). For example, Min
                                    // {0, 10} and Max {10, 20} put the value 10 in the second
                                    // band; a value matching no band keeps the current colour.
                                    if (atvalue < rule.MaxValue[j] && atvalue >= rule.MinValue[j]) {
                                        color = rule.Colors[j];
                                    }
                                }
                                Style.GeneralStyleProperties.Color = color;
                                Style.GeneralStyleProperties.FillColor = color;
                            }
                            // Graded colour uses the index k of the matching condition as the step.
                            if (m_ObjList[i].ThemeRules.ThemeRuleType == THEMERULETYPES.TheGrade) {
                                // For example, condition 2 of 5 with red running 0→200 gives a
                                // step of 50 and red 100, the same colour Getsketchmap shows for
                                // index 2.
                                Color color_value = GradeColor((ThemeGradeRule)m_ObjList[i].ThemeRules, k, con.Count);
                                Style.GeneralStyleProperties.Color = color_value;
                                Style.GeneralStyleProperties.FillColor = color_value;
                            }
                            if (m_ObjList[i].ThemeRules.ThemeRuleType == THEMERULETYPES.TheRandom) {
                                // A new Random is created on each call, so each matching feature
                                // gets an independently chosen colour with alpha 128,
                                // half-transparent.
                                Random ro = new Random();
                                int red = ro.Next(0, 256);
                                int green = ro.Next(0, 256);
                                int blue = ro.Next(0, 256);
                                Color a = Color.FromArgb(128, red, green, blue);
                                Style.GeneralStyleProperties.Color = a;
                                Style.GeneralStyleProperties.FillColor = a;
                            }
                            Isvalidate = true;
                        }
                    }
                }
            } catch {

            }
            return Isvalidate;
        }
    }
    public class ThemeMapExtensionObject {
        /// <summary>
        /// A static field, so one value is shared by every user in the process; the class has no
        /// instance state.
        /// </summary>
        public static System.Type ThemeMapExtensionType;
    }
}

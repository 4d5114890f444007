/*
 * Hosts a WinForms map control that keeps a 2D view (a centre, a world width and height, and an
 * angle) and maps between window pixels and world coordinates through matrices from MakeMatrix.
 * SetView fits a requested box to the control's aspect ratio and to ControlRange, then wakes two
 * background threads started at Load. The update loop calls Update on every layer's IRenderable2D
 * extension every 100 ms. The render loop redraws dirty layers into m_ImageCache, composes them
 * with object groups and temporary objects into m_CacheBuffer, and invalidates the control so
 * OnPaint copies that buffer under its lock. Input goes to the public events, ViewEvents,
 * RootWidget and registered listeners, while wheel zoom, Fit and SetMove change the view and
 * record it in CommandCtrl.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.Timers;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Threading;
using System.Runtime.InteropServices;
using Microsoft.VisualBasic.Devices;
using TALDANEX.Types;
using TALDANEX.CoordSystem;
using TALDANEX.Entities.Geometries;
using TALDANEX.Map.Rendering;
using DataType = TALDANEX.Types.Angle.AngleType;
using TALDANEX.Map.Legend;
using TALDANEX.Frame.Commands;
using TALDANEX.Frame.Extension;
using TALDANEX.Map.Elements;
using TALDANEX.Frame;
using TALDANEX.Math;
using TALDANEX.Map.RenderGeometry;
using TALDANEX.Utilities;
using TALDANEX.Map.Store;
using Rectangle = System.Drawing.Rectangle;

namespace TALDANEX.Map.View
{
    ///<summary>
    ///
    ///地图视图控件
    ///
    ///	若要将此控件添加到 Windows 窗体设计器中的工具箱
    ///	请执行以下操作:
    ///	1.生成解决方案，以便支持导入的控件。
    ///	2.右击工具箱，单击“添加/移除项...”。
    ///	3.在“自定义工具箱项”窗口的“.Net Framework 组件”
    ///		选项卡中单击“浏览”并选择引用原 DLL 的
    ///		符合条件的 DLL 文件。Windows 窗体控件位
    ///		于 System.Windows.Forms.dll 中。
    ///
    ///</summary>

    [Guid("6CD69AA2-3694-4a12-8324-DB0A6F0D498E")]
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    public class MapView : System.Windows.Forms.UserControl, TALDANEX.Types.IControlCtrl
    {
        #region Class Member Declarations
        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Layer list in drawing order. The update, render and print loops cast every item to
        /// BaseExtension and ask it for an IRenderable2D, ILocate2D or IPrint extension, skipping
        /// items without the wanted one, so the list must hold only BaseExtension objects.
        /// </summary>
        public System.Collections.ArrayList objects = new ArrayList();

        /// <summary>
        /// Temporary objects, such as shapes being edited. Each render pass draws them on a fresh
        /// transparent bitmap over the composed frame, so they are kept out of m_ImageCache and
        /// m_tempImage and pan previews show the map without them. The update thread also calls
        /// their Update with the main draw args.
        /// </summary>
        private System.Collections.ArrayList m_TemList = new ArrayList();
        /// <summary>
        /// 信号量
        /// 当同时有数据库访问线程和UI线程访问同一变量时
        /// 数据库访问线程WaitOne，UI线程Set.
        /// </summary>
        private System.Threading.EventWaitHandle m_EventWaitHandle = new System.Threading.EventWaitHandle(false, EventResetMode.ManualReset);

        //地图事件参数
        private MapEventArgs eventArgs = new MapEventArgs();

        //视图事件
        private AMapViewEvents m_viewEvents;

        //内部变量
        //地图中心X
        private double m_centerX = 50;
        //地图中心y
        private double m_centerY = 50;

        //地图范围X
        private double m_Width = 100;
        //地图范围y
        private double m_Height = 100;

        //地图变倍比例
        private double m_ZoomFactor = 1.2;
        //是否渲染到cache
        private Image m_ImageCache = null;
        //背景颜色
        private Color m_BackgroundColor = Color.White;
        //绘制所有图层
        private bool m_Starting = true;

        //绘制参数
        private DrawArgs m_DrawArgs = new DrawArgs();
        //定位容差
        private double m_LocateTolerance = 6;
        //命令控制
        private CommandCtrl m_CommandCtrl = new CommandCtrl();
        //符号库
        private IExpress m_GeoExpress = null;

        /// <summary>
        /// Ten frame samples that FPS averages; FPS reads all ten entries on every call.
        /// </summary>
        private float[] m_FPSData = new float[10];
        private int m_FPSDataPosition = 0;

        /// <summary>
        /// Set by the focus overrides and by GetFocus and LostFocus; those two public methods
        /// change only this flag, not the control's input focus.
        /// </summary>
        private bool m_Focused = false;
        private bool m_ShowFPS = false;

        //绘制线程
        private Renderable m_Renderable = new Renderable();
        /// <summary>
        /// Limits where the view may go. SetView and SetMove apply it only when it is not null and
        /// all four of XLow, YLow, XHigh and YHigh are non-zero, so a range with a zero bound is
        /// ignored. SetView may rewrite its bounds in place into the display coordinate system.
        /// </summary>
        private Range m_ControlRange = new Range();

        /// <summary>
        /// When true, a wheel notch zooms about SelectedX and SelectedY rather than about the point
        /// under the cursor.
        /// </summary>
        private bool m_IsViewCenter = false;

        //重定位
        private bool ISLocateCenter = false;
        private TALDANEX.Entities.Geometries.Point m_LocateCenter;
        /// <summary>
        /// Centre remembered by SetView. Each ordinary call stores its requested centre here; when
        /// ISLocateCenter is set by _SetView, the next call discards its own centre, uses this one
        /// and clears the flag.
        /// </summary>
        private PointD LocateCenter;

        //是否重绘
        private bool m_IsRender = false;
        /// <summary>
        /// Dirty flag for dynamic content, set by ChangeDynamicRenderThreadState. Together with
        /// m_IsRender it is cleared at the start of a frame when IsRenderStart is true; either flag
        /// makes the render loop redraw the layers.
        /// </summary>
        private bool m_IsDynamicRender = false;

        /// <summary>
        /// Set to true by OnMouseMove and read through IsGotFouce.
        /// </summary>
        private bool m_IsGotFouce = false;

        /// <summary>
        /// Zoom limits checked by OnMouseWheel: zooming out stops once the scale exceeds
        /// MaxDisplayScale, and zooming in stops once it falls below MinDisplayScale.
        /// </summary>
        private double m_MaxDisplayScale = 5000000;
        private double m_MinDisplayScale = 0.01;

        /// <summary>
        /// Sets the render loop's idle behaviour. When true the loop clears the dirty flags before
        /// a frame and waits for a wake-up once nothing is dirty; when false it neither clears them
        /// nor waits, so it redraws on every pass.
        /// </summary>
        private bool m_IsRenderStart = true;

        //剪裁区
        private System.Drawing.Region m_Region;

        //临时图片
        private Image m_tempImage;

        //显示缓存
        private Bitmap m_CacheBuffer;
        /// <summary>
        /// Graphics drawing into m_CacheBuffer. The render loop replaces both together when the
        /// control size changes and composes every frame through this object while holding the
        /// buffer's lock.
        /// </summary>
        private Graphics m_CacheBufferGraphics;

        private GeometryElement m_GeometryElement;

        /// <summary>
        /// Callers add and remove temporary objects through this list; the render and update
        /// threads read it by index on every pass.
        /// </summary>
        public ArrayList TemList
        {
            get
            {
                return m_TemList;
            }
        }
        /// <summary>
        /// See m_IsRenderStart; setting it to false makes the render thread redraw continuously.
        /// </summary>
        public bool IsRenderStart
        {
            get
            {
                return m_IsRenderStart;
            }
            set
            {
                m_IsRenderStart = value;
            }
        }

        private bool IsGotFouce
        {
            get
            {
                return m_IsGotFouce;
            }
        }

        /// <summary>
        ///  T编辑对象显示宏
        /// </summary>
        private TALDANEX.Map.Rendering.DrawArgs2D S_drawArgs2D;

        /// <summary>
        /// Draw args of the temporary overlay, replaced by the render thread on every composed
        /// frame. It stays null until the first frame is composed, and its Graphics draws into that
        /// frame's overlay bitmap, which has already been drawn onto the screen buffer by the time
        /// a caller reads it.
        /// </summary>
        public TALDANEX.Map.Rendering.DrawArgs2D M_SdrawArgs2D
        {
            get { return S_drawArgs2D; }
            set { S_drawArgs2D = value; }
        }

        /// <summary>
        /// 显示控制范围
        /// </summary>
        public Range ControlRange
        {
            get
            {
                return m_ControlRange;
            }
            set
            {
                m_ControlRange = value;
            }
        }

        /// <summary>
        /// 显示范围的坐标系
        /// </summary>
        private TALDANEX.CoordSystem.CoordSystem m_ControlRangeCoordSystem;

        /// <summary>
        /// 显示范围的坐标系
        /// </summary>
        public TALDANEX.CoordSystem.CoordSystem ControlRangeCoordSystem
        {
            get { return m_ControlRangeCoordSystem; }
            set { m_ControlRangeCoordSystem = value; }
        }

        /// <summary>
        /// 编辑对象的属性
        /// </summary>
        private bool m_IsEdit;

        /// <summary>
        /// 编辑对象的属性
        /// </summary>
        public bool IsEdit
        {
            get { return m_IsEdit; }
            set { m_IsEdit = value; }
        }

        /// <summary>
        /// 编辑对象
        /// </summary>
        private object m_MapEdit;

        /// <summary>
        /// 编辑对象
        /// </summary>
        public object MapEdit
        {
            get { return m_MapEdit; }
            set { m_MapEdit = value; }
        }

        private object m_Application;

        public object Application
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
        /// Renderable object used for checking status before rendering and for setting status when state changes,
        /// such as ReadStatus when world change.
        /// </summary>
        public Renderable Renderable
        {
            // The main Renderable. CreateDrawArgs hooks its UpdateState and UpdateDynamicState
            // events to the render-thread wake-up methods, so layers request redraws through it;
            // SetView clears its RenderList.
            get
            {
                return m_Renderable;
            }
        }

        /// <summary>
        /// Upper scale limit for zooming out; OnMouseWheel describes which scale is compared with
        /// it.
        /// </summary>
        public double MaxDisplayScale
        {
            get
            {
                return m_MaxDisplayScale;
            }
            set
            {
                m_MaxDisplayScale = value;
            }
        }

        /// <summary>
        /// Lower scale limit for zooming in, checked by OnMouseWheel.
        /// </summary>
        public double MinDisplayScale
        {
            get
            {
                return m_MinDisplayScale;
            }
            set
            {
                m_MinDisplayScale = value;
            }
        }

        public bool ShowFPS
        {
            get
            {
                return m_ShowFPS;
            }
            set
            {
                m_ShowFPS = value;
            }
        }

        /// <summary>
        /// Average rate from m_FPSData: the ten entries are summed, divided by ten and inverted. If
        /// every entry is 0.05 the mean is 0.05 and the result is 20; if all are zero, the float
        /// division gives positive infinity.
        /// </summary>
        public float FPS
        {
            get
            {
                float fps = 0;

                for (int i = 0; i < m_FPSData.Length; i++)
                {
                    fps += m_FPSData[i];
                }

                return 1f / (fps / m_FPSData.Length);
            }
        }



        /// <summary>
        /// 命令控制
        /// </summary>
        public CommandCtrl CommandCtrl
        {
            // Receives a ViewPortCommand for each view change recorded by AddViewCommand.
            get
            {
                return m_CommandCtrl;
            }
        }

        /// <summary>
        /// 保存到缓存
        /// </summary>
        /// <returns>地图截图</returns>
        public System.Drawing.Image CaptureImage()
        {
            //图片
            lock (m_CacheBuffer)
            {
                // The clone is taken under the buffer's lock, which the render loop also holds
                // while composing, so the copy is a whole frame. The buffer is created by the
                // render thread, so this must not be called before the first frame; locking a null
                // reference throws ArgumentNullException.
                return (System.Drawing.Image)m_CacheBuffer.Clone();
            }
        }

        /// <summary>
        /// 定位容差
        /// </summary>
        public double LocateTolerance
        {
            // Locate tolerance in pixels; Locate turns it into world units at the current scale.
            get
            {
                return m_LocateTolerance;
            }
            set
            {
                m_LocateTolerance = value;
            }
        }

        /// <summary>
        /// 显示坐标系
        /// </summary>
        private TALDANEX.CoordSystem.CoordSystem m_DisplayCoordSystem;

        /// <summary>
        /// 显示坐标系
        /// </summary>
        /// <returns>期显示坐标系</returns>
        public TALDANEX.CoordSystem.CoordSystem DisplayCoordSystem
        {
            get
            {
                return m_DisplayCoordSystem;
            }
            set
            {
                // Display coordinate system. OnMouseWheel reads its CoordSystemType and datum
                // directly, and CreateDrawArgs uses its type to choose the scale formula, so it
                // should be set before the user zooms.
                m_DisplayCoordSystem = value;
            }
        }

        /// <summary>
        /// 辅助显示区域
        /// </summary>
        private Geometry m_Clip;

        /// <summary>
        /// 辅助显示区域几何
        /// </summary>
        public TALDANEX.Entities.Geometries.Geometry Clip
        {
            get
            {
                return m_Clip;
            }
            set
            {
                // Records DisplayCoordSystem at the time of the call as the clip's system, so
                // CreatRenderArgs transforms the clip only if the display system changes
                // afterwards. SetClipRegion takes a clip in another system.
                m_Clip = value;
                ClipCoordSystem = DisplayCoordSystem;
            }
        }

        /// <summary>
        /// 设置剪裁区域、参数为剪裁区域与与该几何体的坐标系
        /// </summary>
        /// <param name="Region"></param>
        /// <param name="DataType"></param>
        public void SetClipRegion(Geometry Region, TALDANEX.CoordSystem.CoordSystem DataType)
        {
            // Stores the clip with its own coordinate system. On the next render, CreatRenderArgs
            // transforms the clip's Vectors into the display system when the two differ and then
            // records the display system as the clip's, so the transform runs once. The clip must
            // be a RectangleGeometry, since CreatRenderArgs casts it.
            m_Clip = Region;
            ClipCoordSystem = DataType;
        }

        /// <summary>
        /// 设置剪裁区域的坐标系
        /// </summary>
        private TALDANEX.CoordSystem.CoordSystem ClipCoordSystem;

        /// <summary>
        /// 获取剪裁区域
        /// </summary>
        /// <returns>辅助显示区域几何</returns>
        public Geometry GetClipRegion()
        {
            return m_Clip;
        }

        /// <summary>
        /// 设置显示的符号库
        /// </summary>
        public IExpress GeoExpress
        {
            get
            {
                return m_GeoExpress;
            }
            set
            {
                // Symbol library passed into each frame's draw args; CreatRenderArgs sets its
                // DataScale to DisplayScale divided by ZoomFactor on every frame.
                m_GeoExpress = value;
            }
        }



        /// <summary>
        /// 分配鼠标事件
        /// </summary>
        private RootWidget m_RootWidget;

        /// <summary>
        /// 分配鼠标事件
        /// </summary>
        public RootWidget RootWidget
        {
            get
            {
                // Widget root that receives OnMouseDown, OnMouseMove and OnMouseUp before the base
                // control and the registered listeners.
                return m_RootWidget;
            }
        }

        /// <summary>
        /// 地图获取数据服务
        /// </summary>
        private string m_Service;

        /// <summary>
        /// 地图获取数据服务
        /// </summary>
        public string Service
        {
            get
            {
                return m_Service;
            }
            set
            {
                m_Service = value;
            }
        }

        /// <summary>
        /// 设置观察点X
        /// </summary>
        public double CenterX
        {
            get
            {
                return m_centerX;
            }
            set
            {
                // Writes the field only, with no aspect fit, ControlRange check or redraw; SetView
                // is the way to move the view.
                m_centerX = value;
            }
        }
        /// <summary>
        /// 设置观察点Y
        /// </summary>
        public double CenterY
        {
            get
            {
                return m_centerY;
            }
            set
            {
                m_centerY = value;
            }
        }
        /// <summary>
        /// 选择对象的X
        /// </summary>
        private double m_SelectedX = 50;

        /// <summary>
        /// Fixed point for wheel zoom when IsViewCenter is true; its initial value of 50 is the
        /// centre of the default 100 by 100 view.
        /// </summary>
        public double SelectedX
        {
            get
            {
                return m_SelectedX;
            }
            set
            {
                m_SelectedX = value;
            }
        }

        private double m_SelectedY = 50;

        public double SelectedY
        {
            get
            {
                return m_SelectedY;
            }
            set
            {
                m_SelectedY = value;
            }
        }

        /// <summary>
        /// 获取高度
        /// </summary>
        /// <returns> 地图高 </returns>
        public double WorldHeight
        {
            get
            {
                return m_Height;
            }
            set
            {
                // Writes the field only; SetView is the path that keeps width and height in the
                // control's aspect ratio and triggers a redraw.
                m_Height = value;
            }
        }

        /// <summary>
        /// 获取宽度
        /// </summary>
        /// <returns> 地图宽 </returns>
        public double WorldWidth
        {
            get
            {
                return m_Width;
            }
            set
            {
                m_Width = value;
            }
        }

        /// <summary>
        /// 获取缩放因子
        /// </summary>
        /// <returns> 地图缩放因子 </returns>
        public double ZoomFactor
        {
            // Per-notch zoom step. Zooming in divides the world width and height by it and zooming
            // out multiplies them; with the default of 1.2, a 100-unit width becomes about 83.33
            // or 120.
            get
            {
                return m_ZoomFactor;
            }
            set
            {
                m_ZoomFactor = value;
            }
        }

        private double m_DisplayScale;

        /// <summary>
        /// 获取显示比例
        /// </summary>
        /// <returns></returns>
        public double DisplayScale
        {
            get
            {
                // World units per pixel, as last computed by GetMapViewScale. OnMouseWheel
                // compares it with the scale limits for projected systems, and the next SetView
                // overwrites any value set here.
                return m_DisplayScale;
            }
            set
            {
                m_DisplayScale = value;
            }
        }

        /// <summary>
        /// 当前视图是否以屏幕中心显示
        /// </summary>
        public bool IsViewCenter
        {
            get
            {
                return m_IsViewCenter;
            }
            set
            {
                m_IsViewCenter = value;
            }
        }

        /// <summary>
        /// 获取cache图层渲染到的graph
        /// </summary>
        /// <returns>Graphics</returns>
        private Graphics m_CacheGraphics;

        /// <summary>
        /// Graphics of m_ImageCache. RenderAllLayer clears it to transparent and draws the layers
        /// into it; OnViewSizeChanged replaces it with one for a bitmap of the new size.
        /// </summary>
        public Graphics CacheGraphics
        {
            get
            {
                return m_CacheGraphics;
            }
        }


        /// <summary>
        /// 背景颜色。
        /// </summary>

        public System.Drawing.Color BackgroundColor
        {
            // Fills the screen buffer before each frame is composed, and the preview bitmap in
            // MoveRender; layer output from m_ImageCache is drawn over it.
            get
            {
                return m_BackgroundColor;
            }
            set
            {
                m_BackgroundColor = value;
            }
        }

        private float m_BackgroundTransparency = 1;
        /// <summary>
        /// Alpha factor applied when m_ImageCache is drawn onto the screen buffer: 1 keeps the
        /// layers' alpha, and 0.5 halves it so the background colour shows through. Groups and
        /// temporary objects are drawn without it.
        /// </summary>
        public float BackgroundTransparency
        {
            set
            {
                m_BackgroundTransparency = value;
            }
        }



        /// <summary>
        /// Display switches copied into every draw args and print args; the constructor turns all
        /// of them on except IsLineStyles.
        /// </summary>
        private GeoViewAttribues tmpGeoViewAttribues;

        public GeoViewAttribues TmpGeoViewAttribues
        {
            get
            {
                return tmpGeoViewAttribues;
            }
            set
            {
                tmpGeoViewAttribues = value;
            }
        }
        /// <summary>
        /// 获取角度
        /// </summary>
        /// <returns>地图旋转的角度</returns>
        public Angle Angle
        {
            get
            {
                return m_Angle;
            }
            // Setting the angle goes through SetView with the current centre and extent, so the
            // view is refitted and redrawn; the z value passed is always 0.
            set
            {
                SetView(CenterX, CenterY, 0, WorldWidth, WorldHeight, value);
            }
        }

        private Angle m_Angle;

        /// <summary>
        /// 获取地图ID
        /// </summary>
        private string m_MapViewID;

        /// <summary>
        /// Returns m_ViewID, the braced GUID string made in the constructor, which is also passed
        /// to layers as MapviewID.
        /// </summary>
        public string MapViewID
        {
            get
            {
                return m_ViewID;
            }
        }

        /// <summary>
        /// 视图事件
        /// </summary>
        public AMapViewEvents ViewEvents
        {
            // Receives the key and mouse calls after the matching public events have been raised.
            get
            {
                return m_viewEvents;
            }
            set
            {
                m_viewEvents = value;
            }
        }
        #endregion

        #region Window Code
        /// <summary>
        /// Builds the designer layout, the RootWidget, the display switches and a new view id. The
        /// rendering threads and the layer cache are created later, in the Load handler.
        /// </summary>
        public MapView()
        {
            InitializeComponent();
            m_RootWidget = new RootWidget(this);
            tmpGeoViewAttribues.IsText = true;
            tmpGeoViewAttribues.IsFill = true;
            tmpGeoViewAttribues.IsSymbol = true;
            tmpGeoViewAttribues.IsLineStyles = false;
            tmpGeoViewAttribues.IsPatterns = true;
            tmpGeoViewAttribues.IsLineWeights = true;
            tmpGeoViewAttribues.IsRaster = true;
            m_ViewID = "{" + System.Guid.NewGuid().ToString() + "}";
        }

        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        protected override void Dispose(bool disposing)
        {

            // Designer components are disposed here; stopping the render and update threads is
            // done by OnDispose, which MapViewLoad hooks to the Disposed event.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            // Exceptions from the base disposal are swallowed.
            try
            {
                base.Dispose(disposing);
            }
            catch (Exception ex)
            {

            }
        }

        #region Component Designer generated code
        /// <summary> 
        /// 设计器支持所需的方法 - 不要使用代码编辑器修改
        /// 此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // MapView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ControlLightLight;

            this.DoubleBuffered = true;
            this.Name = "MapView";
            this.Size = new System.Drawing.Size(525, 309);
            this.Load += new System.EventHandler(this.MapView_Load);
            this.ResumeLayout(false);
        }
        #endregion



        #endregion
        /// <summary>
        /// 事件
        /// </summary>
        #region
        //自定义地图事件，包括OnClick鼠标点，OnMouseMove鼠标移动，Drag Map地图拖动
        public event OnAfterPaintEventHandler OnAfterPaintEvent;


        /// <summary>
        /// The key events receive the shared eventArgs object, which also still carries the mouse
        /// fields of the last mouse event.
        /// </summary>
        public event OnKeyDownEventHandler OnKeyDownEvent;

        public event OnKeyPressEventHandler OnKeyPressEvent;

        public event OnKeyUpEventHandler OnKeyUpEvent;

        /// <summary>
        /// The mouse events receive the shared eventArgs after its button, clicks, delta and both
        /// locations have been refreshed. The exceptions are OnMouseEnterEvent and
        /// OnMouseLeaveEvent, which get it unchanged.
        /// </summary>
        public event OnMouseClickEventHandler OnMouseClickEvent;

        public event OnMouseDBClickEventHandler OnMouseDBClickEvent;

        public event OnMouseDownEventHandler OnMouseDownEvent;

        public event OnMouseLeaveEventHandler OnMouseLeaveEvent;

        public event OnMouseMoveEventHandler OnMouseMoveEvent;

        public event OnMouseUpEventHandler OnMouseUpEvent;

        /// <summary>
        /// Raised by AddViewCommand and by the SetView overload that takes IsCommand, each time
        /// with a freshly built ViewPort2D describing the new view.
        /// </summary>
        public event OnViewChangedEventHandler OnViewChangedEvent;

        public event OnMouseEnterEventHandler OnMouseEnterEvent;

        /// <summary>
        /// Raised by UseEdit.
        /// </summary>
        public event OnContextMenueEventHandler OnContextMenue;
        #endregion
        #region Methods

        /// <summary>
        /// Copies the key code and modifiers into the shared eventArgs, then calls OnKeyDownEvent,
        /// then the view events, then the base handler. Listeners get the same instance every time,
        /// so any value kept from it changes with later input.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            eventArgs.KeyCode = e.KeyCode;
            eventArgs.Alt = e.Alt;

            eventArgs.Ctrl = e.Control;
            eventArgs.Shift = e.Shift;

            if (OnKeyDownEvent != null)
            {
                OnKeyDownEvent(this, eventArgs);

            }
            if (m_viewEvents != null)
            {
                m_viewEvents.OnKeyDown(this, eventArgs);
            }
            base.OnKeyDown(e);

        }

        /// <summary>
        /// Does not refresh eventArgs and does not copy KeyChar, so listeners see the key code and
        /// modifiers of the last key down or key up.
        /// </summary>
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            if (OnKeyPressEvent != null)
            {
                OnKeyPressEvent(this, eventArgs);
            }

            if (m_viewEvents != null)
            {
                m_viewEvents.OnKeyPress(this, eventArgs);
            }
            base.OnKeyPress(e);
        }

        /// <summary>
        /// Same order as OnKeyDown: refresh eventArgs, then the public event, the view events and
        /// the base handler.
        /// </summary>
        protected override void OnKeyUp(KeyEventArgs e)
        {
            eventArgs.KeyCode = e.KeyCode;
            eventArgs.Alt = e.Alt;
            eventArgs.Ctrl = e.Control;
            eventArgs.Shift = e.Shift;

            if (OnKeyUpEvent != null)
            {
                OnKeyUpEvent(this, eventArgs);
            }
            if (m_viewEvents != null)
            {
                m_viewEvents.OnKeyUp(this, eventArgs);
            }

            base.OnKeyUp(e);
        }

        /// <summary>
        /// Fills the shared eventArgs with the click and its world position, then notifies in turn
        /// OnMouseClickEvent, the view events, the base Click handling, each IEvents listener with
        /// the raw args, and each IMapEvents listener with its own MapEventArgs.
        /// </summary>
        protected override void OnMouseClick(MouseEventArgs e)
        {
            eventArgs.Button = e.Button;
            eventArgs.Clicks = e.Clicks;
            eventArgs.Delta = e.Delta;
            eventArgs.WindowLocation = e.Location;
            eventArgs.WindowLocation = new System.Drawing.Point(e.X, e.Y);
            double x, y;
            // World position under the current centre, extent and angle; TransitionToWorld
            // explains the mapping.
            TransitionToWorld(e.X, e.Y, out x, out y);
            eventArgs.WorldLocation = new PointD(x, y, 0);

            if (OnMouseClickEvent != null)
            {
                OnMouseClickEvent(this, eventArgs);
            }
            if (m_viewEvents != null)
            {
                m_viewEvents.OnMouseClick(this, eventArgs);
            }
            base.OnClick(e);
            for (int i = 0; i < m_Events.Count; i++)
                m_Events[i].MouseClick(this, e);
            // GetMapEventArgs builds a new object for each listener, reading the modifier keys at
            // that moment.
            for (int i = 0; i < m_MapEvents.Count; i++)
                m_MapEvents[i].MouseClick(this, GetMapEventArgs(e));
        }

        /// <summary>
        /// Same sequence as OnMouseClick, for a double click.
        /// </summary>
        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            eventArgs.Button = e.Button;
            eventArgs.Clicks = e.Clicks;
            eventArgs.Delta = e.Delta;
            eventArgs.WindowLocation = e.Location;
            eventArgs.WindowLocation = new System.Drawing.Point(e.X, e.Y);
            double x, y;
            TransitionToWorld(e.X, e.Y, out x, out y);
            eventArgs.WorldLocation = new PointD(x, y, 0);


            if (OnMouseDBClickEvent != null)
            {
                OnMouseDBClickEvent(this, eventArgs);
            }
            if (m_viewEvents != null)
            {
                m_viewEvents.OnMouseDBClick(this, eventArgs);
            }
            base.OnMouseDoubleClick(e);
            for (int i = 0; i < m_Events.Count; i++)
                m_Events[i].MouseDoubleClick(this, e);
            for (int i = 0; i < m_MapEvents.Count; i++)
                m_MapEvents[i].MouseDoubleClick(this, GetMapEventArgs(e));
        }

        /// <summary>
        /// eventArgs is passed as the last event left it, so its locations belong to an earlier
        /// event.
        /// </summary>
        protected override void OnMouseEnter(System.EventArgs e)
        {
            if (OnMouseEnterEvent != null)
            {
                OnMouseEnterEvent(this, eventArgs);
            }
            if (m_viewEvents != null)
            {
                m_viewEvents.OnMouseEnter(this, eventArgs);
            }
            base.OnMouseEnter(e);
        }


        /// <summary>
        /// After the public events and the view events, the RootWidget sees the press before the
        /// base handler and the registered listeners.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            eventArgs.Button = e.Button;
            eventArgs.Clicks = e.Clicks;
            eventArgs.Delta = e.Delta;
            eventArgs.WindowLocation = e.Location;
            eventArgs.WindowLocation = new System.Drawing.Point(e.X, e.Y);
            double x, y;
            TransitionToWorld(e.X, e.Y, out x, out y);
            eventArgs.WorldLocation = new PointD(x, y, 0);

            if (OnMouseDownEvent != null)
            {
                OnMouseDownEvent(this, eventArgs);
            }
            if (m_viewEvents != null)
            {
                m_viewEvents.OnMouseDown(this, eventArgs);
            }

            m_RootWidget.OnMouseDown(e);
            base.OnMouseDown(e);
            for (int i = 0; i < m_Events.Count; i++)
                m_Events[i].MouseDown(this, e);
            for (int i = 0; i < m_MapEvents.Count; i++)
                m_MapEvents[i].MouseDown(this, GetMapEventArgs(e));

        }

        /// <summary>
        /// Besides the usual dispatch, marks IsGotFouce and gives RootWidget the move.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            m_IsGotFouce = true;
            eventArgs.Button = e.Button;
            eventArgs.Clicks = e.Clicks;
            eventArgs.Delta = e.Delta;
            eventArgs.WindowLocation = e.Location;
            eventArgs.WindowLocation = new System.Drawing.Point(e.X, e.Y);
            double x, y;
            TransitionToWorld(e.X, e.Y, out x, out y);
            eventArgs.WorldLocation = new PointD(x, y, 0);

            if (OnMouseMoveEvent != null)
            {
                OnMouseMoveEvent(this, eventArgs);
            }
            if (m_viewEvents != null)
            {
                m_viewEvents.OnMouseMove(this, eventArgs);
            }

            m_RootWidget.OnMouseMove(e);
            base.OnMouseMove(e);
            for (int i = 0; i < m_Events.Count; i++)
                m_Events[i].MouseMove(this, e);
            for (int i = 0; i < m_MapEvents.Count; i++)
                m_MapEvents[i].MouseMove(this, GetMapEventArgs(e));
        }

        /// <summary>
        /// Zooms by one ZoomFactor step per wheel event, whatever the size of Delta. The fixed
        /// point is the world point under the cursor, or SelectedX and SelectedY when IsViewCenter
        /// is true. A positive Delta zooms in and any other value zooms out; a request is dropped
        /// when the current scale is already past the limit. The result goes through SetView, and
        /// AddViewCommand records it and raises OnViewChangedEvent.
        /// </summary>
        protected override void OnMouseWheel(System.Windows.Forms.MouseEventArgs e)
        {
            double tmpx;
            double tmpy;
            double tmpWidth;
            double tmpHeight;
            double displayScale = DisplayScale;
            bool outScale = false;
            double newCenterX = m_centerX;
            double newCenterY = m_centerY;

            float windowX = e.X;
            float windowY = e.Y;

            float width = (float)(windowX * m_ZoomFactor);
            float height = (float)(windowY * m_ZoomFactor);
            Matrix m;
            PointF[] pt;
            // In view-centred mode, newCenterX and newCenterY start as the world point at the
            // middle of the control.
            if (IsViewCenter)
            {
                tmpx = m_SelectedX;
                tmpy = m_SelectedY;
                TransitionToWorld(this.Width / 2, this.Height / 2, out newCenterX, out newCenterY);

            }
            else
            {
                TransitionToWorld(e.X, e.Y, out tmpx, out tmpy);
            }

            m_Renderable.IsRender = true;
            //covert
            if (e.Delta > 0)
            {

                // Projected systems compare the stored DisplayScale with the limit. Other systems
                // recompute a scale from the datum's Equatorial value, the world width and the
                // control's pixel width. Either way the check uses the scale before this notch, so
                // the notch that crosses a limit is still applied.
                if (DisplayCoordSystem.CoordSystemType == CoordSystemType.Projection)
                {
                    if (displayScale < m_MinDisplayScale)
                    {

                        outScale = true;
                    }
                }
                else
                {

                    displayScale = 2 * DisplayCoordSystem.Datum.Equatorial * WorldWidth / System.Math.PI / this.Width;

                    if (displayScale < m_MinDisplayScale)
                    {
                        outScale = true;
                    }
                }
                // Past the limit: the view is left as it is and nothing is recorded.
                if (outScale)
                {
                    return;
                }
                tmpWidth = m_Width / m_ZoomFactor;
                tmpHeight = m_Height / m_ZoomFactor;
                width = (float)(windowX * m_ZoomFactor);
                height = (float)(windowY * m_ZoomFactor);
                //centerx,centery
                if (IsViewCenter)
                {
                    // Moves the screen-centre point toward the fixed point by the zoom step. With
                    // the fixed point at x 0, the centre point at x 60 and a factor of 1.2, the
                    // new centre is 0 + 60 / 1.2 = 50. Zooming out in this mode keeps the centre
                    // point unchanged.
                    newCenterX = tmpx + (newCenterX - tmpx) / m_ZoomFactor;
                    newCenterY = tmpy + (newCenterY - tmpy) / m_ZoomFactor;

                }


            }
            else
            {
                if (DisplayCoordSystem.CoordSystemType == CoordSystemType.Projection)
                {
                    if (displayScale > m_MaxDisplayScale)
                    {

                        outScale = true;
                    }
                }
                else
                {
                    displayScale = 2 * DisplayCoordSystem.Datum.Equatorial * WorldWidth / System.Math.PI / this.Width;

                    if (displayScale > m_MaxDisplayScale)
                    {

                        outScale = true;
                    }
                }
                if (outScale)
                {
                    return;
                }
                // Zooming out multiplies the extent: a 100 by 60 view becomes 120 by 72 with a
                // factor of 1.2.
                tmpWidth = m_Width * m_ZoomFactor;
                tmpHeight = m_Height * m_ZoomFactor;
                width = (float)(windowX / m_ZoomFactor);
                height = (float)(windowY / m_ZoomFactor);
            }

            if (!m_IsViewCenter)
            {
                // The matrix is built for the new extent, with the fixed world point paired with
                // the cursor position. Inverting it and mapping the control's middle pixel gives
                // the world centre that SetView receives.
                m = MakeMatrix.CreateMartix(this.Width, this.Height, (float)tmpWidth, (float)tmpHeight, m_Angle, new PointF((float)tmpx, (float)tmpy), new PointF(e.X, e.Y));
                pt = new PointF[1];
                pt[0] = new PointF(this.Width / 2, this.Height / 2);
                m.Invert();
                m.TransformPoints(pt);

                SetView(pt[0].X, pt[0].Y, 0, tmpWidth, tmpHeight, Angle);

            }
            else
            {
                SetView(newCenterX, newCenterY, 0, tmpWidth, tmpHeight, default(Angle));
            }

            // SetView has already updated the scale; AddViewCommand records the new view and
            // raises OnViewChangedEvent.
            GetMapViewScale();
            AddViewCommand();
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            // eventArgs is refreshed only when OnMouseUpEvent has subscribers, and the view events
            // get no mouse-up call.
            double x, y;

            if (OnMouseUpEvent != null)
            {
                eventArgs.Button = e.Button;
                eventArgs.Clicks = e.Clicks;
                eventArgs.Delta = e.Delta;
                eventArgs.WindowLocation = e.Location;
                eventArgs.WindowLocation = new System.Drawing.Point(e.X, e.Y);
                TransitionToWorld(e.X, e.Y, out x, out y);
                eventArgs.WorldLocation = new PointD(x, y, 0);
                OnMouseUpEvent(this, eventArgs);
            }

            m_RootWidget.OnMouseUp(e);
            base.OnMouseUp(e);
            for (int i = 0; i < m_Events.Count; i++)
                m_Events[i].MouseUp(this, e);
            for (int i = 0; i < m_MapEvents.Count; i++)
                m_MapEvents[i].MouseUp(this, GetMapEventArgs(e));
            // Taking focus on release lets the following key events reach this control.
            this.Focus();
        }

        /// <summary>
        /// Listeners get args with no button and with Cursor.Position, which is in screen
        /// coordinates, as the location; GetMapEventArgs converts that location to world
        /// coordinates as if it were a client position.
        /// </summary>
        protected override void OnMouseLeave(EventArgs e)
        {
            if (OnMouseLeaveEvent != null)
            {
                OnMouseLeaveEvent(this, eventArgs);
            }

            base.OnMouseLeave(e);
            for (int i = 0; i < m_Events.Count; i++)
                m_Events[i].MouseLeave(this, e);
            Keyboard keyboard = new Keyboard();
            for (int i = 0; i < m_MapEvents.Count; i++)
                m_MapEvents[i].MouseLeave(
                    this, GetMapEventArgs(
                    new MouseEventArgs(
                    MouseButtons.None,
                    0,
                    Cursor.Position.X,
                    Cursor.Position.Y,
                    0)));

        }

        /// <summary>
        /// Resize handler, wired to SizeChanged in MapView_Load. A zero width or height suspends
        /// both threads, which ChangeRenderThreadState and ChangeUpdataThreadState resume later.
        /// Otherwise m_ImageCache is replaced by a bitmap of the new size, and SetView with the
        /// current state refits the extent to the new aspect ratio and wakes the render thread.
        /// </summary>
        protected void OnViewSizeChanged(System.EventArgs e)
        {
            try
            {
                if (this.Disposing || this.IsDisposed)
                    return;
                if (this.Width == 0 || this.Height == 0)
                {
                    m_UpdateThread.Suspend();
                    m_RenderThread.Suspend();
                    return;
                }
                //图片缓存
                try
                {
                    if (m_ImageCache != null)
                    {
                        // The lock is taken on the bitmap that is about to be replaced.
                        lock (m_ImageCache)
                        {
                            m_ImageCache = new Bitmap(this.Width, this.Height);
                            m_CacheGraphics = Graphics.FromImage(m_ImageCache);
                        }
                    }
                    else
                    {
                        m_ImageCache = new Bitmap(this.Width, this.Height);
                        m_CacheGraphics = Graphics.FromImage(m_ImageCache);
                    }
                }
                catch
                {
                }


                // Marks the layers dirty so the next frame redraws them at the new size.
                m_IsRender = true;
                SetView(m_centerX, m_centerY, 0, m_Width, m_Height, m_Angle);
            }
            catch
            {
            }
        }


        /// <summary>
        /// Copies the last composed frame to the screen, stretched to the client size. The buffer
        /// lock keeps the copy from overlapping the render loop's composition; before the first
        /// frame there is no buffer and nothing is drawn.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            if (this.Disposing || this.IsDisposed)
                return;
            base.OnPaint(e);
            if (null != m_CacheBuffer)
            {
                lock (m_CacheBuffer)
                {
                    try
                    {
                        if (m_CacheBuffer != null)
                        {
                            Rectangle destRect = new Rectangle(0, 0, this.Width, this.Height);
                            e.Graphics.DrawImage(m_CacheBuffer, destRect);
                        }
                    }
                    catch (Exception ex)
                    {
                    }
                }
            }

        }

        protected override void OnLostFocus(EventArgs e)
        {
            m_Focused = false;
            base.OnLostFocus(e);
        }

        protected override void OnGotFocus(EventArgs e)
        {
            m_Focused = true;
            base.OnGotFocus(e);
        }

        /// <summary>
        /// Changes only the m_Focused flag; it does not move input focus.
        /// </summary>
        public void GetFocus()
        {
            m_Focused = true;
        }

        public void LostFocus()
        {
            m_Focused = false;
        }

        /// <summary>
        /// Layers are rendered in list order, so an object added later draws over earlier ones. The
        /// object must be a BaseExtension.
        /// </summary>
        public void AddObject(Object obj)
        {
            objects.Add(obj);
        }

        /// <summary>
        /// A separately cached overlay with its own 32-bit ARGB bitmap, Graphics and Renderable.
        /// The render loop redraws the bitmap only while the group's Renderable reports IsRender,
        /// but draws it over the layers on every frame, so a group that rarely changes costs only a
        /// bitmap copy.
        /// </summary>
        private class RenderableObjectGroup
        {
            public object RenderObject;

            public Bitmap BitmapData;

            public Graphics Graphics;

            public string ID;

            public Renderable Renderable = new Renderable();

            public RenderableObjectGroup(int Width, int Height, string ID, object RenderObject)
            {
                BitmapData = new Bitmap(Width, Height, PixelFormat.Format32bppArgb);
                Graphics = Graphics.FromImage(BitmapData);
                this.ID = ID;
                this.RenderObject = RenderObject;
            }

            /// <summary>
            /// Reallocates only when the size differs. The new bitmap starts empty and stays empty
            /// until the group's Renderable next asks for a render.
            /// </summary>
            public void SetViewSize(int Width, int Height)
            {
                if (!((BitmapData.Width == Width) && (BitmapData.Height == Height)))
                {
                    BitmapData = new Bitmap(Width, Height, PixelFormat.Format32bppArgb);
                    Graphics = Graphics.FromImage(BitmapData);
                }
            }
        }

        //折叠面
        private Hashtable m_RenderableObjectGroups = new Hashtable();

        /// <summary>
        /// Returns false and keeps the existing group when the ID is already present. The bitmap is
        /// sized to the control, so it needs a non-zero width and height; a Bitmap with a zero
        /// dimension throws ArgumentException.
        /// </summary>
        public bool AddObjectGroup(object RenderObj, string ID)
        {
            if (m_RenderableObjectGroups.Contains(ID))
            {
                return false;
            }
            else
            {
                RenderableObjectGroup tmpGroup = new RenderableObjectGroup(this.Width, this.Height, ID, RenderObj);

                m_RenderableObjectGroups.Add(ID, tmpGroup);
                return true;
            }
        }


        public void RemoveObject(Object obj)
        {
            objects.Remove(obj);

        }

        public void RemoveAllObject()
        {
            objects.Clear();
        }
        /// <summary>
        /// Number of layers. The loops read it on each iteration, so a layer added or removed
        /// during a pass changes the bound.
        /// </summary>
        public int Count
        {
            get
            {
                return objects.Count;
            }

        }

        /// <summary>
        /// Raises OnContextMenue with the shared eventArgs as the last input left it.
        /// </summary>
        public void UseEdit()
        {
            if (OnContextMenue != null)
            {
                OnContextMenue(this, eventArgs);
            }

        }

        private Image m_Image = null;

        private string m_systemID = String.Empty;

        /// <summary>
        /// Index into the layer list; an out-of-range index throws from ArrayList.
        /// </summary>
        public object GetObject(int index)
        {
            return objects[index];
        }


        /// <summary>
        /// 全图显示
        /// </summary>
        public void Fit()
        {
            // The whole map is the control range; without one there is nothing to fit.
            if (ControlRange == null || ControlRange.Width <= 0 || ControlRange.Height <= 0)
                return;
            double xlow, xhigh, ylow, yhigh;
            xlow = ControlRange.XLow;
            ylow = ControlRange.YLow;
            xhigh = ControlRange.XHigh;
            yhigh = ControlRange.YHigh;
            // The centre is the midpoint and the extent is the full size of ControlRange; SetView
            // then fits it to the aspect ratio. With a range of 10 to 210 by 10 to 110 on a 500 by
            // 300 control, the view becomes centre (110, 60) and 200 by 120.
            SetView((xhigh + xlow) / 2, (yhigh + ylow) / 2, 0, xhigh - xlow, yhigh - ylow, m_Angle);
            // Records the fitted view and raises OnViewChangedEvent.
            AddViewCommand();
        }
        /// <summary>
        /// 获取当前视图四角坐标
        /// </summary>
        /// <param name="x1"></param>
        /// <param name="y1"></param>
        /// <param name="z1"></param>
        /// <param name="x2"></param>
        /// <param name="y2"></param>
        /// <param name="z2"></param>
        /// <param name="x3"></param>
        /// <param name="y3"></param>
        /// <param name="z3"></param>
        /// <param name="x4"></param>
        /// <param name="y4"></param>
        /// <param name="z4"></param>
        public void GetRange(ref double x1, ref double y1, ref double z1, ref double x2, ref double y2, ref double z2,
            ref double x3, ref double y3, ref double z3, ref double x4, ref double y4, ref double z4)
        {
            // Corners counterclockwise from the low-x, low-y corner, taken from the centre and
            // extent alone; Angle is ignored and every z is 0. Centre (50, 50) with an extent of
            // 100 by 60 gives (0, 20), (100, 20), (100, 80), (0, 80).
            x1 = m_centerX - m_Width / 2;
            y1 = m_centerY - m_Height / 2;
            z1 = 0;
            x2 = m_centerX + m_Width / 2;
            y2 = m_centerY - m_Height / 2;
            z2 = 0;
            x3 = m_centerX + m_Width / 2;
            y3 = m_centerY + m_Height / 2;
            z3 = 0;
            x4 = m_centerX - m_Width / 2;
            y4 = m_centerY + m_Height / 2;
            z4 = 0;

        }
        /// <summary>
        /// Grows one side so the box matches the control's height-to-width ratio; neither side ever
        /// shrinks. On a 500 by 300 control the ratio is 0.6: 100 by 100 becomes about 166.67 by
        /// 100, and 200 by 100 becomes 200 by 120.
        /// </summary>
        private void CalcWHByVHScale(double WorldW, double WorldH, out double OutWorldW, out double OutWorldH)
        {
            double _radio = (double)this.Height / (double)this.Width;
            if (WorldH / WorldW > _radio)
            {
                OutWorldH = WorldH;
                OutWorldW = WorldH / _radio;
            }
            else
            {
                OutWorldW = WorldW;
                OutWorldH = WorldW * _radio;
            }
        }
        /// <summary>
        /// Makes the following SetView ignore its centre arguments and reuse LocateCenter.
        /// </summary>
        private void _SetView(double centerX, double centerY, double centerZ, double Width, double Height, Angle Angle)
        {
            ISLocateCenter = true;
            SetView(centerX, centerY, centerZ, Width, Height, Angle);
        }
        /// <summary>
        /// 设置当前视图属性
        /// </summary>
        /// <param name="centerX">中心X</param>
        /// <param name="centerY">中心Y</param>
        /// <param name="centerZ">中心Z</param>
        /// <param name="Width">x范围</param>
        /// <param name="Height">y范围</param>
        /// <param name="Angle">角度</param>
        public void SetView(double centerX, double centerY, double centerZ, double Width, double Height, Angle Angle)
        {
            // Main view setter. It resolves the centre, fits the extent to the control's aspect
            // ratio, keeps the view within ControlRange when one applies, stores the angle,
            // recomputes DisplayScale and wakes both threads. It neither records a command nor
            // raises OnViewChangedEvent; OnMouseWheel, Fit and SetMove call AddViewCommand
            // afterwards. Any exception ends the call without a message.
            try
            {
                // Pending items of the previous view are dropped from the main Renderable's
                // RenderList.
                Renderable.RenderList.Clear();
                if (!ISLocateCenter)
                {
                    LocateCenter.X = centerX;
                    LocateCenter.Y = centerY;
                }
                else
                {
                    centerX = LocateCenter.X;
                    centerY = LocateCenter.Y;
                    ISLocateCenter = false;
                }

                #region 限制中心范围
                #region 临时
                double xlow = centerX - Width / 2; //xlow
                double ylow = centerY - Height / 2;//ylow
                double xhigh = centerX + Width / 2;//xhigh
                double yhigh = centerY + Height / 2; ;//yhigh
                double newWidth = Width;
                double newHeight = Height;
                #endregion
                #endregion


                // ControlRange applies only when every bound is non-zero; otherwise the else
                // branch just fits the aspect ratio around the requested centre.
                if (ControlRange != null && ControlRange.XHigh != 0 && ControlRange.YHigh != 0 && ControlRange.XLow != 0 && ControlRange.YLow != 0)
                {
                    // The range is converted in place into the display system, and its coordinate
                    // system takes the display system's Data; the comparison on later calls
                    // decides whether it is converted again.
                    if (ControlRangeCoordSystem != null && !ControlRangeCoordSystem.Equals(DisplayCoordSystem))
                    {
                        double[,] vectors = new double[2, 3] { { ControlRange.XLow, ControlRange.YLow, 0 }, { ControlRange.XHigh, ControlRange.YHigh, 0 } };
                        ControlRangeCoordSystem.Transform(vectors, DisplayCoordSystem);
                        ControlRange.XLow = vectors[0, 0];
                        ControlRange.YLow = vectors[0, 1];
                        ControlRange.XHigh = vectors[1, 0];
                        ControlRange.YHigh = vectors[1, 1];
                        ControlRangeCoordSystem.Data = DisplayCoordSystem.Data;
                    }
                    //按照高宽比设置宽，限制范围不会超出中心点
                    double tmpCenterX = centerX;
                    double tmpCenterY = centerY;
                    double tmpNewWidth;
                    double tmpNewHeight;
                    // The requested box, grown to the aspect ratio, is what gets compared with the
                    // range.
                    CalcWHByVHScale(Width, Height, out tmpNewWidth, out tmpNewHeight);
                    double xlow_1 = tmpCenterX - tmpNewWidth / 2;
                    double xhigh_1 = tmpCenterX + tmpNewWidth / 2;
                    double ylow_1 = tmpCenterY - tmpNewHeight / 2;
                    double yhigh_1 = tmpCenterY + tmpNewHeight / 2;

                    //控制范围
                    double ControlCenterX = (ControlRange.XLow + ControlRange.XHigh) / 2;
                    double ControlCenterY = (ControlRange.YLow + ControlRange.YHigh) / 2;
                    double nControlWidth = ControlRange.Width;
                    double nControlHeight = ControlRange.Height;

                    double xlow_2 = ControlCenterX - nControlWidth / 2;
                    double xhigh_2 = ControlCenterX + nControlWidth / 2;
                    double ylow_2 = ControlCenterY - nControlHeight / 2;
                    double yhigh_2 = ControlCenterY + nControlHeight / 2;

                    // When the range fits within the requested box on both axes, with one unit of
                    // slack, the view becomes the whole range fitted to the aspect ratio and
                    // centred on it, so zooming out stops at the range. Example: a range of 10 to
                    // 210 by 10 to 110 against a 200 by 120 request on a 500 by 300 control passes
                    // both tests (100 <= 121 and 200 <= 201), giving centre (110, 60) and 200 by
                    // 120.
                    if (nControlHeight <= (tmpNewHeight + 1) && nControlWidth <= (tmpNewWidth + 1))
                    {
                        CalcWHByVHScale(nControlWidth, nControlHeight, out tmpNewWidth, out tmpNewHeight);
                        tmpCenterX = ControlCenterX;
                        tmpCenterY = ControlCenterY;
                    }
                    else
                    {
                        // Otherwise each axis is moved separately. Each delta measures how far a
                        // range edge lies beyond the matching view edge: all are positive when the
                        // view sits inside the range, and a negative one marks an edge the view
                        // crosses. x_Sign and y_Sign flip the deltas on an axis where the view is
                        // larger than the range.
                        int x_Sign = tmpNewWidth > nControlWidth ? -1 : 1;
                        int y_Sign = tmpNewHeight > nControlHeight ? -1 : 1;

                        double delta_y_up = yhigh_2 - yhigh_1;//y轴方向
                        delta_y_up *= y_Sign;
                        double delta_y_down = ylow_1 - ylow_2;//y轴方向
                        delta_y_down *= y_Sign;

                        double delta_x_left = xlow_1 - xlow_2;//x方向
                        delta_x_left *= x_Sign;
                        double delta_x_right = xhigh_2 - xhigh_1;//x方向
                        delta_x_right *= x_Sign;
                        // Only a single crossing edge moves the centre, by that edge's overshoot.
                        // With a range of y 10 to 110, a 50-high view centred at 100 spans 75 to
                        // 125: delta_y_up is -15 and delta_y_down is 65, so the centre drops to 85
                        // and the view spans 60 to 110.
                        if (System.Math.Sign(delta_y_up) * System.Math.Sign(delta_y_down) < 0)
                        {
                            if (delta_y_up < 0)
                                tmpCenterY -= System.Math.Abs(delta_y_up);
                            else if (delta_y_down < 0)
                                tmpCenterY += System.Math.Abs(delta_y_down);
                        }
                        // On x the shift is multiplied by x_Sign. With a range of x 10 to 210, a
                        // 100-wide view centred at 40 spans -10 to 90; delta_x_left is -20, so the
                        // centre moves to 60. A 300-wide view centred at 50 spans -100 to 200
                        // (when the range is taller than the view, so the first branch is
                        // skipped); the flipped delta_x_right is -10, and the centre moves right
                        // by 10 to 60, so the view's right edge meets the range's right edge at
                        // 210.
                        if (System.Math.Sign(delta_x_right) * System.Math.Sign(delta_x_left) < 0)
                        {
                            if (delta_x_left < 0)
                                tmpCenterX += x_Sign * System.Math.Abs(delta_x_left);
                            else if (delta_x_right < 0)
                                tmpCenterX -= x_Sign * System.Math.Abs(delta_x_right);
                        }
                    }
                    // The results are written through the properties, which store the fields
                    // without further checks.
                    CenterX = tmpCenterX;
                    CenterY = tmpCenterY;
                    WorldWidth = tmpNewWidth;
                    WorldHeight = tmpNewHeight;
                }
                else
                {
                    // Without a range, the requested centre is kept and the extent is grown to the
                    // aspect ratio exactly as CalcWHByVHScale does.
                    m_centerX =centerX;
                    m_centerY = centerY;
                    double _radio = (double)this.Height / (double)this.Width;

                    if (Height / Width > _radio)
                    {
                        m_Height = Height;
                        m_Width = m_Height / _radio;
                    }
                    else
                    {
                        m_Width = Width;
                        m_Height = m_Width * _radio;
                    }
                }

                m_Angle = Angle;

                // The scale is recomputed after the extent is final; ChangeUpdataThreadState and
                // ChangeRenderState then wake the threads so the new view is drawn.
                GetMapViewScale();
                ChangeUpdataThreadState();
                ChangeRenderState();
            }
            catch
            {

            }
        }

        /// <summary>
        /// Records the current view by wrapping a ViewPort2D snapshot in a ViewPortCommand appended
        /// to CommandCtrl. Listeners of OnViewChangedEvent then receive a second, separately built
        /// ViewPort2D, so changing the one in the event does not change the recorded command.
        /// </summary>
        public void AddViewCommand()
        {
            eventArgs.ViewPoint2D = new ViewPort2D();
            eventArgs.ViewPoint2D.Center = new PointD(m_centerX, m_centerY, 0);
            eventArgs.ViewPoint2D.WorldWidth = m_Width;
            eventArgs.ViewPoint2D.WorldHeight = m_Height;
            eventArgs.ViewPoint2D.Angle = Angle;
            ViewPort2D ViewArgs = eventArgs.ViewPoint2D;
            ICommand command = new ViewPortCommand(ViewArgs, this);
            CommandCtrl.Append(command);

            if (OnViewChangedEvent != null)
            {
                eventArgs.ViewPoint2D = new ViewPort2D();
                eventArgs.ViewPoint2D.Center = new PointD(m_centerX, m_centerY, 0);
                eventArgs.ViewPoint2D.WorldWidth = m_Width;
                eventArgs.ViewPoint2D.WorldHeight = m_Height;
                eventArgs.ViewPoint2D.Angle = m_Angle;
                OnViewChangedEvent(this, eventArgs);
            }
        }

        /// <summary>
        /// Applies a view without ControlRange, LocateCenter or a command. The threads are woken
        /// first, and with IsCommand false nothing else happens. The aspect test is the reverse of
        /// the other overload: one side shrinks so the box fits inside the request, so 100 by 100
        /// on a 500 by 300 control becomes 100 by 60 rather than about 166.67 by 100.
        /// OnViewChangedEvent is raised, but nothing is appended to CommandCtrl.
        /// </summary>
        public void SetView(double centerX, double centerY, double centerZ, double Width, double Height, Angle Angle, bool IsCommand)
        {
            ChangeThreadState();
            if (!IsCommand)
                return;
            m_centerX = centerX;
            m_centerY = centerY;

            double _radio = (double)this.Height / (double)this.Width;

            if (Height / Width < _radio)
            {
                m_Height = Height;
                m_Width = m_Height / _radio;
            }
            else
            {
                m_Width = Width;
                m_Height = m_Width * _radio;
            }

            m_Angle = Angle;
            GetMapViewScale();
            if (OnViewChangedEvent != null)
            {
                eventArgs.ViewPoint2D = new ViewPort2D();
                eventArgs.ViewPoint2D.Center = new PointD(m_centerX, m_centerY, 0);
                eventArgs.ViewPoint2D.WorldWidth = m_Width;
                eventArgs.ViewPoint2D.WorldHeight = m_Height;
                eventArgs.ViewPoint2D.Angle = m_Angle;
                OnViewChangedEvent(this, eventArgs);
            }

        }

        /// <summary>
        /// 选择集,包括编辑状态下的选择集
        /// </summary>
        private Range m_ChooseSetRange;
        /// <summary>
        /// Selection range, including the selection made while editing; the view only stores it.
        /// </summary>
        public Range ChooseSet
        {
            get { return m_ChooseSetRange; }
            set { m_ChooseSetRange = value; }
        }

        /// <summary>
        /// Reports whether the parent control has focus, so it needs a parent.
        /// </summary>
        private bool focus()
        {
            return this.Parent.Focused;
        }

        /// <summary>
        /// Update thread loop. Every 100 ms, while EnableUpdate is set, it calls Update on each
        /// layer, each object group and each temporary object, in that order. Layers and temporary
        /// objects share one draw args built from the current view. Each group gets draw args bound
        /// to its own Renderable, so a group's state changes also wake the render thread. An
        /// exception ends the current pass, leaving the later objects for the next one.
        /// </summary>
        private void UpdateLayers()
        {
            while (m_Starting && !this.IsDisposed)
            {
                try
                {
                    if (EnableUpdate)
                    {
                        // Create DrawArgs
                        DrawArgs2D drawargs = CreateDrawArgs();
                        // Update gets no Graphics; drawing happens only on the render thread.
                        drawargs.Graphics = null;
                        // Update all layers.

                        for (int i = 0; i < Count; i++)
                        {
                            object UpdateObj = ((BaseExtension)objects[i]).GetExtension(typeof(IRenderable2D));
                            if (UpdateObj == null)
                                continue;
                            ((IRenderable2D)UpdateObj).Update(drawargs);
                        }

                        //要预处理的数据
                        foreach (object key in m_RenderableObjectGroups.Keys)
                        {
                            RenderableObjectGroup tmpRenderable = m_RenderableObjectGroups[key] as RenderableObjectGroup;
                            BaseExtension RenderObj = tmpRenderable.RenderObject as BaseExtension;
                            if (RenderObj == null)
                                continue;
                            object UpdateObj = RenderObj.GetExtension(typeof(IRenderable2D));
                            if (UpdateObj == null)
                                continue;
                            DrawArgs2D drawargs1 = CreateDrawArgs(tmpRenderable.Renderable);
                            ((IRenderable2D)UpdateObj).Update(drawargs1);
                        }

                        for (int i = 0; i < m_TemList.Count; i++)
                        {
                            object UpdateObj = ((BaseExtension)m_TemList[i]).GetExtension(typeof(IRenderable2D));
                            if (UpdateObj == null)
                                continue;
                            ((IRenderable2D)UpdateObj).Update(drawargs);
                        }

                    }
                }
                catch
                {
                }
                // Sleep for 100ms, also after a layer threw.
                System.Threading.Thread.Sleep(100);
            }
        }


        /// <summary>
        /// Draws every layer in list order, then calls DrawText once, after all layer geometry. The
        /// screen frame and Print(DrawArgs2D) both use it.
        /// </summary>
        private void RenderOrPrint(DrawArgs drawargs)
        {
            //预处理
            for (int i = 0; i < Count; i++)
            {
                object renderObj = ((BaseExtension)objects[i]).GetExtension(typeof(IRenderable2D));
                if (renderObj == null)
                    continue;
                ((IRenderable2D)renderObj).Render((DrawArgs2D)drawargs);
            }

            ((DrawArgs2D)drawargs).RenderGeometry.DrawText();
        }

        /// <summary>
        /// 对所有图层进行渲染。
        /// </summary>
        private void RenderAllLayer()
        {
            // Redraws all layers into m_ImageCache. The cache is cleared to transparent because
            // the background colour is laid down later, on the screen buffer. If a layer asks for
            // another view through NextFrameViewRange, SetView applies it and wakes the render
            // thread for another frame. Any exception ends the frame silently.
            try
            {
                // Resets a static counter on BaseExtension at the start of each frame.
                BaseExtension.GetExtensionTime = 0;
                int d = System.Environment.TickCount;

                DrawArgs2D drawargs = CreateDrawArgs();
                CreatRenderArgs(drawargs);
                // The draw args of the last frame are kept in m_DrawArgs.
                m_DrawArgs = drawargs;
                // Draw the data layers.
                m_CacheGraphics.Clear(Color.Transparent);
                m_CacheGraphics.SmoothingMode = SmoothingMode.AntiAlias;
                RenderOrPrint(drawargs);
                if (drawargs.NextFrameViewRange.ViewChanged)
                {
                    SetView(drawargs.NextFrameViewRange.Center.X, drawargs.NextFrameViewRange.Center.Y, drawargs.NextFrameViewRange.Center.Z,
                         drawargs.NextFrameViewRange.WorldWidth, drawargs.NextFrameViewRange.WorldHeight, drawargs.NextFrameViewRange.Angle);
                }
            }
            catch
            {
            }
        }

        private DrawArgs2D CreateDrawArgs()
        {
            return CreateDrawArgs(m_Renderable);
        }


        /// <summary>
        /// Builds draw args from the current view for the given Renderable. ViewRange and
        /// NextFrameViewRange start equal with ViewChanged false, so a layer changes
        /// NextFrameViewRange only to request a new view. DisplayScaleByCoordSystem is world units
        /// per pixel, for example 0.2 for a width of 100 over 500 pixels. DisplayScale comes from
        /// Proportion; for geographic systems with the RADIAN angle type, the width is turned into
        /// degrees first, so a width of π/2 is passed as 90. Other system types leave DisplayScale
        /// at its default.
        /// </summary>
        private DrawArgs2D CreateDrawArgs(Renderable Renderable)
        {
            DrawArgs2D drawargs = new DrawArgs2D();
            ((DrawArgs2D)drawargs).MapviewID = m_ViewID;
            ((DrawArgs2D)drawargs).GeoViewAttribues = tmpGeoViewAttribues;
            ((DrawArgs2D)drawargs).Renderable = Renderable;
            // The handlers are removed first, so each Renderable holds them once however often this runs.
            ((DrawArgs2D)drawargs).Renderable.UpdateState -= new Renderable.ChangeState(ChangeRenderThreadState);
            ((DrawArgs2D)drawargs).Renderable.UpdateDynamicState -= new Renderable.ChangeDynamicState(ChangeDynamicRenderThreadState);
            ((DrawArgs2D)drawargs).Renderable.UpdateState += new Renderable.ChangeState(ChangeRenderThreadState);
            ((DrawArgs2D)drawargs).Renderable.UpdateDynamicState += new Renderable.ChangeDynamicState(ChangeDynamicRenderThreadState);
            ((DrawArgs2D)drawargs).renderableFlag = RenderableFlag.RenderableRenderAlways;

            ((DrawArgs2D)drawargs).DisplayCoordSystem = DisplayCoordSystem;
            ((DrawArgs2D)drawargs).BackgroundColor = m_BackgroundColor;
            ((DrawArgs2D)drawargs).Height = this.Height;
            ((DrawArgs2D)drawargs).Width = this.Width;
            ((DrawArgs2D)drawargs).ViewRange.Angle = Angle;
            ((DrawArgs2D)drawargs).ViewRange.Center = new PointD(m_centerX, m_centerY, 0);
            ((DrawArgs2D)drawargs).ViewRange.WorldHeight = m_Height;
            ((DrawArgs2D)drawargs).ViewRange.WorldWidth = m_Width;

            ((DrawArgs2D)drawargs).ViewRange.ViewHeight = this.Height;
            ((DrawArgs2D)drawargs).ViewRange.ViewWidth = this.Width;
            ((DrawArgs2D)drawargs).ViewRange.Angle = m_Angle;

            ((DrawArgs2D)drawargs).NextFrameViewRange.Angle = Angle;
            ((DrawArgs2D)drawargs).NextFrameViewRange.Center = new PointD(m_centerX, m_centerY, 0);
            ((DrawArgs2D)drawargs).NextFrameViewRange.WorldHeight = m_Height;
            ((DrawArgs2D)drawargs).NextFrameViewRange.WorldWidth = m_Width;

            ((DrawArgs2D)drawargs).NextFrameViewRange.ViewHeight = this.Height;
            ((DrawArgs2D)drawargs).NextFrameViewRange.ViewWidth = this.Width;
            ((DrawArgs2D)drawargs).NextFrameViewRange.Angle = m_Angle;
            ((DrawArgs2D)drawargs).NextFrameViewRange.ViewChanged = false;

            ((DrawArgs2D)drawargs).DisplayScaleByCoordSystem = ((DrawArgs2D)drawargs).ViewRange.WorldWidth / ((DrawArgs2D)drawargs).ViewRange.ViewWidth;
            //m_Application绑定源
            ((DrawArgs2D)drawargs).Application = m_Application;
            if (((DrawArgs2D)drawargs).DisplayCoordSystem != null)
            {
                if (((DrawArgs2D)drawargs).DisplayCoordSystem.CoordSystemType == CoordSystemType.Geographic)
                {

                    double worldWidth = ((DrawArgs2D)drawargs).ViewRange.WorldWidth;
                    if (((DrawArgs2D)drawargs).DisplayCoordSystem.GeographicSetting.AngleType == DataType.RADIAN)
                        worldWidth = worldWidth * 180 / System.Math.PI;

                    ((DrawArgs2D)drawargs).DisplayScale = new Proportion().GetGeographicProportion(worldWidth, ((DrawArgs2D)drawargs).ViewRange.ViewWidth);
                }
                if (((DrawArgs2D)drawargs).DisplayCoordSystem.CoordSystemType == CoordSystemType.Projection)
                {
                    ((DrawArgs2D)drawargs).DisplayScale = new Proportion().GetProjectProportion(((DrawArgs2D)drawargs).ViewRange.WorldWidth, ((DrawArgs2D)drawargs).ViewRange.ViewWidth);
                }

            }
            return drawargs;
        }

        /// <summary>
        /// 创建渲染的参数
        /// </summary>
        /// <param name="drawargs"></param>
        private void CreatRenderArgs(DrawArgs2D drawargs)
        {
            // Binds the draw args to m_CacheGraphics, the layer cache.
            CreatRenderArgs(drawargs, m_CacheGraphics);
        }

        /// <summary>
        /// Adds the drawing side to draw args built by CreateDrawArgs: target Graphics, symbol
        /// library, clip, and the world-to-pixel transform with its inverse. Express.DataScale
        /// becomes DisplayScale over ZoomFactor, for example 12 / 1.2 = 10, and pixelPermm takes
        /// the static mmPerPixel from MapViewLoad. The transform is built like TransitionToWorld's
        /// matrix, with origin (0, 0). Because TransitionToWorld adds the view centre after
        /// inverting that matrix, the transform works on coordinates relative to the view centre.
        /// </summary>
        private void CreatRenderArgs(DrawArgs2D drawargs, Graphics g)
        {
            ((DrawArgs2D)drawargs).DisplayInfo.LineWidthScale = 1;
            ((DrawArgs2D)drawargs).DisplayInfo.TextWidthScale = 1;
            ((DrawArgs2D)drawargs).Graphics = g;
            ((DrawArgs2D)drawargs).Express = m_GeoExpress;
            if (((DrawArgs2D)drawargs).Express != null)
            {
                ((DrawArgs2D)drawargs).Express.DataScale = m_DisplayScale / m_ZoomFactor;
            }
            drawargs.pixelPermm = mmPerPixel;

            //剪裁线范围
            if (ClipCoordSystem != null && Clip != null && ((DrawArgs2D)drawargs).DisplayCoordSystem != null)
            {
                // A clip in another system is converted into the display system once; afterwards
                // ClipCoordSystem equals the display system and this branch is skipped. The clip
                // must be a RectangleGeometry.
                if (!((DrawArgs2D)drawargs).DisplayCoordSystem.Equals(ClipCoordSystem))
                {
                    double[,] tmp = new double[3, 3];

                    RectangleGeometry rect = (RectangleGeometry)Clip;
                    tmp = rect.Vectors;

                    ClipCoordSystem.Transform(tmp, ((DrawArgs2D)drawargs).DisplayCoordSystem);

                    ClipCoordSystem = ((DrawArgs2D)drawargs).DisplayCoordSystem;
                }
            }
            ((DrawArgs2D)drawargs).Clip = Clip;
            // The rectangle's four corners from RectangleToPof become the Region_Clip handed to
            // the layers.
            if (Clip != null)
            {
                RectangleGeometry clip = Clip as RectangleGeometry;
                PointF[] pt = RectangleToPof(clip);

                GraphicsPath gp = new GraphicsPath(FillMode.Alternate);
                gp.AddPolygon(pt);
                ((DrawArgs2D)drawargs).Region_Clip = new Region(gp);

            }
            ((DrawArgs2D)drawargs).Graphics.Transform = MakeMatrix.CreateMartix(((DrawArgs2D)drawargs).Width, ((DrawArgs2D)drawargs).Height, (float)((DrawArgs2D)drawargs).ViewRange.WorldWidth, (float)((DrawArgs2D)drawargs).ViewRange.WorldHeight, ((DrawArgs2D)drawargs).ViewRange.Angle, new PointF(0, 0));


            ((DrawArgs2D)drawargs).RenderGeometry = (TALDANEX.Map.Rendering.IRenderGeometry)new TALDANEX.Map.RenderGeometry.RenderGeometry(drawargs);
            ((DrawArgs2D)drawargs).RetrorseMatrix = ((DrawArgs2D)drawargs).Graphics.Transform.Clone();
            ((DrawArgs2D)drawargs).RetrorseMatrix.Invert();
            // With a clip set, the Graphics clip is reset to an infinite region, so clipping is
            // left to the layers through Region_Clip.
            if (Clip != null)
            {
                if (((DrawArgs2D)drawargs).Graphics != null)
                {
                    ((DrawArgs2D)drawargs).Graphics.Clip = new Region();//初始化剪裁区


                }
            }
        }


        /// <summary>
        /// 更新显示
        /// </summary>
        ///
        private void RenderLayers()
        {
            // Render thread loop. It resizes the screen buffer, redraws dirty layers into
            // m_ImageCache, composes groups and temporary objects, pushes the result to the
            // screen, and then waits until a Change*ThreadState call wakes it.
            try
            {
                // The loop ends when OnDispose clears m_Starting, and it also returns once the
                // control is disposed.
                while (m_Starting)
                {
                    if (this.IsDisposed || this.Disposing)
                        return;
                    // While the control is hidden, the loop polls every 10 ms instead of drawing.
                    if (!this.Visible)
                    {
                        System.Threading.Thread.Sleep(10);
                        continue;
                    }
                    #region if (m_CacheBuffer != null)
                    try
                    {
                        if (m_CacheBuffer != null)
                        {
                            lock (m_CacheBuffer)
                            {
                                // The screen buffer follows the control size. At a zero width or
                                // height the old buffer is kept, since a Bitmap cannot have a zero
                                // dimension.
                                if (!(m_CacheBuffer.Width == this.Width && m_CacheBuffer.Height == this.Height &&
                                      m_CacheBufferGraphics != null))
                                {
                                    if (this.Width == 0 || this.Height == 0) { }
                                    else
                                    {
                                        // The Graphics is made before the buffer is handed on: when OnPaint draws the
                                        // bitmap while its Graphics is made, libgdiplus leaves that Graphics drawing
                                        // elsewhere, and the view stayed white until the next resize.
                                        Bitmap buffer = new Bitmap(this.Width, this.Height, PixelFormat.Format32bppArgb);
                                        m_CacheBufferGraphics = Graphics.FromImage(buffer);
                                        m_CacheBuffer = buffer;
                                    }
                                }
                            }
                        }
                        else
                        {
                            // First pass: the buffer is created here, so the buffer and its
                            // Graphics exist only after the render thread has run once with a
                            // non-zero size.
                            if (this.Width == 0 || this.Height == 0) { }
                            else
                            {
                                Bitmap buffer = new Bitmap(this.Width, this.Height, PixelFormat.Format32bppArgb);
                                m_CacheBufferGraphics = Graphics.FromImage(buffer);
                                m_CacheBuffer = buffer;
                            }
                        }
                    }
                    catch
                    {
                    }
                    #endregion
                    try
                    {
                        // While the main Renderable reports Operation, the frame is skipped and
                        // the loop starts over.
                        if (Renderable.Operation)
                            continue;
                        if (m_IsRender || m_IsDynamicRender)
                        {
                            // The dirty flags are cleared before the frame, so a request made
                            // while it renders is kept and gives another frame. They are cleared
                            // only when IsRenderStart is true. With IsRenderStart false the thread
                            // keeps re-rendering and never suspends.
                            if (IsRenderStart)
                            {
                                m_IsRender = false;
                                m_IsDynamicRender = false;
                            }
                            RenderAllLayer();
                        }
                        // g is null until a buffer has been created.
                        Graphics g = m_CacheBufferGraphics;
                        if (g == null)
                            continue;
                        // The frame is composed under the buffer's lock, so OnPaint and DrawImage
                        // never use the buffer while it is drawn into.
                        Bitmap cacheBuffer = m_CacheBuffer;
                        System.Threading.Monitor.Enter(cacheBuffer);
                        try
                        {
                        g.Clear(m_BackgroundColor);
                        // Identity colour matrix except for the alpha scale, which is
                        // BackgroundTransparency.
                        float[][] matrixItems = {
                               new float[] {1, 0, 0, 0, 0},//red
                               new float[] {0, 1,0, 0, 0},//green
                               new float[] {0, 0, 1, 0, 0},//blue
                               new float[] {0, 0, 0, m_BackgroundTransparency, 0}
                                                //, //alpha
                               ,new float[] {0, 0, 0, 0, 1}};

                        ColorMatrix colorMatix = new ColorMatrix(matrixItems);
                        ImageAttributes imageAtt = new ImageAttributes();
                        imageAtt.SetColorMatrix(colorMatix, ColorMatrixFlag.Default, ColorAdjustType.Bitmap);
                        g.DrawImage(m_ImageCache, new Rectangle(0, 0, this.Width, this.Height), 0, 0, this.Width, this.Height,
     GraphicsUnit.Pixel, imageAtt);

                        //绘制透明图层 new 折叠
                        foreach (object key in m_RenderableObjectGroups.Keys)
                        {
                            RenderableObjectGroup tmpRenderable = m_RenderableObjectGroups[key] as RenderableObjectGroup;
                            tmpRenderable.SetViewSize(this.Width, this.Height);
                            if (tmpRenderable.Renderable.IsRender)
                            {
                                DrawArgs2D tmpdrawargs = CreateDrawArgs(tmpRenderable.Renderable);
                                CreatRenderArgs(tmpdrawargs, tmpRenderable.Graphics);
                                // Draw the data layers.
                                //刷新第三方图层时清除
                                tmpRenderable.Graphics.Clear(Color.FromArgb(0, 0, 0, 0));
                                tmpRenderable.Graphics.SmoothingMode = SmoothingMode.AntiAlias;

                                BaseExtension RenderObj = (tmpRenderable.RenderObject as BaseExtension);
                                // A group whose object is not a BaseExtension, or has no
                                // IRenderable2D, is skipped without its bitmap being drawn in this
                                // frame.
                                if (RenderObj == null)
                                    continue;
                                object renderObj = RenderObj.GetExtension(typeof(IRenderable2D));
                                if (renderObj == null)
                                    continue;
                                ((IRenderable2D)renderObj).Render(tmpdrawargs);
                                ((DrawArgs2D)tmpdrawargs).RenderGeometry.DrawText();
                                // A group can request a new view the same way a layer does in
                                // RenderAllLayer.
                                if (tmpdrawargs.NextFrameViewRange.ViewChanged)
                                {
                                    SetView(tmpdrawargs.NextFrameViewRange.Center.X, tmpdrawargs.NextFrameViewRange.Center.Y, tmpdrawargs.NextFrameViewRange.Center.Z,
                                         tmpdrawargs.NextFrameViewRange.WorldWidth, tmpdrawargs.NextFrameViewRange.WorldHeight, tmpdrawargs.NextFrameViewRange.Angle);
                                }
                            }
                            g.DrawImage(tmpRenderable.BitmapData, 0, 0);
                        }
                        // m_tempImage is a copy of the frame with layers and groups but without
                        // temporary objects; MoveRender and DrawImage(null) use it as the pan
                        // preview.
                        Image NewPic;
                        NewPic = new Bitmap(m_CacheBuffer.Width, m_CacheBuffer.Height);

                        Graphics newG = Graphics.FromImage(NewPic);
                        newG.DrawImage(m_CacheBuffer, new PointF(0, 0));
                        newG.Dispose();
                        m_tempImage = NewPic;

                        // Temporary objects are drawn afresh on each pass onto a transparent
                        // bitmap, so they never enter any cache.
                        Image DynamicImage;
                        DynamicImage = new Bitmap(m_CacheBuffer.Width, m_CacheBuffer.Height);

                        Graphics newDG = Graphics.FromImage(DynamicImage);
                        newDG.Clear(Color.FromArgb(0, 0, 0, 0));
                        newDG.SmoothingMode = SmoothingMode.AntiAlias;

                        DrawArgs2D drawargs1 = CreateDrawArgs(Renderable);
                        CreatRenderArgs(drawargs1, newDG);
                        // 编辑工具从这里取得临时对象的绘制参数
                        S_drawArgs2D = drawargs1;

                        for (int i = 0; i < m_TemList.Count; i++)
                        {
                            object renderObj = ((BaseExtension)m_TemList[i]).GetExtension(typeof(IRenderable2D));
                            if (renderObj == null)
                                continue;

                            ((IRenderable2D)renderObj).Render(drawargs1);
                        }

                        g.DrawImage(DynamicImage, new PointF(0, 0));
                        }
                        finally
                        {
                            System.Threading.Monitor.Exit(cacheBuffer);
                        }

                        // Invalidate only queues a paint on the UI thread; OnPaint then takes the
                        // buffer lock to copy the frame.
                        lock (m_CacheBuffer)
                        {
                            this.Invalidate();

                        }

                        if (IsRenderStart && !m_IsRender && !m_IsDynamicRender)
                        {
                            m_Renderable.RenderList.Clear();
                            // The render thread waits here. A SetView or a Renderable state change
                            // must call ChangeRenderThreadState to wake it, or the display stops
                            // updating. The event stays set when the request comes after the flags
                            // were read above, so that request is not lost.
                            m_RenderEvent.WaitOne();
                        }

                        // The main Renderable's flags are cleared after the frame or after the
                        // wait.
                        m_Renderable.IsRender = false;
                        m_Renderable.DynamicRender = false;
                    }

                    catch
                    {
                    }
                }
            }
            catch
            {
            }

        }



        //平移操作其临时图

        public System.Drawing.Image MoveRender(PointF pointF)
        {
            // Pan preview: draws m_tempImage shifted by pointF straight onto the control, over the
            // background colour, without touching the screen buffer. An offset of (20, -10) moves
            // the content 20 pixels right and 10 up. The returned bitmap belongs to the caller.
            // Before the first frame m_tempImage is null, so the DrawImage call throws inside the
            // try and the caller gets a bitmap filled with the background colour.
            Graphics g = this.CreateGraphics();

            Image tmp = new Bitmap(this.Width, this.Height);

            try
            {
                Graphics tmpG = Graphics.FromImage(tmp);
                tmpG.Clear(m_BackgroundColor);
                tmpG.DrawImage(m_tempImage, pointF);
                tmpG.Dispose();
                g.DrawImage(tmp, new PointF(0, 0));
            }
            catch { }
            g.Dispose();
            return tmp;
        }

        /// <summary>
        /// Draws an image into the screen buffer at pt under the buffer's lock and then disposes
        /// it, so ownership of the image passes to this method. A null image draws a clone of
        /// m_tempImage. The control is not invalidated, so the result appears with the next paint.
        /// </summary>
        public void DrawImage(Image image, PointF pt)
        {
            // Locking on the buffer throws if called before the first render has created it.
            lock (m_CacheBuffer)
            {
                try
                {
                    if (image == null)
                        image = m_tempImage.Clone() as Bitmap;
                    m_CacheBufferGraphics.DrawImage(image, pt);
                }
                catch
                {
                }
                finally
                {
                    if (image != null)
                        image.Dispose();
                }
            }
        }

        /// <summary>
        /// Four corners from a rectangle stored as three points, as SetPrintInfo fills them: row 0
        /// is the centre, row 1 the midpoint of the high-x edge, and row 2 the midpoint of one y
        /// edge. Each far side is mirrored through the centre. Centre (50, 50), row 1 (80, 50) and
        /// row 2 (50, 70) give (20, 70), (80, 70), (80, 30), (20, 30).
        /// </summary>
        public static PointF[] RectangleToPof(RectangleGeometry Rectangl)
        {
            PointF[] Point = new PointF[4];
            Point[0].X = (float)(Rectangl.Vectors[0, 0] - (Rectangl.Vectors[1, 0] - Rectangl.Vectors[0, 0]));
            Point[0].Y = (float)Rectangl.Vectors[2, 1];

            Point[1].X = (float)Rectangl.Vectors[1, 0];
            Point[1].Y = (float)Rectangl.Vectors[2, 1];

            Point[2].X = (float)Rectangl.Vectors[1, 0];
            Point[2].Y = (float)(Rectangl.Vectors[0, 1] - (Rectangl.Vectors[2, 1] - Rectangl.Vectors[0, 1]));

            Point[3].X = Point[0].X;
            Point[3].Y = Point[2].Y;

            return Point;
        }

        //线程同步多线程同步访问变量
        //转换矩阵
        private System.Drawing.Drawing2D.Matrix windowMatrix;

        /// <summary>
        /// 世界-->物理屏
        /// </summary>
        /// <param name="point">世界坐标点</param>
        /// <param name="drawargs">绘制参数</param>
        /// <returns>屏幕坐标点</returns>
        public PointF[] TransitionToWdw(PointF[] point, DrawArgs2D drawargs)
        {
            // Maps world to pixel in place on the given array, which is also returned. It uses the
            // draw args' size, extent and centre but the view's own m_Angle, and it overwrites the
            // shared windowMatrix field.
            PointF CenterPoint = new PointF((float)drawargs.ViewRange.Center.X, (float)drawargs.ViewRange.Center.Y);
            windowMatrix = MakeMatrix.CreateMartix(drawargs.Width, drawargs.Height,
                (float)drawargs.ViewRange.WorldWidth, (float)drawargs.ViewRange.WorldHeight, m_Angle,
                CenterPoint);
            windowMatrix.TransformPoints(point);

            return point;
        }


        /// <summary>
        /// The setter resumes or suspends the update thread, and the loop also checks the flag on
        /// each pass. Resume errors, such as on a thread that is not suspended, are swallowed;
        /// setting false needs the thread, which exists only after Load.
        /// </summary>
        public bool EnableUpdate
        {
            get { return m_EnableUpdate; }
            set
            {
                m_EnableUpdate = value;

                if (m_EnableUpdate)
                    try
                    {
                        m_UpdateThread.Resume();
                    }
                    catch
                    {
                    }
                else m_UpdateThread.Suspend();
            }
        }



        //线程同步
        private System.Threading.Thread m_RenderThread;
        /// <summary>
        /// Started in MapViewLoad and stopped by OnDispose.
        /// </summary>
        private System.Threading.Thread m_UpdateThread;
        //绘制请求:Change*ThreadState 置位,空闲的绘制线程等待它
        private System.Threading.AutoResetEvent m_RenderEvent = new System.Threading.AutoResetEvent(false);
        private bool m_EnableUpdate = true;

        /// <summary>
        /// Braced GUID string, set once in the constructor.
        /// </summary>
        private string m_ViewID;
        #endregion

        #region DllImport
        /// <summary>
        /// Win32 GetDeviceCaps and GetDC; GetDC(0) asks for the screen's device context.
        /// </summary>
        [DllImportAttribute("gdi32.dll", EntryPoint = "GetDeviceCaps")]
        private static extern int GetDeviceCaps(
            IntPtr hdc,
            int index);

        [DllImportAttribute("user32.dll", EntryPoint = "GetDC")]
        private static extern IntPtr GetDC(int handle);

        #endregion

        /// <summary>
        /// Runs once at Load, except in the designer. It computes the static mmPerPixel from two
        /// screen device capabilities, creates the layer cache, and starts the update thread at
        /// lowest priority and the render thread at below-normal priority. The cache is created
        /// before the threads start because RenderAllLayer draws into m_CacheGraphics. Both are
        /// background threads, so they do not keep the process alive.
        /// </summary>
        private void MapViewLoad(object sender, System.EventArgs e)
        {
            if (!this.DesignMode)
            {
                int LOGPIXELSY = 4;
                int HORZRES = 8;
                int hdc = GetDeviceCaps(GetDC(0), LOGPIXELSY);
                int hdcRes = GetDeviceCaps(GetDC(0), HORZRES);

                mmPerPixel = (float)(hdcRes) / (float)hdc;

                this.DoubleBuffered = true;

                //单独释放资源
                this.Disposed += new EventHandler(this.OnDispose);

                m_ImageCache = new Bitmap(this.Width, this.Height);
                m_CacheGraphics = Graphics.FromImage(m_ImageCache);

                //开启线程
                m_UpdateThread = new System.Threading.Thread(new ThreadStart(UpdateLayers));
                m_UpdateThread.Name = "Update Thread";
                m_UpdateThread.Priority = ThreadPriority.Lowest;
                m_UpdateThread.IsBackground = true;
                m_UpdateThread.Start();
                m_RenderThread = new System.Threading.Thread(new ThreadStart(RenderLayers));
                m_RenderThread.Name = "Render Thread";
                m_RenderThread.Priority = ThreadPriority.BelowNormal;
                m_RenderThread.IsBackground = true;
                m_RenderThread.Start();
            }
        }

        /// <summary>
        /// 在控件被单独释放时触发该函数
        /// </summary>
        public void OnDispose(object sender, System.EventArgs e)
        {
            // Stops both threads on disposal. m_Starting is cleared and both threads are woken so
            // a waiting or suspended thread sees it. The loop repeats the wake-up, calls
            // ObjectsPool.Pool.SaveObj and sleeps 10 ms until neither thread is alive, then clears
            // the shared download queue, blocking the disposing thread until both loops return.
            m_Starting = false;
            ChangeThreadState();
            while (m_RenderThread.IsAlive || m_UpdateThread.IsAlive)
            {
                m_Starting = false;
                ChangeThreadState();
                ObjectsPool.Pool.SaveObj();
                System.Threading.Thread.Sleep(10);
            }
            TALDANEX.Thread.ThreadPooling.Queue.Clear();
            TALDANEX.Thread.ThreadPooling.Queue.DownLoadRequestCollection.Clear();
        }

        /// <summary>
        /// Idle事件处理，主要功能更新显示
        /// </summary>
        public void OnIdle(object sender, EventArgs e)
        {
            // Redraws the layers into m_ImageCache on the caller's thread; it does not compose the
            // screen buffer or invalidate the control.
            RenderAllLayer();
        }
        /// <summary>
        /// 计算控件物理尺寸，就是将像素尺寸转化为物理尺寸
        /// </summary>
        /// <param name="conTrl"></param>
        /// <param name="screenWidth"></param>
        /// <param name="screenHeight"></param>
        /// <param name="mapViewMilWith"></param>
        /// <param name="mapViewMilHeight"></param>
        private void GetContlSizeMil(Control conTrl, int screenWidth, int screenHeight,
            out double mapViewMilWith, out double mapViewMilHeight)
        {
            // The results use integer arithmetic: each product is divided as an int before
            // conversion to double, so 7 * 3 / 4 gives 5, not 5.25.
            int LOGPIXELSY = 4;
            int VERTSIZE = 6;
            int HORZRES = 8;
            int VERTRES = 10;

            int horzsize = GetDeviceCaps(GetDC(0), LOGPIXELSY);
            int vertsize = GetDeviceCaps(GetDC(0), VERTSIZE);
            int horzres = GetDeviceCaps(GetDC(0), HORZRES);
            int vertres = GetDeviceCaps(GetDC(0), VERTRES);

            mapViewMilWith = horzsize * horzres / screenWidth;
            mapViewMilHeight = vertsize * vertres / screenHeight;
        }

        public void GetMapViewScale()
        {
            // World units per pixel: a 100-unit width on a 500-pixel control gives 0.2. A
            // zero-width control gives infinity, since this is double division.
            m_DisplayScale = m_Width / this.Width;
        }

        /// <summary>
        /// 窗口设备到逻辑设备的坐标转换
        /// </summary>
        /// <param name="windowX"></param>
        /// <param name="windowY"></param>
        /// <param name="worldX"></param>
        /// <param name="worldY"></param>
        public void TransitionToWorld(double windowX, double windowY,
            out double worldX, out double worldY)
        {
            // Pixel to world: the matrix built from the control size, world extent and angle with
            // origin (0, 0) is inverted and applied, and the view centre is added. If the matrix
            // cannot be built or inverted, the result is (0, 0). The shared windowMatrix field is
            // overwritten.
            try
            {
                PointF[] pts = new PointF[1];
                pts[0] = new PointF((float)windowX, (float)windowY);
                PointF point = new PointF(0, 0);
                windowMatrix = MakeMatrix.CreateMartix(this.Width, this.Height, (float)m_Width, (float)m_Height, m_Angle, point);

                windowMatrix.Invert();
                windowMatrix.TransformPoints(pts);
                worldX = pts[0].X + m_centerX;
                worldY = pts[0].Y + m_centerY;
            }
            catch
            {
                worldX = 0;
                worldY = 0;
            }
        }

        /// <summary>
        /// 逻辑设备到窗口设备的坐标转换
        /// </summary>
        /// <param name="worldX"></param>
        /// <param name="worldY"></param>
        /// <param name="windowX"></param>
        /// <param name="windowY"></param>
        public void TransitionToWindow(double worldX, double worldY, out double windowX, out double windowY)
        {
            // World to pixel, the inverse of TransitionToWorld: the centre is subtracted and the
            // same matrix is applied without inversion. Errors give (0, 0).
            try
            {
                PointF[] pts = new PointF[1];
                pts[0] = new PointF((float)(worldX - m_centerX), (float)(worldY - m_centerY));
                PointF point = new PointF(0, 0);
                windowMatrix = MakeMatrix.CreateMartix(this.Width, this.Height, (float)m_Width, (float)m_Height, m_Angle, point);

                windowMatrix.TransformPoints(pts);
                windowX = pts[0].X;
                windowY = pts[0].Y;
            }
            catch
            {
                windowX = 0;
                windowY = 0;
            }
        }

        /// <summary>
        /// Orders located items by ascending Distance with a bubble sort, then keeps the nearest
        /// item and every later one whose floored distance is at most the nearest's floored
        /// distance plus the tolerance. Distances 2.4, 3.9 and 9.1 with a tolerance of 2 give a
        /// limit of 2 + 2 = 4, so 2.4 and 3.9 stay and 9.1 is dropped. A tolerance of 0 keeps
        /// everything. Every element must be a LocateInfo.
        /// </summary>
        private void Sort(ref ArrayList array, double WorldLocateTolerance)
        {
            for (int i = 0; i < array.Count; i++)
            {
                if (array[i] is LocateInfo)
                {
                    for (int j = 0; j < array.Count - 1; j++)
                    {
                        LocateInfo tmpI = (LocateInfo)array[j];
                        LocateInfo tmpII = (LocateInfo)array[j + 1];
                        if (tmpI.Distance >= tmpII.Distance)
                        {
                            LocateInfo tempInfo = tmpI;
                            array[j] = tmpII;
                            array[j + 1] = tempInfo;
                        }
                    }
                }
            }
            ArrayList tempArray = new ArrayList();
            for (int i = 0; i < array.Count; i++)
            {
                LocateInfo tmpII = (LocateInfo)array[0];
                if (i == 0)
                    tempArray.Add(array[i]);
                else
                {
                    LocateInfo tmpI = (LocateInfo)array[i];
                    //不用切换很近的
                    if (WorldLocateTolerance == 0)
                    {
                        tempArray.Add(array[i]);
                    }
                    else if (System.Math.Floor(tmpI.Distance) <= (System.Math.Floor(tmpII.Distance) + WorldLocateTolerance))
                    {
                        tempArray.Add(array[i]);
                    }
                }
            }
            array = tempArray;
        }


        /// <summary>
        /// Row 0 is taken as an absolute point and every later row as an offset from it: rows (10,
        /// 20, 0), (5, 0, 0) and (0, 5, 0) give (10, 20, 0), (15, 20, 0) and (10, 25, 0).
        /// </summary>
        private PointD[] GetPointsFromDoubles(double[,] aDoubles)
        {
            PointD[] result = new PointD[aDoubles.GetLength(0)];
            for (int i = 0; i < result.Length; i++)
            {
                result[i] = new PointD(aDoubles[i, 0], aDoubles[i, 1], aDoubles[i, 2]);
                if (i > 0)
                {
                    result[i] = new PointD(aDoubles[i, 0] + result[0].X,
                        aDoubles[i, 1] + result[0].Y, aDoubles[i, 2] + result[0].Z);
                }
            }
            return result;
        }

        /// <summary>
        /// Axis-aligned bounds of the points; the array needs at least one element.
        /// </summary>
        private Range GetRangFromPoints(PointD[] pointDs)
        {
            double XLow = pointDs[0].X;
            double YLow = pointDs[0].Y;
            double XHigh = XLow;
            double YHigh = YLow;
            for (int i = 1; i < pointDs.Length; i++)
            {
                XLow = System.Math.Min(XLow, pointDs[i].X);
                YLow = System.Math.Min(YLow, pointDs[i].Y);
                XHigh = System.Math.Max(XHigh, pointDs[i].X);
                YHigh = System.Math.Max(YHigh, pointDs[i].Y);
            }
            return new Range(XLow, YLow, XHigh, YHigh);
        }

        /// <summary>
        /// 定位:找出几何所在处的图层对象,按距离由近到远排列。点按 LocateTolerance(像素)的容差,
        /// 线取它经过的对象,面(矩形等)取与它的范围相交的对象
        /// </summary>
        public object[] Locate(Geometry geometry)
        {
            // A point geometry contributes its origin; any other geometry must be a
            // SimpleGeometry, whose Vectors are read as a first point plus offsets.
            PointD[] points;
            if (geometry is PointGeometry)
            {
                TALDANEX.Entities.Geometries.Point origin = ((PointGeometry)geometry).Origin;
                points = new PointD[] { new PointD(origin.X, origin.Y, origin.Z) };
            }
            else
                points = GetPointsFromDoubles(((SimpleGeometry)geometry).Vectors);
            LocateArgs locateArgs = new LocateArgs();
            locateArgs.PointD = points;
            locateArgs.FitterRang = GetRangFromPoints(points);
            // The geometry type picks the method: a point is located as a point, a polyline as a
            // line, and anything else as a polygon.
            if (geometry is PointGeometry)
                locateArgs.LocateMethod = LocateMethod.Point;
            else if (geometry is PolylineGeometry)
                locateArgs.LocateMethod = LocateMethod.Line;
            else
                locateArgs.LocateMethod = LocateMethod.Polygon;

            // Draw args for the current view carry the world tolerance to each layer.
            DrawArgs2D drawargs = CreateDrawArgs();
            // The tolerance in pixels becomes world units at the current scale.
            double worldTolerance = this.Width == 0 ? 0 : m_LocateTolerance * m_Width / this.Width;
            drawargs.Tolerance = worldTolerance;

            ArrayList located = new ArrayList();
            // Layers that are not BaseExtension objects, lack ILocate2D or report Locateable as
            // false are skipped.
            for (int i = 0; i < Count; i++)
            {
                BaseExtension layer = objects[i] as BaseExtension;
                ILocate2D locate = layer == null ? null : layer.GetExtension(typeof(ILocate2D)) as ILocate2D;
                if (locate == null || !locate.Locateable)
                    continue;
                foreach (LocateInfo info in locate.Locate(drawargs, locateArgs))
                    located.Add(info);
            }
            // The same world tolerance drives Sort's distance filter: 6 pixels with a 100-unit
            // width on 500 pixels is 1.2 units.
            if (located.Count > 0)
                Sort(ref located, worldTolerance);
            // The result holds each hit's Located object, nearest first.
            object[] result = new object[located.Count];
            for (int i = 0; i < located.Count; i++)
                result[i] = ((LocateInfo)located[i]).Located;
            return result;
        }


        #region 打印
        /// <summary>
        /// 设置打印信息,args.range为该这个范围的设置图形属性
        /// </summary>
        /// <param name="printArgs"></param>
        private void SetPrintInfo(DrawArgs printArgs)
        {
            // Sets up a page for printing. Frame margins are converted to device units by dividing
            // by DisplayInfo.Zoom and multiplying by DpiX, on both axes, and added to the page
            // margins. The printable box becomes the Graphics clip and ClipRange. The transform
            // maps the map range, less the frame margins, onto the page. The clip box mapped back
            // through the inverse transform is stored in Clip as a three-point RectangleGeometry.
            printArgs.Graphics.Transform = new Matrix();
            float xLow = (float)(printArgs.Margin.Left + printArgs.FrameInfo.LeftMargin / printArgs.DisplayInfo.Zoom * printArgs.Graphics.DpiX);
            float yLow = (float)(printArgs.Margin.Top + printArgs.FrameInfo.TopMargin / printArgs.DisplayInfo.Zoom * printArgs.Graphics.DpiX);
            float scaleWidth, scaleHeight, scaleWidth1, scaleHeight1;

            float width = (float)(printArgs.PageScaleWidth - (printArgs.FrameInfo.LeftMargin + printArgs.FrameInfo.RightMargin) / printArgs.DisplayInfo.Zoom * printArgs.Graphics.DpiX - printArgs.Margin.Left - printArgs.Margin.Right);
            float height = (float)(printArgs.PageScaleHeight - printArgs.Margin.Top - printArgs.Margin.Bottom - (printArgs.FrameInfo.TopMargin + printArgs.FrameInfo.BottomMargin)/printArgs.DisplayInfo.Zoom * printArgs.Graphics.DpiX);
            printArgs.Graphics.Clip = Communal.GetClipRangFromArgs((int)xLow, (int)yLow, (int)width, (int)height);

            Range clipRange = new Range(xLow, yLow, xLow + width, yLow + height);
            printArgs.ClipRange = clipRange;



            PointD centerP = new PointD((printArgs.Range.XHigh - printArgs.FrameInfo.RightMargin + printArgs.Range.XLow + printArgs.FrameInfo.LeftMargin) / 2, (printArgs.Range.YHigh - printArgs.FrameInfo.BottomMargin + printArgs.Range.YLow + printArgs.FrameInfo.TopMargin) / 2, 0);

            width = (float)(printArgs.PageScaleWidth);
            height = (float)(printArgs.PageScaleHeight);
            // Map extent available for drawing: the range less the frame margins, in map units.
            scaleWidth = (float)(printArgs.Range.Width - printArgs.FrameInfo.LeftMargin - printArgs.FrameInfo.RightMargin);
            scaleHeight = (float)(printArgs.Range.Height - printArgs.FrameInfo.TopMargin - printArgs.FrameInfo.BottomMargin);

            xLow = (float)(printArgs.Margin.Left + printArgs.FrameInfo.LeftMargin/printArgs.DisplayInfo.Zoom * printArgs.Graphics.DpiX);
            scaleWidth1 = (float)(printArgs.Margin.Right + printArgs.FrameInfo.RightMargin / printArgs.DisplayInfo.Zoom * printArgs.Graphics.DpiX);
            yLow = (float)(printArgs.Margin.Top + printArgs.FrameInfo.TopMargin / printArgs.DisplayInfo.Zoom * printArgs.Graphics.DpiX);
            scaleHeight1 = (float)(printArgs.Margin.Bottom + printArgs.FrameInfo.BottomMargin / printArgs.DisplayInfo.Zoom * printArgs.Graphics.DpiX);

            //这里留出边界的距离
            printArgs.Graphics.Transform = Communal.GetMatrixFromRange(width, height, scaleWidth, scaleHeight, xLow, scaleWidth1, yLow, scaleHeight1, printArgs.Angle, new System.Drawing.PointF(0, 0));

            // The clip is stored in the layout RectangleToPof reads: centre, midpoint of the
            // high-x edge, midpoint of the high-y edge. A clip box of 100 to 500 by 50 to 350
            // gives (300, 200), (500, 200) and (300, 350) before mapping back.
            RectangleGeometry rect = new RectangleGeometry();
            double x0 = clipRange.XLow;
            double x1 = clipRange.XHigh;
            double y0 = clipRange.YLow;
            double y1 = clipRange.YHigh;
            PointF[] m_Points = new PointF[3];
            m_Points[0].X = (float)((x0 + x1) / 2);
            m_Points[0].Y = (float)((y0 + y1) / 2);
            m_Points[1].X = (float)((x1));
            m_Points[1].Y = (float)((y0 + y1) / 2);
            m_Points[2].X = (float)((x0 + x1) / 2);
            m_Points[2].Y = (float)((y1));
            // The inverse transform takes the device points back to map coordinates.
            Matrix reMatrix = printArgs.Graphics.Transform.Clone();
            reMatrix.Invert();

            reMatrix.TransformPoints(m_Points);
            rect.Vectors[0, 0] = m_Points[0].X;
            rect.Vectors[0, 1] = m_Points[0].Y;
            rect.Vectors[0, 2] = 0;
            rect.Vectors[1, 0] = m_Points[1].X;
            rect.Vectors[1, 1] = m_Points[1].Y;
            rect.Vectors[1, 2] = 0;
            rect.Vectors[2, 0] = m_Points[2].X;
            rect.Vectors[2, 1] = m_Points[2].Y;
            rect.Vectors[2, 2] = 0;

            printArgs.Clip = rect;
        }

        /// <summary>
        /// 打印
        /// </summary>
        /// <param name="printArgs"></param>
        public void Print(DrawArgs2D printArgs)
        {
            // Prints through the screen rendering path. The view is taken from printArgs.Range and
            // the view size from the page scale size, and SetPrintInfo adds the page transform and
            // clip before RenderOrPrint draws all layers and text. Any exception ends printing
            // without a message.
            try
            {
                ViewPort2D viewPoint2D = new ViewPort2D();
                viewPoint2D.Angle = Angle;
                viewPoint2D.Center = new PointD((printArgs.Range.XLow + printArgs.Range.XHigh) / 2, (printArgs.Range.YLow + printArgs.Range.YHigh) / 2, 0);
                viewPoint2D.WorldHeight = printArgs.Range.YHigh - printArgs.Range.YLow;
                viewPoint2D.WorldWidth = printArgs.Range.XHigh - printArgs.Range.XLow;
                if (printArgs.Range == null)
                    printArgs.Range = viewPoint2D.ViewRange;
                printArgs.MapviewID = m_ViewID;
                printArgs.Application = m_Application;
                printArgs.ViewRange.Angle = Angle;
                printArgs.ViewRange.Center = viewPoint2D.Center;
                printArgs.ViewRange.WorldHeight = viewPoint2D.WorldHeight;
                printArgs.ViewRange.WorldWidth = viewPoint2D.WorldWidth;
                // View size in page-scale units, truncated to int.
                printArgs.ViewRange.ViewHeight = (int)printArgs.PageScaleHeight;
                printArgs.ViewRange.ViewWidth = (int)printArgs.PageScaleWidth;
                printArgs.ViewRange.Angle = m_Angle;
                printArgs.renderableFlag = RenderableFlag.RenderableRenderAlways;

                printArgs.RenderGeometry = new TALDANEX.Map.RenderGeometry.RenderGeometry(printArgs);
                printArgs.IsPrint = true;
                printArgs.TmpGeoViewAttribues = tmpGeoViewAttribues;
                SetPrintInfo(printArgs);
                printArgs.RetrorseMatrix = printArgs.Graphics.Transform.Clone();
                printArgs.RetrorseMatrix.Invert();
                RenderOrPrint(printArgs);
            }
            catch
            {
            }
        }
        /// <summary>
        /// 打印
        /// </summary>
        /// <param name="printArgs"></param>
        public void Print(PrintArgs printArgs)
        {
            // Prints through each layer's IPrint extension instead of the render path. When
            // printArgs.Range is null the current view is used, and the second argument to each
            // layer's Print is null.
            ViewPort2D viewPoint2D = new ViewPort2D();
            viewPoint2D.Angle = Angle;
            viewPoint2D.Center = new PointD(m_centerX, m_centerY, 0);
            viewPoint2D.WorldHeight = m_Height;
            viewPoint2D.WorldWidth = m_Width;

            if (printArgs.Range == null)
                printArgs.Range = viewPoint2D.ViewRange;

            printArgs.TmpGeoViewAttribues = tmpGeoViewAttribues;

            for (int i = 0; i < Count; i++)
            {
                object renderObj = ((BaseExtension)objects[i]).GetExtension(typeof(IPrint));
                if (renderObj == null)
                    continue;
                ((IPrint)renderObj).Print(printArgs, null);
            }
        }

        #endregion
        /// <summary>
        /// Static, so every MapView shares it; each MapViewLoad overwrites it.
        /// </summary>
        private static float mmPerPixel;

        //鼠标事件
        private TALDANEX.Types.MapEventArgs GetMapEventArgs(MouseEventArgs e)
        {
            // Builds a new MapEventArgs for one listener: key code None, modifier keys read live
            // from Keyboard, the current viewport, and the pixel and world positions.
            double x, y;
            TransitionToWorld(e.X, e.Y, out x, out y);
            Keyboard keyboard = new Keyboard();
            MapEventArgs mapEventArgs = new MapEventArgs(
                Keys.None,//e.KeyCode, 
                keyboard.AltKeyDown,
                keyboard.CtrlKeyDown,
                keyboard.ShiftKeyDown,
                GetViewPort(),
                e.Button, e.Clicks, e.Delta,
                new System.Drawing.Point(e.X, e.Y),
                new TALDANEX.Types.PointD(x, y, 0));
            return mapEventArgs;
        }

        private TALDANEX.Types.ViewPort2D GetViewPort()
        {
            // Snapshot of the control size, world extent, angle and centre.
            ViewPort2D viewPoint2D =
                new ViewPort2D(this.Width, this.Height, WorldWidth, WorldHeight, m_Angle, new PointD(m_centerX, m_centerY, 0));

            return viewPoint2D;
        }

        public void AddEvent(object Event)
        {
            // An object implementing both IEvents and IMapEvents goes into both lists and receives
            // both kinds of call. List.Add allows duplicates, so registering an object twice calls
            // it twice.
            IEvents tmpEvent = Event as IEvents;
            IMapEvents tmpMapEvent = Event as IMapEvents;
            if (tmpEvent != null)
                m_Events.Add(tmpEvent);
            if (tmpMapEvent != null)
                m_MapEvents.Add(tmpMapEvent);
        }

        public void RemoveEvent(object Event)
        {
            // List.Remove drops one occurrence, so a listener added twice needs two removals.
            IEvents tmpEvent = Event as IEvents;
            IMapEvents tmpMapEvent = Event as IMapEvents;
            if (tmpEvent != null)
                m_Events.Remove(tmpEvent);
            if (tmpMapEvent != null)
                m_MapEvents.Remove(tmpMapEvent);
        }
        private List<IEvents> m_Events = new List<IEvents>();

        private List<IMapEvents> m_MapEvents = new List<IMapEvents>();

        /// <summary>
        /// SizeChanged is wired after MapViewLoad has started the threads, so resizes before Load
        /// do not reach OnViewSizeChanged.
        /// </summary>
        private void MapView_Load(object sender, EventArgs e)
        {
            MapViewLoad(sender, e);


            //本类维护 控件大小改变  

            this.SizeChanged += new EventHandler(this.MapView_SizeChanged);

        }

        private void MapView_SizeChanged(object sender, EventArgs e)
        {

            OnViewSizeChanged(e);
        }

        #region 缓冲面
        /// <summary>
        /// Wakes the render thread, then the update thread; ChangeRenderState and ChangeState both
        /// route here.
        /// </summary>
        public void ChangeThreadState()
        {

            ChangeRenderThreadState();
            ChangeUpdataThreadState();

        }
        public void ChangeUpdataThreadState()
        {
            // Resumes the update thread only when its state is exactly Background and Suspended.
            // Before Load the thread is null, and the exception is swallowed.
            try
            {
                if (m_UpdateThread.ThreadState == (ThreadState.Background | ThreadState.Suspended))
                    m_UpdateThread.Resume();
            }
            catch
            {

            }

        }

        /// <summary>
        /// Marks the layers dirty and wakes the render thread; CreateDrawArgs hooks it to each
        /// Renderable's UpdateState event.
        /// </summary>
        public void ChangeRenderThreadState()
        {
            try
            {
                // The flag is set before the event, so the woken thread sees it. The resume is for
                // a thread that OnViewSizeChanged suspended.
                m_IsRender = true;
                m_RenderEvent.Set();
                if (m_RenderThread != null && m_RenderThread.ThreadState == (ThreadState.Background | ThreadState.Suspended))
                    m_RenderThread.Resume();
            }
            catch
            {
            }
        }

        public void ChangeDynamicRenderThreadState()
        {
            // Same as ChangeRenderThreadState but for dynamic content; it is hooked to
            // UpdateDynamicState.
            try
            {
                m_IsDynamicRender = true;
                m_RenderEvent.Set();
                if (m_RenderThread.ThreadState == (ThreadState.Background | ThreadState.Suspended))
                    m_RenderThread.Resume();
            }
            catch
            {
            }

        }

        public void ChangeRenderState()
        {
            ChangeThreadState();
        }

        /// <summary>
        /// 为平移设置地图视图。
        /// </summary>
        /// <param name="MoveGeometry">平移范围</param>
        /// <param name="MoveAngle">角度</param>
        public void SetMove(TALDANEX.Entities.Geometries.Geometry MoveGeometry, TALDANEX.Types.Angle MoveAngle)
        {
            // Pans to the centre of the geometry's bounding rectangle. Bounds (10, 20) to (30, 60)
            // give centre (20, 40) and a size of 20 by 40; the size only decides which branch
            // SetMove takes.
            TALDANEX.Entities.Geometries.Point MinGeoPoint;
            TALDANEX.Entities.Geometries.Point MaxGeoPoint;

            MoveGeometry.GetMBR(out MinGeoPoint, out MaxGeoPoint);

            TALDANEX.Entities.Geometries.Point CenterGeoPoint = new TALDANEX.Entities.Geometries.Point();
            double width, height;

            CenterGeoPoint.X = (MaxGeoPoint.X - MinGeoPoint.X) / 2 + MinGeoPoint.X;
            CenterGeoPoint.Y = (MaxGeoPoint.Y - MinGeoPoint.Y) / 2 + MinGeoPoint.Y;
            CenterGeoPoint.Z = 0;

            width = System.Math.Abs(MaxGeoPoint.X - MinGeoPoint.X);
            height = System.Math.Abs(MaxGeoPoint.Y - MinGeoPoint.Y);

            SetMove(CenterGeoPoint.X, CenterGeoPoint.Y, CenterGeoPoint.Z, width, height, MoveAngle);
        }

        public void SetMove(double centerX, double centerY, double centerZ, double Width, double Height, Angle Angle)
        {
            // A positive width or height is replaced by the current world extent, so panning keeps
            // the zoom. When both are zero or negative, 300000 is used for each.
            double zero = 0.0;

            if (Width > zero || Height > zero)
            {
                Width = WorldWidth;
                Height = WorldHeight;
            }
            else
            {
                Width = 300000;

                Height = 300000;
            }

            double xLow, yLow, xHigh, yHigh;


            xLow = centerX - Width / 2; //xlow
            yLow = centerY - Height / 2;//ylow
            xHigh = centerX + Width / 2;//xhigh
            yHigh = centerY + Height / 2;//yhigh

            // Each edge outside ControlRange pushes the center back inside by that edge's
            // overshoot. When the box is larger than the range, opposite shifts can both apply.
            // As in SetView, the range applies only when all four bounds are non-zero.
            if (ControlRange != null && ControlRange.XHigh != 0 && ControlRange.YHigh != 0 && ControlRange.XLow != 0 && ControlRange.YLow != 0)
            {
            // Example: with a range of x 10 to 210, a 100-wide view centred at 30 spans -20 to 80,
            // so the centre moves right by 30, to 60.
            if (xLow < ControlRange.XLow)
            {
                centerX += System.Math.Abs(ControlRange.XLow - xLow);
            }
            if (yLow < ControlRange.YLow)
            {
                centerY += System.Math.Abs(ControlRange.YLow - yLow);
            }
            if (xHigh > ControlRange.XHigh)
            {
                centerX -= System.Math.Abs(ControlRange.XHigh - xHigh);
            }
            if (yHigh > ControlRange.YHigh)
            {
                centerY -= System.Math.Abs(ControlRange.YHigh - yHigh);
            }
            }


            // SetView then applies its own ControlRange handling and aspect fit, and
            // AddViewCommand records the result.
            SetView(centerX, centerY, centerZ, Width, Height, Angle);
            AddViewCommand();
        }



        /// <summary>
        /// Another name for ChangeThreadState.
        /// </summary>
        public void ChangeState()
        {
            ChangeThreadState();
        }

        #endregion





    }
}

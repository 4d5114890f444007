/*
 * Registers the map, rotation, toolbar and catalog actions with the host UI and adds the
 * status-bar items that show the readout coordinate system and the mouse position. It also holds
 * the handlers that those actions and menus call. Load must run first: it stores the application,
 * creates the server agent, the status-bar event and the shared settings dialog, and every later
 * handler relies on them. Most handlers swap the active map tool or change the active map view.
 * The full-extent handler merges the bounds of open maps, feature layers and rasters, converted
 * into the display coordinate system, and fits the view to them. The catalog handler builds one
 * window listing map catalogs and a tree of raster models, then reuses it. The coordinate-system
 * handlers update the view or the status readout and save the environment settings both to a
 * per-user XML file and to the server.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using TALDANEX;
using TALDANEX.Types;
using TALDANEX.Frame;
using TALDANEX.Controls;
using TALDANEX.CoordSystem;
using TALDANEX.Entities.MapEntities;
using TALDANEX.Entities.Geometries;
using TALDANEX.Entities;
using TALDANEX.Entities.BaseEntityClass;
using TALDANEX.Map;
using TALDANEX.Map.MapTool;
using TALDANEX.Server.Agent;
using System.IO;
using System.Drawing;
using System.Xml;
using TALDANEX.Entities.Styles;
using TALDANEX.Entities.FeatureEntity;
using System.Collections;
using TALDANEX.Map.Layers;
using TALDANEX.Entities.DataClass;
using TALDANEX.Entities.DataModel;
using TALDANEX.SymbolicToData;
using MessageBox = System.Windows.Forms.MessageBox;

namespace TALDANEX.Plugin.Standard
{
    /// <summary>
    /// Host plugin; its state lives in instance fields shared by Load and the event handlers, so
    /// one instance serves the whole session.
    /// </summary>
    public class MapToolPlugin : IPlugin
    {    
        #region 成员变量
        /// <summary>
        /// Assigned only in Load; every handler dereferences it, so none of them may run before
        /// Load has completed.
        /// </summary>
        TALDANEX.Frame.Application m_Application = null;
        private bool m_IsLoaded = false;
        /// <summary>
        /// Coordinate system used for the status-bar coordinate readout. Load and NewMethod
        /// overwrite its Data string rather than replace the object, and pass this same instance to
        /// m_StatusBarMapEvent.
        /// </summary>
        private CoordSystem.CoordSystem m_CoordSystem = new CoordSystem.CoordSystem();
        private CoordSystem.CoordSystem m_MapFrameProjectionCoordSystem = new CoordSystem.CoordSystem();
        private int projectionFC = 1;

        #region SaveAs中的坐标系统转换数据

        /// <summary>
        /// A new dialog object is created on every Coord_Click, so nothing entered in it carries
        /// over to the next opening.
        /// </summary>
        private CoordSystemTranslate m_CoordSystemTranslate;

        #endregion
        #region 地理坐标系统

        /// <summary>
        /// A single settings dialog created in Load and reused by m_ToolStripSplitButton_Click. Its
        /// coordSystem keeps the last value between clicks and serves as the second fallback when
        /// no stored setting exists.
        /// </summary>
        private CoordSystemSettings tmCSS;
        #endregion
        /// <summary>
        /// Registered with the map's client events in Load; the status-bar handlers set its
        /// CooordSystem to change which system the mouse coordinates are shown in.
        /// </summary>
        private StatusBarMapEvent m_StatusBarMapEvent;

        /// <summary>
        /// Created on first use in SavePicture and kept afterwards, so later saves reuse the same
        /// dialog object.
        /// </summary>
        private SaveFileDialog m_SaveFileDialog;
        /// <summary>
        /// Catalog window. It is built once, while still null; afterwards FormClosing hides it
        /// instead of closing it, so later clicks only show it again.
        /// </summary>
        private Form form;
        bool oneLoad;
        #endregion

        #region 定义私有全局变量
        /// <summary>
        /// Reports T, which starts true and turns false once the status-bar coordinate dialog has
        /// been confirmed with OK.
        /// </summary>
        public bool judge
        {
            get { return T; }
        }
        /// <summary>
        /// Both buttons exist from construction; their Click handlers are attached only when the
        /// catalog form is built, which happens a single time.
        /// </summary>
        private System.Windows.Forms.Button openButton = new Button();
        private System.Windows.Forms.Button closeButton = new Button();
        /// <summary>
        /// Replaced by a new Mapsheet when the catalog form is built. form_SizeChanged resizes
        /// whichever instance the field holds at that moment.
        /// </summary>
        private Mapsheet mapsheet = new Mapsheet();
        /// <summary>
        /// Created in Load from the application's connection; used for the catalog query and for
        /// saving environment settings.
        /// </summary>
        TALDANEX.Server.Agent.ServerCallAgent server;
        #endregion

        #region 数据模型树
        /// <summary>
        /// Root of the raster model tree shown in the catalog window, rebuilt together with the
        /// form.
        /// </summary>
        private DOMModel m_DOMModel;
        #endregion
        #region IPlugin Members
        /// <summary>
        /// Display name the host shows for this plugin.
        /// </summary>
        string IPlugin.Name
        {
            get { return "制图工具"; }
        }

        bool IPlugin.IsLoaded
        {
            get { return m_IsLoaded; }
        }

        /// <summary>
        /// Order matters: m_Application is set first because every following step reads it.
        /// m_IsLoaded is set last, so it becomes true only if every registration step ran without
        /// throwing.
        /// </summary>
        void IPlugin.Load(TALDANEX.Frame.Application TALDANEXApplication)
        {
            m_Application = TALDANEXApplication;

            #region 重设默认地图工具

            // Puts the selection tool in place as the starting tool.
            m_Application.Map.MapToolCtrl.MapTool = new Selected();

            #endregion

            #region 实例化服务
            // The agent is bound to the connection open at load time; later server calls in this
            // class go through it or through new agents on the same connection.
            server = new ServerCallAgent(m_Application.Connection);
            #endregion

            #region 图册功能
            //图册
            ZoomActionMapCatalog cat = new ZoomActionMapCatalog(this);
            // The catalog action, the whole-map action and the network-data action receive this
            // plugin instead of the application, which gives them access to this class's public
            // members such as item_quantu and toolStripmapCatalog_Click.
            m_Application.UI.Actions.AddAction(cat);
            #endregion

            #region 缩放地图
            //选择对象
            ZoomActionSelect select = new ZoomActionSelect(m_Application);
            // Most actions take only the application and work on it directly; each one is
            // registered with the UI action list right after it is constructed.
            m_Application.UI.Actions.AddAction(select);
            //选点
            ZoomActionPointSelect pointselect = new ZoomActionPointSelect(m_Application);
            m_Application.UI.Actions.AddAction(pointselect);
            //选线
            ZoomActionLineSelect lineselect = new ZoomActionLineSelect(m_Application);
            m_Application.UI.Actions.AddAction(lineselect);
            //放大
            ZoomActionEnlarge enlarge = new ZoomActionEnlarge(m_Application);
            m_Application.UI.Actions.AddAction(enlarge);
            //缩小
            ZoomActionEnreduce enreduce = new ZoomActionEnreduce(m_Application);
            m_Application.UI.Actions.AddAction(enreduce);
            //平移
            ZoomActionTranslate translate = new ZoomActionTranslate(m_Application);
            m_Application.UI.Actions.AddAction(translate);
            //全图
            ZoomActionWholeMap wholemap = new ZoomActionWholeMap(this);
            m_Application.UI.Actions.AddAction(wholemap);
            //下一个视图
            ZoomActionNextView nextview = new ZoomActionNextView(m_Application);
            m_Application.UI.Actions.AddAction(nextview);
            //上一个视图
            ZoomActionForeView fore = new ZoomActionForeView(m_Application);
            m_Application.UI.Actions.AddAction(fore);
            //后退
            ZoomActionBack backaction = new ZoomActionBack(m_Application);
            m_Application.UI.Actions.AddAction(backaction);
            //前进
            ZoomActionFore foreaction = new ZoomActionFore(m_Application);
            m_Application.UI.Actions.AddAction(foreaction);
            //旋转
            //旋转270度
            ZoomActionTurn270 zt270 = new ZoomActionTurn270(m_Application);
            m_Application.UI.Actions.AddAction(zt270);
            //旋转90度
            ZoomActionTurn90 zt90 = new ZoomActionTurn90(m_Application);
            m_Application.UI.Actions.AddAction(zt90);
            //旋转180度
            ZoomActionTurn180 zt180 = new ZoomActionTurn180(m_Application);
            m_Application.UI.Actions.AddAction(zt180);
            //旋转动态
            ZoomActionTurn zt = new ZoomActionTurn(m_Application);
            m_Application.UI.Actions.AddAction(zt);
            //旋转归零
            ZoomActionTurn0 zt0 = new ZoomActionTurn0(m_Application);
            m_Application.UI.Actions.AddAction(zt0);
            #endregion

            #region 工具栏
            //全屏
            FullScreenAction FullAction = new FullScreenAction(m_Application);
            m_Application.UI.Actions.AddAction(FullAction);
            //用户意见集
            UserOpinionAction userOpinion = new UserOpinionAction(m_Application);
            m_Application.UI.Actions.AddAction(userOpinion);
            //日志
            UserLogAction UserLogAction = new UserLogAction(m_Application);
            m_Application.UI.Actions.AddAction(UserLogAction);
            //帮助文档
            HelpAction HelpAction = new HelpAction(m_Application);
            m_Application.UI.Actions.AddAction(HelpAction);
            //安全退出
            SafetyExcAction SafetyExcAction = new SafetyExcAction(m_Application);
            m_Application.UI.Actions.AddAction(SafetyExcAction);
            //模块
            ModeViewAction ModeViewAction = new ModeViewAction(m_Application); 
            m_Application.UI.Actions.AddAction(ModeViewAction);

            //坐标系统
            ZoomActionCoordSystem ZoomActionCoordSystem = new ZoomActionCoordSystem(m_Application,this);
            // This action receives both the application and this plugin, so it can reach public
            // members such as NewMethod.
            m_Application.UI.Actions.AddAction(ZoomActionCoordSystem);

            //网络资源

            ZoomActionNetworkData ZoomActionNetworkData = new ZoomActionNetworkData(this);
            m_Application.UI.Actions.AddAction(ZoomActionNetworkData);

            //符号起草
            SymbolicAdministerAction SymbolicAdminAction = new SymbolicAdministerAction(m_Application);
            m_Application.UI.Actions.AddAction(SymbolicAdminAction);

            //JCDMGC图册
            ZoomActionJCDMGCMapCatalog newCat = new ZoomActionJCDMGCMapCatalog(m_Application);
            m_Application.UI.Actions.AddAction(newCat);

            #endregion

            #region 状态条
            //显示当前使用的坐标系
            ToolStripStatusLabel myStatusLabel = new ToolStripStatusLabel();
            // The first label has AutoSize off, so it keeps the fixed 160×22 size set below
            // whatever text it shows.
            myStatusLabel.Name = "m_ToolStripStatusLabel1";
            myStatusLabel.Spring = false;

            myStatusLabel.BorderSides = ToolStripStatusLabelBorderSides.All;
            myStatusLabel.BorderStyle = Border3DStyle.SunkenOuter;
            myStatusLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            myStatusLabel.AutoSize = false;
            myStatusLabel.Size = new Size(160, 22);
            
            m_Application.UI.StatusBar.Items.Add(myStatusLabel);
            //显示当前坐标值
            ToolStripStatusLabel myStatusLabel1 = new ToolStripStatusLabel();
            // The second label has AutoSize on, so its width follows the coordinate text as it
            // changes.
            myStatusLabel1.Name = "ToolStripStatusLabel";
            myStatusLabel1.Spring = false;
            myStatusLabel1.BorderSides = ToolStripStatusLabelBorderSides.All;
            myStatusLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            
            myStatusLabel1.AutoSize = true;
            myStatusLabel1.BorderStyle = Border3DStyle.SunkenOuter;

            m_Application.UI.StatusBar.Items.Add(myStatusLabel1);

            //鼠标移动事件，状态栏数据显示当前鼠标位置的坐标

            m_StatusBarMapEvent = new StatusBarMapEvent(m_Application);
            // Only after this registration does the map pass its client events to
            // m_StatusBarMapEvent.
            m_Application.Map.ClientEvents.AddEvents(m_StatusBarMapEvent);

            // Must be created here: m_ToolStripSplitButton_Click reads tmCSS.coordSystem, so the
            // button click depends on Load having run.
            tmCSS = new CoordSystemSettings();
            // The Data string is copied rather than the object, so later changes to m_CoordSystem
            // leave the view's own display coordinate system unchanged.
            this.m_CoordSystem.Data = m_Application.Map.ActivedMapview.DisplayCoordSystem.Data;
            m_StatusBarMapEvent.CooordSystem = m_CoordSystem;

            // A stored status-bar coordinate setting takes priority over the display system copied
            // just above; when the entry is missing, the display system's data stays in place.
            SettingValue sv = m_Application.Environment.Setting[TALDANEX.Map.EnvironmentPath.GraphicsShowingSettingPathes.StatusBarCoordSystemPath];
            if (sv != null)
            {
                this.m_CoordSystem.Data = (string)sv.Value;
                
                m_StatusBarMapEvent.CooordSystem = m_CoordSystem;

            }

            ToolStripSplitButton tsSplitButton = new ToolStripSplitButton();
            tsSplitButton.Name = "toolStripSplitButton1";
            // A drop-down width of zero leaves only the button part, so clicking anywhere on it
            // runs the Click handler.
            tsSplitButton.DropDownButtonWidth = 0;
            tsSplitButton.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            tsSplitButton.Image = Resource1.zuobiaoxitong;
            this.m_Application.UI.StatusBar.Items.Add(tsSplitButton);
            tsSplitButton.Click += new System.EventHandler(m_ToolStripSplitButton_Click);
            #endregion

            // Reached only when every preceding registration succeeded.
            m_IsLoaded = true;
        }
        #endregion

        #region 事件

        #region 定义地图工具菜单单击事件

        #region 线选
        /// <summary>
        /// Installs a fresh line-selection tool on every click, discarding any state held by the
        /// previous tool.
        /// </summary>
        private void itemxianxuan_Click(object sender, EventArgs e)
        {
            this.m_Application.Map.MapToolCtrl.MapTool = new LineSelected();
        }
        #endregion

        #region 绘点
        /// <summary>
        /// MapTool may hold either a tool name as a string or a MapTool object. If point digitizing
        /// is already active in either form, the handler returns and keeps the current tool;
        /// otherwise it installs a new DigitizePoint. For example, a second click while digitizing
        /// keeps the points already being entered.
        /// </summary>
        private void drawPointClick(object sender, EventArgs e)
        {
            if (m_Application.Map.MapToolCtrl.MapTool != null)
            {
                // The exact-type check comes before the cast, so casting a non-string tool to
                // string cannot throw here.
                if (m_Application.Map.MapToolCtrl.MapTool.GetType() == typeof(System.String))
                {
                    string s = (string)m_Application.Map.MapToolCtrl.MapTool;
                    if (s == "DigitizePoint")
                    {
                        return;
                    }
                }
                else if (m_Application.Map.MapToolCtrl.MapTool.GetType().IsSubclassOf(typeof(TALDANEX.Map.MapTool.MapTool)))
                {
                    if (m_Application.Map.MapToolCtrl.MapTool is DigitizePoint)
                    {
                        return;
                    }
                }
            }
            this.m_Application.Map.MapToolCtrl.MapTool = new DigitizePoint();
        }
        #endregion

        #region 绘圆
        private void toolStripSplitButton1_ButtonClick(object sender, EventArgs e)
        {
            // The circle tool gets the application in its constructor, unlike the parameterless
            // tools used elsewhere.
            this.m_Application.Map.MapToolCtrl.MapTool = new Circumvolve(m_Application);
        }
        #endregion

        #region 绘线
        /// <summary>
        /// Same guard as drawPointClick, applied to the polyline tool by name or by type, so
        /// repeated clicks keep the line being drawn.
        /// </summary>
        private void drawLineClick(object sender, EventArgs e)
        {
            if (m_Application.Map.MapToolCtrl.MapTool != null)
            {
                if (m_Application.Map.MapToolCtrl.MapTool.GetType() == typeof(System.String))
                {
                    string s = (string)m_Application.Map.MapToolCtrl.MapTool;
                    if (s == "PlotPolyline")
                    {
                        return;
                    }
                }
                else if (m_Application.Map.MapToolCtrl.MapTool.GetType().IsSubclassOf(typeof(TALDANEX.Map.MapTool.MapTool)))
                {
                    if (m_Application.Map.MapToolCtrl.MapTool is PlotPolyline)
                    {
                        return;
                    }
                }
            }
            this.m_Application.Map.MapToolCtrl.MapTool = new PlotPolyline();
        }
        #endregion

        #region 选择
        /// <summary>
        /// Besides installing a new selection tool, the view is flagged for rendering so the map is
        /// drawn again.
        /// </summary>
        private void item_Click(object sender, EventArgs e)
        {
            this.m_Application.Map.MapToolCtrl.MapTool = new Selected();
            m_Application.Map.ActivedMapview.Renderable.IsRender = true;
        }
        #endregion

        #region 测量

        /// <summary>
        /// The view is flagged for rendering first and then the length-measuring tool replaces the
        /// current tool.
        /// </summary>
        private void item_Click1(object sender, EventArgs e)
        {
            m_Application.Map.ActivedMapview.Renderable.IsRender = true;
            this.m_Application.Map.MapToolCtrl.MapTool = new MeasureLength();
        }
        #endregion

        #endregion

        #region 定义缩放地图菜单单击时间

        #region 旋转
        /// <summary>
        /// Each rotation handler flags a redraw, replaces the view angle and only then calls
        /// AddViewCommand, so the recorded view already carries the new angle. The four handlers
        /// differ only in the value passed to Angle.FromRadians.
        /// </summary>
        private void 旋转270ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            m_Application.Map.ActivedMapview.Renderable.IsRender = true;
            m_Application.Map.ActivedMapview.Angle = Angle.FromRadians(270);
            m_Application.Map.ActivedMapview.AddViewCommand();
        }

        private void 旋转180ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            m_Application.Map.ActivedMapview.Renderable.IsRender = true;
            m_Application.Map.ActivedMapview.Angle = Angle.FromRadians(180);
            m_Application.Map.ActivedMapview.AddViewCommand();
        }

        private void 旋转90ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            m_Application.Map.ActivedMapview.Renderable.IsRender = true;
            m_Application.Map.ActivedMapview.Angle = Angle.FromRadians(90);
            m_Application.Map.ActivedMapview.AddViewCommand();
        }

        private void 旋转0ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            m_Application.Map.ActivedMapview.Renderable.IsRender = true;
            m_Application.Map.ActivedMapview.Angle = Angle.FromRadians(0);
            m_Application.Map.ActivedMapview.AddViewCommand();
        }
        #endregion

        #endregion

        /// <summary>
        /// Does nothing: the actions, status-bar items and event registration added in Load remain
        /// in place after unloading.
        /// </summary>
        void IPlugin.UnLoad()
        {

        }

        #region 定义放大地图单击时间
        /// <summary>
        /// Each zoom and pan handler installs a new tool object, so any state held by the previous
        /// tool is dropped.
        /// </summary>
        private void itemfada_Click(object sender, EventArgs e)
        {
            this.m_Application.Map.MapToolCtrl.MapTool = new ZoomInMap(m_Application);

        }
        #endregion

        #region 定义缩小地图单击事件
        void itemsuoxiao_Click1(object sender, EventArgs e)
        {
            this.m_Application.Map.MapToolCtrl.MapTool = new ZoomOutMap(m_Application);
        }
        #endregion

        #region 定义数图平移地图单击事件
        void itempingyi_Click2(object sender, EventArgs e)
        {
            this.m_Application.Map.MapToolCtrl.MapTool = new Move();

        }
        #endregion

        #region 定义前进地图单击事件
        /// <summary>
        /// The redraw flag is set before Redo so the view is drawn again after stepping forward
        /// through the view commands.
        /// </summary>
        void itemqianjin_Click3(object sender, EventArgs e)
        {
            m_Application.Map.ActivedMapview.Renderable.IsRender = true;
            m_Application.Map.ActivedMapview.CommandCtrl.Redo();

        }
        #endregion

        #region 定义后退地图单击事件
        /// <summary>
        /// Mirrors the redo handler, stepping back through the same command controller.
        /// </summary>
        void itemhoutui_Click4(object sender, EventArgs e)
        {
            m_Application.Map.ActivedMapview.Renderable.IsRender = true;
            m_Application.Map.ActivedMapview.CommandCtrl.Undo();
        }
        #endregion

        #region 定义四图
        /// <summary>
        /// Fits the active view to everything open. Pass one fills one Range per AllOpenMap entry
        /// and per RasterMap raster. Pass two appends rasters found in MapObjects lists named
        /// "影像数据". Every bound is converted into the view's display coordinate system. The ranges
        /// are then merged by GetRange, and the view is set either to the merged extent or, when a
        /// clip exists, to the clip rectangle. All exceptions are swallowed.
        /// </summary>
        public void item_quantu(object sender, EventArgs e)
        {
            try
            {
                // A freshly constructed Angle is passed to SetView instead of the view's current
                // Angle.
                Angle LookAngle=new Angle();
                object obj = null;
                // Both collections share a single index range. For example, with 3 open maps and 2
                // rasters, xyVector has 5 slots: indexes 0–2 read AllOpenMap, and 3 and 4 read
                // RasterMap[0] and RasterMap[1].
                int xyVectorLength = m_Application.Map.AllOpenMap.Count;
                int rasterVectorLength = m_Application.Map.RasterMap.Count;
                xyVectorLength = xyVectorLength + rasterVectorLength;
                TALDANEX.Server.Agent.ServerCallAgent sca = new ServerCallAgent(m_Application.Connection);
                // When AllOpenMap and RasterMap are both empty, the method returns without looking
                // at MapObjects, even if "影像数据" lists contain rasters.
                if (xyVectorLength > 0)
                {
                    TALDANEX.Types.Range[] xyVector = new Range[xyVectorLength];
                    TALDANEX.Types.Range[] rasterVector = new Range[0];
                    int rasterVectorCount = 0;
                    // An exception in either pass stops both passes, but the slots filled so far
                    // are kept and the merge below still runs on them.
                    try
                    {
                        for (int i = 0; i < xyVectorLength; i++)
                        {
                            if (i < m_Application.Map.AllOpenMap.Count)
                            {
                                if (m_Application.Map.AllOpenMap[i] is GMap)
                                {
                                    obj = m_Application.Map.AllOpenMap[i] as GMap;

                                }
                                else if (m_Application.Map.AllOpenMap[i] is TALDANEX.Map.Layers.FeatureLayer)
                                {
                                    obj = m_Application.Map.AllOpenMap[i] as TALDANEX.Map.Layers.FeatureLayer;
                                }
                            }
                            else
                            {
                                try
                                {
                                    // A failed cast or lookup is ignored, and processing continues
                                    // with the type checks below.
                                    obj = (RasterLayer)m_Application.Map.RasterMap[i - m_Application.Map.AllOpenMap.Count];
                                }
                                catch
                                {

                                }
                            }
                            //赋值给坐标系
                            if (obj is GMap)
                            {
                                CoordSystem.CoordSystem cs = new CoordSystem.CoordSystem();
                                // A GMap's coordinate system is fetched from the server using the
                                // map's CoordinateSysID.
                                cs.Data = sca.QueryCoordSysData(((GMap)obj).Map.CoordinateSysID);
                                // Only the two corners of the bounds, each with z = 0, are
                                // converted; the other two corners are not.
                                double[,] vectors = new double[,] { { ((GMap)obj).XLow, ((GMap)obj).YLow, 0 }, { ((GMap)obj).XHigh, ((GMap)obj).YHigh, 0 } };
                                TALDANEX.Entities.Geometries.Points points = new TALDANEX.Entities.Geometries.Points(vectors, true);
                                // Transform is skipped when the systems match; otherwise points is
                                // converted into the display system and read back below.
                                if (!cs.Equals(m_Application.Map.ActivedMapview.DisplayCoordSystem))
                                {
                                    cs.Transform(points, m_Application.Map.ActivedMapview.DisplayCoordSystem);
                                }
                                // Corner 0 supplies the low values and corner 1 the high values of
                                // the slot's Range.
                                xyVector[i] = new Range();
                                xyVector[i].XLow = points[0].X;
                                xyVector[i].XHigh = points[1].X;
                                xyVector[i].YLow = points[0].Y;
                                xyVector[i].YHigh = points[1].Y;
                            }
                            else if (obj is TALDANEX.Map.Layers.FeatureLayer)
                            {
                                // Feature layers carry their own storage coordinate system, so no
                                // server query is made for them.
                                CoordSystem.CoordSystem cs = ((TALDANEX.Map.Layers.FeatureLayer)obj).StorageCoordSystem;
                                // The bounds are read through the GLayer cast.
                                double[,] vectors = new double[,] { { ((TALDANEX.Map.Layers.GLayer)(TALDANEX.Map.Layers.FeatureLayer)obj).XLow, ((GLayer)(TALDANEX.Map.Layers.FeatureLayer)obj).YLow, 0 }, { ((TALDANEX.Map.Layers.GLayer)(TALDANEX.Map.Layers.FeatureLayer)obj).XHigh, ((GLayer)(TALDANEX.Map.Layers.FeatureLayer)obj).YHigh, 0 } };
                                TALDANEX.Entities.Geometries.Points points = new TALDANEX.Entities.Geometries.Points(vectors, true);
                                if (!cs.Equals(m_Application.Map.ActivedMapview.DisplayCoordSystem))
                                {
                                    cs.Transform(points, m_Application.Map.ActivedMapview.DisplayCoordSystem);
                                }
                                xyVector[i] = new Range();
                                xyVector[i].XLow = points[0].X;
                                xyVector[i].XHigh = points[1].X;
                                xyVector[i].YLow = points[0].Y;
                                xyVector[i].YHigh = points[1].Y;
                            }
                            else if (obj is RasterLayer)
                            {
                                // Raster layers from RasterMap are transformed from their model's
                                // coordinate system, as the raster layers under "影像数据" further down.
                                CoordSystem.CoordSystem cs = new CoordSystem.CoordSystem();
                                // A raster's coordinate system is looked up on the server by its
                                // model's GrangeID.
                                cs.Data = sca.GetCoordSystem(((RasterLayer)obj).m_RasterModelInfo.GrangeID);
                                double[,] vectors = new double[,] {
                                { ((RasterLayer)obj).m_RasterModelInfo.Xlow, 
                                 ((RasterLayer)obj).m_RasterModelInfo.Ylow, 0 },
                                 { ((RasterLayer)obj).m_RasterModelInfo.Xhigh,
                                  ((RasterLayer)obj).m_RasterModelInfo.Yhigh, 0 }
                                };
                                TALDANEX.Entities.Geometries.Points points = new TALDANEX.Entities.Geometries.Points(vectors, true);
                                if (!cs.Equals(m_Application.Map.ActivedMapview.DisplayCoordSystem))
                                {
                                    cs.Transform(points, m_Application.Map.ActivedMapview.DisplayCoordSystem);
                                }
                                xyVector[i] = new Range();
                                xyVector[i].XLow = points[0].X;
                                xyVector[i].XHigh = points[1].X;
                                xyVector[i].YLow = points[0].Y;
                                xyVector[i].YHigh = points[1].Y;
                            }
                        }
                        // Second pass: only RenderableObjectList entries are examined, and only
                        // lists named "影像数据" contribute ranges.
                        for (int i = 0; i < m_Application.Map.MapObjects.Count; i++)
                        {
                            if (m_Application.Map.MapObjects[i] is TALDANEX.Map.Layers.RenderableObjectList)
                            {
                                TALDANEX.Map.Layers.RenderableObjectList objX = (TALDANEX.Map.Layers.RenderableObjectList)m_Application.Map.MapObjects[i];
                                // rasterVector grows by each non-empty list's count, so the
                                // rasters collected from earlier lists are kept.
                                int m = 0;
                                int n = objX.Count;
                                if (n > 0)
                                {
                                    // Every non-empty list enlarges rasterVector by its full
                                    // count, but only RasterLayer entries in "影像数据" lists are
                                    // filled; the slots left over stay null and the merge skips
                                    // them. For example, lists of 3 and 2 items give 5 slots.
                                    m = m + objX.Count;
                                    //遥感地图集
                                    Array.Resize<Range>(ref rasterVector, rasterVector.Length + m);
                                    if (objX.Name == "影像数据")
                                    {
                                        for (int k = 0; k < objX.Count; k++)
                                        {
                                            if (objX.ObjectList[k] is RasterLayer)
                                            {
                                                TALDANEX.Map.Layers.RasterLayer raster = (TALDANEX.Map.Layers.RasterLayer)objX.ObjectList[k];
                                                CoordSystem.CoordSystem cs = new CoordSystem.CoordSystem();
                                                cs.Data = sca.GetCoordSystem(raster.m_RasterModelInfo.GrangeID);

                                                double[,] vectors = new double[,] {
                                                { raster.m_RasterModelInfo.Xlow, raster.m_RasterModelInfo.Ylow, 0 },
                                                { raster.m_RasterModelInfo.Xhigh, raster.m_RasterModelInfo.Yhigh, 0 }
                                                };
                                                TALDANEX.Entities.Geometries.Points points = new TALDANEX.Entities.Geometries.Points(vectors, true);
                                                if (!cs.Equals(m_Application.Map.ActivedMapview.DisplayCoordSystem))
                                                {
                                                    cs.Transform(points, m_Application.Map.ActivedMapview.DisplayCoordSystem);
                                                }
                                                // rasterVectorCount runs across all lists. Because
                                                // the array has already grown by each list's full
                                                // count, the index stays within bounds.
                                                rasterVector[rasterVectorCount] = new Range();
                                                rasterVector[rasterVectorCount].XLow = points[0].X;
                                                rasterVector[rasterVectorCount].XHigh = points[1].X;
                                                rasterVector[rasterVectorCount].YLow = points[0].Y;
                                                rasterVector[rasterVectorCount].YHigh = points[1].Y;
                                                rasterVectorCount++;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    catch
                    {
                    }
                    try
                    {
                        // The result array grows one element at a time. It holds the vector ranges
                        // first and the raster ranges after them.
                        Range[] vectorStore = new Range[0];
                        int putVectorCnt = 0;
                        for (int i = 0; i < xyVectorLength; i++)
                        {
                            if (xyVector[i] != null)
                            {
                                // A range whose four values are all zero counts as empty and is
                                // skipped, as is a slot left null by a skipped or failed entry.
                                if (xyVector[i].XHigh == 0 && xyVector[i].XLow == 0 && xyVector[i].YHigh == 0 && xyVector[i].YLow == 0)
                                {
                                }
                                else
                                {
                                    putVectorCnt = putVectorCnt + 1;
                                    Array.Resize<Range>(ref vectorStore, putVectorCnt);
                                    vectorStore[putVectorCnt - 1] = xyVector[i];
                                }
                            }
                        }
                        int rasterLength = rasterVector.Length;
                        for (int i = 0; i < rasterLength; i++)
                        {
                            if (rasterVector[i] != null)
                            {
                                if (rasterVector[i].XHigh == 0 && rasterVector[i].XLow == 0 && rasterVector[i].YHigh == 0 && rasterVector[i].YLow == 0)
                                {
                                }
                                else
                                {
                                    putVectorCnt = putVectorCnt + 1;
                                    Array.Resize<Range>(ref vectorStore, putVectorCnt);
                                    vectorStore[putVectorCnt - 1] = rasterVector[i];
                                }
                            }
                        }
                        if (vectorStore == null)
                        {
                            return;
                        }
                        // Without any usable extent, the method leaves the view unchanged and
                        // records no view command.
                        if (vectorStore.Length == 0)
                        {
                            return;
                        }
                        Range clip = new Range();
                        // Union of all kept ranges, for example (0..10, 0..5) and (−2..4, 3..8)
                        // give (−2..10, 0..8).
                        clip = GetRange(vectorStore);
                        if (clip == null)
                        {
                            return;
                        }
                        // Without a clip, the view is centred on the union at its full width and
                        // height. For example, X 100..300 and Y 50..150 give centre (200, 100),
                        // width 200 and height 100.
                        if (m_Application.Map.ActivedMapview.Clip == null)
                        {
                            m_Application.Map.ActivedMapview.SetView((clip.XLow + clip.XHigh) / 2, (clip.YLow + clip.YHigh) / 2, 0, clip.XHigh - clip.XLow, clip.YHigh - clip.YLow, LookAngle);
                            m_Application.Map.ActivedMapview.Renderable.IsRender = true;
                        }
                        else
                        {
                            // With a clip present, the merged extent is not used; the view is
                            // fitted to the clip rectangle, taking vertices 0 and 2 as opposite
                            // corners.
                            TALDANEX.Entities.Geometries.Point pointLow = new TALDANEX.Entities.Geometries.Point();
                            TALDANEX.Entities.Geometries.Point pointHigh=new TALDANEX.Entities.Geometries.Point();
                            TALDANEX.Entities.Geometries.Point pointC=new TALDANEX.Entities.Geometries.Point();
                            double[,] vector = new double[4, 2];
                            vector = ((TALDANEX.Entities.Geometries.RectangleGeometry)m_Application.Map.ActivedMapview.Clip).GetVectors();
                            pointC.X = (vector[2, 0] - vector[0, 0]) / 2 + vector[0, 0];
                            pointC.Y = (vector[2, 1] - vector[0, 1]) / 2 + vector[0, 1];
                            double xrange = 0;
                            double yrange = 0;
                            xrange = System.Math.Abs(vector[2, 0] - vector[0, 0]);
                            yrange = System.Math.Abs(vector[2, 1] - vector[0, 1]);
                            double toler = 0;
                            // The larger side is kept and the other is recomputed from the view's
                            // pixel aspect ratio. For example, a clip 400×100 in an 800×600 view
                            // gives yrange = 400 / (800/600) = 300; a clip 100×400 gives xrange =
                            // 400 / (600/800) ≈ 533.
                            if (xrange > toler || yrange > toler)
                            {
                                if (xrange > yrange)
                                {
                                    xrange = xrange * 1;
                                    yrange = xrange / ((double)m_Application.Map.ActivedMapview.Width / (double)m_Application.Map.ActivedMapview.Height);
                                }
                                else
                                {
                                    yrange = yrange * 1;
                                    xrange = yrange / ((double)m_Application.Map.ActivedMapview.Height / (double)m_Application.Map.ActivedMapview.Width);

                                }
                            }
                            // pointC.Z is whatever a new Point holds, since only X and Y were
                            // assigned.
                            m_Application.Map.ActivedMapview.SetView(pointC.X, pointC.Y, pointC.Z, xrange, yrange, LookAngle);
                            m_Application.Map.ActivedMapview.Renderable.IsRender = true;
                        }
                        // Both branches end here, so one view command is recorded per successful
                        // fit.
                        m_Application.Map.ActivedMapview.AddViewCommand();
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
        /// <summary>
        /// Returns the smallest box that covers every range. The first element seeds the box and
        /// each later one widens it. An empty array returns an unset Range, and an exception
        /// partway returns what had been merged so far.
        /// </summary>
        private Range GetRange(Range[] range)
        {
            TALDANEX.Types.Range tmpRange = new Range();
            int len = range.Length;
            // Zero until the first element has been copied; after that, elements only widen the
            // box.
            int flag = 0;
            try
            {
                for (int i = 0; i < len; i++)
                {
                    if (flag != 0)
                    {
                        if (tmpRange.XLow > range[i].XLow)
                        {
                            tmpRange.XLow = range[i].XLow;
                        }
                        if (tmpRange.XHigh < range[i].XHigh)
                        {
                            tmpRange.XHigh = range[i].XHigh;
                        }
                        if (tmpRange.YLow > range[i].YLow)
                        {
                            tmpRange.YLow = range[i].YLow;
                        }
                        if (tmpRange.YHigh < range[i].YHigh)
                        {
                            tmpRange.YHigh = range[i].YHigh;
                        }
                    }
                    else
                    {
                        tmpRange.XLow = range[i].XLow;
                        tmpRange.XHigh = range[i].XHigh;
                        tmpRange.YLow = range[i].YLow;
                        tmpRange.YHigh = range[i].YHigh;
                        flag++;
                    }
                }
            }
            catch
            {
                return tmpRange;
            }
            return tmpRange;
        }
        #endregion

        #region 定义图册菜单单击事件
        /// <summary>
        /// Builds the catalog window on the first call only. Later calls skip straight to Show,
        /// because closing merely hides the form.
        /// </summary>
        public void toolStripmapCatalog_Click(object sender, EventArgs e)
        {
            if (form == null)
            {
                form = new Form();
                try
                {
                    form.Name = "Tree";
                    form.Text = "图册";
                    form.MaximizeBox = false;
                    form.MinimizeBox = false;
                    form.StartPosition = FormStartPosition.CenterScreen;
                    // The handler is attached before Size is set, so the size change below runs
                    // form_SizeChanged and positions the buttons before they are added to the
                    // form.
                    form.SizeChanged += new EventHandler(form_SizeChanged);
                    form.Size = new Size(300, 330);
                    // The starting size is the minimum, so the window can grow to 800×500 but
                    // never shrink below 300×330.
                    form.MinimumSize = form.Size;
                    form.MaximumSize = new Size(800, 500);
                    form.ShowIcon = false;
                    form.TopMost = false;
                    form.FormBorderStyle = FormBorderStyle.SizableToolWindow;
                    form.ShowInTaskbar = false;
                    form.FormClosing += new FormClosingEventHandler(form_FormClosing);
                }
                catch
                {
                }
                // Layout is suspended while the controls are added and resumed once at the end.
                form.SuspendLayout();
                mapsheet = new Mapsheet();
                // Leaves 15 px at the side and 65 px at the bottom for the buttons, which sit 60
                // px above the form's bottom edge. A 300×330 form gives a 285×265 sheet.
                mapsheet.SetBounds(0, 0, form.Width - 15, form.Height - 65);
                mapsheet.MouseClick += new MouseEventHandler(mapsheet_MouseClick);
                mapsheet.ViewCategoryMode =MapSheetCategoryMode.Map;
                mapsheet.Name = "图层";
                mapsheet.Application = m_Application;
                mapsheet.AddColumns("Name", "名称", 200, false, false);

                ServerCallAgent catalogServer = new ServerCallAgent(m_Application.Connection);
                //最外层的图册目录
                MapCatalog cat = new MapCatalog();
                cat.SetAttrByName("Name", "图册");
                cat.ObjectID = "{00000000-0000-0000-0000-000000000001}";
                cat.SetAttrByName("SystemID", m_Application.Connection.SystemID);
                // Uses the agent created in Load, so this handler also depends on Load having run
                // first.
                TALDANEX.Entities.MapEntities.MapCatalogs ctg = server.GetMapCataLogsByOwnerID(cat.ObjectID, m_Application.Connection.SystemID);
                // A null result or a failed item is swallowed, so the sheet may show no catalogs
                // but the raster tree is still built.
                try
                {
                    for (int i = 0; i < ctg.Count; i++)
                    {
                        mapsheet.AddObject(ctg[i]);
                    }
                }
                catch { }
                // 影像模型树:根节点“影像”下是属于它的各个模型
                m_DOMModel = new DOMModel();
                // Root of the raster tree. CreateNodes fills it recursively before CreateModelTree
                // adds it after the catalog rows.
                m_DOMModel.Alias = "影像";
                m_DOMModel.ID = "{00000000-0000-0000-0000-000000000000}";
                CreateNodes(m_DOMModel);
                CreateModelTree();
                form.Controls.Add(mapsheet);
                this.openButton.Text = "打开";
                this.openButton.Click += new EventHandler(openButton_Click);
                form.Controls.Add(this.openButton);
                this.closeButton.Text = "关闭";
                this.closeButton.Click += new EventHandler(closeButton_Click);
                form.Controls.Add(this.closeButton);
                form.ResumeLayout(true);
            }
            // The active map view is passed as owner every time the form is shown.
            form.Show(m_Application.Map.ActivedMapview);            
        }
        /// <summary>
        /// Adds the fully built raster tree as one object, after the catalog entries already in the
        /// sheet.
        /// </summary>
        private void CreateModelTree()
        {
            mapsheet.Application = m_Application;

            mapsheet.AddObject(m_DOMModel);
        }

        //创建节点内容 用来创建子节点
        private void CreateNodes(TALDANEX.Entities.DataModel.DOMModel tmpDOMModel)
        {
            // Children are queried by the parent's ID. Only children whose GetExtension(IList) is
            // non-null are kept and recursed into, so a model without that extension is dropped
            // together with all of its descendants. Each level opens its own agent on the same
            // connection.
            DOMModel[] tmpDOMModels = new ServerCallAgent(m_Application.Connection).DOMQueryModelByOwnerID(tmpDOMModel.ID);

            if (tmpDOMModels != null)
            {
                for (int i = 0; i < tmpDOMModels.Length; i++)
                {
                    System.Collections.IList obj = (System.Collections.IList)tmpDOMModels[i].GetExtension(typeof(System.Collections.IList));

                    if (obj != null)
                    {
                        CreateNodes(tmpDOMModels[i]);

                        tmpDOMModel.DommodelList.Add(tmpDOMModels[i]);
                    }
                }
            }
        }

        /// <summary>
        /// Keeps the sheet and buttons anchored to the bottom-right corner. At a width of 300, Open
        /// starts at x = 140 and Close at x = 210, both 60×23 and 60 px above the bottom.
        /// </summary>
        private void form_SizeChanged(object sender, EventArgs e)
        {
            mapsheet.SetBounds(0, 0, form.Width - 15, form.Height - 65);
            this.openButton.SetBounds(form.Width - 160, form.Height - 60, 60, 23);
            this.closeButton.SetBounds(form.Width - 90, form.Height - 60, 60, 23);
        }
        /// <summary>
        /// Opens only the first selected item: a Map through "OpenStaticMap", or a raster DOMModel
        /// through "OpenRasterMap". Any non-null selection, including other types, then returns
        /// focus to the map view and hides the window. An empty or null selection shows a prompt
        /// and leaves the window open.
        /// </summary>
        public void openButton_Click(object sender, EventArgs e)
        {
            if (mapsheet.Selection != null)
            {
                if (mapsheet.Selection.Count > 0)
                {
                    object obj = mapsheet.Selection[0];
                    if (obj == null)
                    {
                        MessageBox.Show("请先选择图再进行打开!", "提示");
                    }
                    else
                    {
                        if (obj is TALDANEX.Entities.MapEntities.Map)
                        {
                            TALDANEX.Entities.MapEntities.Map item = obj as TALDANEX.Entities.MapEntities.Map;
                            if (item == null)
                            {
                                MessageBox.Show("请先选择图再进行打开!", "提示");
                                return;
                            }
                            TALDANEX.Controls.MapClient.AppFunCtrl appFun =
                                (TALDANEX.Controls.MapClient.AppFunCtrl)m_Application.Map.AppFunCtrl;
                            // The argument joins the map's ObjectID and the connection's SystemID
                            // with a colon, giving "<ObjectID>:<SystemID>".
                            appFun.ExecuteFunction("OpenStaticMap", item.ObjectID + ":" +
                                    m_Application.Connection.SystemID);
                        }
                        else if (obj is DOMModel)
                        {
                            TALDANEX.Entities.DataModel.DOMModel item = obj as TALDANEX.Entities.DataModel.DOMModel;
                            if (item == null)
                            {
                                MessageBox.Show("请先选择图再进行打开!", "提示");
                                return;
                            }
                            try
                            {
                                TALDANEX.Controls.MapClient.AppFunCtrl appFun =
                                   (TALDANEX.Controls.MapClient.AppFunCtrl)m_Application.Map.AppFunCtrl;
                                // Failures while opening a raster model are swallowed, and the
                                // window is still hidden afterwards.
                                appFun.ExecuteFunction("OpenRasterMap", item.ID);
                            }
                            catch
                            { }
                        }
                        if (m_Application != null && m_Application.Map.ActivedMapview != null) m_Application.Map.ActivedMapview.Focus();
                        form.Hide();
                    }
                }
                else
                {
                    MessageBox.Show("请先选择图再进行打开!", "提示");
                }
            }
            else
            {
                MessageBox.Show("请先选择图再进行打开!", "提示");
            }

        }
        private void closeButton_Click(object sender, EventArgs e)
        {
            // Close raises FormClosing, where the handler below decides whether the form is really
            // closed or only hidden.
            form.Close();
        }
        /// <summary>
        /// A user's close is cancelled and the form is hidden, so the single cached form and its
        /// handlers survive for the next time it is opened. Other closes (exit, owner) go through.
        /// </summary>
        private void form_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (e.CloseReason != CloseReason.UserClosing)
                return;
            e.Cancel = true;
            form.Hide();
            // Hiding the window also returns keyboard focus to the active map view.
            m_Application.Map.ActivedMapview.Focus();
        }
        private void mapsheet_MouseClick(object sender, MouseEventArgs e)
        {
        }
        #endregion

        #region 定义退出登录菜单事件
        //定义退出登录事件
        public void item_UserLogin(object sender, EventArgs e)
        {
            // A new login dialog is created only when none exists or the previous one was
            // disposed; otherwise the same dialog is shown modally again.
            if (m_UserLogin == null || m_UserLogin.IsDisposed)
            {
                m_UserLogin = new UserLogin(m_Application, this);
            }
            m_UserLogin.ShowDialog();
        }
        private UserLogin m_UserLogin = null;
        #endregion

        #region 系统频率
        void serVar_Click(object sender, EventArgs e)
        {
        }
        #endregion

        #region 坐标系统
        private void Coord_Click(object sender, EventArgs e)
        {
            // Shown modally, and its result is not read here.
            this.m_CoordSystemTranslate = new CoordSystemTranslate();
            this.m_CoordSystemTranslate.ShowDialog();
        }

        /// <summary>
        /// The dialog edits a copy of the display system's data, so the view is unchanged unless
        /// the user confirms with OK. After OK, the current view corners are converted into the
        /// chosen system, the view is re-centred on them, and the new system becomes the display
        /// system.
        /// </summary>
        private void SetCoord_Click(object sender, EventArgs e)
        {
            TALDANEX.Controls.CoordSystemSettings cd = new CoordSystemSettings();
            CoordSystem.CoordSystem cs = new TALDANEX.CoordSystem.CoordSystem();
            cs.Data= m_Application.Map.ActivedMapview.DisplayCoordSystem.Data;
            cd.coordSystem = cs;
            if (cd.ShowDialog() != DialogResult.OK)
            {
                return;
            }

            // Corners come from the view centre and world size. For example, a centre of (500,
            // 200) with a world size of 100×40 gives (450, 180) and (550, 220).
            double x1 = m_Application.Map.ActivedMapview.CenterX - m_Application.Map.ActivedMapview.WorldWidth / 2;
            double y1 = m_Application.Map.ActivedMapview.CenterY - m_Application.Map.ActivedMapview.WorldHeight / 2;
            double x2 = m_Application.Map.ActivedMapview.CenterX + m_Application.Map.ActivedMapview.WorldWidth / 2;
            double y2 = m_Application.Map.ActivedMapview.CenterY + m_Application.Map.ActivedMapview.WorldHeight / 2;
            double[,] vectorsNow = new double[,] { { x1, y1, 0 }, { x2, y2, 0 } };

            System.Drawing.PointF[] point = new System.Drawing.PointF[2];
            point[0] = new PointF((float)x1, (float)y1);
            point[1] = new PointF((float)x2, (float)y2);


            if (!m_Application.Map.ActivedMapview.DisplayCoordSystem.Equals(cd.coordSystem))
            {
                // The corners in vectorsNow are converted in place. SetView then uses their
                // midpoint and differences, keeping the current angle, and the result is recorded
                // as a view command.
                m_Application.Map.ActivedMapview.DisplayCoordSystem.Transform(vectorsNow, cd.coordSystem);
                m_Application.Map.ActivedMapview.SetView((vectorsNow[0, 0]+vectorsNow[1, 0])/2, (vectorsNow[0, 1]+vectorsNow[1, 1]) / 2, 0,
                    vectorsNow[1, 0] - vectorsNow[0, 0], (vectorsNow[1, 1] - vectorsNow[0, 1]),
                    m_Application.Map.ActivedMapview.Angle);
                m_Application.Map.ActivedMapview.AddViewCommand();
            }
            // The chosen system is assigned even when it equals the current one, in which case the
            // view itself is not moved.
            m_Application.Map.ActivedMapview.DisplayCoordSystem = cd.coordSystem;
            // A map frame drawn in a different system is removed together with the clip region. A
            // ProjectionLine frame is compared by MapFrameCoordSystem; any other frame is treated
            // as a LatLonLine and compared by MapFrameLatLonCoordSystem.
            if (m_Application.Map.Groom.MapFrame != null)
            {
                if (m_Application.Map.Groom.MapFrame is TALDANEX.Map.Groom.ProjectionLine)
                {
                    if (!((TALDANEX.Map.Groom.ProjectionLine)m_Application.Map.Groom.MapFrame).MapFrameCoordSystem
                        .Equals(m_Application.Map.ActivedMapview.DisplayCoordSystem))
                    {
                        // With the clip removed, item_quantu afterwards takes the branch that fits
                        // the merged extent instead of the clip.
                        m_Application.Map.ActivedMapview.SetClipRegion(null, null);
                        m_Application.Map.Groom.MapFrame = null;
                    }
                }
                else
                {
                    if (!((TALDANEX.Map.Groom.LatLonLine)m_Application.Map.Groom.MapFrame).MapFrameLatLonCoordSystem
                        .Equals(m_Application.Map.ActivedMapview.DisplayCoordSystem))
                    {
                        m_Application.Map.ActivedMapview.SetClipRegion(null, null);
                        m_Application.Map.Groom.MapFrame = null;
                    }
                }
            }
        }
        #endregion

        #region 复制屏幕上的内容
        private void CopyPicture(object sender, EventArgs e)
        {
            // Captures the current map view as an image; when the capture is null, the clipboard
            // is not touched.
            System.Drawing.Image img = m_Application.Map.ActivedMapview.CaptureImage();
            System.Windows.Forms.DataFormats.Format df = DataFormats.GetFormat(DataFormats.Bitmap);
            try
            {
                if (img != null)
                {
                    System.Windows.Forms.IDataObject idt = new DataObject(img);
                    // Passing true keeps the image on the clipboard after the application exits.
                    // Clipboard failures are swallowed.
                    System.Windows.Forms.Clipboard.SetDataObject(idt, true);
                }
            }
            catch
            { }
        }
        #endregion
        #region 保存屏幕内容
        private void SavePicture(object sender, EventArgs e)
        {
            // The image is captured before the dialog opens, so what gets saved is the view as it
            // was at the click.
            System.Drawing.Image img = m_Application.Map.ActivedMapview.CaptureImage();

            if (m_SaveFileDialog == null)
            {
                m_SaveFileDialog = new SaveFileDialog();
            }
            m_SaveFileDialog.Filter = "jpg文件(*.jpg)|*.jpg";
            // With AddExtension set, the dialog appends the filter's .jpg extension to a name
            // typed without one.
            m_SaveFileDialog.AddExtension = true;

            m_SaveFileDialog.InitialDirectory = @"C:\Documents and Settings\Administrator\桌面";
            // A cancelled dialog leaves FileName as its last value, so only OK takes the name; a
            // cancel saves nothing, as on first use.
            string path = m_SaveFileDialog.ShowDialog() == DialogResult.OK ? m_SaveFileDialog.FileName : string.Empty;
            // A missing image and a cancelled dialog both end here and show the same message.
            if (img != null && path != string.Empty)
                img.Save(path);
            else
                MessageBox.Show("没有可保存的图片或者文件名为空");
        }
        #endregion

        #region 系统频率
        /// <summary>
        /// Cleared by the status-bar coordinate dialog on OK and read through judge.
        /// </summary>
        bool T = true;
        bool b = true;
        /// <summary>
        /// The dialog starts from the stored setting if present, otherwise from the dialog's
        /// previous system, otherwise from the display system. On OK, the readout switches to the
        /// chosen system and an existing setting is updated. The settings are saved locally and to
        /// the server on every click, even after Cancel.
        /// </summary>
        private void m_ToolStripSplitButton_Click(object sender, EventArgs e)
        {
            SettingValue sv = m_Application.Environment.Setting[TALDANEX.Map.EnvironmentPath.GraphicsShowingSettingPathes.StatusBarCoordSystemPath];
            if (sv != null)
            {
                m_CoordSystem.Data = (string)sv.Value;

            }
            else if (tmCSS.coordSystem.Data != null)
            {
                m_CoordSystem.Data = tmCSS.coordSystem.Data;
            }
            else
            {
                this.m_CoordSystem.Data = m_Application.Map.ActivedMapview.DisplayCoordSystem.Data;
            }
            // The dialog receives the shared m_CoordSystem instance itself, not a copy.
            tmCSS.coordSystem = m_CoordSystem;

            if (tmCSS.ShowDialog() == DialogResult.OK)
            {
                T = false;
                // T drops to false here, which judge then reports.
                m_StatusBarMapEvent.CooordSystem = tmCSS.coordSystem;
                if (sv != null)
                {
                    // Only an existing setting entry is updated; when none exists, the choice is
                    // not written into the saved settings.
                    sv.Value = tmCSS.coordSystem.Data;
                }

            }

            //xml文档保存到数据库中。
            string env = m_Application.Environment.Setting.SaveValues();
            XmlDocument doc = new XmlDocument();
            // Parsing the serialized settings first means invalid XML throws before anything is
            // written to disk or sent to the server.
            doc.LoadXml(env);

            // The file goes into a folder named after the connection's user, next to the
            // application assembly: <assembly folder>\<UserName>\EnvironmentSettting.xml. The
            // folder is created when missing.
            string docPath = Path.Combine(Path.GetDirectoryName(m_Application.GetType().Assembly.Location), m_Application.Connection.UserName);
            if (!Directory.Exists(docPath))
            {
                Directory.CreateDirectory(docPath);
            }
            doc.Save(Path.Combine(docPath, "EnvironmentSettting.xml"));

            // The same serialized string is also sent to the server under the user's name, after
            // the local file has been written.
            server.SaveEvirInfo(m_Application.Connection.UserName, env);
        }

        /// <summary>
        /// Public entry point for setting the status-bar coordinate system from outside this class.
        /// It copies the Data into the shared m_CoordSystem, points the readout at it, updates an
        /// existing setting entry and persists the settings the same way as the split-button click.
        /// It needs Load to have created m_StatusBarMapEvent and server.
        /// </summary>
        public void NewMethod(TALDANEX.CoordSystem.CoordSystem CoordSystem)
        {
            this.m_CoordSystem.Data = CoordSystem.Data;
            m_StatusBarMapEvent.CooordSystem = m_CoordSystem;

            SettingValue sv = m_Application.Environment.Setting[TALDANEX.Map.EnvironmentPath.GraphicsShowingSettingPathes.StatusBarCoordSystemPath];
            if (sv != null)
            {
                sv.Value = m_CoordSystem.Data;
            }
            string env = m_Application.Environment.Setting.SaveValues();
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(env);
            string docPath = Path.Combine(Path.GetDirectoryName(m_Application.GetType().Assembly.Location), m_Application.Connection.UserName);
            if (!Directory.Exists(docPath))
            {
                Directory.CreateDirectory(docPath);
            }
            doc.Save(Path.Combine(docPath, "EnvironmentSettting.xml"));

            server.SaveEvirInfo(m_Application.Connection.UserName, env);
        }
        #endregion

        #endregion
    }
}

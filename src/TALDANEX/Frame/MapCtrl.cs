/*
 * Ties the map side of the application to whichever MapView is active. It owns the layer tree, the
 * selection, highlight and flash sets, the current map tool and the plugin event handlers, and
 * moves them from the old view to the new one when ActivedMapview is set. MapToolCtrl builds tools
 * from objects or class names, calls Initialize and sets Active through reflection, and registers
 * the tool for mouse events and drawing. ClientEvents remembers plugin handlers so they can be
 * replayed onto each view.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using TALDANEX.Types;
using TALDANEX.Map.View;
using TALDANEX.Map.Elements;
using TALDANEX.Map.Layers;

namespace TALDANEX.Frame
{
    /// <summary>
    /// 应用程序的地图部分:当前地图视图、地图工具、客户事件、选择集和高亮集、打开的地图
    /// </summary>
    public class MapCtrl
    {
        private Application m_Application;
        private MapView m_ActivedMapview;
        private MapToolCtrl m_MapToolCtrl;
        private ClientEvents m_ClientEvents;
        private SelectedObjects m_SelectedObjects = new SelectedObjects();
        private HighlightObjects m_HighlightObjects = new HighlightObjects();
        private FlashObjects m_FlashObjects = new FlashObjects();
        /// <summary>
        /// 视图中的地图图层:由下到上是影像数据、打开的地图和绘制层
        /// </summary>
        private RenderableObjectList m_MapObjects = new RenderableObjectList("地图窗口");
        private RenderableObjectList m_AllOpenMap = new RenderableObjectList("地图");
        private RenderableObjectList m_RasterMap = new RenderableObjectList("影像数据");
        private RenderableObjectList m_DrawingLayer = new RenderableObjectList("绘制层");

        public MapCtrl(Application application)
        {
            m_Application = application;
            // MapToolCtrl and ClientEvents take this MapCtrl so they can reach the active view and
            // each other later; nothing is attached until a view is set.
            m_MapToolCtrl = new MapToolCtrl(this);
            m_ClientEvents = new ClientEvents(this);
            // The three lists are added once, and the same m_MapObjects tree is moved from view to
            // view.
            m_MapObjects.Add(m_RasterMap);
            m_MapObjects.Add(m_AllOpenMap);
            m_MapObjects.Add(m_DrawingLayer);
        }

        public Application Application
        {
            get { return m_Application; }
        }

        /// <summary>
        /// 当前地图视图。设置时把地图工具、客户事件、选择集和高亮集挂到新视图上
        /// </summary>
        public MapView ActivedMapview
        {
            get { return m_ActivedMapview; }
            set
            {
                // The old view is cleaned up first so that it keeps no tool, handler, layer tree
                // or overlay set once another view takes over.
                if (m_ActivedMapview != null)
                {
                    m_MapToolCtrl.Detach(m_ActivedMapview);
                    m_ClientEvents.Detach(m_ActivedMapview);
                    m_ActivedMapview.RemoveObject(m_MapObjects);
                    m_ActivedMapview.TemList.Remove(m_SelectedObjects);
                    m_ActivedMapview.TemList.Remove(m_HighlightObjects);
                    m_ActivedMapview.TemList.Remove(m_FlashObjects);
                }
                // Setting null detaches everything from the old view and leaves no view active.
                m_ActivedMapview = value;
                if (value == null)
                    return;
                value.Application = m_Application;
                value.AddObject(m_MapObjects);
                value.TemList.Add(m_SelectedObjects);
                value.TemList.Add(m_HighlightObjects);
                value.TemList.Add(m_FlashObjects);
                m_MapToolCtrl.Attach(value);
                // When no tool is set, MapToolCtrl.Attach returns at once, so this call is what
                // puts the client events on the new view.
                m_ClientEvents.Attach(value);
            }
        }

        public MapToolCtrl MapToolCtrl
        {
            get { return m_MapToolCtrl; }
        }

        public ClientEvents ClientEvents
        {
            get { return m_ClientEvents; }
        }

        public SelectedObjects SelectedObjects
        {
            get { return m_SelectedObjects; }
        }

        public HighlightObjects HighlightObjects
        {
            get { return m_HighlightObjects; }
        }

        /// <summary>
        /// 闪烁集
        /// </summary>
        public FlashObjects FlashObjects
        {
            get { return m_FlashObjects; }
        }

        /// <summary>
        /// 闪烁图元的填充色
        /// </summary>
        public System.Drawing.Color FillColor
        {
            get { return m_FlashObjects.FillColor; }
            set { m_FlashObjects.FillColor = value; }
        }

        /// <summary>
        /// 打开的矢量地图
        /// </summary>
        public RenderableObjectList AllOpenMap
        {
            get { return m_AllOpenMap; }
        }

        /// <summary>
        /// 打开的影像地图
        /// </summary>
        public RenderableObjectList RasterMap
        {
            get { return m_RasterMap; }
        }

        /// <summary>
        /// 标绘图层
        /// </summary>
        public RenderableObjectList DrawingLayer
        {
            get { return m_DrawingLayer; }
        }

        /// <summary>
        /// 视图中的地图图层,其中有影像数据、打开的地图和绘制层三个图层列表
        /// </summary>
        public List<object> MapObjects
        {
            get { return m_MapObjects.ObjectList; }
        }

        public IAppFunctionCtrl AppFunCtrl
        {
            get { return m_Application.AppFunCtrl; }
        }

        /// <summary>
        /// 图廓(蒙版)
        /// </summary>
        public TALDANEX.Map.Groom.GroomCtrl Groom
        {
            get { return m_Groom; }
        }
        private TALDANEX.Map.Groom.GroomCtrl m_Groom = new TALDANEX.Map.Groom.GroomCtrl();
    }

    /// <summary>
    /// 地图工具控制:当前工具接收视图的鼠标事件,是 IRenderable2D 时随视图绘制
    /// </summary>
    public class MapToolCtrl
    {
        private MapCtrl m_Map;
        private object m_MapTool;
        private object m_Tool;
        private IElementCtrl m_ElementCtrl;
        private IStyleProvider m_StyleProvider;

        public MapToolCtrl(MapCtrl map)
        {
            m_Map = map;
        }

        /// <summary>
        /// 绘制工具从它取得样式
        /// </summary>
        public IStyleProvider StyleProvider
        {
            get { return m_StyleProvider; }
            set { m_StyleProvider = value; }
        }

        /// <summary>
        /// 当前地图工具:工具对象,或工具的类名(读出的仍是类名,由类名建立的工具接收事件)
        /// </summary>
        public object MapTool
        {
            get { return m_MapTool; }
            set
            {
                // A string is resolved to an instance here; if no loaded type matches, tool is
                // null and the tool is simply cleared after the old one is released.
                object tool = value;
                if (value is string)
                    tool = CreateTool((string)value);
                // Detach runs while m_Tool still holds the old tool, so the old tool's events and
                // overlay are taken off the view before the fields change.
                MapView view = m_Map.ActivedMapview;
                if (view != null)
                    Detach(view);
                // 换下的工具失去活动并回收资源
                if (m_Tool != null && m_Tool != tool)
                {
                    // Setting the same instance again skips this, so reselecting a tool neither
                    // deactivates nor disposes it.
                    SetActive(m_Tool, false);
                    if (m_Tool is IDisposable)
                        ((IDisposable)m_Tool).Dispose();
                }
                // MapTool keeps what the caller passed, possibly a class name, while m_Tool and
                // DigitizeTool hold the object that receives events.
                m_MapTool = value;
                m_Tool = tool;
                if (tool == null)
                    return;
                // 工具的 Initialize(object) 取得应用程序
                MethodInfo init = tool.GetType().GetMethod("Initialize", new Type[] { typeof(object) });
                // Only a public Initialize taking exactly one object parameter is called, and it
                // runs on every assignment, including reassigning the same tool.
                if (init != null)
                    init.Invoke(tool, new object[] { m_Map.Application });
                SetActive(tool, true);
                if (view != null)
                    Attach(view);
            }
        }

        /// <summary>
        /// 接收事件的工具对象(MapTool 是类名时为由类名建立的工具)
        /// </summary>
        public object DigitizeTool
        {
            get { return m_Tool; }
        }

        private static void SetActive(object tool, bool active)
        {
            // Only a public bool property named Active that has a setter is used; tools without
            // one are left as they are.
            PropertyInfo property = tool.GetType().GetProperty("Active", typeof(bool));
            if (property != null && property.CanWrite)
                property.SetValue(tool, active, null);
        }

        /// <summary>
        /// 图元控制:标绘工具把画好的图元交给它保存
        /// </summary>
        public IElementCtrl ElementCtrl
        {
            get { return m_ElementCtrl; }
            set { m_ElementCtrl = value; }
        }

        /// <summary>
        /// 在已加载的程序集中按类名建立工具:用无参的构造函数,没有时用取应用程序的构造函数
        /// </summary>
        private object CreateTool(string name)
        {
            // Every loaded assembly is scanned in the order the AppDomain returns them, and the
            // first matching type with a usable constructor wins.
            foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try
                {
                    types = asm.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    // When some types fail to load, the exception still carries the ones that did,
                    // with null in place of the failures, hence the null check below.
                    types = e.Types;
                }
                foreach (Type type in types)
                {
                    // A name matches either the short type name or the full name, so two types
                    // sharing a short name resolve to whichever is found first.
                    if (type == null || (type.Name != name && type.FullName != name))
                        continue;
                    // The parameterless constructor is preferred; a matching type with neither
                    // constructor is skipped and the search goes on.
                    if (type.GetConstructor(Type.EmptyTypes) != null)
                        return Activator.CreateInstance(type);
                    if (type.GetConstructor(new Type[] { typeof(Application) }) != null)
                        return Activator.CreateInstance(type, m_Map.Application);
                }
            }
            // No match returns null, which the MapTool setter treats as no tool.
            return null;
        }

        internal void Attach(MapView view)
        {
            if (m_Tool == null)
                return;
            view.AddEvent(m_Tool);
            // The tool is also drawn with the view's overlays only if, as a BaseExtension, it
            // exposes an IRenderable2D extension.
            if (m_Tool is BaseExtension && ((BaseExtension)m_Tool).GetExtension(typeof(TALDANEX.Map.Rendering.IRenderable2D)) != null)
                view.TemList.Add(m_Tool);
            // 客户事件排在工具之后,工具先处理鼠标事件
            m_Map.ClientEvents.Detach(view);
            m_Map.ClientEvents.Attach(view);
            view.ChangeRenderState();
        }

        internal void Detach(MapView view)
        {
            if (m_Tool == null)
                return;
            view.RemoveEvent(m_Tool);
            view.TemList.Remove(m_Tool);
        }
    }

    /// <summary>
    /// 客户事件:插件的 IMapEvents,在当前地图工具之后接收视图的鼠标事件
    /// </summary>
    public class ClientEvents
    {
        private MapCtrl m_Map;
        private List<object> m_Events = new List<object>();

        public ClientEvents(MapCtrl map)
        {
            m_Map = map;
        }

        public void AddEvents(object events)
        {
            // Handlers are kept even with no active view so that Attach can replay them onto each
            // view that becomes active; the list does not check for duplicates.
            m_Events.Add(events);
            if (m_Map.ActivedMapview != null)
                m_Map.ActivedMapview.AddEvent(events);
        }

        internal void Attach(MapView view)
        {
            foreach (object events in m_Events)
                view.AddEvent(events);
        }

        internal void Detach(MapView view)
        {
            foreach (object events in m_Events)
                view.RemoveEvent(events);
        }
    }
}

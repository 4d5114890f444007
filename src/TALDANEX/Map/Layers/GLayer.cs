/*
 * Holds map layers that draw and hit-test their own lists of elements. GLayer renders elements in
 * list order through each one's IRenderable2D extension and locates GeometryElements by point,
 * polyline or bounding-box overlap. A changed flag, set by Visible or by subclasses, is consumed
 * in Update to request a redraw. FeatureLayer reprojects its element geometries into the view's
 * display coordinate system just before each render or locate, under a lock on the element list.
 * GraphLayer accepts either ready elements or features, and wraps each feature in a new
 * GeometryElement.
 */
using System.Collections;
using System.Collections.Generic;
using TALDANEX.Frame;
using TALDANEX.Types;
using TALDANEX.Map.Elements;
using TALDANEX.Map.Rendering;
using Range = TALDANEX.Types.Range;
using RenderStyle = TALDANEX.Map.Rendering.RenderStyle;

namespace TALDANEX.Map.Layers
{
    /// <summary>
    /// 图层:按次序绘制它的图元,并找出某点、某线或某范围上的图元
    /// </summary>
    public class GLayer : BaseExtension, IRenderable2D, ILocate2D
    {
        /// <summary>
        /// Protected so subclasses can expose it as GeometryElements and GeoElements; list order is
        /// draw order.
        /// </summary>
        protected List<GeoElement> m_Elements = new List<GeoElement>();
        private string m_Name;
        private string m_ID;
        private bool m_Visible = true;
        private bool m_Locateable = true;
        private RenderStyle m_RenderStyle = RenderStyle.General;
        private bool m_IsInitialized;
        /// <summary>
        /// Keyed by name; a missing key reads back as null, and setting an existing key replaces
        /// its value.
        /// </summary>
        private Hashtable m_Objects = new Hashtable();
        /// <summary>
        /// 图层变过(加入图元、可见性改变),视图下次更新时重画
        /// </summary>
        protected bool m_Changed;

        public string Name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        public string ID
        {
            get { return m_ID; }
            set { m_ID = value; }
        }

        public bool Visible
        {
            get { return m_Visible; }
            set
            {
                // The OR keeps a pending change that Update has not yet consumed; setting the same
                // value does not raise the flag.
                m_Changed |= m_Visible != value;
                m_Visible = value;
            }
        }

        public bool Locateable
        {
            get { return m_Locateable; }
            set { m_Locateable = value; }
        }

        /// <summary>
        /// The extent is only stored here; nothing in this class derives it from the elements.
        /// </summary>
        private double m_XLow, m_YLow, m_XHigh, m_YHigh;
        private TALDANEX.Entities.Styles.Style m_Style;

        /// <summary>
        /// 图层的范围
        /// </summary>
        public double XLow
        {
            get { return m_XLow; }
            set { m_XLow = value; }
        }

        public double YLow
        {
            get { return m_YLow; }
            set { m_YLow = value; }
        }

        public double XHigh
        {
            get { return m_XHigh; }
            set { m_XHigh = value; }
        }

        public double YHigh
        {
            get { return m_YHigh; }
            set { m_YHigh = value; }
        }

        /// <summary>
        /// 图层的样式
        /// </summary>
        public TALDANEX.Entities.Styles.Style Style
        {
            get { return m_Style; }
            set { m_Style = value; }
        }

        public RenderStyle RenderStyle
        {
            get { return m_RenderStyle; }
            set { m_RenderStyle = value; }
        }

        public bool IsInitialized
        {
            get { return m_IsInitialized; }
            set { m_IsInitialized = value; }
        }

        /// <summary>
        /// 图层所附的对象,如建立该图层的层项("SheetEntry");没有时为 null
        /// </summary>
        public object GetObject(string name)
        {
            return m_Objects[name];
        }

        public void SetObject(string name, object value)
        {
            m_Objects[name] = value;
        }

        public void Initialize(DrawArgs2D drawArgs)
        {
            m_IsInitialized = true;
        }

        public void Update(DrawArgs2D drawArgs)
        {
            if (!m_Changed)
                return;
            // The flag is cleared before the redraw is requested, so each change triggers one
            // request.
            m_Changed = false;
            drawArgs.Renderable.IsRender = true;
        }

        /// <summary>
        /// 坐标系的副本:转换会暂时改动坐标系,绘制线程只在副本上转换
        /// </summary>
        protected static TALDANEX.CoordSystem.CoordSystem Copy(TALDANEX.CoordSystem.CoordSystem coordSystem)
        {
            TALDANEX.CoordSystem.CoordSystem ret = new TALDANEX.CoordSystem.CoordSystem();
            ret.Data = coordSystem.Data;
            return ret;
        }

        public virtual void Render(DrawArgs2D drawArgs)
        {
            if (!m_Visible)
                return;
            // Draws a snapshot of the list so that elements appended during drawing do not break
            // the loop; elements without an IRenderable2D extension are skipped.
            foreach (GeoElement element in m_Elements.ToArray())
            {
                IRenderable2D renderable = element.GetExtension(typeof(IRenderable2D)) as IRenderable2D;
                if (renderable != null)
                    renderable.Render(drawArgs);
            }
        }

        /// <summary>
        /// 点:离点不超过 drawArgs.Tolerance 的图元;线:离线不超过容差的图元;面:外接矩形与 FitterRang 相交的图元
        /// </summary>
        public virtual List<LocateInfo> Locate(DrawArgs2D drawArgs, LocateArgs locateArgs)
        {
            List<LocateInfo> ret = new List<LocateInfo>();
            // A hidden layer reports nothing, whatever the locate method.
            if (!m_Visible)
                return ret;
            foreach (GeoElement geoElement in m_Elements.ToArray())
            {
                GeometryElement element = geoElement as GeometryElement;
                // Only visible GeometryElements that have a geometry can be found.
                if (element == null || !element.Visible || element.Geometry == null)
                    continue;
                double distance = double.MaxValue;
                if (locateArgs.LocateMethod == LocateMethod.Polygon)
                {
                    // The element's range is compared with the FitterRang rectangle from the
                    // locate arguments.
                    Range r = element.GetRange(), f = locateArgs.FitterRang;
                    // The bounds are inclusive, so ranges that only touch at an edge still count,
                    // with distance 0.
                    if (r.XLow <= f.XHigh && r.XHigh >= f.XLow && r.YLow <= f.YHigh && r.YHigh >= f.YLow)
                        distance = 0;
                }
                else
                {
                    PointD[] points = locateArgs.PointD;
                    // The first point is measured directly. The loop below covers each segment
                    // from just after its start to its end, so a point shared by adjacent segments
                    // is not sampled twice. A single point skips the loop.
                    distance = element.Distance(points[0]);
                    // 线按每段 64 个取样点计算
                    for (int i = 1; i < points.Length; i++)
                        for (int k = 1; k <= 64; k++)
                        {
                            // For a segment from (0,0) to (64,0), the samples fall at x = 1, 2, …
                            // 64.
                            double t = k / 64.0;
                            distance = System.Math.Min(distance, element.Distance(new PointD(
                                points[i - 1].X + t * (points[i].X - points[i - 1].X),
                                points[i - 1].Y + t * (points[i].Y - points[i - 1].Y), 0)));
                        }
                }
                // A box that does not overlap keeps distance MaxValue and never passes; results
                // keep the element order of the list.
                if (distance <= drawArgs.Tolerance)
                {
                    LocateInfo info = new LocateInfo();
                    info.Located = element;
                    info.Distance = distance;
                    ret.Add(info);
                }
            }
            return ret;
        }
    }

    /// <summary>
    /// 要素图层
    /// </summary>
    public class FeatureLayer : GLayer
    {
        private List<FeatureLayer> m_FeatureLayerList = new List<FeatureLayer>();

        /// <summary>
        /// Returns the live list, not a copy, so changes to it alter what the layer draws.
        /// </summary>
        public List<GeoElement> GeometryElements
        {
            get { return m_Elements; }
        }

        /// <summary>
        /// 下级图层
        /// </summary>
        public List<FeatureLayer> FeatureLayerList
        {
            get { return m_FeatureLayerList; }
        }

        /// <summary>
        /// 加入图元;图元没有样式时用图层给的样式
        /// </summary>
        public void Append(GeometryElement element, TALDANEX.Entities.Styles.Style style)
        {
            // An element's own style wins; the layer style is used only when the element has none.
            if (element.Style == null)
                element.Style = style;
            element.Parent = this;
            m_Elements.Add(element);
        }

        /// <summary>
        /// 移去该要素的图元
        /// </summary>
        public void Remove(TALDANEX.Entities.FeatureEntity.Feature feature)
        {
            // Removes every GeometryElement whose Feature compares equal with == to the given one;
            // other elements stay.
            m_Elements.RemoveAll(delegate(GeoElement e) { return e is GeometryElement && ((GeometryElement)e).Feature == feature; });
        }

        public void Clear()
        {
            m_Elements.Clear();
        }

        private TALDANEX.CoordSystem.CoordSystem m_StorageCoordSystem;
        private string m_FeatureClassID;

        /// <summary>
        /// 要素存储的坐标系
        /// </summary>
        public TALDANEX.CoordSystem.CoordSystem StorageCoordSystem
        {
            get { return m_StorageCoordSystem; }
            set { m_StorageCoordSystem = value; }
        }

        public string FeatureClassID
        {
            get { return m_FeatureClassID; }
            set { m_FeatureClassID = value; }
        }

        /// <summary>
        /// 图元几何现在所在的坐标系;为 null 时仍在存储坐标系中
        /// </summary>
        private TALDANEX.CoordSystem.CoordSystem m_ElementsCoordSystem;

        /// <summary>
        /// 图元总在视图的显示坐标系中绘制、定位和编辑:显示坐标系不同时(初次绘制或它改变后)把图元的几何转换过去;
        /// 图层的范围仍在存储坐标系中。转换在两个坐标系的副本上进行:转换会暂时改动坐标系,而别的线程也在用它们
        /// </summary>
        private void ToDisplayCoordSystem(TALDANEX.CoordSystem.CoordSystem display)
        {
            // The lock makes a concurrent render and locate convert the geometries once, not
            // twice.
            lock (m_Elements)
            {
                // The first call takes a copy of the storage system as the starting point.
                if (m_ElementsCoordSystem == null && m_StorageCoordSystem != null)
                    m_ElementsCoordSystem = Copy(m_StorageCoordSystem);
                // Nothing is converted while either system is unknown, or when the geometries are
                // already in the display system.
                if (m_ElementsCoordSystem == null || display == null || m_ElementsCoordSystem.Equals(display))
                    return;
                TALDANEX.CoordSystem.CoordSystem target = Copy(display);
                foreach (GeoElement geoElement in m_Elements.ToArray())
                {
                    GeometryElement element = geoElement as GeometryElement;
                    if (element != null && element.Geometry != null)
                    {
                        m_ElementsCoordSystem.Transform(element.Geometry, target);
                        // 几何在原处改变,重新设置它使图元重新生成图形和范围
                        element.Geometry = element.Geometry;
                    }
                }
                // Recording the target means the next call with the same display returns at once.
                // Example: with storage A and display B, the geometries are converted from A to B
                // once; a later switch to display C converts them from B to C.
                m_ElementsCoordSystem = target;
            }
        }

        public override void Render(DrawArgs2D drawArgs)
        {
            // Conversion must run first so the base class draws in display coordinates.
            ToDisplayCoordSystem(drawArgs.DisplayCoordSystem);
            base.Render(drawArgs);
        }

        public override List<LocateInfo> Locate(DrawArgs2D drawArgs, LocateArgs locateArgs)
        {
            // Same order as in Render: hit tests compare display-space points with the converted
            // geometries.
            ToDisplayCoordSystem(drawArgs.DisplayCoordSystem);
            return base.Locate(drawArgs, locateArgs);
        }
    }

    /// <summary>
    /// 标绘图层
    /// </summary>
    public class GraphLayer : GLayer
    {
        private string m_Path;
        private bool m_ByScale;
        private bool m_ClipEnable;
        /// <summary>
        /// Defaults to true and is only stored here.
        /// </summary>
        private bool m_CanRemove = true;
        private object m_EntryLabel;
        private List<GraphLayer> m_GraphLayers = new List<GraphLayer>();

        public List<GeoElement> GeoElements
        {
            get { return m_Elements; }
        }

        /// <summary>
        /// 下级标绘图层
        /// </summary>
        public List<GraphLayer> GraphLayers
        {
            get { return m_GraphLayers; }
        }

        /// <summary>
        /// 图层在本地缓存中的目录
        /// </summary>
        public string Path
        {
            get { return m_Path; }
            set { m_Path = value; }
        }

        public bool ByScale
        {
            get { return m_ByScale; }
            set { m_ByScale = value; }
        }

        public bool ClipEnable
        {
            get { return m_ClipEnable; }
            set { m_ClipEnable = value; }
        }

        public bool Locatable
        {
            // Another name for Locateable; both read and write the same field.
            get { return Locateable; }
            set { Locateable = value; }
        }

        public bool CanRemove
        {
            get { return m_CanRemove; }
            set { m_CanRemove = value; }
        }

        public object EntryLabel
        {
            get { return m_EntryLabel; }
            set { m_EntryLabel = value; }
        }

        /// <summary>
        /// 加入图元;加入要素时按样式为它建立图元
        /// </summary>
        public GeoElement Append(object element, TALDANEX.Entities.Styles.Style style)
        {
            GeoElement geoElement = element as GeoElement;
            TALDANEX.Entities.FeatureEntity.Feature feature = element as TALDANEX.Entities.FeatureEntity.Feature;
            // Features take priority: a feature gets a new GeometryElement filled from its
            // geometry, properties, ID and class name, styled with the given style and marked as
            // custom-styled.
            if (feature != null)
            {
                GeometryElement ge = new GeometryElement();
                ge.Geometry = feature.Geometry;
                ge.Feature = feature;
                ge.CustomProperties = feature.CustomProperties;
                ge.ObjectID = feature.ObjectID;
                ge.MetaClassName = feature.MetaClassName;
                ge.Style = style;
                ge.UserCustomStyle = true;
                geoElement = ge;
            }
            // Anything that is neither a GeoElement nor a feature, including null, yields null and
            // leaves the layer unchanged. The style argument is ignored for a ready GeoElement
            // that is not a feature.
            if (geoElement == null)
                return null;
            if (geoElement is GeometryElement)
                ((GeometryElement)geoElement).Parent = this;
            m_Elements.Add(geoElement);
            // Setting the flag lets the next Update request a redraw.
            m_Changed = true;
            return geoElement;
        }
    }
}

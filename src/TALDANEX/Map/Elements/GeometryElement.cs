/*
 * Holds one geometry with its style, feature and properties, and draws itself through the view's
 * RenderGeometry. The graph conversion and the bounding range are cached and dropped whenever
 * Geometry is set. Render, Distance and GetRange all work from GetPoints, which turns a circle
 * into a 72-sided ring and any other geometry into its vertices. Render shifts the points so the
 * view centre is the origin, while Distance and GetRange stay in world coordinates.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using TALDANEX.Types;
using TALDANEX.Entities.Geometries;
using TALDANEX.Entities.Styles;
using TALDANEX.Entities.BaseEntityClass;
using TALDANEX.Entities.FeatureEntity;
using TALDANEX.Map.Rendering;
using Range = TALDANEX.Types.Range;
using RenderStyle = TALDANEX.Map.Rendering.RenderStyle;

namespace TALDANEX.Map.Elements
{
    /// <summary>
    /// 几何图元:几何形状、样式和属性,按样式绘制自身
    /// </summary>
    public class GeometryElement : GeoElement, IRenderable2D
    {
        private Geometry m_Geometry;
        private Style m_Style;
        private Feature m_Feature;
        private CustomProperties m_CustomProperties = new CustomProperties();
        private string m_MetaClassName;
        private string m_ObjectID;
        private object m_Parent;
        private bool m_Visible = true;
        private RenderStyle m_RenderStyle = RenderStyle.General;
        private bool m_IsInitialized;
        private Graph[] m_NormalGraphs;
        private Range m_GraphRange;
        private bool m_IsEdit;
        private bool m_UserCustomStyle;
        private object m_MapEdit;
        private string m_SystemID;
        private object m_EntryLabel;
        private double m_angle;
        private string m_LayerID;
        private bool m_Flags;

        public GeometryElement()
        {
        }

        public Geometry Geometry
        {
            get { return m_Geometry; }
            // Clearing both caches makes NormalGraphs and GraphRange rebuild for the new shape;
            // values assigned to them directly stay until the next Geometry change.
            set { m_Geometry = value; m_NormalGraphs = null; m_GraphRange = null; }
        }

        /// <summary>
        /// 几何转成的图形,几何改变后重新生成
        /// </summary>
        public Graph[] NormalGraphs
        {
            get
            {
                // Built on first read; with no geometry the getter returns null and tries again on
                // the next read.
                if (m_NormalGraphs == null && m_Geometry != null)
                    m_NormalGraphs = new GeometrytoGraphVisitor().VisitGeometry(m_Geometry);
                return m_NormalGraphs;
            }
            set { m_NormalGraphs = value; }
        }

        /// <summary>
        /// 图形的外接矩形
        /// </summary>
        public Range GraphRange
        {
            get
            {
                // Computed on first read from the world-coordinate points and kept until Geometry
                // is set again.
                if (m_GraphRange == null && m_Geometry != null)
                    CalcRange();
                return m_GraphRange;
            }
            set { m_GraphRange = value; }
        }

        /// <summary>
        /// 图元的角度(弧度)
        /// </summary>
        public double angle
        {
            get { return m_angle; }
            set { m_angle = value; }
        }

        /// <summary>
        /// 图元所在图层的 ID
        /// </summary>
        public string LayerID
        {
            get { return m_LayerID; }
            set { m_LayerID = value; }
        }

        /// <summary>
        /// 图元是否为新建的(尚未提交)
        /// </summary>
        public bool Flags
        {
            get { return m_Flags; }
            set { m_Flags = value; }
        }

        public void CalcRange()
        {
            // Recomputes unconditionally; GetRange indexes the first point, so a geometry with no
            // points throws here.
            m_GraphRange = GetRange();
        }

        /// <summary>
        /// 是否处于节点编辑状态
        /// </summary>
        public bool IsEdit
        {
            get { return m_IsEdit; }
            set { m_IsEdit = value; }
        }

        /// <summary>
        /// 是否使用图元自己的样式
        /// </summary>
        public bool UserCustomStyle
        {
            get { return m_UserCustomStyle; }
            set { m_UserCustomStyle = value; }
        }

        /// <summary>
        /// 编辑本图元的节点编辑工具;交给它时图元进入编辑状态
        /// </summary>
        public object MapEdit
        {
            get { return m_MapEdit; }
            set
            {
                // Assigning null leaves IsEdit as it was; only the IsEdit setter clears it.
                m_MapEdit = value;
                if (value != null)
                    m_IsEdit = true;
            }
        }

        public string SystemID
        {
            get { return m_SystemID; }
            set { m_SystemID = value; }
        }

        public object EntryLabel
        {
            get { return m_EntryLabel; }
            set { m_EntryLabel = value; }
        }

        public Style Style
        {
            get { return m_Style; }
            set { m_Style = value; }
        }

        public Feature Feature
        {
            get { return m_Feature; }
            set { m_Feature = value; }
        }

        public Feature GetFeature()
        {
            return m_Feature;
        }

        public CustomProperties CustomProperties
        {
            get { return m_CustomProperties; }
            set { m_CustomProperties = value; }
        }

        public string MetaClassName
        {
            get { return m_MetaClassName; }
            set { m_MetaClassName = value; }
        }

        public string ObjectID
        {
            get { return m_ObjectID; }
            set { m_ObjectID = value; }
        }

        /// <summary>
        /// 所属的图层或对象
        /// </summary>
        public object Parent
        {
            get { return m_Parent; }
            set { m_Parent = value; }
        }

        public bool Visible
        {
            get { return m_Visible; }
            set { m_Visible = value; }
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

        public void Initialize(DrawArgs2D drawArgs)
        {
            m_IsInitialized = true;
        }

        public void Update(DrawArgs2D drawArgs)
        {
        }

        /// <summary>
        /// 按样式绘制;选中的用选择色,高亮的用高亮色
        /// </summary>
        public void Render(DrawArgs2D drawArgs)
        {
            Render(drawArgs, m_RenderStyle);
        }

        internal void Render(DrawArgs2D drawArgs, RenderStyle renderStyle)
        {
            if (!m_Visible || m_Geometry == null)
                return;
            // Without a Style the element draws black, unfilled, one unit wide, with line style 0.
            Color color = Color.Black, fillColor = Color.Empty;
            float lineWidth = 1;
            int lineStyle = 0;
            if (m_Style != null)
            {
                color = m_Style.GeneralStyleProperties.Color;
                fillColor = m_Style.GeneralStyleProperties.FillColor;
                lineWidth = m_Style.GeneralStyleProperties.LineWeight;
                lineStyle = m_Style.GeneralStyleProperties.LineStyle;
            }
            // 视图没有给出选择色或高亮色时,选中的用青色,高亮的用黄色
            if (renderStyle == RenderStyle.Selected)
                color = drawArgs.SelectedColor.IsEmpty ? Color.Cyan : drawArgs.SelectedColor;
            else if (renderStyle == RenderStyle.HighBright)
            {
                // Highlighting also replaces the fill with the view's highlight fill, while
                // selection changes only the outline colour and keeps the style's fill.
                color = drawArgs.HighlightColor.IsEmpty ? Color.Yellow : drawArgs.HighlightColor;
                fillColor = drawArgs.HighlightFillColor;
            }
            // Points are shifted into view space before drawing; the shape type below only decides
            // which primitive receives them.
            PointF[] points = ToViewPoints(GetPoints(m_Geometry), drawArgs);
            // A point uses its first vertex, falls back to the line colour for its fill and scales
            // its size with line width: width 2 gives size 6. Polylines and B-spline curves draw
            // their vertices as an open line, and everything else, including a circle's 72 points,
            // is drawn as a polygon.
            if (m_Geometry is PointGeometry)
                drawArgs.RenderGeometry.DrawPoint(points[0], color, fillColor.IsEmpty ? color : fillColor, 3 * lineWidth);
            else if (m_Geometry is PolylineGeometry || m_Geometry is BSplineCurve)
                drawArgs.RenderGeometry.DrawPolyLine(points, color, lineWidth, 1, lineStyle);
            else
                drawArgs.RenderGeometry.DrawPolygon(points, null, color, fillColor, lineWidth, lineStyle, 1);
        }

        /// <summary>
        /// 离点 p 的距离:点取到点的距离,线(折线、B样条曲线)取到各段的距离,面内为 0
        /// </summary>
        internal double Distance(PointD p)
        {
            // p must be in world coordinates, like the points. A single point returns the straight
            // distance: from (0,0) to p (3,4) it is 5.
            PointD[] points = GetPoints(m_Geometry);
            if (points.Length == 1)
                return System.Math.Sqrt((p.X - points[0].X) * (p.X - points[0].X) + (p.Y - points[0].Y) * (p.Y - points[0].Y));
            // Only polylines and B-spline curves are open; every other shape is treated as a
            // closed ring.
            bool closed = !(m_Geometry is PolylineGeometry || m_Geometry is BSplineCurve);
            double ret = double.MaxValue;
            bool inside = false;
            int n = points.Length;
            // j trails i and starts at the last point, so the first pair is the closing edge from
            // last to first, which open shapes skip.
            for (int i = 0, j = n - 1; i < n; j = i++)
            {
                if (i > 0 || closed)
                    ret = System.Math.Min(ret, SegmentDistance(p, points[j], points[i]));
                // Even-odd ray test: each edge crossing the horizontal line through p to the right
                // of p flips inside. The first clause also excludes horizontal edges, so the
                // division never has a zero denominator.
                if ((points[i].Y > p.Y) != (points[j].Y > p.Y) &&
                    p.X < (points[j].X - points[i].X) * (p.Y - points[i].Y) / (points[j].Y - points[i].Y) + points[i].X)
                    inside = !inside;
            }
            // For the square (0,0),(10,0),(10,10),(0,10) and p (5,5), a closed shape returns 0,
            // while as a polyline it returns 5, the distance to the nearest side. With no points
            // the result is double.MaxValue.
            return closed && inside ? 0 : ret;
        }

        private static double SegmentDistance(PointD p, PointD a, PointD b)
        {
            double dx = b.X - a.X, dy = b.Y - a.Y;
            // t is the projection of p onto the segment as a fraction of its length; a zero-length
            // segment uses t 0 so there is no division by zero.
            double t = dx == 0 && dy == 0 ? 0 : ((p.X - a.X) * dx + (p.Y - a.Y) * dy) / (dx * dx + dy * dy);
            // Clamping to the range 0 to 1 picks the nearest end when the projection falls
            // outside: for a (0,0), b (10,0) and p (15,3), t is 1.5, clamped to 1, giving the
            // distance to (10,0), about 5.83.
            t = System.Math.Max(0, System.Math.Min(1, t));
            double x = a.X + t * dx - p.X, y = a.Y + t * dy - p.Y;
            return System.Math.Sqrt(x * x + y * y);
        }

        /// <summary>
        /// 外接矩形
        /// </summary>
        internal Range GetRange()
        {
            PointD[] points = GetPoints(m_Geometry);
            // Seeding with the first point needs no sentinel values, but requires at least one
            // point.
            Range ret = new Range(points[0].X, points[0].Y, points[0].X, points[0].Y);
            foreach (PointD p in points)
            {
                ret.XLow = System.Math.Min(ret.XLow, p.X);
                ret.YLow = System.Math.Min(ret.YLow, p.Y);
                ret.XHigh = System.Math.Max(ret.XHigh, p.X);
                ret.YHigh = System.Math.Max(ret.YHigh, p.Y);
            }
            return ret;
        }

        /// <summary>
        /// 几何的世界坐标点:圆取 72 边形,其余取各顶点的绝对坐标
        /// </summary>
        internal static PointD[] GetPoints(Geometry geometry)
        {
            if (geometry is CircleGeometry)
            {
                CircleGeometry c = (CircleGeometry)geometry;
                // The 72 vertices are 5 degrees apart: centre (100,50) and radius 10 give (110,50)
                // at i 0 and (100,60) at i 18. The circle keeps its centre's Z, while other
                // geometries get Z 0.
                PointD[] circle = new PointD[72];
                for (int i = 0; i < circle.Length; i++)
                {
                    double a = i * 2 * System.Math.PI / circle.Length;
                    circle[i] = new PointD(c.Center.X + c.Radius * System.Math.Cos(a), c.Center.Y + c.Radius * System.Math.Sin(a), c.Center.Z);
                }
                return circle;
            }
            // GetVectors yields float points, so non-circle coordinates carry float precision even
            // though they are stored as doubles.
            PointF[] v = geometry.GetVectors();
            PointD[] ret = new PointD[v.Length];
            for (int i = 0; i < ret.Length; i++)
                ret[i] = new PointD(v[i].X, v[i].Y, 0);
            return ret;
        }

        /// <summary>
        /// 视图的变换以视图中心为原点,所以先减去中心
        /// </summary>
        private static PointF[] ToViewPoints(PointD[] points, DrawArgs2D drawArgs)
        {
            PointD center = drawArgs.ViewRange.Center;
            PointF[] ret = new PointF[points.Length];
            for (int i = 0; i < points.Length; i++)
                ret[i] = new PointF((float)(points[i].X - center.X), (float)(points[i].Y - center.Y));
            return ret;
        }
    }
}

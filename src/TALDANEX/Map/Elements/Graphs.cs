/*
 * Converts geometries into flat vertex lists for drawing. GeometrytoGraphVisitor walks a geometry
 * and descends into collections. It emits one Graph per leaf: a GraphText for text, a GraphArea
 * for the closed shape types, and a plain Graph otherwise, each filled with the points that
 * GeometryElement.GetPoints returns. A Graph keeps double-precision vertices and converts them to
 * System.Drawing PointF arrays when asked.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using TALDANEX.Types;
using TALDANEX.Entities.Geometries;

namespace TALDANEX.Map.Elements
{
    /// <summary>
    /// 图形:几何的一个部分在世界坐标中的顶点
    /// </summary>
    public class Graph
    {
        /// <summary>
        /// Starts as an empty array, so PointFS on a fresh graph returns an empty array instead of
        /// failing.
        /// </summary>
        private PointD[] m_Vertex = new PointD[0];

        public PointD[] Vertex
        {
            get { return m_Vertex; }
            set { m_Vertex = value; }
        }

        public PointF[] PointFS()
        {
            return PointD2F(m_Vertex);
        }

        /// <summary>
        /// Builds a new array of the same length and converts each point in order through its
        /// PointF property.
        /// </summary>
        public PointF[] PointD2F(PointD[] points)
        {
            PointF[] ret = new PointF[points.Length];
            for (int i = 0; i < points.Length; i++)
                ret[i] = points[i].PointF;
            return ret;
        }
    }

    /// <summary>
    /// 面图形:外环的顶点和内环(洞)的顶点
    /// </summary>
    public class GraphArea : Graph
    {
        private List<PointD[]> m_InsideVertex = new List<PointD[]>();

        public List<PointD[]> InsideVertex
        {
            get { return m_InsideVertex; }
        }
    }

    /// <summary>
    /// 把几何转为图形:线和点为 Graph,面为 GraphArea,文字为 GraphText,集合取各部分
    /// </summary>
    public class GeometrytoGraphVisitor
    {
        public Graph[] VisitGeometry(Geometry geometry)
        {
            List<Graph> graphs = new List<Graph>();
            // Nested collections are flattened depth-first, and an empty collection adds nothing.
            Visit(geometry, graphs);
            return graphs.ToArray();
        }

        private void Visit(Geometry geometry, List<Graph> graphs)
        {
            CollectionGeometry collection = geometry as CollectionGeometry;
            if (collection != null)
            {
                for (int i = 0; i < collection.Count; i++)
                    Visit(collection[i], graphs);
                return;
            }
            Graph graph;
            if (geometry is TextGeometry)
                graph = new GraphText { TextLabel = ((TextGeometry)geometry).TextLabel };
            else if (geometry is PolygonGeometry || geometry is RectangleGeometry || geometry is CircleGeometry || geometry is EllipseGeometry || geometry is BSplineShape || geometry is ParabolaFitShape)
                graph = new GraphArea();
            else
                graph = new Graph();
            graph.Vertex = GeometryElement.GetPoints(geometry);
            graphs.Add(graph);
        }
    }
}

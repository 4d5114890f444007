/*
 * Edits geometry coordinates through the Vectors matrix of each SimpleGeometry and recurses into
 * CollectionGeometry children. One class shifts every point and the other reverses the point
 * order. Both treat a relative geometry as row 0 holding an absolute point and the later rows
 * holding offsets from it.
 */
using System;
using TALDANEX.Entities.Geometries;

namespace TALDANEX.Map.GeometryVisitExtension
{
    /// <summary>
    /// 整体平移图形
    /// </summary>
    public class GeometryMove
    {
        /// <summary>
        /// 把图形平移 (x, y);相对坐标的图形只移动第0行
        /// </summary>
        public void MoveGeometry(double x, double y, Geometry geometry)
        {
            SimpleGeometry simple = geometry as SimpleGeometry;
            if (simple != null)
            {
                double[,] v = simple.Vectors;
                // For a relative geometry only the anchor row is shifted, because the offset rows
                // follow it; the third column is never changed.
                int rows = simple.Relatived ? 1 : v.GetLength(0);
                for (int i = 0; i < rows; i++)
                {
                    v[i, 0] += x;
                    v[i, 1] += y;
                }
            }
            CollectionGeometry collection = geometry as CollectionGeometry;
            if (collection != null)
                for (int i = 0; i < collection.Count; i++)
                    MoveGeometry(x, y, collection[i]);
        }
    }

    /// <summary>
    /// 反转图形的点序
    /// </summary>
    public class GeometryReverse
    {
        public void ReverseGeometry(Geometry geometry)
        {
            SimpleGeometry simple = geometry as SimpleGeometry;
            if (simple != null)
            {
                double[,] v = simple.Vectors;
                int n = v.GetLength(0);
                double[,] abs = new double[n, 3];
                for (int i = 0; i < n; i++)
                    for (int j = 0; j < 3; j++)
                        abs[i, j] = v[i, j] + (simple.Relatived && i > 0 ? v[0, j] : 0);
                for (int i = 0; i < n; i++)
                    for (int j = 0; j < 3; j++)
                        v[i, j] = abs[n - 1 - i, j] - (simple.Relatived && i > 0 ? abs[n - 1, j] : 0);
            }
            CollectionGeometry collection = geometry as CollectionGeometry;
            if (collection != null)
                for (int i = 0; i < collection.Count; i++)
                    ReverseGeometry(collection[i]);
        }
    }
}

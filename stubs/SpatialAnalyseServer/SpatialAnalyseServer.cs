// Stand-in for the missing remote SpatialAnalyseServer (a spatial engine, endpoint "SpatialAnalyseServer"): only
// the members that ServerCallAgent calls. It is not rebuilt: it works on the geometries' extents. A buffer is the
// extent widened by the distance on every side; a calculation is the overlap of the two extents (operator 0) or
// the extent of both (any other operator). The result is a polygon in GeometryFactory's byte form.
using System;
using System.Drawing;
using System.IO;
using TALDANEX.Data.Spatial;
using TALDANEX.Entities.Geometries;

namespace TALDANEX.Server.SubServers
{
    public class SpatialAnalyseServer : SubServer, ISpatialAnalyse
    {
        public byte[] SpatialBuffer(Geometry geometry, BufferOptionEnum bufferOptionEnum, BufferTypeEnum bufferTypeEnum, double distance)
        {
            return ToBytes(Buffer(geometry, distance));
        }

        public byte[] SpatialCalculate(Geometry g1, Geometry g2, SpatialOperatorEnum2 spetialOperatorEnum)
        {
            return ToBytes(Calculate(g1, g2, (int)spetialOperatorEnum));
        }

        /// <summary>
        /// 外接矩形 {xLow, yLow, xHigh, yHigh}
        /// </summary>
        public static double[] Extent(Geometry geometry)
        {
            double[] e = { double.MaxValue, double.MaxValue, double.MinValue, double.MinValue };
            foreach (PointF p in geometry.GetVectors())
            {
                e[0] = System.Math.Min(e[0], p.X);
                e[1] = System.Math.Min(e[1], p.Y);
                e[2] = System.Math.Max(e[2], p.X);
                e[3] = System.Math.Max(e[3], p.Y);
            }
            return e;
        }

        public static bool Intersects(double[] a, double[] b)
        {
            return a[0] <= b[2] && b[0] <= a[2] && a[1] <= b[3] && b[1] <= a[3];
        }

        public static Geometry Buffer(Geometry geometry, double distance)
        {
            double[] e = Extent(geometry);
            return Polygon(e[0] - distance, e[1] - distance, e[2] + distance, e[3] + distance);
        }

        /// <summary>
        /// 运算 0 为两外接矩形的重叠部分（不重叠时为空多边形），其它为两者的外接矩形
        /// </summary>
        public static Geometry Calculate(Geometry g1, Geometry g2, int Operator)
        {
            double[] a = Extent(g1), b = Extent(g2);
            if (Operator != 0)
                return Polygon(System.Math.Min(a[0], b[0]), System.Math.Min(a[1], b[1]), System.Math.Max(a[2], b[2]), System.Math.Max(a[3], b[3]));
            if (!Intersects(a, b))
                return new PolygonGeometry();
            return Polygon(System.Math.Max(a[0], b[0]), System.Math.Max(a[1], b[1]), System.Math.Min(a[2], b[2]), System.Math.Min(a[3], b[3]));
        }

        private static Geometry Polygon(double xLow, double yLow, double xHigh, double yHigh)
        {
            PolygonGeometry polygon = new PolygonGeometry();
            polygon.Relatived = false;
            polygon.Vectors = new double[,] { { xLow, yLow, 0 }, { xHigh, yLow, 0 }, { xHigh, yHigh, 0 }, { xLow, yHigh, 0 } };
            return polygon;
        }

        private static byte[] ToBytes(Geometry geometry)
        {
            MemoryStream ms = new MemoryStream();
            new GeometryFactory().SaveGeometry(ms, geometry);
            return ms.ToArray();
        }
    }
}

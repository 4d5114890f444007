/*
 * GeometryFactory converts geometries to and from a binary form: the public load and save methods
 * wrap a stream in a UTF-8 BinaryReader or BinaryWriter and call the static Read and Write. Write
 * puts down a type code and then lets the geometry write itself. The geometries call the same
 * static methods for their parts, so nesting recurses through here. Read turns the code back into
 * an empty instance via Create and has that instance read its own fields.
 */
using System;
using System.IO;
using System.Text;

namespace TALDANEX.Entities.Geometries
{
    /// <summary>
    /// 图形与字节流的相互转换。
    /// 字节格式: 类型码(int, GeometryType，-1 表示空图形)，其后为该种图形自己的数据。
    /// 简单图形: Relatived(bool)，行数(int)，行数×3 个 double；圆另加半径，注记另加文本、角度与对齐方式。
    /// 集合: 个数(int)，其后依次为各子图形。
    /// </summary>
    public class GeometryFactory
    {
        public GeometryFactory() { }

        /// <summary>
        /// 从流的当前位置读出一个图形
        /// </summary>
        public Geometry LoadGeometry(Stream stream)
        {
            // The reader is not disposed, so the caller's stream stays open at the position after
            // the geometry. The UTF-8 encoding must match the one SaveGeometry uses, or text
            // labels will not read back.
            return Read(new BinaryReader(stream, Encoding.UTF8));
        }

        /// <summary>
        /// 将图形写入流的当前位置
        /// </summary>
        public void SaveGeometry(Stream stream, Geometry geometry)
        {
            BinaryWriter writer = new BinaryWriter(stream, Encoding.UTF8);
            Write(writer, geometry);
            // Pushes any buffered bytes into the stream before returning; the writer is left
            // undisposed, so the stream stays open.
            writer.Flush();
        }

        internal static void Write(BinaryWriter writer, Geometry geometry)
        {
            if (geometry == null)
            {
                writer.Write(-1);
                return;
            }
            writer.Write((int)geometry.GType);
            geometry.Write(writer);
        }

        internal static Geometry Read(BinaryReader reader)
        {
            int type = reader.ReadInt32();
            // Any negative code reads as null, not just the -1 that Write produces.
            if (type < 0)
                return null;
            // Throws InvalidDataException for codes that have no case in Create, such as
            // GeoMultiRectangle (24) through GeoMultiBSpline (26).
            Geometry geometry = Create((GeometryType)type);
            geometry.Read(reader);
            return geometry;
        }

        private static Geometry Create(GeometryType type)
        {
            switch (type)
            {
                case GeometryType.GeoPoint: return new PointGeometry();
                case GeometryType.GeoPolyline: return new PolylineGeometry();
                case GeometryType.GeoPolygon: return new PolygonGeometry();
                case GeometryType.GeoRectangle: return new RectangleGeometry();
                case GeometryType.GeoCircle: return new CircleGeometry();
                case GeometryType.GeoEllipse: return new EllipseGeometry();
                case GeometryType.GeoArc: return new ArcGeometry();
                case GeometryType.GeoEllipticArc: return new EllipticArcGeometry();
                case GeometryType.GeoText: return new TextGeometry();
                case GeometryType.GeoComplexText: return new ComplexTextGeometry();
                case GeometryType.GeoBSpline: return new BSplineCurve();
                case GeometryType.GeoBSplineShape: return new BSplineShape();
                case GeometryType.GeoSpline: return new ParabolaFitCurve();
                case GeometryType.GeoSplineShape: return new ParabolaFitShape();
                case GeometryType.GeoCollection: return new Geometries();
                case GeometryType.GeoMultiPoint: return new PointGeometries();
                case GeometryType.GeoMultiPolyline: return new LineGeometries();
                case GeometryType.GeoMultiPolygon: return new AreaGeometries();
                case GeometryType.GeoMultiStyle: return new StyleGeometries();
                case GeometryType.GeoStyle: return new StyleGeometry();
                case GeometryType.GeoComplexLine: return new ComplexLineGeometry();
                case GeometryType.GeoComplexArea: return new ComplexAreaGeometry();
                case GeometryType.GeoBoundary: return new BoundaryGeometry();
                case GeometryType.GeoRegion: return new RegionGeometry();
            }
            throw new InvalidDataException("Unknown geometry type " + type);
        }
    }
}

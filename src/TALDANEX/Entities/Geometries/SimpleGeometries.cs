/*
 * The concrete simple geometries fix how many rows their n×3 vector array starts with and name
 * what each row means. They inherit relative-offset storage and the bool, count, doubles stream
 * form from SimpleGeometry. Rectangle derives four corners from a center and two half-axes and
 * reports those as its vertices. Circle keeps its radius outside the array, writes it after the
 * vectors and reports a box as its bounds, while Text writes two strings, an angle and a
 * justification code after the vectors. The other kinds add only a type code and visitor dispatch.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using TALDANEX.Types;

namespace TALDANEX.Entities.Geometries
{
    /// <summary>
    /// 点图形: 第0行为点位置
    /// </summary>
    [Serializable]
    public class PointGeometry : SimpleGeometry
    {
        /// <summary>
        /// One row, so the point position (Origin) is usable at once.
        /// </summary>
        public PointGeometry() : base(1) { }
        public override GeometryType GType { get { return GeometryType.GeoPoint; } }
        public override void Accept(GeometryVisitor visitor) { visitor.VisitPointGeometry(this); }
    }

    /// <summary>
    /// 折线
    /// </summary>
    [Serializable]
    public class PolylineGeometry : SimpleGeometry
    {
        /// <summary>
        /// Starts with zero rows; vertices come from assigning Vectors, and Origin throws before
        /// that.
        /// </summary>
        public PolylineGeometry() : base(0) { }
        public override GeometryType GType { get { return GeometryType.GeoPolyline; } }
        public override void Accept(GeometryVisitor visitor) { visitor.VisitPolyLineGeometry(this); }
    }

    /// <summary>
    /// 多边形
    /// </summary>
    [Serializable]
    public class PolygonGeometry : SimpleGeometry
    {
        public PolygonGeometry() : base(0) { }
        public override GeometryType GType { get { return GeometryType.GeoPolygon; } }
        public override void Accept(GeometryVisitor visitor) { visitor.VisitPolygonGeometry(this); }
    }

    /// <summary>
    /// B样条曲线(控制点)
    /// </summary>
    [Serializable]
    public class BSplineCurve : SimpleGeometry
    {
        public BSplineCurve() : base(0) { }
        public override GeometryType GType { get { return GeometryType.GeoBSpline; } }
        public override void Accept(GeometryVisitor visitor) { visitor.VisitBSplineCurve(this); }
    }

    /// <summary>
    /// B样条闭合面(控制点)
    /// </summary>
    [Serializable]
    public class BSplineShape : SimpleGeometry
    {
        public BSplineShape() : base(0) { }
        public override GeometryType GType { get { return GeometryType.GeoBSplineShape; } }
        public override void Accept(GeometryVisitor visitor) { visitor.VisitBSplineShape(this); }
    }

    /// <summary>
    /// 抛物线拟合曲线(型值点)
    /// </summary>
    [Serializable]
    public class ParabolaFitCurve : SimpleGeometry
    {
        public ParabolaFitCurve() : base(0) { }
        public override GeometryType GType { get { return GeometryType.GeoSpline; } }
        public override void Accept(GeometryVisitor visitor) { visitor.VisitParabolaFitCurve(this); }
    }

    /// <summary>
    /// 抛物线拟合闭合面(型值点)
    /// </summary>
    [Serializable]
    public class ParabolaFitShape : SimpleGeometry
    {
        public ParabolaFitShape() : base(0) { }
        public override GeometryType GType { get { return GeometryType.GeoSplineShape; } }
        public override void Accept(GeometryVisitor visitor) { visitor.VisitParabolaFitShape(this); }
    }

    /// <summary>
    /// 矩形: 第0行为中心，PrimaryPoint、SecondaryPoint 为相对中心的两个半轴
    /// </summary>
    [Serializable]
    public class RectangleGeometry : SimpleGeometry
    {
        /// <summary>
        /// Three rows: 0 is the center, 1 is PrimaryPoint and 2 is SecondaryPoint.
        /// </summary>
        public RectangleGeometry() : base(3) { }
        public override GeometryType GType { get { return GeometryType.GeoRectangle; } }
        public override void Accept(GeometryVisitor visitor) { visitor.VisitRectangleGeometry(this); }

        /// <summary>
        /// Returns a live view of row 1; when Relatived is true, it holds an offset, not a
        /// position.
        /// </summary>
        public Point PrimaryPoint { get { return Row(1); } set { SetRow(1, value); } }
        public Point SecondaryPoint { get { return Row(2); } set { SetRow(2, value); } }

        /// <summary>
        /// 四个角点的绝对坐标: O+P+S, O-P+S, O-P-S, O+P-S(第0与第2角相对)。
        /// Relatived 为假时第1、2行是半轴端点的绝对坐标。
        /// </summary>
        public new double[,] GetVectors()
        {
            // This method hides Geometry.GetVectors rather than overriding it; called through a
            // Geometry reference, the base version runs, and that version still sees these four
            // corners through AddVectors below.
            double[,] v = Vectors;
            // d is 1 for absolute storage, so row 0 is subtracted from rows 1 and 2 to get the
            // half-axes; 0 leaves the rows as offsets.
            double d = Relatived ? 0 : 1;
            double[,] corners = new double[4, 3];
            // Sign pairs for P and S per corner give the corners in order around the rectangle.
            int[,] signs = { { 1, 1 }, { -1, 1 }, { -1, -1 }, { 1, -1 } };
            for (int i = 0; i < 4; i++)
                for (int j = 0; j < 3; j++)
                    corners[i, j] = v[0, j] + signs[i, 0] * (v[1, j] - d * v[0, j]) + signs[i, 1] * (v[2, j] - d * v[0, j]);
            return corners;
        }

        internal override void AddVectors(List<PointD> list)
        {
            // The vertices are the four computed corners, not the three stored rows, so GetMBR
            // covers the whole rectangle.
            double[,] corners = GetVectors();
            for (int i = 0; i < 4; i++)
                list.Add(new PointD(corners[i, 0], corners[i, 1], corners[i, 2]));
        }
    }

    /// <summary>
    /// 圆: 第0行为圆心
    /// </summary>
    [Serializable]
    public class CircleGeometry : SimpleGeometry
    {
        /// <summary>
        /// Kept outside the vector array; it is written after the rows and read back in that order.
        /// </summary>
        private double m_Radius;

        public CircleGeometry() : base(1) { }
        public override GeometryType GType { get { return GeometryType.GeoCircle; } }
        public override void Accept(GeometryVisitor visitor) { visitor.VisitCircleGeometry(this); }

        public Point Center { get { return Row(0); } set { SetRow(0, value); } }
        public double Radius { get { return m_Radius; } set { m_Radius = value; } }

        /// <summary>
        /// The bounds are two XY corners at the center's Z. AddVectors is not overridden, so vertex
        /// export yields only the center. Example: center (5,5,1) with radius 2 gives (3,3,1) and
        /// (7,7,1).
        /// </summary>
        internal override void AddBounds(List<PointD> list)
        {
            PointD c = Absolute(0);
            list.Add(new PointD(c.X - m_Radius, c.Y - m_Radius, c.Z));
            list.Add(new PointD(c.X + m_Radius, c.Y + m_Radius, c.Z));
        }

        internal override void Write(BinaryWriter writer)
        {
            // The radius follows the base data, and Read must take it in the same order.
            base.Write(writer);
            writer.Write(m_Radius);
        }

        internal override void Read(BinaryReader reader)
        {
            base.Read(reader);
            m_Radius = reader.ReadDouble();
        }
    }

    /// <summary>
    /// 椭圆: 第0行为中心，Primary、Secondary 为相对中心的两个半轴
    /// </summary>
    [Serializable]
    public class EllipseGeometry : SimpleGeometry
    {
        /// <summary>
        /// Three rows, like RectangleGeometry, but without a corner override, so GetMBR uses the
        /// center and the two half-axis rows as stored.
        /// </summary>
        public EllipseGeometry() : base(3) { }
        public override GeometryType GType { get { return GeometryType.GeoEllipse; } }
        public override void Accept(GeometryVisitor visitor) { visitor.VisitEllipseGeometry(this); }

        public Point Center { get { return Row(0); } set { SetRow(0, value); } }
        public Point Primary { get { return Row(1); } set { SetRow(1, value); } }
        public Point Secondary { get { return Row(2); } set { SetRow(2, value); } }
    }

    /// <summary>
    /// 椭圆弧: 中心，两个半轴，起点与终点(均相对中心)
    /// </summary>
    [Serializable]
    public class EllipticArcGeometry : SimpleGeometry
    {
        /// <summary>
        /// Five rows: the center, two half-axes, the start and the end.
        /// </summary>
        public EllipticArcGeometry() : base(5) { }
        public override GeometryType GType { get { return GeometryType.GeoEllipticArc; } }
        public override void Accept(GeometryVisitor visitor) { visitor.VisitEllipticArcGeometry(this); }

        public Point Center { get { return Row(0); } set { SetRow(0, value); } }
        public Point Primary { get { return Row(1); } set { SetRow(1, value); } }
        public Point Secondary { get { return Row(2); } set { SetRow(2, value); } }
        public Point Start { get { return Row(3); } set { SetRow(3, value); } }
        public Point End { get { return Row(4); } set { SetRow(4, value); } }
    }

    /// <summary>
    /// 三点圆弧: 起点(第0行，即原点)，第二点与终点(相对起点)
    /// </summary>
    [Serializable]
    public class ArcGeometry : SimpleGeometry
    {
        /// <summary>
        /// In relative mode, SecondPoint and EndPoint are offsets from StartPoint, which is row 0.
        /// </summary>
        public ArcGeometry() : base(3) { }
        public override GeometryType GType { get { return GeometryType.GeoArc; } }
        public override void Accept(GeometryVisitor visitor) { visitor.VisitArcGeometry(this); }

        public Point StartPoint { get { return Row(0); } set { SetRow(0, value); } }
        public Point SecondPoint { get { return Row(1); } set { SetRow(1, value); } }
        public Point EndPoint { get { return Row(2); } set { SetRow(2, value); } }
    }

    /// <summary>
    /// 注记: 第0行为定位点
    /// </summary>
    [Serializable]
    public class TextGeometry : SimpleGeometry
    {
        /// <summary>
        /// Empty strings by default; Write also substitutes an empty string for null, so a null
        /// label reads back as empty.
        /// </summary>
        private string m_TextLabel = "";
        private string m_FLabel = "";
        private double m_Angle;
        private TextJustType m_Justification;

        public TextGeometry() : base(1) { }
        public override GeometryType GType { get { return GeometryType.GeoText; } }
        public override void Accept(GeometryVisitor visitor) { visitor.VisitTextGeometry(this); }

        public string TextLabel { get { return m_TextLabel; } set { m_TextLabel = value; } }
        public string FLabel { get { return m_FLabel; } set { m_FLabel = value; } }
        /// <summary>
        /// 注记角度(弧度)
        /// </summary>
        public double Angle { get { return m_Angle; } set { m_Angle = value; } }
        public TextJustType Justification { get { return m_Justification; } set { m_Justification = value; } }

        internal override void Write(BinaryWriter writer)
        {
            base.Write(writer);
            // BinaryWriter writes each string length-prefixed in the factory's UTF-8 encoding.
            writer.Write(m_TextLabel ?? "");
            writer.Write(m_FLabel ?? "");
            writer.Write(m_Angle);
            // Justification is stored as its int value and cast back on read without a range
            // check.
            writer.Write((int)m_Justification);
        }

        internal override void Read(BinaryReader reader)
        {
            base.Read(reader);
            m_TextLabel = reader.ReadString();
            m_FLabel = reader.ReadString();
            m_Angle = reader.ReadDouble();
            m_Justification = (TextJustType)reader.ReadInt32();
        }
    }

    /// <summary>
    /// 沿线排列的注记: 每个字符一个定位点
    /// </summary>
    [Serializable]
    public class ComplexTextGeometry : SimpleGeometry
    {
        /// <summary>
        /// Starts with zero rows; only the base vector data is written, with no text of its own.
        /// </summary>
        public ComplexTextGeometry() : base(0) { }
        public override GeometryType GType { get { return GeometryType.GeoComplexText; } }
        public override void Accept(GeometryVisitor visitor) { visitor.VisitComplexTextGeometry(this); }
    }
}

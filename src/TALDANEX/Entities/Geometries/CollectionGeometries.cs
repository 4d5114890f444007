/*
 * The collection kinds built on CollectionGeometry differ only in the type code they report and
 * the visitor method they dispatch to. They inherit item storage, vertex gathering and the
 * count-plus-children stream form. Two kinds hold their parts directly instead: BoundaryGeometry
 * keeps an exterior plus a collection of holes, and StyleGeometry wraps a single geometry. All
 * nested parts are written and read through GeometryFactory's static Write and Read, so each child
 * carries its own type code and a null part is stored as -1.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using TALDANEX.Types;

namespace TALDANEX.Entities.Geometries
{
    /// <summary>
    /// 任意图形的集合
    /// </summary>
    [Serializable]
    public class Geometries : CollectionGeometry
    {
        /// <summary>
        /// GeometryFactory.Create maps this code back to Geometries; the code reported here and the
        /// case there must agree, or a round trip yields a different class.
        /// </summary>
        public override GeometryType GType { get { return GeometryType.GeoCollection; } }
        public override void Accept(GeometryVisitor visitor) { visitor.VisitGeometries(this); }
    }

    /// <summary>
    /// 多点
    /// </summary>
    [Serializable]
    public class PointGeometries : CollectionGeometry
    {
        public override GeometryType GType { get { return GeometryType.GeoMultiPoint; } }
        public override void Accept(GeometryVisitor visitor) { visitor.VisitPointGeometries(this); }
    }

    /// <summary>
    /// 多线
    /// </summary>
    [Serializable]
    public class LineGeometries : CollectionGeometry
    {
        public override GeometryType GType { get { return GeometryType.GeoMultiPolyline; } }
        public override void Accept(GeometryVisitor visitor) { visitor.VisitLineGeometries(this); }
    }

    /// <summary>
    /// 多面
    /// </summary>
    [Serializable]
    public class AreaGeometries : CollectionGeometry
    {
        public override GeometryType GType { get { return GeometryType.GeoMultiPolygon; } }
        public override void Accept(GeometryVisitor visitor) { visitor.VisitAreaGeometries(this); }
    }

    /// <summary>
    /// 带样式图形的集合
    /// </summary>
    [Serializable]
    public class StyleGeometries : CollectionGeometry
    {
        public override GeometryType GType { get { return GeometryType.GeoMultiStyle; } }
        public override void Accept(GeometryVisitor visitor) { visitor.VisitStyleGeometries(this); }
    }

    /// <summary>
    /// 由多段组成的复合线
    /// </summary>
    [Serializable]
    public class ComplexLineGeometry : CollectionGeometry
    {
        public override GeometryType GType { get { return GeometryType.GeoComplexLine; } }
        public override void Accept(GeometryVisitor visitor) { visitor.VisitComplexLineGeometry(this); }
    }

    /// <summary>
    /// 由多段边界组成的复合面
    /// </summary>
    [Serializable]
    public class ComplexAreaGeometry : CollectionGeometry
    {
        public override GeometryType GType { get { return GeometryType.GeoComplexArea; } }
        public override void Accept(GeometryVisitor visitor) { visitor.VisitComplexAreaGeometry(this); }
    }

    /// <summary>
    /// 区域: 边界(带洞面)的集合
    /// </summary>
    [Serializable]
    public class RegionGeometry : CollectionGeometry
    {
        public override GeometryType GType { get { return GeometryType.GeoRegion; } }
        public override void Accept(GeometryVisitor visitor) { visitor.VisitRegionGeometry(this); }
    }

    /// <summary>
    /// 带洞的面: 外边界与若干内洞
    /// </summary>
    [Serializable]
    public class BoundaryGeometry : Geometry
    {
        private Geometry m_Exterior;
        /// <summary>
        /// Initialized here and exposed without a setter, so Holes is never null and Read refills
        /// this same instance.
        /// </summary>
        private Geometries m_Holes = new Geometries();

        public override GeometryType GType { get { return GeometryType.GeoBoundary; } }
        public override void Accept(GeometryVisitor visitor) { visitor.VisitBoundaryGeometries(this); }

        public Geometry Exterior { get { return m_Exterior; } set { m_Exterior = value; } }
        public Geometries Holes { get { return m_Holes; } }

        /// <summary>
        /// Exterior vertices come before hole vertices; a null exterior contributes nothing.
        /// </summary>
        internal override void AddVectors(List<PointD> list)
        {
            if (m_Exterior != null)
                m_Exterior.AddVectors(list);
            m_Holes.AddVectors(list);
        }

        internal override void Write(BinaryWriter writer)
        {
            // The exterior goes through GeometryFactory with a type code (-1 when null). The holes
            // follow as a bare count and children, without a code of their own, so Read must take
            // them in the same order.
            GeometryFactory.Write(writer, m_Exterior);
            m_Holes.Write(writer);
        }

        internal override void Read(BinaryReader reader)
        {
            m_Exterior = GeometryFactory.Read(reader);
            // CollectionGeometry.Read clears any existing holes before adding the ones from the
            // stream.
            m_Holes.Read(reader);
        }
    }

    /// <summary>
    /// 带样式的图形: 包装一个图形
    /// </summary>
    [Serializable]
    public class StyleGeometry : Geometry
    {
        /// <summary>
        /// May be null: AddVectors then adds nothing, and Write stores -1, which Read turns back
        /// into null.
        /// </summary>
        public Geometry geometry;

        public override GeometryType GType { get { return GeometryType.GeoStyle; } }
        public override void Accept(GeometryVisitor visitor) { visitor.VisitStyleGeometry(this); }

        internal override void AddVectors(List<PointD> list)
        {
            if (geometry != null)
                geometry.AddVectors(list);
        }

        internal override void Write(BinaryWriter writer)
        {
            GeometryFactory.Write(writer, geometry);
        }

        internal override void Read(BinaryReader reader)
        {
            geometry = GeometryFactory.Read(reader);
        }
    }
}

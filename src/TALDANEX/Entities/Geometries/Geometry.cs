/*
 * Geometry is the abstract root: each subclass supplies a type code, a visitor dispatch, its
 * vertices and its own binary Write and Read, and the base builds cloning, vertex export and
 * bounding boxes on top of those. SimpleGeometry keeps a shape as an n×3 array of X, Y, Z rows;
 * when Relatived is set, every row after the first is an offset from row 0. CollectionGeometry
 * holds a list of child geometries and recurses into them for vertices and serialization, writing
 * each child through GeometryFactory so it carries a type code.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using TALDANEX.Types;

namespace TALDANEX.Entities.Geometries
{
    /// <summary>
    /// 所有图形的基类
    /// </summary>
    [Serializable]
    public abstract class Geometry : ICloneable
    {
        /// <summary>
        /// 图形种类
        /// </summary>
        public abstract GeometryType GType { get; }

        /// <summary>
        /// 以访问者访问本图形
        /// </summary>
        public abstract void Accept(GeometryVisitor visitor);

        /// <summary>
        /// 深复制(经由字节流)
        /// </summary>
        public Geometry Clone()
        {
            // Deep copy by round trip: whatever the subclass's Write emits is rebuilt by
            // GeometryFactory, so the copy shares no arrays or children with the source.
            MemoryStream stream = new MemoryStream();
            GeometryFactory factory = new GeometryFactory();
            factory.SaveGeometry(stream, this);
            // SaveGeometry leaves the stream at its end; without rewinding, LoadGeometry would
            // start reading past the written bytes.
            stream.Position = 0;
            return factory.LoadGeometry(stream);
        }

        object ICloneable.Clone()
        {
            return Clone();
        }

        /// <summary>
        /// 图形各顶点的绝对坐标
        /// </summary>
        public PointF[] GetVectors()
        {
            List<PointD> list = new List<PointD>();
            AddVectors(list);
            return list.ConvertAll(p => p.PointF).ToArray();
        }

        /// <summary>
        /// 最小外接矩形的左下角与右上角
        /// </summary>
        public void GetMBR(out Point min, out Point max)
        {
            List<PointD> list = new List<PointD>();
            // AddBounds defaults to the vertices, but a subclass may supply other points, as
            // CircleGeometry does with its box corners.
            AddBounds(list);
            // Starting from the opposite extremes lets the first point set both corners; with no
            // points, min stays above max. Example: points (1,2,0) and (3,-1,5) give min (1,-1,0)
            // and max (3,2,5).
            min = new Point(double.MaxValue, double.MaxValue, double.MaxValue);
            max = new Point(double.MinValue, double.MinValue, double.MinValue);
            foreach (PointD p in list)
            {
                min.X = System.Math.Min(min.X, p.X); min.Y = System.Math.Min(min.Y, p.Y); min.Z = System.Math.Min(min.Z, p.Z);
                max.X = System.Math.Max(max.X, p.X); max.Y = System.Math.Max(max.Y, p.Y); max.Z = System.Math.Max(max.Z, p.Z);
            }
        }

        internal abstract void AddVectors(List<PointD> list);

        internal virtual void AddBounds(List<PointD> list)
        {
            AddVectors(list);
        }

        internal abstract void Write(BinaryWriter writer);

        internal abstract void Read(BinaryReader reader);
    }

    /// <summary>
    /// 由一个 n×3 矢量数组描述的简单图形。Relatived 为真时第0行为绝对坐标，其余行为相对第0行的偏移。
    /// </summary>
    [Serializable]
    public abstract class SimpleGeometry : Geometry
    {
        private double[,] m_Vectors;
        /// <summary>
        /// New simple geometries start in relative mode.
        /// </summary>
        private bool m_Relatived = true;

        protected SimpleGeometry(int rows)
        {
            // With zero rows, Origin and Row(0) throw until Vectors is assigned.
            m_Vectors = new double[rows, 3];
        }

        public double[,] Vectors { get { return m_Vectors; } set { m_Vectors = value; } }

        public bool Relatived { get { return m_Relatived; } set { m_Relatived = value; } }

        /// <summary>
        /// 原点(第0行)
        /// </summary>
        public Point Origin { get { return Row(0); } set { SetRow(0, value); } }

        /// <summary>
        /// 读写矢量数组第row行的点
        /// </summary>
        protected Point Row(int row)
        {
            // The returned Point reads and writes this row of the current array; if Vectors is
            // later replaced, it keeps pointing at the old array.
            return new Point(m_Vectors, row);
        }

        protected void SetRow(int row, Point value)
        {
            m_Vectors[row, 0] = value.X;
            m_Vectors[row, 1] = value.Y;
            m_Vectors[row, 2] = value.Z;
        }

        /// <summary>
        /// 第i行的绝对坐标
        /// </summary>
        internal PointD Absolute(int i)
        {
            PointD p = new PointD(m_Vectors[i, 0], m_Vectors[i, 1], m_Vectors[i, 2]);
            // Row 0 is never shifted. Example: rows (10,20,0) and (1,2,0) in relative mode give an
            // absolute (11,22,0) for row 1.
            if (m_Relatived && i > 0)
            {
                p.X += m_Vectors[0, 0];
                p.Y += m_Vectors[0, 1];
                p.Z += m_Vectors[0, 2];
            }
            return p;
        }

        internal override void AddVectors(List<PointD> list)
        {
            for (int i = 0; i < m_Vectors.GetLength(0); i++)
                list.Add(Absolute(i));
        }

        internal override void Write(BinaryWriter writer)
        {
            writer.Write(m_Relatived);
            writer.Write(m_Vectors.GetLength(0));
            // foreach walks a rectangular array row by row, which matches the i-then-j loop in
            // Read.
            foreach (double d in m_Vectors)
                writer.Write(d);
        }

        internal override void Read(BinaryReader reader)
        {
            m_Relatived = reader.ReadBoolean();
            // A fresh array is allocated, so Point views obtained earlier are detached from the
            // loaded values.
            m_Vectors = new double[reader.ReadInt32(), 3];
            for (int i = 0; i < m_Vectors.GetLength(0); i++)
                for (int j = 0; j < 3; j++)
                    m_Vectors[i, j] = reader.ReadDouble();
        }
    }

    /// <summary>
    /// 图形集合的基类
    /// </summary>
    [Serializable]
    public abstract class CollectionGeometry : Geometry
    {
        private List<Geometry> m_Items = new List<Geometry>();

        public int Count { get { return m_Items.Count; } }

        public Geometry this[int index] { get { return m_Items[index]; } set { m_Items[index] = value; } }

        public void Add(Geometry geometry)
        {
            m_Items.Add(geometry);
        }

        public void Remove(Geometry geometry)
        {
            m_Items.Remove(geometry);
        }

        public void Clear()
        {
            m_Items.Clear();
        }

        internal override void AddVectors(List<PointD> list)
        {
            foreach (Geometry g in m_Items)
                g.AddVectors(list);
        }

        internal override void Write(BinaryWriter writer)
        {
            // The count comes first, then each child with its type code; a null child is written
            // as -1 and read back as null.
            writer.Write(m_Items.Count);
            foreach (Geometry g in m_Items)
                GeometryFactory.Write(writer, g);
        }

        internal override void Read(BinaryReader reader)
        {
            // Clearing first means reading into an existing collection replaces its items instead
            // of appending to them.
            m_Items.Clear();
            int count = reader.ReadInt32();
            for (int i = 0; i < count; i++)
                m_Items.Add(GeometryFactory.Read(reader));
        }
    }
}

/*
 * Point works in two modes: as a free point holding its own X, Y and Z, or as a view onto one row
 * of an n×3 array, where reads and writes go straight to that array. Points wraps such an array,
 * either sharing or copying it, and hands out row views from its indexer.
 */
using System;

namespace TALDANEX.Entities.Geometries
{
    /// <summary>
    /// 图形中的一个点。由图形或点集取得的点直接读写其所在的矢量数组行。
    /// </summary>
    [Serializable]
    public class Point
    {
        private double m_X;
        private double m_Y;
        private double m_Z;
        // 非空时，X、Y、Z读写此数组的第m_Row行
        private double[,] m_Vectors;
        private int m_Row;

        public Point() { }

        public Point(double x, double y, double z)
        {
            m_X = x;
            m_Y = y;
            m_Z = z;
        }

        internal Point(double[,] vectors, int row)
        {
            m_Vectors = vectors;
            m_Row = row;
        }

        public double X
        {
            // In view mode every read goes to the array, so later changes to the row are seen.
            get { return m_Vectors == null ? m_X : m_Vectors[m_Row, 0]; }
            set { if (m_Vectors == null) m_X = value; else m_Vectors[m_Row, 0] = value; }
        }

        public double Y
        {
            get { return m_Vectors == null ? m_Y : m_Vectors[m_Row, 1]; }
            set { if (m_Vectors == null) m_Y = value; else m_Vectors[m_Row, 1] = value; }
        }

        public double Z
        {
            get { return m_Vectors == null ? m_Z : m_Vectors[m_Row, 2]; }
            set { if (m_Vectors == null) m_Z = value; else m_Vectors[m_Row, 2] = value; }
        }
    }

    /// <summary>
    /// 点集: 包装一个 n×3 的矢量数组
    /// </summary>
    [Serializable]
    public class Points
    {
        private double[,] m_Vectors;

        /// <param name="vectors">n×3 矢量数组</param>
        /// <param name="share">true 时直接读写该数组，false 时复制一份</param>
        public Points(double[,] vectors, bool share)
        {
            // Cloning a double array copies the values, so with share false, later edits do not
            // reach the caller's array.
            m_Vectors = share ? vectors : (double[,])vectors.Clone();
        }

        public int Count { get { return m_Vectors.GetLength(0); } }

        public Point this[int index]
        {
            // Each get builds a new view on the given row; setting X through it changes this
            // collection's array.
            get { return new Point(m_Vectors, index); }
            set
            {
                // Copies the values only; the assigned point stays independent of the row
                // afterwards.
                m_Vectors[index, 0] = value.X;
                m_Vectors[index, 1] = value.Y;
                m_Vectors[index, 2] = value.Z;
            }
        }
    }
}

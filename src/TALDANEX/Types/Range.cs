/*
 * A mutable rectangle given by low and high X and Y bounds, with derived corners, width and
 * height, and value equality over all four bounds.
 */
using System;

namespace TALDANEX.Types
{
    /// <summary>
    /// 矩形范围(引用类型，可经远程调用传递)
    /// </summary>
    [Serializable]
    public class Range
    {
        private double m_XLow;
        private double m_YLow;
        private double m_XHigh;
        private double m_YHigh;

        public Range() { }

        /// <summary>
        /// Stores the bounds as given without ordering them, so a low value above its high value
        /// gives a negative Width or Height.
        /// </summary>
        public Range(double xLow, double yLow, double xHigh, double yHigh)
        {
            m_XLow = xLow;
            m_YLow = yLow;
            m_XHigh = xHigh;
            m_YHigh = yHigh;
        }

        public double XLow { get { return m_XLow; } set { m_XLow = value; } }
        public double YLow { get { return m_YLow; } set { m_YLow = value; } }
        public double XHigh { get { return m_XHigh; } set { m_XHigh = value; } }
        public double YHigh { get { return m_YHigh; } set { m_YHigh = value; } }

        /// <summary>
        /// 左下角
        /// </summary>
        public PointD Low { get { return new PointD(m_XLow, m_YLow, 0); } }
        /// <summary>
        /// 右上角
        /// </summary>
        public PointD High { get { return new PointD(m_XHigh, m_YHigh, 0); } }

        /// <summary>
        /// For example, Range(2, 1, 10, 5) has Width 8 and Height 4.
        /// </summary>
        public double Width { get { return m_XHigh - m_XLow; } }
        public double Height { get { return m_YHigh - m_YLow; } }

        public override bool Equals(object obj)
        {
            Range r = obj as Range;
            // Any Range subclass also matches, and doubles are compared exactly.
            return r != null && r.m_XLow == m_XLow && r.m_YLow == m_YLow && r.m_XHigh == m_XHigh && r.m_YHigh == m_YHigh;
        }

        public override int GetHashCode()
        {
            // Equal bounds give equal hashes, which keeps this consistent with Equals. Because the
            // setters change these fields, a Range must not be changed while it is used as a hash
            // key.
            return m_XLow.GetHashCode() ^ m_YLow.GetHashCode() ^ m_XHigh.GetHashCode() ^ m_YHigh.GetHashCode();
        }
    }
}

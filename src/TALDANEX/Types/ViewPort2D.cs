/*
 * Describes a 2D view: window size in pixels, the world extent shown, a rotation angle and the
 * world center. A flag records changes to the world-side values. ViewRange turns these into the
 * axis-aligned world rectangle that covers the rotated view.
 */
using System;

namespace TALDANEX.Types
{
    /// <summary>
    /// 二维视口: 窗口大小、世界范围大小、旋转角与中心点
    /// </summary>
    [Serializable]
    public class ViewPort2D
    {
        private int m_ViewWidth;
        private int m_ViewHeight;
        private double m_WorldWidth;
        private double m_WorldHeight;
        private Angle m_Angle;
        private PointD m_Center;
        /// <summary>
        /// Only the WorldWidth, WorldHeight, Angle and Center setters raise this flag. The
        /// constructors and the view size setters leave it unchanged, and callers clear it by
        /// assigning false.
        /// </summary>
        private bool m_ViewChanged;

        public ViewPort2D() { }

        public ViewPort2D(int viewWidth, int viewHeight, double worldWidth, double worldHeight, Angle angle, PointD center)
        {
            m_ViewWidth = viewWidth;
            m_ViewHeight = viewHeight;
            m_WorldWidth = worldWidth;
            m_WorldHeight = worldHeight;
            m_Angle = angle;
            m_Center = center;
        }

        public int ViewWidth { get { return m_ViewWidth; } set { m_ViewWidth = value; } }
        public int ViewHeight { get { return m_ViewHeight; } set { m_ViewHeight = value; } }

        // 以下属性一经设置，视口即标记为已改变
        public double WorldWidth { get { return m_WorldWidth; } set { m_WorldWidth = value; m_ViewChanged = true; } }
        public double WorldHeight { get { return m_WorldHeight; } set { m_WorldHeight = value; m_ViewChanged = true; } }
        public Angle Angle { get { return m_Angle; } set { m_Angle = value; m_ViewChanged = true; } }
        /// <summary>
        /// Angle and Center are structs returned by value, so a member such as Center.X cannot be
        /// assigned through the property. Assigning the whole value is also what raises the flag.
        /// </summary>
        public PointD Center { get { return m_Center; } set { m_Center = value; m_ViewChanged = true; } }

        /// <summary>
        /// 视口在设置后是否被改变过
        /// </summary>
        public bool ViewChanged { get { return m_ViewChanged; } set { m_ViewChanged = value; } }

        /// <summary>
        /// 旋转后可见的世界范围(外接矩形)
        /// </summary>
        public Range ViewRange
        {
            get
            {
                // Absolute values keep the half-extents positive in every quadrant. Example: a
                // world of 100 by 50 at 90 degrees gives cos about 0 and sin 1, so w = 25 and h =
                // 50; a center at (0, 0) yields the range (-25, -50, 25, 50).
                double cos = System.Math.Abs(System.Math.Cos(m_Angle.Radians));
                double sin = System.Math.Abs(System.Math.Sin(m_Angle.Radians));
                double w = (m_WorldWidth * cos + m_WorldHeight * sin) / 2;
                double h = (m_WorldWidth * sin + m_WorldHeight * cos) / 2;
                return new Range(m_Center.X - w, m_Center.Y - h, m_Center.X + w, m_Center.Y + h);
            }
        }
    }
}

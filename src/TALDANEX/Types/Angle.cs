/*
 * Stores an angle as radians and converts on each read or write of Degrees, so the two views
 * always agree.
 */
using System;

namespace TALDANEX.Types
{
    /// <summary>
    /// 角度(内部以弧度保存)
    /// </summary>
    [Serializable]
    public struct Angle
    {
        /// <summary>
        /// 地理坐标下角度的表现形式: Degree 度，Radian 弧度(RADIAN 为其别名)
        /// </summary>
        public enum AngleType
        {
            Degree,
            Radian,
            /// <summary>
            /// An alias: RADIAN and Radian are the same value.
            /// </summary>
            RADIAN = Radian
        }

        private double m_Radians;

        public static readonly Angle Zero = new Angle();

        public static Angle FromRadians(double radians)
        {
            Angle a = new Angle();
            a.m_Radians = radians;
            return a;
        }

        public double Radians { get { return m_Radians; } set { m_Radians = value; } }

        /// <summary>
        /// For example, setting 90 stores PI/2, and reading it back gives 90 within floating-point
        /// rounding.
        /// </summary>
        public double Degrees { get { return m_Radians * 180 / System.Math.PI; } set { m_Radians = value * System.Math.PI / 180; } }

        /// <summary>
        /// 取弧度值
        /// </summary>
        public static implicit operator float(Angle a)
        {
            // The implicit conversion yields radians narrowed to float, not degrees.
            return (float)a.m_Radians;
        }
    }
}

/*
 * A mutable three-component double point with a float 2D view and a comma-joined text form.
 */
using System;
using System.Drawing;

namespace TALDANEX.Types
{
    /// <summary>
    /// 双精度三维点(值类型，字段可以按引用传递)
    /// </summary>
    [Serializable]
    public struct PointD
    {
        public double X;
        public double Y;
        public double Z;

        public PointD(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        /// <summary>
        /// 转换为System.Drawing.PointF(丢弃Z)
        /// </summary>
        public PointF PointF
        {
            get { return new PointF((float)X, (float)Y); }
        }

        public override string ToString()
        {
            // Numbers use the current culture's format. For example, (1.5, 2, 0) gives "1.5,2,0"
            // where the decimal separator is a point.
            return X + "," + Y + "," + Z;
        }
    }
}

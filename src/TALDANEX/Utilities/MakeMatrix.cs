/*
 * Builds GDI+ matrices that map world coordinates to window coordinates. The two shorter overloads
 * choose which window point the world anchor lands on, then delegate to the general overload.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using TALDANEX.Types;

namespace TALDANEX.Utilities
{
    /// <summary>
    /// 世界坐标到窗口坐标的变换矩阵:Y 轴翻转,按窗口与世界的宽高比缩放,按角度旋转
    /// </summary>
    public static class MakeMatrix
    {
        /// <summary>
        /// 世界中心 Center 对应窗口中心
        /// </summary>
        public static Matrix CreateMartix(float ViewWidth, float ViewHeight, float WorldWidth, float WorldHeight, Angle Angle, PointF Center)
        {
            // Both operands are float, so with an odd size the half pixel is kept.
            return CreateMartix(ViewWidth, ViewHeight, WorldWidth, WorldHeight, Angle, Center, new PointF(ViewWidth / 2, ViewHeight / 2));
        }

        /// <summary>
        /// 世界点 WorldPoint 对应窗口点 WindowPoint
        /// </summary>
        public static Matrix CreateMartix(float ViewWidth, float ViewHeight, float WorldWidth, float WorldHeight, Angle Angle, PointF WorldPoint, PointF WindowPoint)
        {
            Matrix matrix = new Matrix();
            // The steps are appended in this order: move the world anchor to the origin, rotate by
            // the angle in degrees, scale with a negated Y so that world up is window up, then
            // move to the window point. Example: view 200 by 100, world 400 by 200, angle 0,
            // anchor (1000, 500) at window (100, 50); world (1100, 500) becomes (100, 0), then
            // (50, 0), then (150, 50).
            matrix.Translate(-WorldPoint.X, -WorldPoint.Y, MatrixOrder.Append);
            matrix.Rotate((float)(Angle.Radians * 180 / System.Math.PI), MatrixOrder.Append);
            // A zero world width or height gives an infinite or NaN scale, not an exception.
            matrix.Scale(ViewWidth / WorldWidth, -ViewHeight / WorldHeight, MatrixOrder.Append);
            matrix.Translate(WindowPoint.X, WindowPoint.Y, MatrixOrder.Append);
            return matrix;
        }

        /// <summary>
        /// 窗口四边留出 Left、Right、Top、Bottom(设备单位),世界中心 Center 对应余下区域的中心
        /// </summary>
        public static Matrix CreateMartix(float ViewWidth, float ViewHeight, float WorldWidth, float WorldHeight, Angle Angle, PointF Center, float Left, float Right, float Top, float Bottom)
        {
            // Example: a view of 200 by 100 with Left 10, Right 30, Top 20 and Bottom 0 leaves 160
            // by 80. The anchor then lands at (90, 60), and the scale uses 160 and 80.
            float width = ViewWidth - Left - Right;
            float height = ViewHeight - Top - Bottom;
            return CreateMartix(width, height, WorldWidth, WorldHeight, Angle, Center, new PointF(Left + width / 2, Top + height / 2));
        }
    }
}

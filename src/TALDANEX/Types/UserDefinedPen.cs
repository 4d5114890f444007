/*
 * Builds a GDI+ pen from a width, a color and a numeric line style.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace TALDANEX.Types
{
    /// <summary>
    /// 按线型创建画笔
    /// </summary>
    public static class UserDefinedPen
    {
        /// <param name="lineStyle">线型: 0 实线，1 虚线，2 点线，3 点划线，4 双点划线</param>
        public static Pen GetPenByLineStyle(int lineWeight, Color color, int lineStyle)
        {
            Pen pen = new Pen(color, lineWeight);
            // Values 1 to 4 map straight onto DashStyle Dash through DashDotDot. Zero, negative
            // and larger values leave the pen solid. The caller owns the returned Pen and should
            // dispose it.
            if (lineStyle > 0 && lineStyle <= (int)DashStyle.DashDotDot)
                pen.DashStyle = (DashStyle)lineStyle;
            return pen;
        }
    }
}

/*
 * Measures PointF paths by adding up straight-line distances between consecutive points.
 * linelength covers an open or optionally closed polyline, and perimeter always adds the closing
 * edge. Each segment is computed in double and the total is returned as float.
 */
using System;
using System.Drawing;

namespace TALDANEX.Math
{
    public class Formula
    {
        /// <summary>
        /// 求线段长度
        /// </summary>
        public static float linelength(PointF[] lines, bool IsClose)
        {
            float line_lenth = 0;
            // With fewer than two points no segment is summed. With one point and IsClose, the
            // closing distance is 0, but an empty array with IsClose throws
            // IndexOutOfRangeException on lines[-1].
            if (lines.Length > 1)
            {
                for (int i = 1; i < lines.Length; i++)
                {
                    //两点直接的距离
                    line_lenth += (float)System.Math.Sqrt(System.Math.Pow((double)(lines[i].X - lines[i - 1].X), 2) +
                        System.Math.Pow((double)(lines[i].Y - lines[i - 1].Y), 2));
                }
            }
            // Closing adds the last-to-first edge: (0,0),(3,4) gives 5 open and 10 closed.
            if (IsClose)
            {
                line_lenth += (float)System.Math.Sqrt(System.Math.Pow((double)(lines[lines.Length - 1].X - lines[0].X), 2) +
                    System.Math.Pow((double)(lines[lines.Length - 1].Y - lines[0].Y), 2));
            }
            return line_lenth;
        }

        /// <summary>
        /// 求边框线的周长
        /// </summary>
        public static float perimeter(PointF[] per)
        {
            double sum = 0;
            // The loop runs one step past the last index so that its final pass adds the closing
            // edge. An empty array returns 0, while a single point throws on per[1].
            for (int i = 1; i < per.Length + 1; i++)
            {
                if (i == 1)//第一次
                {
                    sum = System.Math.Sqrt(System.Math.Pow((double)(per[0].X - per[i].X), 2) +
                        System.Math.Pow((double)(per[0].Y - per[i].Y), 2));

                }
                else
                {
                    // Middle passes add the edge from i-1 to i; the pass where i equals per.Length
                    // joins the last point back to the first. For (0,0),(3,0),(3,4) this gives
                    // 3+4+5=12.
                    if (i < per.Length)
                    {
                        sum += System.Math.Sqrt(System.Math.Pow((double)(per[i - 1].X - per[i].X), 2) +
                              System.Math.Pow((double)(per[i - 1].Y - per[i].Y), 2));
                    }
                    else if (i == per.Length)
                    {
                        sum += System.Math.Sqrt(System.Math.Pow((double)(per[0].X - per[i - 1].X), 2) +
                              System.Math.Pow((double)(per[0].Y - per[i - 1].Y), 2));
                    }
                }
            }
            return (float)sum;
        }
    }
}

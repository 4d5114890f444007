/*
 * Describes a print range as a float rectangle. From that rectangle it derives the center, the
 * anchor point for each text justification, and the four corner points. Upper cases read yMax and
 * Lower cases read yMin, so the methods treat larger y as the top. Nothing keeps xMin at or below
 * xMax.
 */
using System;

namespace TALDANEX.Map.Rendering
{
    /// <summary>
    /// 打印范围显示结构
    /// </summary>
    [Serializable]
    public struct TGeoRange
    {
        /// <summary>
        /// The bounds are public fields that callers can set independently; the derived points
        /// assume min is at or below max.
        /// </summary>
        public float xMin;
        public float yMin;
        public float xMax;
        public float yMax;

        /// <summary>
        /// 初始化矩形框
        /// </summary>
        /// <param name="Width">宽</param>
        /// <param name="Height">高</param>
        public TGeoRange(float Width, float Height)
        {
            // The rectangle starts at the origin. For example, TGeoRange(200, 100) gives xMin 0,
            // yMin 0, xMax 200 and yMax 100.
            xMin = 0;
            yMin = 0;
            xMax = Width;
            yMax = Height;
        }

        /// <summary>
        /// 取矩形的中心点
        /// </summary>
        public System.Drawing.PointF Center
        {
            // Averages each pair of bounds. For (0,0)-(200,100) this gives (100, 50).
            get { return new System.Drawing.PointF() { X = (float)(xMin + xMax) / 2f, Y = (float)(yMax + yMin) / 2f }; }
        }

        /// <summary>
        /// 按标准的SDP中的定义进行返回矩形框
        /// </summary>
        /// <param name="Align">对齐方式</param>
        /// <returns>对应矩形框点坐标</returns>
        public System.Drawing.PointF GetAlignPoint(TALDANEX.Entities.Geometries.TextJustType Align)
        {
            System.Drawing.PointF pf = new System.Drawing.PointF();
            // Center and Disable both return Center. A TextJustType value not listed here leaves
            // pf at its default of (0, 0).
            switch (Align)
            {
                case TALDANEX.Entities.Geometries.TextJustType.Center:
                    {
                        pf = Center;
                        break;
                    }
                case TALDANEX.Entities.Geometries.TextJustType.Disable:
                    {
                        pf = Center;
                        break;
                    }
                case TALDANEX.Entities.Geometries.TextJustType.Upper:
                    {
                        // (xMax - xMin) * 0.5 + xMin is the horizontal midpoint, the same as
                        // Center.X. For (0,0)-(200,100), Upper gives (100, 100) and Lower gives
                        // (100, 0).
                        pf = new System.Drawing.PointF((xMax - xMin) * 0.5f + xMin, yMax);
                        break;
                    }
                case TALDANEX.Entities.Geometries.TextJustType.UpperLeft:
                    {
                        pf = new System.Drawing.PointF(xMin, yMax);
                        break;
                    }
                case TALDANEX.Entities.Geometries.TextJustType.UpperRight:
                    {
                        pf = new System.Drawing.PointF(xMax, yMax);
                        break;
                    }
                case TALDANEX.Entities.Geometries.TextJustType.Lower:
                    {
                        pf = new System.Drawing.PointF((xMax - xMin) * 0.5f + xMin, yMin);
                        break;
                    }
                case TALDANEX.Entities.Geometries.TextJustType.LowerLeft:
                    {
                        pf = new System.Drawing.PointF(xMin, yMin);
                        break;
                    }
                case TALDANEX.Entities.Geometries.TextJustType.LowerRight:
                    {
                        pf = new System.Drawing.PointF(xMax, yMin);
                        break;
                    }
                case TALDANEX.Entities.Geometries.TextJustType.Left:
                    {
                        // Left and Right keep the vertical midpoint. For (0,0)-(200,100), Left
                        // gives (0, 50) and Right gives (200, 50).
                        pf = new System.Drawing.PointF(xMin, (yMax - yMin) * 0.5f + yMin);
                        break;
                    }
                case TALDANEX.Entities.Geometries.TextJustType.Right:
                    {
                        pf = new System.Drawing.PointF(xMax, (yMax - yMin) * 0.5f + yMin);
                        break;
                    }
            }
            return pf;
        }

        /// <summary>
        /// 建立打印范围
        /// </summary>
        /// <returns>打印范围的点坐标数组</returns>
        public System.Drawing.PointF[] GetRangePoints()
        {
            // Returns four corners, starting at (xMin, yMin) and moving along the bottom edge,
            // then up and back. The first point is not repeated at the end. For (0,0)-(200,100)
            // the result is (0,0), (200,0), (200,100), (0,100).
            System.Drawing.PointF[] pf = new System.Drawing.PointF[4];
            pf[0].X = xMin; pf[0].Y = yMin;
            pf[1].X = xMax; pf[1].Y = yMin;
            pf[2].X = xMax; pf[2].Y = yMax;
            pf[3].X = xMin; pf[3].Y = yMax;
            return pf;
        }
    }
}

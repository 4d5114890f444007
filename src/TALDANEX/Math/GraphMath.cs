/*
 * Provides the planar geometry routines behind map drawing and hit testing. These include clipping
 * point sequences and geometries to rectangles, and rectangle, segment, polyline and polygon
 * intersection and containment tests. They also cover ray-crossing point-in-polygon tests, polygon
 * overlay by inserting crossing points and walking both outlines, scan-line fill spans, affine
 * rotate and zoom matrices, and turning arcs, circles and elliptic arcs into point lists. The only
 * instance state is a flag raised during self-intersection search; everything else flows through
 * parameters and ref or out arrays. Many geometry objects store their first vertex absolute and
 * later vertices as offsets from it, so AddPoints(ref) and MinusPointDs(ref) bracket most
 * conversions. The DotArray helpers expect DotArrayCreateFromArray or DotArrayBuildLengthInfo to
 * have filled m_Dots and m_Lens before any length lookup.
 */
using System;
using System.Drawing;
using TALDANEX.Entities.Geometries;
using TALDANEX.Types;
using TALDANEX.Math;


namespace TALDANEX.Math
{
    /// <summary>
    /// 一些图形算法库
    /// </summary>
    public partial class GraphMath
    {
        /// <summary>
        /// Raised to true while GetIntersectPoints(PointD[]) searches one polyline against itself,
        /// and lowered again before that method returns.
        /// </summary>
        private bool IsZiXiangJiao = false;

        /// <summary>
        /// A row-major 4×4 identity. Translation lives in row 3, as SetMoveMatrix builds it and the
        /// TransformPoint methods read it. MultiplyMatrices starts every product from this value
        /// and overwrites only the 2D affine entries.
        /// </summary>
        public static readonly Matrix identityMatrix = new Matrix(1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1);

        /// <summary>
        /// Bounding box for PointInPolygon(point, polygon). GetBoundingRectangle stores the
        /// smallest Y in Top and the largest Y in Bottom, so Top &lt;= Bottom when Y grows upward.
        /// </summary>
        private struct RECT
        {
            public double Left;
            public double Right;
            public double Top;
            public double Bottom;
        }

        #region 将区域剪切到指定范围之内

        /// <summary>
        /// 将一个区域剪到给定的范围内
        /// </summary>
        /// <param name="ALow">窗口(范围)的左下角点</param>
        /// <param name="AHigh">窗口(范围)的右上角点</param>
        /// <param name="AArea">区域点坐标的数组</param>
        /// <param name="AreaRange">范围坐标数组对应的范围</param>
        public static void ClipPolygonByRange(TALDANEX.Types.PointD ALow, TALDANEX.Types.PointD AHigh, ref PointD[] AArea, TALDANEX.Types.Range AreaRange)
        {
            //得到范围的左下和右上坐标
            int nIndex = -1;
            // Outcode flags from IsPointInClient use one nibble per side: left 0x000f, right
            // 0x00f0, below 0x0f00, above 0xf000. Two codes share a bit only when both points lie
            // outside the same side. 0xff is a marker meaning "no run boundary met yet".
            ushort BPointFlag = 0xff;
            ushort APointFlag, AtoBFlag;
            TALDANEX.Types.PointD LastPoint;
            int iAreaLen = 0;

            // iAreaLen tracks the logical length while DeleteItems compacts the array in place.
            // The array is only shrunk to it at the very end.
            iAreaLen = AArea.Length;
            if (iAreaLen == 0)
            {
                Array.Resize<PointD>(ref AArea, 0);
                return;
            }

            PointD ALowD, AHighD;

            // AreaRange is the extent of the whole area. If the clip window misses it, no point
            // can survive and the array is emptied at once.
            ALowD = AreaRange.Low;
            AHighD = AreaRange.High;
            //先进行范围相交测试，以快速剔除位于区域之外的矩形
            //首先测试和区域最大范围矩形是否相交的情况，此时的AreaRange
            //为区域的最大范围的值。
            if (!RangeCliprange(ALow, AHigh, ALowD, AHighD))
            {
                Array.Resize<PointD>(ref AArea, 0);
                return;
            }
            //先测试区域点和A、B点矩形的相交情况，以快速剔除无用点
            //1、求出每个点相对于剪切范围的状态
            nIndex = -1;
            // The scan walks from the last point to the first. DeleteItems only shifts elements
            // above the current index, so indexes still to be visited keep their meaning.
            BPointFlag = 0xff; //设置B点的初始测试状态
            // When the first point is outside, nIndex starts at the array length, so a run of
            // outside points that wraps from the end back to the start can be trimmed after the
            // loop.
            APointFlag = IsPointInClient(AArea[0], ALow, AHigh);
            if (APointFlag > 0)
            {
                //如果点在剪切范围矩形之外则求得剪切范围矩形，
                //将范围之外的点全部剔除
                nIndex = AArea.Length;
            }
            LastPoint = AArea[AArea.Length - 1];
            //从右往左求每个点与剪切范围矩形的状态
            for (int i = AArea.Length - 1; i >= 0; i--)
            {
                // APointFlag is the AND of the codes of the current run of consecutive points that
                // all lie outside on a common side. A point whose code shares no bit with it ends
                // that run.
                AtoBFlag = IsPointInClient(AArea[i], ALow, AHigh);
                //如果当前点和已累积的状态不在剪切范围矩形之外的同一侧，
                //则保留当前点并剔除其间的点
                if ((AtoBFlag & APointFlag) == 0)
                {
                    // BPointFlag records the run flag at the first run break. That is the flag of
                    // the trailing run at the end of the array, which the wrap-around step below
                    // compares with the leading run.
                    if (BPointFlag == 0xff)
                        BPointFlag = APointFlag;
                    APointFlag = AtoBFlag;
                    // Only the two ends of a same-side outside run are kept, at i+1 and nIndex;
                    // the points strictly between them are dropped. Example with window 0..10 and
                    // points (5,5),(20,5),(25,5),(30,5),(5,6): the run (20,5)..(30,5) breaks at
                    // i=0 with nIndex=3, so DeleteItems(2,2) removes (25,5).
                    if (nIndex - i > 2)
                        DeleteItems(i + 2, nIndex - 1, ref AArea, ref iAreaLen);
                    nIndex = i;
                }
                else
                {
                    //如果和相邻的点都在剪切范围的同一外侧，则累积状态
                    APointFlag &= AtoBFlag;
                }
            }
            //若剪切范围矩形的两个角点同时在区域内部，则要删除两个角点间的
            //所有点
            if (nIndex > 2)
            {
                // If the leading run and the trailing run lie outside on a common side, the whole
                // leading run 0..nIndex-1 is deleted. Otherwise point 0 is kept as its entry point
                // and only 1..nIndex-1 go.
                if ((APointFlag & BPointFlag) != 0)
                {
                    DeleteItems(0, nIndex - 1, ref AArea, ref iAreaLen);
                }
                else
                {
                    DeleteItems(1, nIndex - 1, ref AArea, ref iAreaLen);
                }
            }
            if (iAreaLen < 0)
                iAreaLen = 0;
            // Shrinks the caller's array to the compacted length. iAreaLen is clamped to zero
            // first so the resize never receives a negative size.
            Array.Resize<PointD>(ref AArea, iAreaLen);
        }

        /// <summary>
        /// Removes the inclusive index range AL..AH by moving the tail left over it, and reduces
        /// AreaLength by AH-AL+1. Example: length 5, AL=AH=2 copies elements 3..4 to 2..3 and
        /// leaves length 4. The array itself keeps its size; the caller trims it.
        /// </summary>
        private static void DeleteItems(int AL, int AH, ref PointD[] AArea, ref int AreaLength)
        {
            // An empty range, where AH is below AL, leaves both the array and the length
            // untouched.
            if (AH < AL)
                return;
            //移动AL ～AH间的元素
            Array.Copy(AArea, AH + 1, AArea, AL, AreaLength - AH - 1);

            //修改被操作数组的长度
            AreaLength = AreaLength - (AH - AL + 1);

        }

        #endregion



        #region 判断矩形相交，矩形是否包含点

        /// <summary>
        /// 判断2个范围是否相交的方法
        /// </summary>
        /// <param name="ARange1Low"></param>
        /// <param name="ARange1High"></param>
        /// <param name="ARange2Low"></param>
        /// <param name="ARange2High"></param>
        /// <returns></returns>
        private static bool RangeCliprange(TALDANEX.Types.PointD ARange1Low, TALDANEX.Types.PointD ARange1High, TALDANEX.Types.PointD ARange2Low, TALDANEX.Types.PointD ARange2High)
        {
            // Comparisons are strict, so rectangles that only share an edge or a corner still
            // count as overlapping.
            if ((ARange1Low.X > ARange2High.X) ||
                (ARange1High.X < ARange2Low.X) ||
                (ARange1Low.Y > ARange2High.Y) ||
                (ARange1High.Y < ARange2Low.Y))
                return false;
            else
                return true;
        }

        /// <summary>
        /// 求点相对于剪切范围的位置状态
        /// </summary>
        /// <param name="AP">测试点</param>
        /// <param name="ALow">范围的左下角点</param>
        /// <param name="AHigh">范围的右上角点</param>
        /// <returns>0：在范围内；否则按左、右、下、上分别置位</returns>
        private static ushort IsPointInClient(TALDANEX.Types.PointD AP, TALDANEX.Types.PointD ALow, TALDANEX.Types.PointD AHigh)
        {
            // Points exactly on an edge get code 0 because the tests are strict. X and Y are coded
            // independently, so a corner region sets two nibbles, for example left and below gives
            // 0x0f0f.
            ushort flag = 0;
            if (AP.X < ALow.X)
                flag |= 0x000f;
            else if (AP.X > AHigh.X)
                flag |= 0x00f0;
            if (AP.Y < ALow.Y)
                flag |= 0x0f00;
            else if (AP.Y > AHigh.Y)
                flag |= 0xf000;
            return flag;
        }

        #endregion

        #region 判断多段线和范围的相关关系

        #region 判断两个矩表示的范围是否相交

        /// <summary>
        /// The box is seeded with MaxValue and MinValue so the first point always replaces it. For
        /// an empty array the box stays inverted, and GeoRectIsIntersect then rejects it against
        /// any finite rectangle.
        /// </summary>
        private GeoRect TagetRect(PointD[] tagetPoints)
        {
            GeoRect gplong;
            gplong = new GeoRect();
            gplong.LeftBottom.X = double.MaxValue;
            gplong.LeftBottom.Y = double.MaxValue;
            gplong.RightTop.X = double.MinValue;
            gplong.RightTop.Y = double.MinValue;
            for (int j = 0; j < (tagetPoints.Length); j++)
            {
                gplong.LeftBottom.X = System.Math.Min(gplong.LeftBottom.X, (double)tagetPoints[j].X);
                gplong.LeftBottom.Y = System.Math.Min(gplong.LeftBottom.Y, (double)tagetPoints[j].Y);
                gplong.RightTop.X = System.Math.Max(gplong.RightTop.X, (double)tagetPoints[j].X);
                gplong.RightTop.Y = System.Math.Max(gplong.RightTop.Y, (double)tagetPoints[j].Y);
            }
            return gplong;
        }

        #endregion

        /// <summary>
        /// 判断点是否位于线段上（不含端点）
        /// </summary>
        /// <param name="l">线段</param>
        /// <param name="p">测试点</param>
        /// <returns></returns>
        public bool PointOnLine(GeoLine l, PointD p)
        {
            // Multiply is zero when p is collinear with the segment. Both coordinate products must
            // also be strictly negative, so p has to lie strictly inside the segment's X span and
            // its Y span.
            bool result = Multiply(l.End, p, l.Start) == 0
                        && (p.X - l.Start.X) * (p.X - l.End.X) < 0
                        && (p.Y - l.Start.Y) * (p.Y - l.End.Y) < 0;
            return result;
        }
        /// <summary>
        /// Unlike PointOnLine there is no exact zero test. The result depends on the tolerance
        /// given in mistake.
        /// </summary>
        public bool PointInLine(GeoLine l, PointD p,double mistake)
        {
            // Collinearity here comes from distances instead of an exact cross product, so mistake
            // absorbs rounding. p-Start and p-End must point opposite ways, so the ends are left out.
            bool result = DistanceEqual(l.End, p, l.Start, mistake)
                        && (p.X - l.Start.X) * (p.X - l.End.X)
                        + (p.Y - l.Start.Y) * (p.Y - l.End.Y) < 0;
            return result;
        }
        /// <summary>
        /// Compares the path Start→p→End with the direct length Start→End; they match only when p
        /// lies on the segment. Example: Start (0,0), End (4,0), p (2,1) gives 2·√5 ≈ 4.472 against
        /// 4. The difference is 0.472, so mistake 0.5 accepts p and 0.4 rejects it. The tolerance
        /// therefore acts on path length, not on perpendicular distance.
        /// </summary>
        private bool DistanceEqual(PointD Endpoint, PointD p, PointD StartPoint,double mistake) 
        {
            //先根据两点距离公式求出点到线两个端点的距离和p_p1+p_p2  判断p_p1+p_p2和p1到p2是否相等//如果两个象相等那么P点在线段p1 p2上//否则p点在线段p1 p2的延长线或反向延长线上
            double StartDistance = System.Math.Sqrt((Endpoint.Y - p.Y) * (Endpoint.Y - p.Y) + (Endpoint.X - p.X) * (Endpoint.X - p.X)) + System.Math.Sqrt((StartPoint.Y - p.Y) * (StartPoint.Y - p.Y) + (StartPoint.X - p.X) * (StartPoint.X - p.X));
            // Despite its name, endPointDistance is the length of the segment itself.
            double endPointDistance = System.Math.Sqrt((Endpoint.Y-StartPoint.Y) * (Endpoint.Y-StartPoint.Y) + (Endpoint.X-StartPoint.X) * (Endpoint.X-StartPoint.X));
            //差值不超过mistake时视为相等
            if (System.Math.Abs(StartDistance - endPointDistance) <= mistake)
            {
                return true;
            }
            else 
            {
                return false;
            }
        }
        /// <summary>
        /// Same test as GeoLineIntersect, but any pair in which an endpoint of u coincides exactly
        /// with an endpoint of v is reported as not intersecting. Geo_PolygonIncludePoint relies on
        /// this so that a ray starting at a vertex does not count that vertex.
        /// </summary>
        private bool GeoLineIntersect_A(GeoLine u, GeoLine v)
        {
            bool result;
            if (GeoLineIntersect(u, v))
                if (u.Start.X != v.Start.X || u.Start.Y != v.Start.Y)
                    if (u.Start.X != v.End.X || u.Start.Y != v.End.Y)
                        if (u.End.X != v.Start.X || u.End.Y != v.Start.Y)
                            result = u.End.X != v.End.X || u.End.Y != v.End.Y;
                        else
                            result = false;
                    else
                        result = false;
                else
                    result = false;
            else
                result = false;
            return result;
        }
        private bool GeoLineIntersect(GeoLine u, GeoLine v)
        {
            // First a bounding-box rejection, then a straddle test. Each product of two cross
            // products is non-negative when the other segment's endpoints lie on opposite sides of
            // the line or on it. Touching and endpoint contact therefore count as intersecting.
            bool result = System.Math.Max(u.Start.X, u.End.X) >= System.Math.Min(v.Start.X, v.End.X)
                        && System.Math.Max(v.Start.X, v.End.X) >= System.Math.Min(u.Start.X, u.End.X)
                        && System.Math.Max(u.Start.Y, u.End.Y) >= System.Math.Min(v.Start.Y, v.End.Y)
                        && System.Math.Max(v.Start.Y, v.End.Y) >= System.Math.Min(u.Start.Y, u.End.Y)
                        && Multiply(v.End, u.End, u.Start) * Multiply(u.End, v.Start, u.Start) >= 0
                        && Multiply(u.End, v.End, v.Start) * Multiply(v.End, u.Start, v.Start) >= 0;
            return result;
        }

        //判断一个矩形框是否和一个线段相交
        private bool GeoRectIntersectLine(GeoRect R, PointD p1, PointD p2)
        {
            // A zero-length segment becomes a strict point-in-rectangle test.
            if ((p1.X != p2.X) || (p1.Y != p2.Y))
            {
                // Quick rejection: when both endpoints lie beyond the same side, no edge can be
                // hit.
                if ((p1.X < R.LeftBottom.X) && (p2.X < R.LeftBottom.X))
                    return false;
                else if ((p1.X > R.RightTop.X) && (p2.X > R.RightTop.X))
                    return false;
                else if ((p1.Y < R.LeftBottom.Y) && (p2.Y < R.LeftBottom.Y))
                    return false;
                else if ((p1.Y > R.RightTop.Y) && (p2.Y > R.RightTop.Y))
                    return false;
                //先测试每个多段线的线段和矩形的底边是否相交
                if (GeoLineXLine(p1, p2, R.LeftBottom, new PointD(R.RightTop.X, R.LeftBottom.Y, 0)))
                    return true;
                //先测试每个多段线的线段和矩形的右边是否相交
                if (GeoLineXLine(p1, p2, new PointD(R.RightTop.X, R.LeftBottom.Y, 0), R.RightTop))
                    return true;

                //先测试每个多段线的线段和矩形的上边是否相交
                if (GeoLineXLine(p1, p2, R.RightTop, new PointD(R.LeftBottom.X, R.RightTop.Y, 0)))
                    return true;

                //先测试每个多段线的线段和矩形的左边是否相交
                if (GeoLineXLine(p1, p2, new PointD(R.LeftBottom.X, R.RightTop.Y, 0), R.LeftBottom))
                    return true;
                // A segment lying wholly inside the rectangle touches no edge and returns false
                // here. Callers that need containment test the vertices separately afterwards.
                return false;
            }
            else
            {
                // GeoRectIncludePoint is strict, so a point on the rectangle's border returns
                // false.
                return GeoRectIncludePoint(p1, R);
            }
        }

        //测试快速直线段是否和多边形相交
        private bool Geo_PolygonInsectLine(PointD[] poly, PointD p1, PointD p2)
        {
            // A zero-length segment reduces to a point-in-polygon test.
            if ((p1.X != p2.X) || (p1.Y != p2.Y))
            {

                PointD[] Line = { p1, p2 };

                // The bounding boxes of the polygon and of the segment must overlap before any
                // edge is examined.
                if (!GeoRectIsIntersect(MakeGeoRect(poly), MakeGeoRect(Line))) return false;
                // Walks the edges between consecutive vertices. The closing edge from the last
                // vertex back to the first is tested separately below.
                for (int i = 0; i < poly.Length - 1; i++)
                {
                    if (LineXLine(poly[i + 1], poly[i], p1, p2))
                        return true;
                }
                if (LineXLine(poly[poly.Length - 1], poly[0], p1, p2))
                    return true;
                return false;
            }
            else
            {
                // Containment uses the ray test in Geo_PolygonIncludePoint, so a point on the
                // outline may go either way.
                return Geo_PolygonIncludePoint(poly, p1);
            }
        }

        #region 判断两个线段是否相交

        //判断两条线段是否相交
        private bool LineXLine(PointD a, PointD b, PointD c, PointD d)
        {
            // Box rejection followed by the straddle test. Multiply(c,b,a) and Multiply(b,d,a) are
            // the orientations of c and d against line ab with opposite sign conventions, so a
            // product of zero or more means c and d are not strictly on the same side. The last
            // line repeats the test with roles swapped.
            return System.Math.Max(a.X, b.X) >= System.Math.Min(c.X, d.X)
                && System.Math.Max(c.X, d.X) >= System.Math.Min(a.X, b.X)
                && System.Math.Max(a.Y, b.Y) >= System.Math.Min(c.Y, d.Y)
                && System.Math.Max(c.Y, d.Y) >= System.Math.Min(a.Y, b.Y)
                && Multiply(c, b, a) * Multiply(b, d, a) >= 0
                && Multiply(a, d, c) * Multiply(d, b, c) >= 0;
        }

        //另外一种判断两条线段是否相交的方法，                        
        //直线1经过点startPoint1和点endPoint1组成  
        //直线2经过点startPoint2和点endPoint2组成  
        private bool GeoLineXLine(PointD u1, PointD u2, PointD v1, PointD v2)
        {

            //先做包围盒快速排斥实验，再做跨立实验
            bool result = System.Math.Max(u1.X, u2.X) >= System.Math.Min(v1.X, v2.X)
                    && System.Math.Max(v1.X, v2.X) >= System.Math.Min(u1.X, u2.X)
                    && System.Math.Max(u1.Y, u2.Y) >= System.Math.Min(v1.Y, v2.Y)
                    && System.Math.Max(v1.Y, v2.Y) >= System.Math.Min(u1.Y, u2.Y)
                    && Multiply(v1, u2, u1) * Multiply(u2, v2, u1) >= 0
                    && Multiply(u1, v2, v1) * Multiply(v2, u2, v1) >= 0;

            // Evaluates the same inequalities as LineXLine and GeoLineIntersect. Segments that
            // only touch, or that overlap collinearly within their boxes, count as intersecting.
            return result;

        }

        #endregion

        #region 叉积和点积运算

        //叉积
        private double Multiply(PointD p0, PointD p1, PointD p2)
        {
            // The z component of (p1-p0)×(p2-p0). It is positive when p2 lies counterclockwise of
            // p1 as seen from p0 with Y upward. Example: p0 (0,0), p1 (1,0), p2 (0,1) gives 1.
            double result = (p1.X - p0.X) * (p2.Y - p0.Y) - (p2.X - p0.X) * (p1.Y - p0.Y);
            return result;
        }

        #endregion
        private bool SlopeEqual(PointD p0, PointD p1, PointD p2)
        {
            // Slopes are computed with p0 as the common point. A vertical pair divides by zero and
            // gives infinities, and when both are +Infinity their difference is NaN, so the
            // tolerance test is false.
            double slope1 = (p1.Y - p0.Y) / (p1.X - p0.X);
            double slope2 = (p2.Y - p0.Y) / (p2.X - p0.X);
            double angle1 = System.Math.Atan(slope1);
            double angle2 = System.Math.Atan(slope2);

            // The tolerance is absolute on the slope value. Steep lines with large slopes need
            // relatively much closer directions to pass.
            if (System.Math.Abs(slope1 - slope2) < 0.00005)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        //测试一个矩形是否包含一个多段线
        private bool GeoRectIncludePolyline(GeoRect R, PointD[] Polyline)
        {
            // Uses the polyline's bounding box, so the test reduces to box-in-box with inclusive
            // edges.
            return GeoRectIncludeRect(MakeGeoRect(Polyline), R);
        }

        //测试子矩形是否完全在父矩形之内
        private bool GeoRectIncludeRect(GeoRect Child, GeoRect Parent)
        {

            // Comparisons are inclusive, so a child sharing an edge with its parent still counts
            // as inside.
            return (Child.LeftBottom.X >= Parent.LeftBottom.X) && (Child.LeftBottom.X <= Parent.RightTop.X)
                && (Child.LeftBottom.Y >= Parent.LeftBottom.Y) && (Child.LeftBottom.Y <= Parent.RightTop.Y)
                && (Child.RightTop.X <= Parent.RightTop.X) && (Child.RightTop.Y <= Parent.RightTop.Y);
        }
        public GeoRect MakeGeoRect(PointD Center, double Distance)
        {
            GeoRect rect;
            rect = new GeoRect();
            // Builds a square, not a circle: half-side Distance around Center. Example: Center
            // (10,10), Distance 2 gives (8,8)-(12,12).
            rect.LeftBottom.X = Center.X - Distance;
            rect.LeftBottom.Y = Center.Y - Distance;
            rect.RightTop.X = Center.X + Distance;
            rect.RightTop.Y = Center.Y + Distance;
            return rect;

        }
        public GeoRect MakeGeoRect(Range rang)
        {
            GeoRect rect;
            rect = new GeoRect();
            // Copies the range limits directly. No check orders them, so an inverted Range yields
            // an inverted rectangle.
            rect.LeftBottom.X = rang.XLow;
            rect.LeftBottom.Y = rang.YLow;
            rect.RightTop.X = rang.XHigh;
            rect.RightTop.Y = rang.YHigh;
            return rect;

        }

        //根据点数组得到该点数组外边界的矩形
        public GeoRect MakeGeoRect(PointD[] TagetPoints)
        {
            // An empty array yields a zero-size rectangle at the origin. TagetRect returns an
            // inverted box instead, so the two helpers differ on empty input.
            if (TagetPoints.Length == 0)
                return new GeoRect(new PointD(0, 0, 0), new PointD(0, 0, 0));
            GeoRect gplong;
            gplong = new GeoRect();
            // Seeding both corners with the first point makes the first loop pass a no-op and
            // keeps the box from picking up the origin.
            gplong.LeftBottom = TagetPoints[0];
            gplong.RightTop = TagetPoints[0];
            for (int j = 0; j < (TagetPoints.Length); j++)
            {
                gplong.LeftBottom.X = System.Math.Min(gplong.LeftBottom.X, (double)TagetPoints[j].X);
                gplong.LeftBottom.Y = System.Math.Min(gplong.LeftBottom.Y, (double)TagetPoints[j].Y);
                gplong.RightTop.X = System.Math.Max(gplong.RightTop.X, (double)TagetPoints[j].X);
                gplong.RightTop.Y = System.Math.Max(gplong.RightTop.Y, (double)TagetPoints[j].Y);
            }
            return gplong;
        }

        #endregion

        #region 点在多边形内的判断（射线法）

        /// <summary>
        /// 点在多边形内的判断（射线法）
        /// </summary>
        /// <param name="AGraph">未经排序的多边形</param>
        /// <param name="APoint">指定点</param>
        /// <returns>1：在内部，-1：在外部，0：在边界上</returns>
        public static int PointInPolygon(TALDANEX.Types.PointD[] AGraph, TALDANEX.Types.PointD APoint)
        {
            // Casts a ray from APoint in +X and counts edges that cross ahead of it; an odd count
            // means inside. The extra point LE only fixes the ray's direction, so its distance of
            // 10 has no effect on reach.
            TALDANEX.Types.PointD LS, LE;
            LS = APoint;
            LE = APoint;
            LE.X += 10;//沿X正方向构造射线
            TALDANEX.Types.PointD SS, SE, Origin;
            Origin = APoint;
            int N = 0;
            int k;
            int temp;
            for (k = 0; k < AGraph.Length; k++)
            {
                // The last index pairs with vertex 0, so the polygon is closed implicitly and the
                // caller must not repeat the first vertex.
                if (k == AGraph.Length - 1)//最后一个多段线的返回值
                {
                    SS = AGraph[k];
                    SE = AGraph[0];
                }
                else
                {
                    SS = AGraph[k];
                    SE = AGraph[k + 1];
                }
                temp = RayXSegment(LS, LE, SS, SE);
                // A 0 from RayXSegment means the point lies on, or is collinear with, an edge, and
                // the whole answer becomes "on boundary".
                if (temp == 0)
                {
                    return 0;
                }
                if (temp == 1)
                {
                    if (Origin.X > APoint.X)
                        continue;
                    N++;
                }
            }
            // Parity of the crossing count. Example: square (0,0),(4,0),(4,4),(0,4) and point
            // (1,2) give one hit, from the right edge, so the result is 1.
            if (N % 2 == 1)//相交次数为单数
                return 1;
            else
                return -1;
        }

        /// <summary>
        /// 判断射线与线段的相交关系
        /// </summary>
        /// <param name="LS"></param>
        /// <param name="LE"></param>
        /// <param name="SS"></param>
        /// <param name="SE"></param>
        /// <returns></returns>
        public static int RayXSegment(TALDANEX.Types.PointD LS, TALDANEX.Types.PointD LE,
            TALDANEX.Types.PointD SS, TALDANEX.Types.PointD SE)
        {
            double t, tSegment;

            // L is the cross product of the segment direction with the ray direction. It is zero
            // when the two are parallel.
            double L = ((LE.X - LS.X) * (SS.Y - SE.Y) - (SS.X - SE.X) * (LE.Y - LS.Y));
            if (L == 0)
            {
                // For a parallel edge this tests whether LS lies on the edge's supporting line. If
                // so the result is 0 wherever along that line the edge sits; otherwise -1.
                tSegment = (SE.X - SS.X) * (LS.Y - SS.Y) - (SE.Y - SS.Y) * (LS.X - SS.X);
                return tSegment == 0 ? 0 : -1;
            }

            // t is the parameter along the segment SS→SE at which the ray's line meets it.
            // Example: LS (0,0), LE (10,0), segment (1,-1)-(1,1) gives L = -20, numerator -10, t =
            // 0.5 and the hit at (1,0).
            t = ((LE.X - LS.X) * (SS.Y - LS.Y) - (SS.X - LS.X) * (LE.Y - LS.Y)) / L;

            // Both t=0 and t=1 are accepted. A ray passing exactly through a vertex is therefore
            // reported by both edges that meet at that vertex.
            if (t >= 0 && t <= 1)
            {
                TALDANEX.Types.PointD t1 = new TALDANEX.Types.PointD();
                t1.X = SS.X + (SE.X - SS.X) * (t);
                t1.Y = SS.Y + (SE.Y - SS.Y) * (t);
                // The sign of the hit's X offset from LS times the ray's X direction tells whether
                // the hit lies ahead (1) or behind (-1). In the example above both signs are +1,
                // so the result is 1.
                int j = System.Math.Sign(LE.X - LS.X);
                int k = System.Math.Sign(t1.X - LS.X);
                if ((j != 0) && (k != 0))
                {
                    return System.Math.Sign(k * j);
                }

                // Reached when the X offset or the X direction is zero. For the horizontal ray
                // from PointInPolygon the Y direction is also zero, so a hit exactly at LS falls
                // through to 0.
                j = System.Math.Sign(LE.Y - LS.Y);
                k = System.Math.Sign(t1.Y - LS.Y);
                if ((j != 0) && (k != 0))
                {

                    t1.Y = SS.Y + (SE.Y - SS.Y) * (t);
                    t1.Y = SS.Y + (SE.Y - SS.Y) * (t);
                    j = System.Math.Sign(LE.Y - LS.Y);
                    if (j != 0)
                    {
                        return System.Math.Sign(k * j);
                    }
                }

                // 0 signals that the crossing coincides with the ray's start, which callers treat
                // as being on the boundary.
                return 0;
            }
            else
                return -1;
        }
        #endregion

        #region 求三点确定的圆

        /// <summary>
        /// 求三点确定的圆
        /// </summary>
        /// <param name="Startp1"></param>
        /// <param name="Secondp2"></param>
        /// <param name="Endp3"></param>
        /// <param name="CenterPoint"></param>
        /// <param name="r"></param>
        /// <returns></returns>
        public static bool Cocircle(TALDANEX.Types.PointD Startp1, TALDANEX.Types.PointD Secondp2,
           TALDANEX.Types.PointD Endp3, ref TALDANEX.Types.PointD CenterPoint, ref double r)
        {
            //三点确定圆心的数学公式
            double a, b, c, d, e, f, g;

            // a,b and c,d are the vectors from the first point to the second and third. e and f
            // are the right-hand sides of the two perpendicular-bisector equations, scaled by 2.
            a = Secondp2.X - Startp1.X;//x2-x1
            b = Secondp2.Y - Startp1.Y;//y2-y1
            c = Endp3.X - Startp1.X; //x3-x1
            d = Endp3.Y - Startp1.Y; //y3-y1
            e = a * (Startp1.X + Secondp2.X) + b * (Startp1.Y + Secondp2.Y);//(x2-x1)(x1+x2)+(y2-y1)(y1+y2)
            f = c * (Startp1.X + Endp3.X) + d * (Startp1.Y + Endp3.Y);//(x3-x1)(x1+x3)+(y3-y1)(y1+y3)
            // g is twice the cross product of the two chords. It is zero when the three points are
            // collinear or two of them coincide, and then no circle exists.
            g = 2 * (a * (Endp3.Y - Secondp2.Y) - b * (Endp3.X - Secondp2.X));
            // On failure CenterPoint and r keep whatever the caller passed in.
            if (g == 0)
                return false;
            // Cramer's rule on the two bisector equations. Example: (0,0),(2,0),(0,2) gives a=2,
            // b=0, c=0, d=2, e=4, f=4, g=8, so the centre is (1,1).
            CenterPoint.X = (d * e - b * f) / g;
            CenterPoint.Y = (a * f - c * e) / g;
            // The radius is measured to the second point; any of the three would give the same
            // value. In the example it is √2.
            r = System.Math.Sqrt(((Secondp2.X - CenterPoint.X) * (Secondp2.X - CenterPoint.X)) + ((Secondp2.Y - CenterPoint.Y) * (Secondp2.Y - CenterPoint.Y)));
            return true;
        }

        #endregion

        #region 求多段线的交点
        /// <summary>
        /// 由两点创建一条线
        /// </summary>
        /// <param name="first">起点</param>
        /// <param name="end">终点</param>
        /// <returns></returns>
        public Line CreatLine(PointD first, PointD end)//创建一条线
        {
            // Z is dropped, since Vector carries only x and y.
            Line tempLine;
            tempLine = new Line();
            Vector a;
            a = new Vector();
            Vector b;
            b = new Vector();
            a.x = first.X;
            a.y = first.Y;
            b.x = end.X;
            b.y = end.Y;
            tempLine.Start = a;
            tempLine.Ends = b;
            return tempLine;
        }

        public void VectorNormal(ref Vector aVector)
        {
            double kl;
            // A zero-length vector is left unchanged, so callers get (0,0) back instead of NaN.
            kl = System.Math.Sqrt(aVector.x * aVector.x + aVector.y * aVector.y);
            if (kl != 0)
            {
                aVector.x = aVector.x / kl;
                aVector.y = aVector.y / kl;
            }
        }
        public Vector LineIntersect(Line l1, Line l2, out bool onLine)
        {
            //点不可以过分接近，否则算法不稳定
            Vector tpoint1 = l1.Start, tpoint2 = l1.Ends, tpoint3 = l2.Start, tpoint4 = l2.Ends;
            // k, j and b are the coefficients of the line k·x + j·y + b = 0 through each pair of
            // points. Substituting either end point gives zero.
            double k1 = tpoint2.y - tpoint1.y;
            double j1 = tpoint1.x - tpoint2.x;
            double b1 = tpoint1.y * tpoint2.x - tpoint1.x * tpoint2.y;
            double k2 = tpoint4.y - tpoint3.y;
            double j2 = tpoint3.x - tpoint4.x;
            double b2 = tpoint3.y * tpoint4.x - tpoint3.x * tpoint4.y;

            double P03;
            Vector intersectPoint;

            //在求交点前先判断线是否平行
            Vector vectL1, vectL2;

            // The normalised directions are used only for the parallel test, so that its 0.001
            // threshold is a sine of the angle between the lines and does not depend on their
            // lengths.
            vectL1.x = l1.Ends.x - l1.Start.x;
            vectL1.y = l1.Ends.y - l1.Start.y;
            VectorNormal(ref vectL1);

            vectL2.x = l2.Ends.x - l2.Start.x;
            vectL2.y = l2.Ends.y - l2.Start.y;
            VectorNormal(ref vectL2);


            // The denominators below are the cross product of the two coefficient pairs. They
            // vanish for parallel lines, which is why the guard comes before each division.
            P03 = k2 * j1 - k1 * j2; //D=C1xK2
            if (System.Math.Abs(vectL2.y * vectL1.x - vectL1.y * vectL2.x) < 0.001)
            {
                // For nearly parallel lines the end of l1 stands in for the intersection. It then
                // counts as on l1 through the endpoint match and as on l2 only if it falls within
                // l2's span.
                intersectPoint.y = l1.Ends.y;
            }
            else
                intersectPoint.y = (k1 * b2 - k2 * b1) / P03; //   Py=BxA/CxA 
            // Worked example: l1 (0,0)-(2,2) and l2 (0,2)-(2,0) give k1=2, j1=-2, b1=0, k2=-2,
            // j2=-2, b2=4. Py = 8/8 = 1 and Px = -8/-8 = 1, so the lines meet at (1,1).
            P03 = j2 * k1 - j1 * k2; //CxA 
            if (System.Math.Abs(vectL2.x * vectL1.y - vectL1.x * vectL2.y) < 0.001)
            {
                intersectPoint.x = l1.Ends.x;
            }
            else
                intersectPoint.x = (j1 * b2 - j2 * b1) / P03; //Px=BxB/CxB 
            // The computed point already lies on both infinite lines, so being strictly inside
            // either the X span or the Y span of a segment places it on that segment. Both spans
            // are offered so that horizontal and vertical segments still match; ends count within
            // 0.001.
            if (
                (intersectPoint.x > tpoint1.x && intersectPoint.x < tpoint2.x ||
                 intersectPoint.x > tpoint2.x && intersectPoint.x < tpoint1.x ||
                 intersectPoint.y > tpoint1.y && intersectPoint.y < tpoint2.y ||
                 intersectPoint.y > tpoint2.y && intersectPoint.y < tpoint1.y ||
                 IsEqureVector(intersectPoint, tpoint1) ||
                 IsEqureVector(intersectPoint, tpoint2)
                ) &&
                (intersectPoint.x > tpoint3.x && intersectPoint.x < tpoint4.x ||
                 intersectPoint.x > tpoint4.x && intersectPoint.x < tpoint3.x ||
                 intersectPoint.y > tpoint3.y && intersectPoint.y < tpoint4.y ||
                 intersectPoint.y > tpoint4.y && intersectPoint.y < tpoint3.y ||
                 IsEqureVector(intersectPoint, tpoint3) ||
                 IsEqureVector(intersectPoint, tpoint4)
                )
                )
            {
                onLine = true;
            }
            else
            {
                onLine = false;
            }
            return intersectPoint;
        }

        private bool IsEqureVector(Vector V1, Vector V2)
        {
            // Points within 0.001 on each axis count as equal, so this is a box tolerance, not a
            // distance tolerance.
            double difx = System.Math.Abs(V1.x - V2.x);
            double dify = System.Math.Abs(V1.y - V2.y);
            if (difx <= 0.001 && dify <= 0.001)
                return true;
            else
                return false;
        }


        /// <summary>
        /// 求交点集合
        /// </summary>
        /// <param name="FirstP"></param>
        /// <param name="EndP"></param>
        /// <returns></returns>
        public TALDANEX.Types.PointD[] GetIntersectPoints(TALDANEX.Types.PointD[] FirstP, TALDANEX.Types.PointD[] EndP)
        {

            // Tests every segment of the first polyline against every segment of the second,
            // O(n·m). Neither polyline is closed, and a crossing at a shared vertex may be
            // reported once for each adjacent segment pair.
            TALDANEX.Types.PointD[] intersectPoints = new TALDANEX.Types.PointD[0];
            //先创建两组线术组
            for (int i = 1; i < FirstP.Length; i++)
            {
                Line l1 = CreatLine(FirstP[i - 1], FirstP[i]);
                for (int j = 1; j < EndP.Length; j++)
                {
                    //创建第二组线树组
                    Line l2 = CreatLine(EndP[j - 1], EndP[j]);
                    //如果有交点就加入交点数组中
                    bool onLine = false;
                    //先判断两组线是否一交点
                    Vector intersectPoint = LineIntersect(l1, l2, out onLine);
                    // Only pairs with onLine set contribute. Nearly parallel pairs contribute l1's
                    // end point whenever that point lies on l2's span.
                    if (onLine)
                    {
                        TALDANEX.Types.PointD tempPoint = new TALDANEX.Types.PointD(intersectPoint.x, intersectPoint.y, 0.0);

                        // The result grows by one element per hit, so many crossings mean many
                        // reallocations.
                        Array.Resize(ref intersectPoints, intersectPoints.Length + 1);
                        intersectPoints[intersectPoints.Length - 1] = tempPoint;
                    }
                }
            }
            return intersectPoints;
        }

        /// <summary>
        /// 求一条线自交点
        /// </summary>
        /// <param name="FirstP"></param>
        /// <returns></returns>
        public TALDANEX.Types.PointD[] GetIntersectPoints(TALDANEX.Types.PointD[] FirstP)
        {
            IsZiXiangJiao = true;
            TALDANEX.Types.PointD[] intersectPoints = new TALDANEX.Types.PointD[0];
            TALDANEX.Types.PointD[] intersectArray = new TALDANEX.Types.PointD[2];
            // With fewer than three points no two non-adjacent segments exist, and the result
            // stays empty.
            if (FirstP.Length > 2)
            {

                // Each step takes segment i-1→i as a two-point polyline. The closing segment from
                // the last point back to the first is never formed, so the polyline is treated as
                // open.
                for (int i = 1; i < FirstP.Length; i++)
                {
                    intersectArray[0] = FirstP[i - 1];
                    intersectArray[1] = FirstP[i];
                    // lineB starts at FirstP[i + 1], so each segment is compared only with the
                    // later segments that do not share its end point, and each pair is visited
                    // once.
                    TALDANEX.Types.PointD[] lineB = new TALDANEX.Types.PointD[FirstP.Length - i - 1];
                    // When i is the last index, lineB gets length zero and contributes nothing.
                    Array.Copy(FirstP, i + 1, lineB, 0, FirstP.Length - i - 1);

                    // Calls the two-polyline overload, so the same tolerances and the same
                    // duplicate behaviour apply to self-crossings.
                    TALDANEX.Types.PointD[] lineIntersectPoint = GetIntersectPoints(intersectArray, lineB);
                    if (lineIntersectPoint.Length > 0)
                    {
                        //所谓排除第一个点就是i是从1开始的
                        int CurLen = intersectPoints.Length;
                        int InterAddLen = lineIntersectPoint.Length;
                        Array.Resize(ref intersectPoints, CurLen + InterAddLen);
                        Array.Copy(lineIntersectPoint, 0, intersectPoints, CurLen, InterAddLen);

                    }
                }
            }
            // Lowered only on normal return; an exception inside the loop would leave the flag
            // raised.
            IsZiXiangJiao = false;
            return intersectPoints;
        }

        /// <summary>
        /// 判断圆弧方向状态
        /// </summary>
        /// <param name="StartPoint">起点</param>
        /// <param name="SecondPoint">第二个点</param>
        /// <param name="EndPoint">终点</param>
        /// <param name="CenterPoint">圆心</param>
        /// <param name="ArcAngle">圆弧角度（度）</param>
        /// <returns>返回圆弧的方向</returns>
        public static bool GetDirection(TALDANEX.Types.PointD StartPoint, TALDANEX.Types.PointD SecondPoint,
           TALDANEX.Types.PointD EndPoint, TALDANEX.Types.PointD CenterPoint, ref double ArcAngle)
        {

            // All three angles are measured about CenterPoint and normalised to [0, 2π) so they
            // can be compared numerically.
            bool bClockwise = true;
            double dRadian = System.Math.Atan2(StartPoint.Y - CenterPoint.Y, StartPoint.X - CenterPoint.X);
            double dRadian1 = System.Math.Atan2(SecondPoint.Y - CenterPoint.Y, SecondPoint.X - CenterPoint.X);
            double dRadian2 = System.Math.Atan2(EndPoint.Y - CenterPoint.Y, EndPoint.X - CenterPoint.X);
            if (dRadian < 0) dRadian += 2 * System.Math.PI;
            if (dRadian1 < 0) dRadian1 += 2 * System.Math.PI;
            if (dRadian2 < 0) dRadian2 += 2 * System.Math.PI;
            //当第二个点不在起点和终点之间时，圆弧跨越0度
            if (dRadian1 >= dRadian && dRadian1 <= dRadian2 || dRadian1 <= dRadian && dRadian1 >= dRadian2)
            {
                // The second point lies between start and end numerically, so the arc runs
                // directly. The result is true when the sweep goes toward larger angles. Example:
                // 10°, 20°, 30° gives true and ArcAngle 20.
                bClockwise = dRadian2 > dRadian;
            }
            else
            {
                // The second point lies outside the numeric interval, so the arc passes through
                // angle 0, and 2π is added to whichever end lies on the far side. Example: start
                // 350°, second 10°, end 30° gives true, end becomes 390°, and ArcAngle is 40.
                bClockwise = dRadian2 <= dRadian;
                if (bClockwise)
                    dRadian2 += 2 * System.Math.PI;
                else
                    dRadian += 2 * System.Math.PI;
            }

            // The sweep is reported as a positive number of degrees whatever the direction.
            if (dRadian2 > dRadian)
                ArcAngle = (dRadian2 - dRadian) * 180 / System.Math.PI;
            else
                ArcAngle = (dRadian - dRadian2) * 180 / System.Math.PI;
            return bClockwise;

        }


        #endregion

        #region 求两条多段线的交点

        #region 求直线的一个交点集合
        /// <summary>
        /// 由两点创建一条线
        /// </summary>
        /// <param name="first">起点</param>
        /// <param name="end">终点</param>
        /// <returns></returns>
        public Line CreatLine(System.Drawing.PointF first, System.Drawing.PointF end)//创建一条线
        {
            // The float coordinates are widened to double.
            Line tempLine;
            tempLine = new Line();
            Vector a;
            a = new Vector();
            Vector b;
            b = new Vector();
            a.x = first.X;
            a.y = first.Y;
            b.x = end.X;
            b.y = end.Y;
            tempLine.Start = a;
            tempLine.Ends = b;
            return tempLine;
        }
        //求交点集合
        public System.Drawing.PointF[] GetIntersectPoints(System.Drawing.PointF[] FirstP, System.Drawing.PointF[] EndP)
        {
            // Same scheme as the PointD overload. Results are narrowed back to float, so
            // coordinates lose precision.
            System.Drawing.PointF[] intersectPoints = new System.Drawing.PointF[0];//声明数组对象
            //先创建两组线术组
            for (int i = 1; i < FirstP.Length; i++)//FirstP
            {
                Line l1 = CreatLine(FirstP[i - 1], FirstP[i]);//创建直线
                for (int j = 1; j < EndP.Length; j++)
                {
                    //创建第二组线树组
                    Line l2 = CreatLine(EndP[j - 1], EndP[j]);//创建直线
                    //如果有交点就加入PointF数组中
                    bool onLine = false;
                    //先判断两组线是否一交点
                    Vector intersectPoint = LineIntersect(l1, l2, out onLine);//两个直线对象
                    if (onLine)
                    {
                        // Single precision is enough here because the result type is PointF.
                        System.Drawing.PointF tempPoint = new System.Drawing.PointF((float)intersectPoint.x, (float)intersectPoint.y);

                        Array.Resize(ref intersectPoints, intersectPoints.Length + 1);
                        intersectPoints[intersectPoints.Length - 1] = tempPoint;
                    }
                }
            }
            return intersectPoints;
        }
        #endregion

        #region 求点在直线上的垂点坐标

        /// <summary>
        /// 求点在直线上的垂点坐标
        /// </summary>
        /// <param name="line"></param>
        /// <param name="pos"></param>
        /// <returns></returns>
        public System.Drawing.PointF GetVerticalofLine(Line line, System.Drawing.PointF pos)
        {
            // Returns the foot of the perpendicular from pos onto the infinite line, not clamped
            // to the segment. Example: line (0,0)-(4,0) and pos (1,3) give (1,0).
            System.Drawing.PointF myPoint = new PointF();
            double v1, v2, length;
            Vector Vector1;
            Vector1.x = line.Ends.x - line.Start.x;
            Vector1.y = line.Ends.y - line.Start.y;
            VectorNormal(ref Vector1);
            // After normalising, length is 1 for any non-degenerate line. For a zero-length line
            // it is 0, and v1 becomes 0/0 = NaN.
            length = Vector1.x * Vector1.x + Vector1.y * Vector1.y;
            v2 = (pos.X - line.Start.x) * Vector1.x + (pos.Y - line.Start.y) * Vector1.y;
            v1 = v2 / length;
            myPoint.X = (float)(line.Start.x + v1 * Vector1.x);
            myPoint.Y = (float)(line.Start.y + v1 * Vector1.y);
            return myPoint;
        }


        /// <summary>
        /// 求点在直线上的垂点坐标
        /// </summary>
        /// <param name="line"></param>
        /// <param name="pos"></param>
        /// <returns></returns>
        public TALDANEX.Types.PointD GetVerticalofLine(Line line, TALDANEX.Types.PointD pos)
        {
            // Double-precision twin of the PointF version, with identical maths and no narrowing.
            TALDANEX.Types.PointD myPoint = new TALDANEX.Types.PointD();
            double v1, v2, length;
            Vector Vector1;
            Vector1.x = line.Ends.x - line.Start.x;
            Vector1.y = line.Ends.y - line.Start.y;
            VectorNormal(ref Vector1);
            length = Vector1.x * Vector1.x + Vector1.y * Vector1.y;
            v2 = (pos.X - line.Start.x) * Vector1.x + (pos.Y - line.Start.y) * Vector1.y;
            v1 = v2 / length;
            myPoint.X = line.Start.x + v1 * Vector1.x;
            myPoint.Y = line.Start.y + v1 * Vector1.y;
            return myPoint;
        }


        #endregion

        #region 点到范围，多线段的具体距离


        /// <summary>
        /// 范围和区域的邻近度基于距离
        /// </summary>
        /// <param name="rang"></param>
        /// <param name="tagetPoints"></param>
        /// <returns></returns>
        public bool DistanceFromPointToArea(Range rang, PointD[] tagetPoints)
        {
            // The answer is built from three checks in order. First the range box and the polygon
            // box must overlap. Then any range corner inside the polygon means a hit. Then any
            // polygon vertex strictly inside the range means a hit.
            PointD[] PolygonArea = new PointD[4];

            // The range box serves as both the first filter and the source of the four corners
            // tested below.
            GeoRect Relationrect = MakeGeoRect(rang);
            GeoRect tagetRect = TagetRect(tagetPoints);
            if (!GeoRectIsIntersect(Relationrect, tagetRect))
                return false;

            // Corners go counterclockwise from bottom-left with Y upward; only membership matters,
            // not the order.
            PolygonArea[0] = Relationrect.LeftBottom;
            PolygonArea[1].X = Relationrect.RightTop.X;
            PolygonArea[1].Y = Relationrect.LeftBottom.Y;
            PolygonArea[2] = Relationrect.RightTop;
            PolygonArea[3].X = Relationrect.LeftBottom.X;
            PolygonArea[3].Y = Relationrect.RightTop.Y;

            // A corner inside the polygon means the range reaches into the area even when no
            // polygon vertex lies inside the range.
            for (int i = 0; i < 4; i++)
            {
                if (Geo_PolygonIncludePoint(tagetPoints, PolygonArea[i]))
                {
                    PolygonArea = null;
                    return true;
                }
            }
            // GeoRectIncludePoint is strict, so vertices lying on the range border are not
            // counted.
            for (int i = 0; i < tagetPoints.Length; i++)
            {
                if (GeoRectIncludePoint(tagetPoints[i], Relationrect))
                    return true;
            }

            // Overlaps in which edges cross without any corner or vertex inside are not detected
            // by these checks.
            return false;
        }
        /// <summary>
        /// 范围和区域的邻近度基于距离
        /// </summary>
        /// <param name="rang"></param>
        /// <param name="tagetPoints"></param>
        /// <returns></returns>
        public bool DistanceFromPointToLine(Range rang, PointD[] tagetPoints)
        {

            // Similar to the area version, but for an open polyline: an edge hit returns true, and
            // otherwise the polyline must lie wholly inside the range.
            GeoRect Relationrect = MakeGeoRect(rang);
            GeoRect tagetRect = TagetRect(tagetPoints);
            if (!GeoRectIsIntersect(Relationrect, tagetRect))
                return false;
            // Segments are tested one by one against the four edges of the range. The first hit
            // ends the search.
            for (int i = 1; i < tagetPoints.Length; i++)
            {
                if (GeoRectIntersectLine(Relationrect, tagetPoints[i - 1], tagetPoints[i]))
                {
                    return true;
                }
            }
            // No segment touched an edge, so either every vertex is inside or the line passes by.
            // A single strict-inside vertex is not enough here; all are required.
            for (int i = 0; i < tagetPoints.Length; i++)
            {
                if (!GeoRectIncludePoint(tagetPoints[i], Relationrect))
                {
                    return false;
                }
            }
            // Also reached when tagetPoints has a single point lying strictly inside.
            return true;
        }
        /// <summary>
        /// 范围中心到点序列中各点的最小距离
        /// </summary>
        /// <param name="rang"></param>
        /// <param name="pointDs"></param>
        /// <returns></returns>
        public double PointToPointDistance(Range rang, PointD[] pointDs)
        {
            // The centre of the range is compared with each vertex by straight-line distance. At
            // least one point is required, because pointDs[0] is read unconditionally.
            TALDANEX.Entities.Geometries.Point tempPoint = new TALDANEX.Entities.Geometries.Point((rang.XHigh + rang.XLow) / 2, (rang.YHigh + rang.YLow) / 2, 0);
            // Seeds the minimum with the first vertex. Example: centre (0,0) and points
            // (3,4),(1,1) give min(5, 1.414) = 1.414.
            double a = System.Math.Sqrt((tempPoint.X - pointDs[0].X) * (tempPoint.X - pointDs[0].X) + (tempPoint.Y - pointDs[0].Y) * (tempPoint.Y - pointDs[0].Y));
            for (int i = 1; i < pointDs.Length; i++)
            {
                double b = System.Math.Sqrt((tempPoint.X - pointDs[i].X) * (tempPoint.X - pointDs[i].X) + (tempPoint.Y - pointDs[i].Y) * (tempPoint.Y - pointDs[i].Y));
                a = System.Math.Min(a, b);
            }
            return a;
        }
        /// <summary>
        /// 范围中心到折线的最小距离
        /// </summary>
        /// <param name="rang"></param>
        /// <param name="pointDs"></param>
        /// <returns></returns>
        public double PointToLineDistance(Range rang, PointD[] pointDs)
        {
            // Distance from the range centre to the polyline: the minimum over the first vertex
            // and over each segment's nearest point.
            PointD tempPoint = new PointD((rang.XLow + rang.XHigh) / 2, (rang.YLow + rang.YHigh) / 2,0);
            double result = 0;
            if (pointDs.Length == 1)
                result = PointToPointDistance(pointDs[0], tempPoint);
            else
            {
                // Seeding with the first vertex also covers polylines whose segments are all
                // zero-length.
                result = PointToPointDistance(pointDs[0], tempPoint);
                for (int i = 0; i < pointDs.Length - 1; i++)
                {
                    // Consecutive duplicate points are skipped, since they would give a zero
                    // denominator for t below.
                    if (pointDs[i].X == pointDs[i + 1].X && pointDs[i].Y == pointDs[i + 1].Y)
                        continue;
                    double K = (pointDs[i].Y - pointDs[i + 1].Y) / (pointDs[i].X - pointDs[i + 1].X);
                    double B = pointDs[i].Y - K * pointDs[i].X;
                    // t is the projection parameter of the centre onto the segment: 0 at
                    // pointDs[i] and 1 at pointDs[i+1]. The foot (x,y) lies on the infinite line.
                    double t = ((tempPoint.X - pointDs[i].X) * (pointDs[i + 1].X - pointDs[i].X) + (tempPoint.Y - pointDs[i].Y) * (pointDs[i + 1].Y - pointDs[i].Y)) / ((pointDs[i + 1].X - pointDs[i].X) * (pointDs[i + 1].X - pointDs[i].X) + (pointDs[i + 1].Y - pointDs[i].Y) * (pointDs[i + 1].Y - pointDs[i].Y));
                    double x = pointDs[i].X + t * (pointDs[i + 1].X - pointDs[i].X);
                    double y = pointDs[i].Y + t * (pointDs[i + 1].Y - pointDs[i].Y);

                    // A foot outside the segment's bounding box means the nearest point is an
                    // endpoint. Example: segment (0,0)-(4,0) and centre (6,1) give t = 1.5, so the
                    // result is min(√37, √5) ≈ 2.236.
                    if ((x > pointDs[i].X && x > pointDs[i + 1].X) || (x < pointDs[i].X && x < pointDs[i + 1].X)
                            || (y > pointDs[i].Y && y > pointDs[i + 1].Y) || (y < pointDs[i].Y && y < pointDs[i + 1].Y))
                    {
                        // Both endpoints are compared, because the foot may have left the segment
                        // on either side.
                        double a = PointToPointDistance(pointDs[i], tempPoint);
                        double b = PointToPointDistance(pointDs[i + 1], tempPoint);
                        result = System.Math.Min(result, System.Math.Min(a, b));
                    }
                    else
                    {
                        // The foot lies within the segment, so its distance is the perpendicular
                        // distance. Example: centre (1,3) gives t = 0.25, foot (1,0) and distance
                        // 3.
                        PointD p = new PointD(x, y, 0);
                        result = System.Math.Min(result, PointToPointDistance(p, tempPoint));
                    }

                }
            }
            return result;
        }

        /// <summary>
        /// Plain Euclidean distance in X and Y; Z is ignored.
        /// </summary>
        private double PointToPointDistance(PointD point1, PointD point2)
        {
            double distance = System.Math.Sqrt((point1.X - point2.X) * (point1.X - point2.X) + (point1.Y - point2.Y) * (point1.Y - point2.Y));
            return distance;
        }

        /// <summary>
        /// Same algorithm as the range version, taking the point directly. The perpendicular
        /// distance comes from the line equation instead of from the foot point.
        /// </summary>
        public double PointToLineDistance(PointD point, PointD[] pointDs)
        {
            double distance = 0;
            if (pointDs.Length == 1)
                distance = PointToPointDistance(pointDs[0], point);
            else
            {
                distance = PointToPointDistance(pointDs[0], point);
                for (int i = 0; i < pointDs.Length - 1; i++)
                {
                    if (pointDs[i].X == pointDs[i + 1].X && pointDs[i].Y == pointDs[i + 1].Y)
                        continue;
                    // distanceNext is |cross product| divided by the segment length, which is the
                    // perpendicular distance from point to the infinite line through the segment.
                    double distanceNext = System.Math.Abs((pointDs[i].Y - pointDs[i + 1].Y) * point.X - (pointDs[i].X - pointDs[i + 1].X) * point.Y + (pointDs[i].X - pointDs[i + 1].X) * pointDs[i + 1].Y - (pointDs[i].Y - pointDs[i + 1].Y) * pointDs[i + 1].X) / System.Math.Sqrt((pointDs[i].Y - pointDs[i + 1].Y) * (pointDs[i].Y - pointDs[i + 1].Y) + (pointDs[i].X - pointDs[i + 1].X) * (pointDs[i].X - pointDs[i + 1].X));

                    // t only decides whether the foot lies inside the segment; the distance itself
                    // comes from distanceNext.
                    double t = ((point.X - pointDs[i].X) * (pointDs[i + 1].X - pointDs[i].X) + (point.Y - pointDs[i].Y) * (pointDs[i + 1].Y - pointDs[i].Y)) / ((pointDs[i + 1].X - pointDs[i].X) * (pointDs[i + 1].X - pointDs[i].X) + (pointDs[i + 1].Y - pointDs[i].Y) * (pointDs[i + 1].Y - pointDs[i].Y));
                    double tempPointx = pointDs[i].X + t * (pointDs[i + 1].X - pointDs[i].X);
                    double tempPointy = pointDs[i].Y + t * (pointDs[i + 1].Y - pointDs[i].Y);
                    // The same bounding-box test on the foot as in the range version: outside
                    // means an endpoint is nearest.
                    if ((tempPointx > pointDs[i].X && tempPointx > pointDs[i + 1].X) || (tempPointx < pointDs[i].X && tempPointx < pointDs[i + 1].X)
                            || (tempPointy > pointDs[i].Y && tempPointy > pointDs[i + 1].Y) || (tempPointy < pointDs[i].Y && tempPointy < pointDs[i + 1].Y))
                    {
                        double distance1_2 = PointToPointDistance(pointDs[i], point);
                        double distance2_2 = PointToPointDistance(pointDs[i + 1], point);
                        distance = System.Math.Min(distance, System.Math.Min(distance1_2, distance2_2));
                    }
                    else
                    {
                        PointD temp = new PointD(tempPointx, tempPointy, 0);
                        // Uses the perpendicular distance computed above, which equals the
                        // distance to the foot.
                        distance = System.Math.Min(distance, distanceNext);
                    }
                }
            }
            return distance;
        }

 		

        /// <summary>
        /// 判断点是否位于范围内部
        /// </summary>
        /// <param name="rang">范围</param>
        /// <param name="point">测试点</param>
        /// <returns></returns>
        public bool RangIncludePoint(Range rang, TALDANEX.Types.PointD point)
        {
            // Strict on all four sides, so points on the range border return false.
            if ((point.X > rang.XLow && point.X < rang.XHigh) && (point.Y > rang.YLow && point.Y < rang.YHigh))
                return true;
            else
                return false;
        }
        /// <summary>
        /// 求两个点之间的关系处理方法
        /// </summary>
        /// <param name="centerPoint"></param>
        /// <param name="graphPointF"></param>
        /// <param name="Distance"></param>
        /// <returns></returns>
        public bool PointToPoint(TALDANEX.Types.PointD centerPoint, TALDANEX.Types.PointD graphPointF, double Distance)
        {
            // The test uses a square of half-side Distance, not a circle. Example: centre (0,0),
            // Distance 1 and point (0.9,0.9) give true although the Euclidean distance is 1.27.
            GeoRect rang = MakeGeoRect(centerPoint, Distance);
            // Inclusive on all four sides, unlike RangIncludePoint and GeoRectIncludePoint.
            if (graphPointF.X <= rang.RightTop.X && graphPointF.X >= rang.LeftBottom.X &&
                graphPointF.Y <= rang.RightTop.Y && graphPointF.Y >= rang.LeftBottom.Y)
                return true;
            else
                return false;
        }

        /// <summary>
        /// 求种中心点与指定的折线相交测试
        /// </summary>
        /// <param name="Center">查询中心的中心点</param>
        /// <param name="tagetPoints">指定的折线</param>
        /// <param name="Distance">查询中心的距离范围</param>
        /// <returns></returns>
        public bool DistanceFromPointToLine(TALDANEX.Types.PointD Center, PointD[] tagetPoints, double Distance)
        {
            // A square of half-side Distance around Center is the search window.
            GeoRect Relationrect = MakeGeoRect(Center, Distance);
            GeoRect tagetRect = TagetRect(tagetPoints);
            if (!GeoRectIsIntersect(Relationrect, tagetRect))
                return false;
            // Only edge crossings are checked. A polyline lying wholly inside the square without
            // touching its edges is not detected.
            for (int i = 1; i < tagetPoints.Length; i++)
            {
                if (GeoRectIntersectLine(Relationrect, tagetPoints[i - 1], tagetPoints[i]))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 求种中心点与指定的区域相交测试
        /// </summary>
        /// <param name="Origin">查询中心的中心点</param>
        /// <param name="tagetPoints">指定的区域</param>
        /// <param name="Distance">查询中心的距离范围</param>
        /// <returns></returns>
        public bool DistanceFromPointToArea(TALDANEX.Types.PointD Origin, PointD[] tagetPoints, double Distance)
        {
            // Square-window twin of DistanceFromPointToArea(Range, ...), with the same three
            // checks in the same order.
            PointD[] PolygonArea = new PointD[4];

            GeoRect Relationrect = MakeGeoRect(Origin, Distance);
            GeoRect tagetRect = TagetRect(tagetPoints);
            if (!GeoRectIsIntersect(Relationrect, tagetRect))
                return false;

            PolygonArea[0] = Relationrect.LeftBottom;
            PolygonArea[1].X = Relationrect.RightTop.X;
            PolygonArea[1].Y = Relationrect.LeftBottom.Y;
            PolygonArea[2] = Relationrect.RightTop;
            PolygonArea[3].X = Relationrect.LeftBottom.X;
            PolygonArea[3].Y = Relationrect.RightTop.Y;

            // Each window corner is tested for containment in the target polygon.
            for (int i = 0; i < 4; i++)
            {
                if (Geo_PolygonIncludePoint(tagetPoints, PolygonArea[i]))
                {
                    PolygonArea = null;
                    return true;
                }
            }
            // Vertices on the window border are not counted, because GeoRectIncludePoint is
            // strict.
            for (int i = 0; i < tagetPoints.Length; i++)
            {
                if (GeoRectIncludePoint(tagetPoints[i], Relationrect))
                    return true;
            }
            return false;
        }
        #endregion

        #region 地物对象之间空间关系的判断

        /// <summary>
        /// 判断两个多边形轮廓是否相交
        /// </summary>
        /// <param name="Poly1">多边形1坐标序列的首地址</param>
        /// <param name="Poly2">多边形2坐标序列的首地址</param>
        /// <returns>布尔值</returns>
        public bool Geo_PolylineInsectPolyline(TALDANEX.Types.PointD[] Poly1, TALDANEX.Types.PointD[] Poly2)
        {
            // A bounding-box rejection first, then every segment pair tested with LineXLine.
            if (!GeoRectIsIntersect(MakeGeoRect(Poly1), MakeGeoRect(Poly2))) return false;
            // Both inputs are walked as open polylines. The edge from last back to first is not
            // tested for either one.
            for (int i = 0; i < Poly1.Length - 1; i++)
            {
                for (int j = 0; j < Poly2.Length - 1; j++)
                    if (LineXLine(Poly1[i], Poly1[i + 1], Poly2[j], Poly2[j + 1]))
                        return true;
            }
            return false;
        }

        /// <summary>
        /// 判断一个点是否在一个多边形内部
        /// </summary>
        /// <param name="polygon">多边形坐标序列的首地址</param>
        /// <param name="p">要测试的点</param>
        /// <returns>布尔值</returns>
        public bool Geo_PolygonIncludePoint(PointD[] polygon, PointD p)
        {

            // Casts a horizontal ray from p toward X = double.MaxValue and counts the polygon
            // edges it crosses; an odd count means inside.
            GeoLine tempLine;
            tempLine = new GeoLine();
            GeoLine polyLine;
            polyLine = new GeoLine();
            tempLine.Start = p;
            tempLine.End = p;
            // Using MaxValue as the ray's far end lets the whole ray be handled as an ordinary
            // segment by GeoLineIntersect.
            tempLine.End.X = double.MaxValue;
            int iCount = 0;
            int iPolLength = polygon.Length;
            for (int i = 0; i < polygon.Length; i++)
            {
                polyLine.Start = polygon[i];
                // The modulo closes the polygon with the edge from the last vertex back to vertex
                // 0.
                polyLine.End = polygon[(i + 1) % iPolLength];
                // GeoLineIntersect_A leaves out edges that share an exact endpoint with the ray.
                // The second test can add a count when the edge's end vertex lies strictly inside
                // the ray.
                if (GeoLineIntersect_A(tempLine, polyLine) || PointOnLine(tempLine, polygon[(i + 1) % iPolLength]))
                {
                    iCount++;
                }
            }


            // An empty polygon gives a count of 0 and therefore false.
            return iCount % 2 == 0 ? false : true;//true表示p在多边形中
        }
        /// <summary>
        /// 判断多边形轮廓是否和多段线相交
        /// </summary>
        /// <param name="Polygon">多边形坐标序列的首地址</param>
        /// <param name="Polyline">多段线坐标序列的首地址</param>
        /// <returns>布尔值</returns>
        public bool Geo_PolygonInsectPolyline(PointD[] Polygon, PointD[] Polyline)
        {
            // A polyline vertex inside the polygon counts as a hit, not only crossings of the
            // outline.
            if (!GeoRectIsIntersect(MakeGeoRect(Polygon), MakeGeoRect(Polyline))) return false;
            // Vertex containment is tested first. This catches polylines lying wholly inside,
            // which Geo_PolygonInsectLine would miss because nothing crosses an edge.
            for (int i = 0; i < Polyline.Length; i++)
            {
                if (Geo_PolygonIncludePoint(Polygon, Polyline[i])) return true;
            }
            // Each polyline segment is then tested against every polygon edge, including the
            // closing edge.
            for (int i = 0; i < Polyline.Length - 1; i++)
            {
                if (Geo_PolygonInsectLine(Polygon, Polyline[i], Polyline[i + 1])) return true;
            }
            return false;

        }


        /// <summary>
        /// 判断多边形轮廓是否和多边形轮廓相交
        /// </summary>
        /// <param name="Poly1">多边形坐标序列的首地址</param>
        /// <param name="Poly2">多边形坐标序列的首地址</param>
        /// <returns>布尔值</returns>
        public bool Geo_PolygonInsectPolygon(PointD[] Poly1, PointD[] Poly2)
        {
            // Bounding-box rejection first, then containment both ways, then edge crossings.
            if (!GeoRectIsIntersect(MakeGeoRect(Poly1), MakeGeoRect(Poly2))) return false;
            // A vertex of one polygon inside the other settles the answer. This also covers one
            // polygon lying wholly within the other.
            for (int i = 0; i < Poly1.Length; i++)
            {
                if (Geo_PolygonIncludePoint(Poly2, Poly1[i])) return true;
            }
            for (int j = 0; j < Poly2.Length; j++)
            {
                if (Geo_PolygonIncludePoint(Poly1, Poly2[j])) return true;
            }
            // Only edges between consecutive array entries are compared here; the edge from the
            // last vertex back to the first is not among them.
            for (int i = 0; i < Poly1.Length - 1; i++)
            {
                for (int j = 0; j < Poly2.Length - 1; j++)
                    if (GeoLineXLine(Poly1[i], Poly1[i + 1], Poly2[j], Poly2[j + 1]))
                        return true;
            }
            return false;
        }

        /// <summary>
        /// 测试一个矩形是否和一个多段线相交
        /// </summary>
        /// <param name="R">矩形结构</param>
        /// <param name="Polyline">多段线坐标序列</param>
        /// <returns>true or false</returns>
        public bool GeoRectIntersectPolyline(GeoRect R, PointD[] Polyline)
        {
            // Same three steps as DistanceFromPointToLine(Range, ...): a box check, then edge
            // hits, then full containment.
            if (!GeoRectIsIntersect(R, MakeGeoRect(Polyline)))
            {
                return false;
            }
            // Any segment touching one of R's four edges settles the answer.
            for (int i = 1; i < Polyline.Length; i++)
            {
                if (GeoRectIntersectLine(R, Polyline[i - 1], Polyline[i])) return true;
            }
            // No edge was touched, so the polyline is either wholly inside R or wholly outside it;
            // every vertex must be strictly inside.
            for (int i = 0; i < Polyline.Length; i++)
            {
                if (!GeoRectIncludePoint(Polyline[i], R))
                {
                    return false;
                }
            }
            return true;


        }


        /// <summary>
        /// 测试一个矩形结构是否包含一个点
        /// </summary>
        /// <param name="p">点坐标，这个点通常是鼠标点击处的坐标</param>
        /// <param name="Rect">c测试的矩形，通常是空间减去容差而建立的矩形</param>
        /// <returns>true or false</returns>
        public bool GeoRectIncludePoint(PointD p, GeoRect Rect)
        {
            // Strict comparisons: a point exactly on the border is outside.
            bool result = (p.X > Rect.LeftBottom.X) && (p.X < Rect.RightTop.X) && (p.Y > Rect.LeftBottom.Y) && (p.Y < Rect.RightTop.Y);
            return result;
        }
        /// <summary>
        /// 判断两个矩形是否相交
        /// </summary>
        /// <param name="r1">矩形结构</param>
        /// <param name="r2">矩形结构</param>
        /// <returns>布尔值</returns>
        public bool GeoRectIsIntersect(GeoRect r1, GeoRect r2)
        {
            // Inclusive comparisons: rectangles that share only an edge or a corner intersect.
            bool result = (r1.LeftBottom.X <= r2.RightTop.X) && (r1.RightTop.X >= r2.LeftBottom.X) && (r1.LeftBottom.Y <= r2.RightTop.Y) && (r1.RightTop.Y >= r2.LeftBottom.Y);
            return result;
        }
        #endregion

        #region 求两条线段的交点

        /// <summary>
        /// CalculateArea函数通过用点序列中
        /// 每两个点和原点构成的三角形面积求和得到整个图形的面积。
        /// </summary>
        /// <param name="pp">给定点集</param>
        /// <returns>给定的点形成的静态多边形的面积</returns>
        public static double CalculateArea(System.Drawing.PointF[] pp)
        {
            // Fewer than three points enclose no area.
            if (pp.Length < 3)
            {
                return 0;
            }

            double area = 0;
            //处理两个点之间的三角形面积
            for (int i = 0; i < pp.Length - 1; i++)
            {
                // Shoelace terms x_i·y_{i+1} − x_{i+1}·y_i. Example: square
                // (0,0),(2,0),(2,2),(0,2) contributes 0, 4 and 4 here, and the closing term adds
                // 0.
                area += ((pp[i]).X * (pp[i + 1]).Y - (pp[i + 1].X) * (pp[i]).Y);
            }
            //处理首尾两个点形成的三角形面积

            area += (pp[pp.Length - 1].X) * (pp[0]).Y - (pp[0].X) * (pp[pp.Length - 1]).Y;
            // Halving the sum gives the signed area, 4 in the example. Taking the absolute value
            // makes the result independent of vertex order.
            area = System.Math.Abs(area * 0.5);
            return area; //返回三角形面积和的绝对值。
        }

        #endregion

        #region 线符号的背景矩形加入一个判断
        /// <summary>
        /// 函数计算线符号的背景矩形。
        /// </summary>
        /// <param name="linePointD">线符号所经过的点</param>
        /// <param name="LineWeight">线状符号的线宽</param>
        /// <param name="DisplayScale">显示比例</param>
        /// <returns></returns>
        public TALDANEX.Types.PointD[] rangeline(TALDANEX.Types.PointD[] linePointD, double LineWeight, double DisplayScale)
        {
            // Only the first two points are used. The result is a closed five-point rectangle
            // around that one segment.
            TALDANEX.Types.PointD[] point = new PointD[5];


            // linec为经过的直线长度
            double linec = System.Math.Sqrt(System.Math.Pow(linePointD[1].X - linePointD[0].X, 2) + System.Math.Pow(linePointD[1].Y - linePointD[0].Y, 2));
            //cosx回的是线段方向的余弦值 sinx返回线段方向的正弦值
            if (linec != 0)
            {
                // cosx and sinx form the unit direction of the segment. (-sinx, cosx) is its left
                // normal, used to offset by half the width on each side.
                double cosx = (linePointD[1].X - linePointD[0].X) / linec;
                double sinx = (linePointD[1].Y - linePointD[0].Y) / linec;
                // 根据两直线的平行关系求出背景矩形
                // H1是背景矩形的宽度
                double H1 = LineWeight * DisplayScale;
                double linepoint0X = linePointD[0].X;
                double linepoint0Y = linePointD[0].Y;
                double linepoint1X = linePointD[1].X;
                double linepoint1Y = linePointD[1].Y;
                // Example: segment (0,0)-(10,0), LineWeight 1 and DisplayScale 2 give H1 = 2 and
                // corners (0,1),(0,-1),(10,-1),(10,1).
                point[0].X = linepoint0X - H1 / 2 * sinx;
                point[0].Y = linepoint0Y + H1 / 2 * cosx;
                point[1].X = linepoint0X + H1 / 2 * sinx;
                point[1].Y = linepoint0Y - H1 / 2 * cosx;
                point[2].X = linepoint1X + H1 / 2 * sinx;
                point[2].Y = linepoint1Y - H1 / 2 * cosx;
                point[3].X = linepoint1X - H1 / 2 * sinx;
                point[3].Y = linepoint1Y + H1 / 2 * cosx;
                // The fifth point repeats the first to close the ring.
                point[4].X = linepoint0X - H1 / 2 * sinx;
                point[4].Y = linepoint0Y + H1 / 2 * cosx;
            }
            // When the first two points coincide, linec is 0 and all five points stay at their
            // default values.
            return (point);
        }
        #endregion

        /// <summary>
		/// 根据输入参数计算矩形内矩形变量的索引。
		/// </summary>
		/// <param name="LowPoint">矩形的左下角点</param>
		/// <param name="HighPoint">矩形的右上角点</param>
		/// <param name="Width">填充的矩形宽度</param>
		/// <param name="Height">填充的矩形高度</param>
		/// <returns>矩形内矩形变量的索引</returns>
		public static TALDANEX.Types.PointD[] GetFillPointsOfRange(TALDANEX.Types.PointD LowPoint, TALDANEX.Types.PointD HighPoint, double Width, double Height)
        {
            // Produces a grid of anchor points at whole multiples of Width and Height that covers
            // the range, ready for tiled fill patterns.
            int i, j, xn, yn, xl, yl;
            int cols, rows;
            double tempd;
            TALDANEX.Types.PointD[] AResult = new TALDANEX.Types.PointD[0];
            Array.Resize(ref AResult, 0);

            // An inverted range or a non-positive cell size returns null, not an empty array.
            if (LowPoint.X > HighPoint.X || LowPoint.Y > HighPoint.Y)
            {
                return null;
            }

            if (Width <= 0 || Height <= 0)
            {
                return null;
            }

            // xl is the first column index. When LowPoint.X is an exact multiple of Width, one
            // extra column to the left is included. Example: Width 5 with LowPoint.X 10 gives xl =
            // 1 (X = 5), and with LowPoint.X 12 gives xl = 2 (X = 10).
            tempd = LowPoint.X / Width;
            // The 0.00001 tolerance lets values that land a little off a whole multiple through
            // rounding count as exact multiples.
            if (System.Math.Abs(tempd - System.Math.Truncate(tempd)) < 0.00001)
                xl = (int)System.Math.Truncate(tempd) - 1;
            else
                xl = (int)System.Math.Truncate(tempd);



            // Truncate rounds toward zero, so for negative coordinates the index moves toward zero
            // rather than down.
            tempd = HighPoint.X / Width;
            xn = (int)System.Math.Truncate(tempd);

            tempd = LowPoint.Y / Height;
            if (System.Math.Abs(tempd - System.Math.Truncate(tempd)) < 0.00001)
                yl = (int)System.Math.Truncate(tempd) - 1;
            else
                yl = (int)System.Math.Truncate(tempd);

            yn = (int)System.Math.Truncate(HighPoint.Y / Height);

            // Example continued: LowPoint.X 12 and HighPoint.X 23 give xl 2, xn 4 and three
            // columns at X = 10, 15, 20.
            cols = System.Math.Abs(xn - xl) + 1;
            rows = System.Math.Abs(yn - yl) + 1;

            // One slot per grid point, cols × rows.
            Array.Resize(ref AResult, cols * rows);

            for (i = 0; i < cols; i++)
            {
                for (j = 0; j < rows; j++)
                {
                    // Points are stored column by column: index i·rows + j is column i, row j.
                    // Each point takes LowPoint.Z.
                    AResult[i * rows + j] = new TALDANEX.Types.PointD();
                    AResult[i * rows + j].X = (xl + i) * Width;
                    AResult[i * rows + j].Y = (yl + j) * Height;
                    AResult[i * rows + j].Z = LowPoint.Z;
                }
            }
            return AResult;
        }

        /// <summary>
        /// 求工作区域面和多条线的相交区域
        /// </summary>
        /// <param name="APolylinePoints">本对象</param>
        /// <param name="APolygonPoints">相交测试的线</param>
        /// <param name="iFlagPosition">内取1，外取-1</param>
        /// <param name="IntersectPoints">out 相交后的面</param>
        /// <returns>相交的结果</returns>
        public static int PolylineIntersectPolygon(TALDANEX.Types.PointD[] APolylinePoints, TALDANEX.Types.PointD[] APolygonPoints, int iFlagPosition, out TALDANEX.Types.PointD[][] IntersectPoints)
        {
            IntersectPoints = new TALDANEX.Types.PointD[0][];

            return 0;
        }


        /// <summary>
        /// 按指定方向调整多边形顶点的顺序
        /// </summary>
        /// <param name="Direction"></param>
        /// <param name="APoints"></param>
        public static void VectorPolygon(int Direction, ref TALDANEX.Types.PointD[] APoints)
		{
			int i,l,index;
			PointD PA, PB, P0;
			P0 = default(PointD);
			PointD AG, BG;
			double ss;
			AG = default(PointD);
			BG = default(PointD);


			l=APoints.Length ;

			// Finds the vertex with the greatest Y; on ties the first one is kept because the
			// comparison is strict.
			double curY = APoints[0].Y;
			index = 0;
			for (i = 1; i < l; i++)
			{
				if (curY < APoints[i].Y)
				{
					curY = APoints[i].Y;
					index = i;
				}
			}
			// The neighbours of the top vertex wrap around the array ends, so vertex 0 and the
			// last vertex also get two neighbours.
			if (index == l -1)
			{
				AG = APoints[l - 2];
				BG = APoints[0];
			}
			else if (index == 0)
			{
				AG = APoints[l - 1];
				BG = APoints[1];
			}
			else
			{
				AG = APoints[index - 1];
				BG = APoints[index + 1];
			}

			// P0 is the midpoint of the two neighbours. The cross product of (top − P0) and
			// (previous − P0) then gives the winding sense at the top vertex.
			P0.X = (AG.X + BG.X) * 0.5;
			P0.Y = (AG.Y + BG.Y) * 0.5;

			// Example: counterclockwise square (0,0),(2,0),(2,2),(0,2) picks top vertex (2,2),
			// neighbours (2,0) and (0,2), P0 (1,1), and ss = 1·(-1) − 1·1 = -2. So with Y upward a
			// counterclockwise ring gives ss < 0.
			ss = (APoints[index].X - P0.X) * (AG.Y - P0.Y) - (AG.X - P0.X) * (APoints[index].Y - P0.Y);

			// The order is reversed when it does not match the request. Per the example, Direction
			// 1 leaves the ring counterclockwise and Direction -1 leaves it clockwise, with Y
			// upward.
			if (ss < 0 && Direction == -1 || ss > 0 && Direction == 1)
			{
				// The swap writes into the array object the caller passed, so the caller sees the
				// reordered vertices.
				for (i = 0; i < (l / 2); i++)
				{
					PA = APoints[i];
					PB = APoints[l - i - 1];
					APoints[i] = PB;
					APoints[l - i - 1] = PA;

				}
			}
		}

		/// <summary>
		/// 计算矩形内局域线的索引。
		/// </summary>
		/// <param name="LowPoint">矩形左下角点</param>
		/// <param name="HighPoint">矩形右上角点</param>
		/// <param name="Spacing">间隔</param>
		/// <returns>线的索引</returns>
		public static TALDANEX.Types.PointD[][] GetFillLinesOfRange(TALDANEX.Types.PointD LowPoint, TALDANEX.Types.PointD HighPoint, double Spacing)
		{
			// Produces horizontal hatch lines at whole multiples of Spacing in Y, each spanning
			// LowPoint.X to HighPoint.X.
			int cols, lowY, highY;
			double tempd;
			TALDANEX.Types.PointD[][] ADotRs = new TALDANEX.Types.PointD[0][];

			// A non-positive spacing returns null, not an empty array.
			if (Spacing <= 0)
			{
				return null; 
			}

            // For positive LowPoint.Y the first line is the next multiple strictly above it.
            // Example: LowPoint.Y 3 with Spacing 2 gives index 2 (Y = 4); LowPoint.Y 4 gives index
            // 3 (Y = 6).
            if (LowPoint.Y > 0)
                lowY = (int)System.Math.Truncate(LowPoint.Y / Spacing) + 1;
            else
                lowY = (int)System.Math.Truncate(LowPoint.Y / Spacing) - 1;

			// tempd is HighPoint.Y in units of Spacing. Its fractional part decides whether the
			// top line sits on the upper edge.
			tempd = HighPoint.Y / Spacing;

			// An exact multiple at the top is stepped inward by one, so no line lies on the upper
			// edge. Example: HighPoint.Y 8 with Spacing 2 gives index 3 (Y = 6).
			if (System.Math.Abs(tempd - (int)System.Math.Truncate(tempd)) <= 0.00001)
			{
				if (tempd > 0)
					highY = (int)System.Math.Truncate(tempd) - 1;
                else
                    highY = (int)System.Math.Truncate(tempd) + 1;

			
			}
			else
				highY = (int)System.Math.Truncate(tempd);

			// Example: LowPoint.Y 3, HighPoint.Y 9 and Spacing 2 give indices 2 to 4, so three
			// lines at Y = 4, 6, 8.
			cols = System.Math.Abs(highY - lowY) + 1;

            // 分配线数组内存。
            Array.Resize(ref ADotRs, cols);
			// Each line is a two-point array; Z is left at its default.
			for (int i = 0; i < cols; i++)
			{
				Array.Resize(ref ADotRs[i], 2);
				ADotRs[i][0] = new PointD();
				ADotRs[i][0].X = LowPoint.X;
				ADotRs[i][0].Y = (lowY + i) * Spacing;

				ADotRs[i][1] = new PointD();
				ADotRs[i][1].X = HighPoint.X;
				ADotRs[i][1].Y = ADotRs[i][0].Y;


			}
			return ADotRs;
		}

		#region 数组点运算相关函数

		/// <summary>
		/// 判断两点是否相等
		/// </summary>
		/// <param name="Point1">第一个点</param>
		/// <param name="Point2">第二个点</param>
		/// <returns>true:相等</returns>
		public static bool PointsAreEqual(TALDANEX.Types.PointD Point1, TALDANEX.Types.PointD Point2)
		{
			// Exact comparison of X and Y only; Z is ignored and there is no tolerance.
			return (Point1.X == Point2.X) && (Point1.Y == Point2.Y);
		}

		/// <summary>
		/// 在指定的点序列后面追加一个序列。
		/// </summary>
		/// <param name="Dest">目标点序列</param>
		/// <param name="Source">源点序列</param>
		public static void AppendPoints(ref TALDANEX.Types.PointD[] Dest, ref TALDANEX.Types.PointD[] Source)
		{
			// Dest is replaced with a longer array holding Source appended. Source is passed by
			// ref but never reassigned.
			int i = Dest.Length;
			int k = Source.Length;
			Array.Resize(ref Dest, i + k);
			Array.Copy(Source, 0, Dest, i, k);
		}
		public static void AppendPoints(ref PointD[] PS, PointD P)
		{
			// Grows the array by one element per call, so building long sequences this way copies
			// quadratically.
			Array.Resize(ref PS, PS.Length + 1);
			PS[PS.Length - 1] = P;
		}
		/// <summary>
		/// 将两个点加入到一个点序列中。
		/// </summary>
		/// <param name="P1">第一个点</param>
		/// <param name="P2">第二个点</param>
		/// <returns>添加了P1和P2点的新数组。</returns>
		public static TALDANEX.Types.PointD[] AppendPoints(TALDANEX.Types.PointD P1, TALDANEX.Types.PointD P2)
		{
			TALDANEX.Types.PointD[] AResult = new TALDANEX.Types.PointD[2];
			AResult[0] = P1;
			AResult[1] = P2;
			return AResult;
		}

		/// <summary>
		/// 求两点间距离
		/// </summary>
		/// <param name="P1">第一个点</param>
		/// <param name="P2">第二个点</param>
		/// <returns>两点间距离</returns>
		public static double PointDistance(TALDANEX.Types.PointD P1, TALDANEX.Types.PointD P2)
		{
			// Two-dimensional distance; Z is ignored.
			return System.Math.Sqrt(System.Math.Pow(P1.X - P2.X, 2) + System.Math.Pow(P1.Y - P2.Y, 2));
		}

		#endregion

        #endregion

		#region 区域相交处理

		/// <summary>
		/// 求两个多边形的相交区域。
		/// </summary>
		/// <param name="AnchorPoints">基本多边形的选项首地址</param>
		/// <param name="TargetPoints">需要测试的多边形项序列的首地址</param>
		/// <param name="iFlagPosition">技术要求，可取值1和-1。表示基本多边形的外部。</param>
		/// <param name="IntersectPoints">out 多边形的交集点</param>
		/// <returns>相交的多边形位置情况</returns>
		public static int PolygonIntersectPolygon(TALDANEX.Types.PointD[] AnchorPoints, TALDANEX.Types.PointD[] TargetPoints, int iFlagPosition, out TALDANEX.Types.PointD[][] IntersectPoints)
		{
			// Overlays two polygons. Crossing points are inserted into both outlines, and output
			// rings are traced by walking along the target outline and the anchor outline in turn,
			// choosing the part that is inside or outside the anchor according to iFlagPosition.
			TALDANEX.Types.PointD[] TempPolygonRsOne = new TALDANEX.Types.PointD[0];
			TALDANEX.Types.PointD[] TempPolygonRsTwo = new TALDANEX.Types.PointD[0];
			TALDANEX.Types.PointD[] tAF = new TALDANEX.Types.PointD[0];
			TALDANEX.Types.PointD[] tBF = new TALDANEX.Types.PointD[0];
			int i, j, k;
            TALDANEX.Types.PointD tPoint;
            TALDANEX.Types.PointD LowPoint, HighPoint;
			tPoint = default(TALDANEX.Types.PointD);
			IntersectPoints = new TALDANEX.Types.PointD[0][];
			int iIndex, iNextIndex, iAnchorIndex;

		
			// The reordering happens before AddCrossToPoints, so the anchor with crossings
			// inserted follows the new vertex order. The array belongs to the caller, who sees the
			// change.
			if (iFlagPosition == 1)    //1表示在外面，目标区域在外部
			{
				VectorPolygon(-1, ref AnchorPoints);
			}

			// iIndex keeps its last value when a crossing is not found in the target sequence
			// below.
			iIndex = 0;                //定义基本多边形的索引
			bool bFind = false;

			// 计算相交后的点序列。
			int j_temp=AddCrossToPoints(AnchorPoints, TargetPoints, out TempPolygonRsOne, out TempPolygonRsTwo, out tAF);
            //求出参数中的点在交点数组中的索引信息
            int iDownLevel, iUpLevel;
            // When AddCrossToPoints returns early, tAF is empty, so this range is empty too. The
            // early exit below stops such cases before the main loop.
            iDownLevel = tAF.GetLowerBound(0);
            iUpLevel = tAF.GetUpperBound(0);


            // With fewer than two crossings, the target is either wholly inside or wholly outside
            // the anchor. Only its bounding-box centre is tested.
            if (j_temp == -1 || j_temp <= 1)
            {//两个多边形没有或只有一个交点

                GetRange(TargetPoints, out LowPoint, out HighPoint);
                tPoint.X = (LowPoint.X + HighPoint.X) * 0.5;
                tPoint.Y = (LowPoint.Y + HighPoint.Y) * 0.5;


                // This is the PointInPolygon(point, polygon) overload; argument order picks it
                // over the ray version (polygon, point). A return of 3 means the centre is inside
                // the anchor, and 2 means it is not.
                if (PointInPolygon(tPoint, AnchorPoints) == 1)   //区域在里面，输出区域
                {
                    j_temp = 3;

                }
                else                        //区域在外，输出基本图形
                {
                    j_temp = 2;
                }
                TempPolygonRsOne = null;
                TempPolygonRsTwo = null;
                return j_temp;
            }

            // Each distinct crossing point seeds one attempt to trace an output ring.
            for (i = iDownLevel; i <= iUpLevel; i++)
            {

                iAnchorIndex = -1;
                j = TempPolygonRsTwo.GetLowerBound(0);
                while (j <= TempPolygonRsTwo.GetUpperBound(0))
                {
                    // Locates the crossing in the target sequence by exact coordinate match; it
                    // was inserted there, so the match is exact.
                    if (PointsAreEqual(tAF[i], TempPolygonRsTwo[j]))
                    {
                        iIndex = j;
                        break;
                    }
                    else
                        j++;
                }

                // The walk starts at the vertex after the crossing, wrapping at the end of the
                // sequence.
                iNextIndex = iIndex + 1;
                if (iNextIndex > TempPolygonRsTwo.GetUpperBound(0))
                {
                    iNextIndex = TempPolygonRsTwo.GetLowerBound(0);
                }

                // The crossing itself becomes the first point of the candidate ring.
                k = tBF.Length;
                Array.Resize(ref tBF, k + 1);
                tBF[k] = TempPolygonRsTwo[iIndex];           //放入新数组的第一个点

                bFind = false;
                int counter = 0;
                // Alternates between walking the target outline and walking the anchor outline
                // until the ring closes, a stop condition fires, or counter passes its limit.
                while (!bFind)
                {
                    //当保留工作区域时求交点，此时带有方向性。
                    if (iFlagPosition == 1)
                    {
                        int hit = PointInPolygon(TempPolygonRsTwo[iNextIndex],
                            TempPolygonRsOne);
                        // Appends target vertices while their position relative to the anchor
                        // differs from iFlagPosition. It stops early if it comes back round to the
                        // starting crossing.
                        while ((hit != iFlagPosition) && (!PointsAreEqual(TempPolygonRsTwo[iIndex], TempPolygonRsTwo[iNextIndex])))
                        {
                            k = tBF.Length;
                            Array.Resize(ref tBF, k + 1);
                            tBF[k] = TempPolygonRsTwo[iNextIndex];

                            int next_temp = iNextIndex;
                            iNextIndex++;
                            if (iNextIndex > TempPolygonRsTwo.GetUpperBound(0)) iNextIndex = TempPolygonRsTwo.GetLowerBound(0);

                            hit = PointInPolygon(TempPolygonRsTwo[iNextIndex],
                                TempPolygonRsOne);
                            // A vertex on the anchor's boundary is normally an inserted crossing.
                            // The midpoint of the edge leading to it decides whether that edge
                            // runs inside the anchor, which for flag 1 ends the walk.
                            if (hit == 0)
                            {
                                tPoint = AddPoint(TempPolygonRsTwo[next_temp],
                                    TempPolygonRsTwo[iNextIndex]);
                                // DividePoint(sum, 2) gives the edge midpoint, which is clear of
                                // the boundary when the edge is not collinear with it.
                                tPoint =  DividePoint(tPoint,2);
                                if (PointInPolygon(tPoint, TempPolygonRsOne) == 1)
                                    break;
                            }
                        }
                    }
                    else
                    {
                        // 当不保存工作区域时求交点。
                        int hit = PointInPolygon(TempPolygonRsTwo[iNextIndex],
                            TempPolygonRsOne);
                        // Mirror of the flag-1 loop for other values of iFlagPosition. The
                        // midpoint test below ends it when the edge runs outside the anchor (-1).
                        while ((hit != iFlagPosition) && (!PointsAreEqual(TempPolygonRsTwo[iIndex], TempPolygonRsTwo[iNextIndex])))
                        {
                            k = tBF.Length;
                            Array.Resize(ref tBF, k + 1);
                            tBF[k] = TempPolygonRsTwo[iNextIndex];

                            int next_temp = iNextIndex;
                            iNextIndex++;
                            if (iNextIndex > TempPolygonRsTwo.GetUpperBound(0))
                            {
                                iNextIndex = TempPolygonRsTwo.GetLowerBound(0);
                            }
                            hit = PointInPolygon(TempPolygonRsTwo[iNextIndex],
                                TempPolygonRsOne);
                            // Same boundary-midpoint check as in the flag-1 branch, with the
                            // opposite side as the stop condition.
                            if (hit == 0)
                            {
                                tPoint = AddPoint(TempPolygonRsTwo[next_temp],
                                    TempPolygonRsTwo[iNextIndex]);
                                tPoint = DividePoint(tPoint, 2);
                                if (PointInPolygon(tPoint, TempPolygonRsOne) == -1)
                                    break;
                            }
                        }
                    }

                    // Steps back to the last target vertex that was examined, so the switch to the
                    // anchor starts from that vertex.
                    iNextIndex--;
                    if (iNextIndex < TempPolygonRsTwo.GetLowerBound(0))
                    {
                        iNextIndex = TempPolygonRsTwo.GetUpperBound(0);
                    }

                    // Finds that target vertex in the anchor sequence. When no exact match exists,
                    // j runs off the end and the wrap below lands on the anchor's first vertex.
                    j =TempPolygonRsOne.GetLowerBound(0);
                    while (j <= TempPolygonRsOne.GetUpperBound(0))
                    {
                        if (PointsAreEqual(TempPolygonRsTwo[iNextIndex], TempPolygonRsOne[j]))
                        {
                            break;
                        }
                        else
                            j++;
                    }
                    // The anchor walk begins at the vertex after the match.
                    iAnchorIndex = j + 1;
                    if (iAnchorIndex > TempPolygonRsOne.GetUpperBound(0))
                        iAnchorIndex = TempPolygonRsOne.GetLowerBound(0);


                    // An anchor vertex outside the target means the anchor walk would leave the
                    // overlap, so this attempt stops.
                    if (PointInPolygon(TempPolygonRsOne[iAnchorIndex], TempPolygonRsTwo) == -1)
                    {
                        break;
                    }

                    // Appends anchor vertices that lie inside or on the target. PointInPolygon
                    // runs twice per pass because the two outcomes are tested separately.
                    while ((PointInPolygon(TempPolygonRsOne[iAnchorIndex], TempPolygonRsTwo) == 1) ||
                        (PointInPolygon(TempPolygonRsOne[iAnchorIndex], TempPolygonRsTwo) == 0)
                        )
                    { // OnBoundary
                        // Reaching the starting crossing again closes the ring without appending
                        // it a second time.
                        if (PointsAreEqual(TempPolygonRsTwo[iIndex], TempPolygonRsOne[iAnchorIndex]))
                            break;

                        k = tBF.Length;
                        Array.Resize(ref tBF, k + 1);
                        tBF[k] = TempPolygonRsOne[iAnchorIndex];

                        iAnchorIndex++;
                        if (iAnchorIndex > TempPolygonRsOne.GetUpperBound(0))
                            iAnchorIndex = TempPolygonRsOne.GetLowerBound(0);
                    }


                    // Back at the start after the anchor walk means the ring is complete.
                    if (PointsAreEqual(TempPolygonRsTwo[iIndex], TempPolygonRsOne[iAnchorIndex]))
                        break;

                    bFind = false;

                    // Steps back to the last anchor vertex taken, to hand over to the target
                    // outline again.
                    iAnchorIndex--;
                    if (iAnchorIndex < TempPolygonRsOne.GetLowerBound(0)) iAnchorIndex = TempPolygonRsOne.GetUpperBound(0);

                    // Finds that anchor vertex among the target's points. An unmatched search
                    // wraps to the target's first vertex, as above.
                    j = TempPolygonRsTwo.GetLowerBound(0);
                    while (j <= TempPolygonRsTwo.GetUpperBound(0))
                    {
                        if (PointsAreEqual(TempPolygonRsOne[iAnchorIndex], TempPolygonRsTwo[j]))
                        {
                            break;
                        }
                        else
                            j++;
                    }
                    // The next target walk starts after the matched vertex.
                    iNextIndex = j + 1;
                    if (iNextIndex > TempPolygonRsTwo.GetUpperBound(0))
                        iNextIndex = TempPolygonRsTwo.GetLowerBound(0);

                    // Tested against the original anchor, which has the same outline without the
                    // inserted crossings.
                    if (PointInPolygon(TempPolygonRsTwo[iNextIndex], AnchorPoints) == -1)
                    {
                        break;
                    }

                    // A cap of the larger vertex count guards against endless alternation when the
                    // walk never returns to its start.
                    counter++;
                    if (counter > System.Math.Max(TempPolygonRsOne.Length,
                        TempPolygonRsTwo.Length))
                    {
                        break;
                    }
                }

                // Rings of two points or fewer are discarded as degenerate.
                if (tBF.Length > 2)
                {
                    // A ring that closed at its starting crossing is stored.
                    if (PointsAreEqual(TempPolygonRsTwo[iIndex], TempPolygonRsOne[iAnchorIndex]))
                    {
                        j = IntersectPoints.Length;
                        j = j + 1;
                        Array.Resize(ref IntersectPoints, j);
                        Array.Resize(ref IntersectPoints[j - 1], tBF.Length);
                        // PointsClone gives the stored ring its own arrays, independent of tBF,
                        // which is reset for the next seed.
                        IntersectPoints[j - 1] = PointsClone(tBF);
                    }
                    // A walk that stopped on an anchor vertex outside the target also stores what
                    // it collected.
                    if (PointInPolygon(TempPolygonRsOne[iAnchorIndex], TempPolygonRsTwo) == -1)
                    {
                        j = IntersectPoints.Length;
                        j = j + 1;
                        Array.Resize(ref IntersectPoints, j);
                        Array.Resize(ref IntersectPoints[j - 1], tBF.Length);
                        IntersectPoints[j - 1] = PointsClone(tBF);
                    }
                }
                // tBF is emptied so the next crossing starts a fresh ring.
                Array.Resize(ref tBF, 0);
            }


            Array.Resize(ref TempPolygonRsOne, 0);
            Array.Resize(ref TempPolygonRsTwo, 0);
            Array.Resize(ref tAF, 0);
            // 1 means the traced rings, possibly none, are in IntersectPoints. 2 and 3 come only
            // from the early exit.
            j_temp = 1;
            return j_temp;
		}

	
		/// <summary>
		/// 函数判断一个点是否位于一个点的序列中。
		/// </summary>
		/// <param name="PointD">要判断的点</param>
		/// <param name="Points">要查找的点序列</param>
		/// <returns>布尔值:true:包含；false：不包含。</returns>
		public static bool PointInPoints(TALDANEX.Types.PointD PointD, TALDANEX.Types.PointD[] Points)
		{
			// Exact coordinate match on X and Y; Z is ignored.
			for (int i = 0; i <= Points.GetUpperBound(0); i++)
			{
				if (PointD.X == Points[i].X && PointD.Y == Points[i].Y)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// 将相交点插入到两个多边形中，并给出两个多边形的相交点数组
		/// </summary>
		/// <param name="APoints">第一个多边形的顶点首地址</param>
		/// <param name="BPoints">另一个多边形的顶点的首地址</param>
		/// <param name="AResultPoints">out 相交后的区域的第一个区域的顶点首地址</param>
		/// <param name="BResultPoints">out 相交后的区域的另一个区域的顶点首地址</param>
		/// <param name="IntersectPoints">out 相交后的区域的交集位置</param>
		/// <returns>相交的情况：-1：没有相交 1：只有一个交点 大于1：交点个数</returns>
		public static int AddCrossToPoints(TALDANEX.Types.PointD[] APoints, TALDANEX.Types.PointD[] BPoints, out TALDANEX.Types.PointD[] AResultPoints, out TALDANEX.Types.PointD[] BResultPoints, out TALDANEX.Types.PointD[] IntersectPoints)
		{
			// Finds every crossing between the closed outlines A and B. It then inserts each
			// crossing into both outlines at its place along the perimeter, by sorting on distance
			// from the first vertex.
			int i, j, result;
			int Index = 0;
			int NextIndex = 0;
			int cross;
			PointDec tempPoints;
			PointDec[] PAry = new PointDec[0];
			TALDANEX.Types.PointD tempPointD;
			LenRec[] OnePoints = new LenRec[0];

			LenRec[] TwoPoints = new LenRec[0];
			AResultPoints = new TALDANEX.Types.PointD[0];
			BResultPoints = new TALDANEX.Types.PointD[0];
			IntersectPoints = new TALDANEX.Types.PointD[0];
			LenRec tempc;

			//求出两个线区域的相交点
			for (i = 0; i <= APoints.GetUpperBound(0); i++)
			{
				// Index wraps to 0, so the closing edge from the last vertex back to the first is
				// included; the same holds for NextIndex on B.
				Index = i + 1;
				if (Index > APoints.GetUpperBound(0))
					Index = APoints.GetLowerBound(0);
				for (j = 0; j <= BPoints.GetUpperBound(0); j++)
				{
					NextIndex = j + 1;
					if (NextIndex > BPoints.GetUpperBound(0))
					{
						NextIndex = BPoints.GetLowerBound(0);
					}
					// Only proper crossings (return 1) are kept. Parallel or collinear edges
					// return 0 and contribute nothing.
					if (SegmentIntersectSegment(APoints[i], APoints[Index], BPoints[j], BPoints[NextIndex], out tempPointD) == 1)
					{
						// Each record keeps the crossing with the indexes of the A edge and the B
						// edge it lies on, which later place it along each perimeter.
						tempPoints.PointD = tempPointD;
						tempPoints.AIndex = i;
						tempPoints.BIndex = j;
                        Array.Resize(ref PAry, PAry.Length + 1);
                        PAry[PAry.GetUpperBound(0)] = tempPoints;
					}
				}
			}

			// Drops records whose coordinates repeat an earlier one, keeping the first. This
			// happens when a crossing lies on a vertex shared by two edges.
			PreparePoints(ref PAry);                   //排除重复点
			cross = PAry.Length;
			if (cross == 0)
				result = -1;
			else
				result = cross;

			// With none or one crossing there is nothing to walk, and the caller gets -1 or 1 with
			// empty output arrays.
			if (cross == 0 || cross == 1)              //判断相交点的个数，如果等于0或1退出
			{
				Array.Resize(ref PAry, 0);
				return result;
			}

			//将相交点赋值给IntersectPoints数组
			Array.Resize(ref IntersectPoints, cross);
			// Copies only the coordinates out of the deduplicated records.
			for (i = 0; i < cross; i++)
			{
				IntersectPoints[i] = PAry[i].PointD;
			}

			//排除重复点，得到真实相交点的个数
			PreparePoints(ref IntersectPoints);
			// PAry is already deduplicated, so this second pass does not change the count; the
			// checks below repeat the earlier rule.
			cross = IntersectPoints.Length;

			if (cross == 0)
				result = -1;
			else
				result = cross;

			if (cross == 0 || cross == 1)
			{
				Array.Resize(ref IntersectPoints, 0);
				return result;
			}

			//加入相交点后两个多边形点的个数
			int ALen = APoints.Length + PAry.Length;
			// Each outline grows by the number of crossings.
			int BLen = BPoints.Length + PAry.Length;

			Array.Resize(ref OnePoints, ALen);
			Array.Resize(ref TwoPoints, BLen);

			//加入相交点，并计算两个图形点到第一个点的距离
			tempc.PointD = APoints[0];
			// Len accumulates squared edge lengths, not true lengths. That suffices because it is
			// only used for ordering.
			tempc.Len = 0.0;

			OnePoints[0] = tempc;

			//计算A图形的点序列中加入跨越点到起点的距离
			for (i = 1; i <= APoints.GetUpperBound(0); i++)
			{
				tempc.PointD = APoints[i];
				// Example: square (0,0),(4,0),(4,4),(0,4) gives Len 0, 16, 32, 48 for its
				// vertices.
				tempc.Len = LengthOfPointsNoSqrt(APoints[i], APoints[i - 1]) +
					OnePoints[i - 1].Len;
				OnePoints[i] = tempc;
			}

			//计算A图形的相交点到起点的距离
			for (i = 0; i <= PAry.GetUpperBound(0); i++)
			{
				tempc.PointD = PAry[i].PointD;
				// A crossing's Len is its edge's start Len plus its squared distance from that
				// start. This cannot exceed the squared edge length, so the value falls between
				// the edge's two vertex values. Example: (2,0) on edge 0 gets 0 + 4 = 4, between 0
				// and 16.
				tempc.Len = OnePoints[PAry[i].AIndex].Len +
					LengthOfPointsNoSqrt(APoints[PAry[i].AIndex], PAry[i].PointD);
				OnePoints[APoints.Length + i] = tempc;
			}

			// The same construction for B, starting from its first vertex.
			tempc.PointD = BPoints[0];   
			tempc.Len = 0.0;
			TwoPoints[0] = tempc;

			// 计算B图形的点序列中加入跨越点到起点的距离
			for (i = 1; i <= BPoints.GetUpperBound(0); i++)
			{
				tempc.PointD = BPoints[i];
				tempc.Len = LengthOfPointsNoSqrt(BPoints[i], BPoints[i - 1]) +
					TwoPoints[i - 1].Len;
				TwoPoints[i] = tempc;
			}

			//计算B图形的相交点到起点的距离
			for (i = 0; i <= PAry.GetUpperBound(0); i++)
			{
				tempc.PointD = PAry[i].PointD;
				// B-side placement of each crossing uses its B edge index, just as the A side used
				// the A edge index.
				tempc.Len =
					TwoPoints[PAry[i].BIndex].Len +
					LengthOfPointsNoSqrt(BPoints[PAry[i].BIndex], PAry[i].PointD);
				TwoPoints[BPoints.Length + i] = tempc;
			}

			// 将跨越点标准化
			AResultPoints = QSortLenRecAry(OnePoints);
			// QSortLenRecAry sorts the LenRec arrays in place and returns the points in perimeter
			// order.
			BResultPoints = QSortLenRecAry(TwoPoints);

			// A crossing that coincides with a vertex has the same coordinates as that vertex and
			// is removed here, so each point appears once.
			PreparePoints(ref AResultPoints); 
			PreparePoints(ref BResultPoints); 
			// result is the number of distinct crossings, which is at least 2 on this path.
			return result;
		}

		/// <summary>
		/// 计算一个多边形的外边界
		/// </summary>
		/// <param name="PolygonPoints">多边形的顶点列表</param>
		/// <returns>RECT</returns>
		private static RECT GetBoundingRectangle(TALDANEX.Types.PointD[] PolygonPoints)
		{
			// A null array gives a zero RECT. An empty non-null array is not guarded here;
			// PointInPolygon checks for it before calling.
			RECT result;
			result = new RECT();
			if (PolygonPoints == null)
			{
				return result;
			}
			int UpLevel = PolygonPoints.Length;
			// Seeded from the first point, so the loop can start at index 1.
			result.Left = PolygonPoints[0].X;
			result.Right = PolygonPoints[0].X;
			result.Top = PolygonPoints[0].Y;
			result.Bottom = PolygonPoints[0].Y;

			for (int i = 1; i < UpLevel; i++)
			{
				if (PolygonPoints[i].X < result.Left)
				{
					result.Left = PolygonPoints[i].X;
				}
				if (PolygonPoints[i].X > result.Right)
				{
					result.Right = PolygonPoints[i].X;
				}
				// Top receives the minimum Y and Bottom the maximum, matching the comparisons in
				// PointInRect.
				if (PolygonPoints[i].Y < result.Top)
				{
					result.Top = PolygonPoints[i].Y;
				}
				if (PolygonPoints[i].Y > result.Bottom)
				{
					result.Bottom = PolygonPoints[i].Y;
				}
			}
			return result;
		}

		/// <summary>
		/// 求一个点是否在一个矩形内
		/// </summary>
		/// <param name="testPoint"></param>
		/// <param name="BRect"></param>
		/// <returns></returns>
		private static int PointInRect(TALDANEX.Types.PointD testPoint, RECT BRect)
		{
			// Inclusive bounds, so points on the bounding box pass on to the edge tests.
			double dX = testPoint.X;
			double dY = testPoint.Y;
			if ((dX >= BRect.Left) && (dX <= BRect.Right) &&
				(dY >= BRect.Top) && (dY <= BRect.Bottom))
			{
				return 1;
			}
			else
				return 0;
		}

		/// <summary>
		///  判断两个浮点数是否近似相等
		/// </summary>
		/// <param name="Num1"></param>
		/// <param name="Num2"></param>
		/// <returns></returns>
		private static int IsEqual(double Num1, double Num2)
		{
			// An absolute tolerance of 1e-6 in both directions, independent of the magnitude of
			// the numbers.
			if ((Num1 - Num2 < 0.000001) && (Num2 - Num1 < 0.000001))
			{
				return 1;
			}
			else
				return 0;
		}

		/// <summary>
		/// 判断一个点和一条直线是否相交
		/// </summary>
		/// <param name="pointTest"></param>
		/// <param name="pointStart"></param>
		/// <param name="pointEnd"></param>
		/// <returns></returns>
		private static int IsIntersectant(TALDANEX.Types.PointD pointTest,
			TALDANEX.Types.PointD pointStart, TALDANEX.Types.PointD pointEnd)
		{
			// Returns 1 when this edge crosses a ray running from the point toward smaller X, 0
			// when it does not, and -1 when the point lies on the edge.
			double xmin, xmax, ymin, ymax;

			xmin = System.Math.Min(pointStart.X, pointEnd.X);
			xmax = System.Math.Max(pointStart.X, pointEnd.X);

			ymin = System.Math.Min(pointStart.Y, pointEnd.Y);
			ymax = System.Math.Max(pointStart.Y, pointEnd.Y);
            double pointTestX = pointTest.X;
			double pointTestY = pointTest.Y;
			// A point left of the whole edge has no crossing on its left, and neither does a point
			// outside the edge's Y range.
			if ((pointTestY < ymin) || (pointTestY > ymax) || (pointTestX < xmin))
			{
				return 0;
			}

			// A horizontal edge contributes no crossing. A point on its X span is on the boundary.
			if (IsEqual(ymin, ymax) == 1)
			{
				int temp = ((pointTestX >= xmin) && (pointTestX <= xmax)) ? -1 : 0;
				return temp;
			}

            // xx is the X where the edge crosses the point's Y level, found by linear
            // interpolation.
            double xx = pointStart.X + (double)((pointTestY - pointStart.Y)
                * (pointEnd.X - pointStart.X) / (pointEnd.Y - pointStart.Y));

			// A crossing to the right of the point does not count, since the ray goes left.
			if (xx > pointTestX)
			{
				return 0;
			}
			else if (IsEqual(xx, pointTestX) == 1)
			{
				return -1;
			}

			// A crossing at the edge's lower endpoint is skipped. Where two edges meet at a vertex
			// on the ray, only the edge with that vertex as its upper end counts, so a
			// pass-through vertex counts once.
			if (IsEqual(pointTestY, ymin) == 1)
			{
				return 0;
			}
			// Example: square (0,0),(4,0),(4,4),(0,4) and point (2,2). Only the left edge
			// (0,4)-(0,0) has xx = 0 ≤ 2 and is not at its lower end, so it alone returns 1.
			return 1;
		}

		/// <summary>
		/// 判断一个点是否在一个多边形内
		/// </summary>
		/// <param name="pointTest">测试点</param>
		/// <param name="pointPolygon">多边形</param>
		/// <returns>1:在多边形内 -1:在多边形外或多边形为空 0:在边界上</returns>
        public static int PointInPolygon(TALDANEX.Types.PointD pointTest, TALDANEX.Types.PointD[] pointPolygon)
		{
			int j;
			int n = pointPolygon.Length;

			// An empty polygon has nothing inside it.
			if (n <= 0)
			{
				return -1;
			}

			// Bounding-box rejection avoids the edge loop for points clearly outside.
			RECT bRect = GetBoundingRectangle(pointPolygon);

			if (PointInRect(pointTest, bRect) == 0)
			{
				return -1;
			}

			int counter = 0;
			// Consecutive edges come first; the closing edge is handled after the loop.
			for (j = 0; j < n - 1; j++)
			{

				int ret = IsIntersectant(pointTest, pointPolygon[j], pointPolygon[j + 1]);
				if (ret < 0)
				{
					return 0;
				}
				counter += ret;
			}

			// The closing edge from the last vertex back to vertex 0, so the caller should not
			// repeat the first vertex.
			int ret1 = IsIntersectant(pointTest, pointPolygon[n - 1], pointPolygon[0]);
			if (ret1 < 0)
			{
				return 0;
			}
			counter += ret1;

			// Odd parity means inside. In the example the count is 1, so the result is 1.
			int ret2 = counter & 1;

			if (ret2 == 0)
			{
				return -1;
			}
			else
			{
				return 1;
			}
		}

        /// <summary>
        /// 函数求出两个线段的交点。
        /// </summary>
        /// <param name="Segment1Start">第一条线段的起点</param>
        /// <param name="Segment1End">第一条线段的终点</param>
        /// <param name="Segment2Start">第二条线段的起点</param>
        /// <param name="Segment2End">第二条线段的终点</param>
        /// <param name="IntersectPoint">out 交点，没有交点时无意义。</param>
        /// <returns></returns>
        public static int SegmentIntersectSegment(TALDANEX.Types.PointD Segment1Start, TALDANEX.Types.PointD Segment1End,
            TALDANEX.Types.PointD Segment2Start,
            TALDANEX.Types.PointD Segment2End,
			out TALDANEX.Types.PointD IntersectPoint)
        {
            // Returns 1 with the crossing point, 0 for parallel or collinear segments, and -1
            // otherwise.
            IntersectPoint = default(TALDANEX.Types.PointD);
            double x1 = Segment1Start.X, x2 = Segment1End.X, y1 = Segment1Start.Y,
                y2 = Segment1End.Y, x3 = Segment2Start.X, x4 = Segment2End.X, y3 = Segment2Start.Y,
                y4 = Segment2End.Y;
            
            //两线段不相交则返回-1
            if (System.Math.Max(x1, x2) < System.Math.Min(x3,x4))
            {
                // The rejections are asymmetric: segment 1's maximum must reach segment 2's
                // minimum, but segment 1's minimum must lie strictly below segment 2's maximum. So
                // contact only at segment 2's far X or Y edge is rejected.
                return -1;
            }
            if (System.Math.Min(x1, x2) >= System.Math.Max(x3, x4))
            {
                return -1;
            }
            if (System.Math.Max(y1, y2) < System.Math.Min(y3, y4))
            {
                return -1;
            }
            if (System.Math.Min(y1, y2) >= System.Math.Max(y3, y4))
            {
                return -1;
            }

            double Denominator, Numerator;

            // Denominator is the cross product of the two directions. It is zero exactly when the
            // segments are parallel or collinear.
            Denominator =  (x4 - x3) * (y2 - y1) - (y4 - y3) * (x2 - x1);
            
            // r = Numerator/Denominator is the parameter along segment 2, from Segment2Start (0)
            // to Segment2End (1), where the two lines meet.
            Numerator =  (y3 - y1) * (x2 - x1) - (x3 - x1) * (y2 - y1);

            double r, s,t1,t2,t3,t4;

            int hit = -1;
            if (Denominator != 0)
            {
                // Example: (0,0)-(4,4) against (0,4)-(4,0) gives Denominator 32, Numerator 16, r =
                // 0.5, and later s = 0.5, so the crossing is (2,2).
                r = Numerator / Denominator;
                if (r >= 0 && r <= 1)
                {
                    // s, the parameter along segment 1, is recovered from X; that needs segment 1
                    // to have non-zero X extent.
                    if (x2 != x1)
                    {     //跨度X不等于0
                        s = (x3 + r * (x4 - x3) - x1) / (x2 - x1);
                        if (s >= 0 && s <= 1)
                        {
                            hit = 1;
                            IntersectPoint.X = x3 + r * (x4 - x3);
                            IntersectPoint.Y = y3 + r * (y4 - y3);
                        }
                    }
                    else
                    {      //跨度X等于0
                        // For a vertical segment 1 the point is accepted when its Y lies between
                        // the Y values of both segments' ends, inclusive.
                        IntersectPoint.X = x3 + r * (x4 - x3);
                        IntersectPoint.Y = y3 + r * (y4 - y3);
                        t1 = y1 - IntersectPoint.Y;
                        t2 = y2 - IntersectPoint.Y;
                        t3 = y3 - IntersectPoint.Y;
                        t4 = y4 - IntersectPoint.Y;
                        if (((t1 >= 0 && t2 <= 0) || (t1 <= 0 && t2 >= 0)) && ((t3 >= 0 && t4 <= 0) || (t3 <= 0 && t4 >= 0)))
                            hit = 1;
                    }
                }
            }
            else
            {
                // 线段平行或共线
                hit = 0;
            }
			// hit stays -1 when the lines meet outside either segment.
			return hit;
        }

		/// <summary>
		/// 函数求两个点的距离的平方。
		/// </summary>
		/// <param name="Point1">第一个点</param>
		/// <param name="Point2">第二个点</param>
		/// <returns>两点间距离的平方</returns>
		public static double LengthOfPointsNoSqrt(TALDANEX.Types.PointD Point1, TALDANEX.Types.PointD Point2)
		{
			// Squared distance. It is cheaper than the true distance and keeps the same order,
			// which is all AddCrossToPoints needs.
			return ((Point1.X - Point2.X) * (Point1.X - Point2.X))
				+
				((Point1.Y - Point2.Y) * (Point1.Y - Point2.Y));
		}

		/// <summary>
		/// 去除点数组中的重复点
		/// </summary>
		/// <param name="APoints"></param>
		public static void PreparePoints(ref PointDec[] APoints)
		{
			// Keeps the first record for each distinct X,Y pair, preserving order, in O(n²) time.
			// Later records at the same place are dropped even if their edge indexes differ.
			int i, j;
			bool Flag;
			int ALength;
			PointDec[] RsA = new PointDec[0];

				ALength = APoints.Length;

				// Arrays of zero or one element are returned unchanged.
				if (APoints.Length <= 1) return;

				Array.Resize(ref RsA, 1);
				RsA[0] = APoints[0];

				for (i = 1; i <= ALength - 1; i++)
				{
					Flag = true;

					for (j = 0; j <= RsA.GetUpperBound(0); j++)
					{
						// Exact equality; points that differ only by rounding are both kept.
						if ( RsA[j].PointD.X == APoints[i].PointD.X &&
							RsA[j].PointD.Y == APoints[i].PointD.Y)
						{
							Flag = false;
							break;
						}
					}

					if (Flag)
					{
						Array.Resize(ref RsA, RsA.Length + 1);
						RsA[RsA.GetUpperBound(0)] = APoints[i];
					}
				}

				// The caller's array is replaced by a new one holding only the kept records.
				Array.Resize(ref APoints, RsA.Length);
				Array.Copy(RsA, APoints, RsA.Length);
				Array.Resize(ref RsA, 0);
		
		}
		/// <summary>
		/// 去除点数组中的重复点
		/// </summary>
		/// <param name="APoints"></param>
		public static void PreparePoints(ref TALDANEX.Types.PointD[] APoints)
		{
			// Same first-occurrence deduplication for plain points, comparing X and Y exactly and
			// ignoring Z.
			int i, j;
			bool Flag;
			int ALength;
			TALDANEX.Types.PointD[] RsA = new TALDANEX.Types.PointD[0];

			ALength = APoints.Length;

			if (APoints.Length <= 1) return;

			Array.Resize(ref RsA, 1);
			RsA[0] = APoints[0];

			for (i = 1; i <= ALength - 1; i++)
			{
				Flag = true;

				for (j = 0; j <= RsA.GetUpperBound(0); j++)
				{
					if (RsA[j].X == APoints[i].X &&

						RsA[j].Y == APoints[i].Y)
					{
						Flag = false;
						break;
					}
				}

				if (Flag)
				{
					Array.Resize(ref RsA, RsA.Length + 1);
					RsA[RsA.GetUpperBound(0)] = APoints[i];
				}
			}

			Array.Resize(ref APoints, RsA.Length);
			Array.Copy(RsA, APoints, RsA.Length);
			Array.Resize(ref RsA, 0);

		}

		/// <summary>
		/// 将距离的数组按照从小到大的顺序排序。
		/// </summary>
		/// <param name="LenRecAry">要排序的距离数组</param>
		/// <returns>排序后的点数组</returns>
		public static TALDANEX.Types.PointD[] QSortLenRecAry(LenRec[] LenRecAry)
		{
			// Sorts the given LenRec array in place by Len, so the caller's array order changes,
			// and returns the points in that order.
			TALDANEX.Types.PointD[] PRe = new TALDANEX.Types.PointD[0];
			_QSort(LenRecAry, LenRecAry.GetLowerBound(0), LenRecAry.GetUpperBound(0));

			Array.Resize(ref PRe, LenRecAry.Length);
			
			// The output index matches the sorted position; lower bound 0 is assumed from how C#
			// creates these arrays.
			for (int i = LenRecAry.GetLowerBound(0); i <= LenRecAry.GetUpperBound(0); i++)
			{
				PRe[i] = LenRecAry[i].PointD;
			}
			return PRe;
		}

		/// <summary>
		/// 一种排序算法
		/// </summary>
		/// <param name="LenRecAry">要排序的距离数组</param>
		/// <param name="iLo">数组的索引开始点</param>
		/// <param name="iHi">数组的索引结束点</param>
		public static void _QSort(LenRec[] LenRecAry, int iLo, int iHi)
		{
			// Hoare-style partitioning around the value at the middle position. Records with equal
			// Len may end up in any relative order.
			int lo = iLo;
			int hi = iHi;
			LenRec mid = LenRecAry[(lo + hi) / 2];

			// lo and hi move inward until they cross. Everything left of hi then has Len ≤ pivot
			// and everything right of lo has Len ≥ pivot.
			while (lo <= hi)
			{
				while (LenRecAry[lo].Len < mid.Len)
				{
					++lo;
				}
				while (LenRecAry[hi].Len > mid.Len)
				{
					--hi;
				}
				if (lo <= hi)
				{
					LenRec t = LenRecAry[lo];
					LenRecAry[lo] = LenRecAry[hi];
					LenRecAry[hi] = t;
					++lo;
					--hi;
				}
			}
			// Recurses into each side that still holds more than one element.
			if (hi > iLo) _QSort(LenRecAry, iLo, hi);
			if (lo < iHi) _QSort(LenRecAry, lo, iHi);
		}

		/// <summary>
		/// 函数判断一条水平线和一个多边形域相交并输出相交后的线段。
		/// </summary>
		/// <param name="StartPoint">水平线的起始点</param>
		/// <param name="EndPoint">水平线的终点</param>
		/// <param name="APointAryRs">多边形域</param>
		/// <param name="InterPoints">out:相交后的线段</param>
		/// <returns>布尔被：是否相交。true：相交；false：不相交。</returns>
		public static bool HorizonLineInterPolygon(TALDANEX.Types.PointD StartPoint,
			TALDANEX.Types.PointD EndPoint, TALDANEX.Types.PointD[][] APointAryRs,
			out TALDANEX.Types.PointD[][] InterPoints)
		{
			// Cuts the horizontal line at StartPoint.Y against every ring, sorts the crossings by
			// X, and pairs them up as fill spans with the even-odd rule. EndPoint is not read.
			int Count, cross, i, j, hit;
			double tmpY;
			bool result;
			TALDANEX.Types.PointD tmpPoint;
			TALDANEX.Types.PointD[] iArray = new TALDANEX.Types.PointD[0];
			TALDANEX.Types.PointD[] FillArray = new TALDANEX.Types.PointD[0];
			InterPoints = new TALDANEX.Types.PointD[0][];

			// Only the Y of the start point sets the scan line; the spans run between the
			// crossings found.
			tmpY = StartPoint.Y;
			cross = 0;

			for (int y = 0; y <= APointAryRs.GetUpperBound(0); y++)
			{
				Count = APointAryRs[y].Length;

				// Copies the ring with its first point appended again so the closing edge is
				// visited by the same loop.
				Array.Resize(ref iArray, Count + 1);
				Array.Copy(APointAryRs[y], iArray, Count);

				iArray[Count] = iArray[0];

				// Room for every edge of this ring to cross once, so FillArray[cross-1] never
				// overruns.
				Array.Resize(ref FillArray, FillArray.Length + Count + 1);

				// SegInterSeg counts a vertex only from the edge whose upper end it is, so a
				// pass-through vertex gives one crossing and a peak or valley gives zero or two.
				for (i = 0; i < Count; i++)
				{
					hit = SegInterSeg(tmpY, iArray[i], iArray[i + 1], out tmpPoint);
					if (hit == 1)
					{
						cross++;

						FillArray[cross - 1] = tmpPoint;
					}
				}

				Array.Resize(ref iArray, 0);
			}

			// Trims the spare slots left by edges that did not cross.
			Array.Resize(ref FillArray, cross);

			// One crossing or none cannot form a span.
			if (cross <= 1)
			{
				result = false;
				return result;
			}

			// cross/2 spans. An odd count drops the last crossing after sorting.
			Array.Resize(ref InterPoints, cross / 2);
			// Sorting by X lets consecutive pairs (0,1), (2,3), … be the inside spans.
			UpSort(ref FillArray);

            for (i = 0; i <= InterPoints.GetUpperBound(0); i++)
            {


                // Example: ring (0,0),(4,0),(4,4),(0,4) at Y = 2. The vertical edges give
                // crossings at X = 4 and X = 0, the horizontal edges give none, and the single
                // span runs from (0,2) to (4,2).
                j = 2 * i;
                Array.Resize(ref InterPoints[i], 2);
                InterPoints[i][0] = FillArray[j];
                InterPoints[i][1] = FillArray[j + 1];

            }


            Array.Resize(ref FillArray, 0);

			result = true;

			return result;
		}

		/// <summary>
		/// 函数判断一条线段和一条水平线是否相交。
		/// </summary>
		/// <param name="tmpY">输入:水平线的当前坐标Y值</param>
		/// <param name="Seg2Start">线段的第一端点</param>
		/// <param name="Seg2End">线段的第二端点</param>
		/// <param name="InterPoint">out 如果线段和水平线相交，则为相交后的交点。不相交时无意义。</param>
		/// <returns>1：相交；-1：不相交。</returns>
		public static int SegInterSeg(double tmpY, TALDANEX.Types.PointD Seg2Start, TALDANEX.Types.PointD Seg2End, out TALDANEX.Types.PointD InterPoint)
		{
			// Returns 1 and the crossing when the scan line at tmpY meets the segment; otherwise
			// -1.
			double Seg2StartY = Seg2Start.Y;
			double Seg2EndY = Seg2End.Y;
			InterPoint = default(TALDANEX.Types.PointD);
			int result;
			// Lines entirely above or below the segment miss it, and horizontal segments are
			// skipped, since they never cross a horizontal line at one point.
			if ((tmpY > Seg2StartY && tmpY > Seg2EndY) ||
				(tmpY < Seg2StartY && tmpY < Seg2EndY) ||
				Seg2StartY == Seg2EndY)
			{
				result = -1;
			}
			else
			{
				result = 1;
				InterPoint.Y = tmpY;

				// The scan line passes through the start point. It counts only if the start is the
				// upper end, so a shared vertex is counted once by its two edges in a
				// pass-through.
				if (InterPoint.Y == Seg2Start.Y)
				{
					if (InterPoint.Y > Seg2End.Y)
					{
						result = 1;
					}
					else
					{
						return -1;
					}
				}

				// The same rule for the end point: only an upper end counts.
				if (InterPoint.Y == Seg2End.Y)
				{
					if (InterPoint.Y > Seg2Start.Y)
					{
						result = 1;
					}
					else
					{
						return -1;
					}
				}

				// Linear interpolation along the segment at height tmpY.
				InterPoint.X = (Seg2End.X - Seg2Start.X) *
					(tmpY - Seg2StartY) / (Seg2EndY - Seg2StartY) + Seg2Start.X;
			}
			return result;
		}

		/// <summary>
		/// 函数判断一条线段和一条水平线是否相交且区分正负。
		/// </summary>
		/// <param name="tmpY">输入:水平线的当前坐标Y值</param>
		/// <param name="Seg2Start">线段的第一端点</param>
		/// <param name="Seg2End">线段的第二端点</param>
		/// <param name="InterPoint">out 如果线段和水平线相交和相交的属性。</param>
		/// <returns>1：相交；-1：不相交。</returns>
		public static int SegInterSeg(
			double tmpY,
			TALDANEX.Types.PointD Seg2Start, TALDANEX.Types.PointD Seg2End,
			out FillPointD InterPoint)
		{
			// Same test as the PointD overload, adding InterType so the filling code can count
			// windings.
			double Seg2StartY = Seg2Start.Y;
			double Seg2EndY = Seg2End.Y;
			InterPoint = default(FillPointD);
			int result;

			if ((tmpY > Seg2StartY && tmpY > Seg2EndY) ||
				(tmpY < Seg2StartY && tmpY < Seg2EndY) ||
				Seg2StartY == Seg2EndY)
			{
				result = -1;
			}
			else
			{
				result = 1;

				InterPoint.Y = tmpY;

				if (InterPoint.Y == Seg2Start.Y)
				{
					if (InterPoint.Y > Seg2End.Y)
					{
						result = 1;
					}
					else
					{
						return -1;
					}
				}

				if (InterPoint.Y == Seg2End.Y)
				{
					if (InterPoint.Y > Seg2Start.Y)
					{
						result = 1;
					}
					else
					{
						return -1;
					}
				}

				InterPoint.X =
					(Seg2End.X - Seg2Start.X) *
					(tmpY - Seg2StartY) / (Seg2EndY - Seg2StartY) + Seg2Start.X;
				// On the segment, (End-Start)×(Inter-Start) is 0; shifting X by 1 leaves exactly
				// (End.Y − Start.Y). So the condition means "the segment goes upward", which is
				// tagged fitNega, while a downward segment is tagged fitPosi.
				if ((Seg2End.X - Seg2Start.X) *
					(InterPoint.Y - Seg2Start.Y) -
					(InterPoint.X - 1 - Seg2Start.X) *
					(Seg2End.Y - Seg2Start.Y) > 0)
				{
					InterPoint.InterType = FillInterType.fitNega;
				}
				else
				{
					InterPoint.InterType = FillInterType.fitPosi;
				}
			}
			return result;
		}

		/// <summary>
		/// 相交点按照X坐标从小到大排序。
		/// </summary>
		/// <param name="Points">要排序的点</param>
		public static void UpSort(ref TALDANEX.Types.PointD[] Points)
		{

			// Exchange sort by ascending X in O(n²), fine for the short crossing lists of a single
			// scan line. Equal X values may be reordered.
			TALDANEX.Types.PointD t;
			int i, j;

			// After each outer pass, the position i holds the smallest X among the remaining
			// elements.
			for (i = Points.GetLowerBound(0); i <= Points.GetUpperBound(0) - 1; i++)
			{
				for (j = Points.GetUpperBound(0); j > i; j--)
				{
					if (Points[i].X > Points[j].X)
					{
						t = Points[i];
						Points[i] = Points[j];
						Points[j] = t;
					}
				}
			}
		}
		/// <summary>
		/// The same exchange sort for crossings that carry a direction tag.
		/// </summary>
		public static void UpSort(ref FillPointD[] Points)
		{

			FillPointD t;
			int i, j;

			for (i = Points.GetLowerBound(0); i <= Points.GetUpperBound(0) - 1; i++)
			{
				for (j = Points.GetUpperBound(0); j > i; j--)
				{
					if (Points[i].X > Points[j].X)
					{
						t = Points[i];
						Points[i] = Points[j];
						Points[j] = t;
					}
				}
			}
		}

		/// <summary>
		/// 判断一条线段和一个多边形域相交而且输出相交点到指定的点数组
		/// </summary>
		/// <param name="StartPoint">线段的起始点</param>
		/// <param name="EndPoint">线段的结束点</param>
		/// <param name="PosiPointsAry">正向线段的点数组（源）</param>
		/// <param name="NegaPointsAry">反向线段的点数组（源）</param>
		/// <param name="InterPoints">out：相交后的裁剪线段</param>
		/// <returns>布尔值。true：相交；false：不想交；</returns>
		public static bool HorizonLineInterPolygonEx(
			TALDANEX.Types.PointD StartPoint,
			TALDANEX.Types.PointD EndPoint,
			TALDANEX.Types.PointD[][] PosiPointsAry,
			TALDANEX.Types.PointD[][] NegaPointsAry,
			out TALDANEX.Types.PointD[][] InterPoints)
		{
			// Fills using winding direction instead of parity. Crossings from both ring sets are
			// collected, sorted by X, and a span is emitted wherever the running count is
			// positive.
			int Count, cross, i, j;
			double tmpY;
			FillPointD fillPointD;
			TALDANEX.Types.PointD[] iArray = new TALDANEX.Types.PointD[0];
			FillPointD[] FillArray = new FillPointD[0];
			InterPoints = new TALDANEX.Types.PointD[0][];
			// Any exception while scanning or sorting is turned into a false result.
			try
			{
				tmpY = StartPoint.Y;
				cross = 0;


				// Rings in PosiPointsAry and NegaPointsAry are treated alike; their sense comes
				// from each edge's direction through InterType.
				for (j = 0; j <= PosiPointsAry.GetUpperBound(0); j++)
				{
					Count = PosiPointsAry[j].Length;
					Array.Resize(ref iArray, Count + 1);
					Array.Copy(PosiPointsAry[j], iArray, Count);

					iArray[Count] = iArray[0];
					for (i = 0; i < Count; i++)
					{
						int result = SegInterSeg(tmpY, iArray[i], iArray[i + 1], out fillPointD);
						if (result == 1)
						{
							cross++;

							Array.Resize(ref FillArray, FillArray.Length + 1);
							FillArray[cross - 1] = fillPointD;
						}
					}

					Array.Resize(ref iArray, 0);
				}

				// The second set is scanned the same way, so opposite-winding rings cancel in the
				// count.
				for (j = 0; j <= NegaPointsAry.GetUpperBound(0); j++)
				{
					Count = NegaPointsAry[j].Length;

					Array.Resize(ref iArray, Count + 1);
					Array.Copy(NegaPointsAry[j], iArray, Count);

					iArray[Count] = iArray[0];
					for (i = 0; i < Count; i++)
					{
						int result = SegInterSeg(tmpY, iArray[i], iArray[i + 1], out fillPointD);
						if (result == 1)
						{
							cross++;

							Array.Resize(ref FillArray, FillArray.Length + 1);
							FillArray[cross - 1] = fillPointD;
						}
					}

					Array.Resize(ref iArray, 0);
				}

				// With exactly one crossing the method still returns true, but produces no spans.
				if (cross < 1)
				{
					return false;
				}

				// Ordering by X is required before accumulating the winding count.
				UpSort(ref FillArray);
				int count1 = 0;

				// The last crossing only closes a span, so the loop stops one short.
				for (j = 0; j <= FillArray.GetUpperBound(0) - 1; j++)
				{
					if (FillArray[j].InterType == FillInterType.fitPosi)
						count1++;
					else count1--;
					// Example: counterclockwise square (0,0),(4,0),(4,4),(0,4) at Y = 2. The left
					// edge runs down and gives fitPosi at X = 0; the right edge runs up and gives
					// fitNega at X = 4. The count rises to 1 at X = 0, so one span from 0 to 4 is
					// emitted. A clockwise ring would give -1 and no span.
					if (count1 > 0)
					{
						Array.Resize(ref InterPoints, InterPoints.Length + 1);
						Array.Resize(ref InterPoints[InterPoints.GetUpperBound(0)], 2);

	
						InterPoints[InterPoints.GetUpperBound(0)][0] = new TALDANEX.Types.PointD();
						InterPoints[InterPoints.GetUpperBound(0)][0].X = FillArray[j].X;
						InterPoints[InterPoints.GetUpperBound(0)][0].Y = FillArray[j].Y;

						InterPoints[InterPoints.GetUpperBound(0)][1] = new TALDANEX.Types.PointD();
						InterPoints[InterPoints.GetUpperBound(0)][1].X = FillArray[j+ 1].X;
						InterPoints[InterPoints.GetUpperBound(0)][1].Y = FillArray[j + 1].Y;

					}
				}

				Array.Resize(ref FillArray, 0);
				return true;
			}
			catch
			{
				return false;
			}
		}


		/// <summary>
		/// 函数判断一条水平线是否和一个圆形域相交并输出相交结果。
		/// </summary>
		/// <param name="StartPoint">水平线的起始点</param>
		/// <param name="EndPoint">水平线的结束点</param>
		/// <param name="Origin">圆心</param>
		/// <param name="dRadius">半径</param>
		/// <param name="Point1">out：结果点1</param>
		/// <param name="Point2">out：结果点2</param>
		/// <returns>布尔值。true：相交；false：不相交。</returns>
		public static bool HorizonLineInterCircle(TALDANEX.Types.PointD StartPoint,
			TALDANEX.Types.PointD EndPoint,
			TALDANEX.Types.PointD Origin, double dRadius,
			out TALDANEX.Types.PointD Point1, out TALDANEX.Types.PointD Point2)
		{
			// Cuts the horizontal line through StartPoint.Y with the circle. EndPoint is not read,
			// so the chord is returned whole.
			Point1 = default(TALDANEX.Types.PointD);
			Point2 = default(TALDANEX.Types.PointD);
			bool result;
			double tmpR;
			double tmpY = StartPoint.Y;

			tmpR = tmpY - Origin.Y;
			// A tangent line, at a distance of exactly dRadius, counts as not intersecting, and
			// both outputs stay at their defaults.
			if (tmpR >= dRadius || tmpR <= -dRadius)
			{
				result = false;
			}
			else
			{
				result = true;
				// Half-chord from Pythagoras. Example: centre (0,0), radius 5, line Y = 3 gives
				// √16 = 4, so the points are (-4,3) and (4,3).
				tmpR = System.Math.Sqrt(dRadius * dRadius - tmpR * tmpR);
				Point1.X = Origin.X - tmpR;
				Point1.Y = tmpY;
				Point2.X = Origin.X + tmpR;
				Point2.Y = tmpY;
			}

			return result;
		}

		/// <summary>
		/// 保存裁剪后的填充区域。
		/// </summary>
		/// <param name="PosiPointsAry">填充的点数组,水平线与多边形n域的首地址相交后的点。</param>
		/// <param name="NegaPointsAry">填充线负方向的点</param>
        public static void SaveRegion( TALDANEX.Types.PointD[][] PosiPointsAry,
			 TALDANEX.Types.PointD[][] NegaPointsAry)
		{
		}

		#endregion

		#region 点格式转换,及其相关函数
		/// <summary>
		/// 函数复制数据，SDP点克隆
		/// </summary>
		/// <param name="aPoint">点</param>
		/// <returns></returns>
		public static TALDANEX.Types.PointD PointClone(TALDANEX.Types.PointD aPoint)
		{
			// Copies X, Y and Z into a fresh point.
			return new TALDANEX.Types.PointD() { X = aPoint.X, Y = aPoint.Y, Z = aPoint.Z };
		}

		/// <summary>
		/// 点克隆
		/// </summary>
		/// <param name="aPoints">点序列</param>
		/// <returns>点序列的拷贝。</returns>
		public static TALDANEX.Types.PointD[] PointsClone(TALDANEX.Types.PointD[] aPoints)
		{
			// Builds a new array whose elements are fresh copies, so later writes to either array
			// do not affect the other.
			TALDANEX.Types.PointD[] AResult = new TALDANEX.Types.PointD[aPoints.Length];
			for (int i = 0; i < aPoints.Length; i++)
			{
				AResult[i] = new TALDANEX.Types.PointD();
				AResult[i].X = aPoints[i].X;
				AResult[i].Y = aPoints[i].Y;
				AResult[i].Z = aPoints[i].Z;
			}
			return AResult;
		}

		/// <summary>
		/// 函数将一个矩形格式的对象转换成一个多边形格式的对象。
		/// </summary>
		/// <param name="Rectangle">矩形格式的对象</param>
		/// <returns>多边形格式的对象</returns>
		public static PolygonGeometry RectangleToPolygon(RectangleGeometry Rectangle)
		{
			// Treats Origin as the rectangle's centre, with PrimaryPoint and SecondaryPoint as
			// half-axis offsets from it. It returns the four corners Origin ± P ± S.
			TALDANEX.Types.PointD AO, AP, AS;
            TALDANEX.Entities.Geometries.PolygonGeometry APolygonGeometry = new PolygonGeometry();

			// Origin is absolute; the two axis points are stored relative to it and are made
			// absolute by adding.
			AO = PointToPointD(Rectangle.Origin);
			AP = AddPoint(AO, PointToPointD(Rectangle.PrimaryPoint));
			AS = AddPoint(AO, PointToPointD(Rectangle.SecondaryPoint));
			TALDANEX.Types.PointD[] BPoints = new TALDANEX.Types.PointD[4];
			// BPoints[0] = AP + AS − AO, which is Origin + P + S. The others follow by reflection:
			// [1] = Origin + S − P, [2] = Origin − P − S, [3] = Origin + P − S. Example: Origin
			// (10,10), P (2,0), S (0,1) give (12,11),(8,11),(8,9),(12,9).
			BPoints[0] = MinusPointDs(MultiplyPoint(DividePoint(AddPoints(AP, AS), 2), 2), AO);
			BPoints[1] = MinusPointDs(MultiplyPoint(AS, 2), BPoints[0]);
			BPoints[2] = MinusPointDs(MultiplyPoint(AO, 2), BPoints[0]);
			BPoints[3] = MinusPointDs(MultiplyPoint(AO, 2), BPoints[1]);
			// Converts corners 1 to 3 into offsets from corner 0, the storage form used for
			// Vectors elsewhere in this class.
			MinusPointDs(ref BPoints);
			// Each row of Vectors holds X, Y and Z in that order.
			APolygonGeometry.Vectors = PointsToDoubles(BPoints);
			return APolygonGeometry;
		}

		/// <summary>
		/// 将点数组转换成二维数组
		/// </summary>
		/// <param name="aPoints">点</param>
		/// <returns></returns>
		public static double[,] PointsToDoubles(TALDANEX.Types.PointD[] aPoints)
		{
			// One row per point with columns X, Y, Z.
			double[,] ADoubles = new double[aPoints.Length, 3];
			for (int i = 0; i < aPoints.Length; i++)
			{
				ADoubles[i, 0] = aPoints[i].X;
				ADoubles[i, 1] = aPoints[i].Y;
				ADoubles[i, 2] = aPoints[i].Z;
			}
			return ADoubles;
		}

		/// <summary>
		/// 两个点相减
		/// </summary>
		/// <param name="FrontPoint">前点</param>
		/// <param name="BehindPoint">后点</param>
		/// <returns>坐标位子相减的点</returns>
		public static TALDANEX.Types.PointD MinusPointDs(TALDANEX.Types.PointD FrontPoint, TALDANEX.Types.PointD BehindPoint)
		{

			// Component-wise difference including Z.
			return new TALDANEX.Types.PointD(FrontPoint.X - BehindPoint.X, FrontPoint.Y - BehindPoint.Y, FrontPoint.Z - BehindPoint.Z);

		}
        /// <summary>
        /// SDP点乘指定的值
        /// </summary>
        /// <param name="APoint">SDP点</param>
        /// <param name="Value">乘数</param>
        /// <returns>SDP点乘积</returns>
        public static TALDANEX.Types.PointD MultiplyPoint(TALDANEX.Types.PointD APoint, double Value)
		{
			// Scales all three components, Z included.
			return new TALDANEX.Types.PointD(APoint.X * Value, APoint.Y * Value, APoint.Z * Value);
		}


		/// <summary>
		/// 将两个点相加。
		/// </summary>
		/// <param name="A">第一个点</param>
		/// <param name="B">第二个点</param>
		/// <returns>两点相加对应的值。</returns>
		public static TALDANEX.Types.PointD AddPoint(TALDANEX.Types.PointD A, TALDANEX.Types.PointD B)
		{

			// Component-wise sum including Z.
			return new TALDANEX.Types.PointD(A.X + B.X, A.Y + B.Y, A.Z + B.Z);

		}

		/// <summary>
		/// SDP点除以一个指定的数
		/// </summary>
		/// <param name="APoint">SDP点</param>
		/// <param name="Value">除数</param>
		/// <returns>SDP点除以指定数得到的结果</returns>
		public static TALDANEX.Types.PointD DividePoint(TALDANEX.Types.PointD APoint, double Value)
		{
			// A zero divisor follows IEEE rules and yields infinities or NaN.
			return new TALDANEX.Types.PointD(APoint.X / Value, APoint.Y / Value, APoint.Z / Value);
		}

		/// <summary>
		/// 函数将两个点中的值对应相加。
		/// </summary>
		/// <param name="Point1">第一个点</param>
		/// <param name="Point2">第二个点</param>
		/// <returns>两个点的对应值的加法</returns>
		public static TALDANEX.Types.PointD AddPoints(TALDANEX.Types.PointD Point1, TALDANEX.Types.PointD Point2)
		{ return new TALDANEX.Types.PointD(Point1.X + Point2.X, Point1.Y + Point2.Y, Point1.Z + Point2.Z); }

		/// <summary>
		/// 将点序列中的相对坐标加上第一个点，得到绝对坐标
		/// </summary>
		/// <param name="Points">点数组</param>
		public static void AddPoints(ref TALDANEX.Types.PointD[] Points)
		{
			// Inverse of MinusPointDs(ref): turns offsets from the first point back into absolute
			// coordinates. Z is not touched. Example: (10,10),(2,0),(0,3) becomes
			// (10,10),(12,10),(10,13).
			if (Points.Length == 0)
				return;
			// The first point is read once before the loop, though it is never modified either
			// way.
			double dXValue = Points[0].X;
			double dYValue = Points[0].Y;
			for (int i = 1; i <= Points.GetUpperBound(0); i++)
			{
				Points[i].X = dXValue + Points[i].X;
				Points[i].Y = dYValue + Points[i].Y;

			}
		}

        /// <summary>
        /// 将点序列中的相对坐标加上第一个点，得到绝对坐标
        /// </summary>
        /// <param name="Points">点数组</param>
        public static void AddPoints(ref TALDANEX.Entities.Geometries.Point[] Points)
        {
            // The same conversion for Entities points: X and Y offsets become absolute, Z stays as
            // stored.
            if (Points.Length == 0)
                return;
            double dXValue = Points[0].X;
            double dYValue = Points[0].Y;
            for (int i = 1; i <= Points.GetUpperBound(0); i++)
            {
                Points[i].X = dXValue + Points[i].X;
                Points[i].Y = dYValue + Points[i].Y;

            }
        }

		/// <summary>
		/// 将点序列中的坐标减去第一个点，得到相对坐标
		/// </summary>
		/// <param name="points"></param>
		public static void MinusPointDs(ref TALDANEX.Types.PointD[] points)
		{
			// Turns absolute coordinates into offsets from the first point, which stays absolute.
			// Because points[0] is not modified in the loop, every later point uses the original
			// first point.
			if (points.Length == 0)
				return;
			for (int i = 1; i <= points.GetUpperBound(0); i++)
			{
				points[i].X = points[i].X - points[0].X;
				points[i].Y = points[i].Y - points[0].Y;
			}
		}

        /// <summary>
        /// 将点序列中的坐标减去第一个点，得到相对坐标
        /// </summary>
        /// <param name="points"></param>
        public static void MinusPointDs(ref TALDANEX.Entities.Geometries.Point[] points)
        {
            // Entities-point twin of the method above, with the same first-point-absolute layout.
            if (points.Length == 0)
                return;
            for (int i = 1; i <= points.GetUpperBound(0); i++)
            {
                points[i].X = points[i].X - points[0].X;
                points[i].Y = points[i].Y - points[0].Y;
            }
        }
		/// <summary>
		/// 将Doubles数组转换成点数组
		/// </summary>
		/// <param name="aDoubles">坐标数组</param>
		/// <returns>点数组</returns>
		public static TALDANEX.Types.PointD[] DoublesToPoints(double[,] aDoubles)
		{
			// Expects at least three columns, read as X, Y, Z.
			TALDANEX.Types.PointD[] APoints = new TALDANEX.Types.PointD[aDoubles.GetLength(0)];
			for (int i = 0; i < APoints.Length; i++)
			{
				APoints[i].X = aDoubles[i, 0];
				APoints[i].Y = aDoubles[i, 1];
				APoints[i].Z = aDoubles[i, 2];
			}
			return APoints;
		}

		public static TALDANEX.Entities.Geometries.Point[] DoublesToPoint(double[,] aDoubles)
		{
			// Each element is created before its fields are set, so the result holds no null
			// entries.
			TALDANEX.Entities.Geometries.Point[] APoints = new TALDANEX.Entities.Geometries.Point[aDoubles.GetLength(0)];
			for (int i = 0; i < APoints.Length; i++)
			{
                APoints[i] = new TALDANEX.Entities.Geometries.Point();
				APoints[i].X = aDoubles[i, 0];
				APoints[i].Y = aDoubles[i, 1];
				APoints[i].Z = aDoubles[i, 2];
			}
			return APoints;
		}

		/// <summary>
		/// 点对象转换成坐标数组
		/// </summary>
		/// <param name="aPoints">点</param>
		/// <returns>坐标数组</returns>
		public static double[,] PointsToDoubles(TALDANEX.Entities.Geometries.Point[] aPoints)
		{
			// Column layout matches PointsToDoubles for PointD: X, Y, Z.
			double[,] ADoubles = new double[aPoints.Length, 3];
			for (int i = 0; i < aPoints.Length; i++)
			{
				ADoubles[i, 0] = aPoints[i].X;
				ADoubles[i, 1] = aPoints[i].Y;
				ADoubles[i, 2] = aPoints[i].Z;
			}
			return ADoubles;
		}
		#endregion

		#region 圆形和弧，椭圆弧和圆锥形，曲线和多边形的转换

		/// <summary>
		/// 函数得到一个圆弧的圆心。
		/// </summary>
		/// <param name="Arc">圆弧对象</param>
		/// <param name="CenterPoint">out 圆心坐标</param>
		/// <param name="dRadius">out 圆弧的半径</param>
		public static void GetArcCenter(TALDANEX.Entities.Geometries.ArcGeometry Arc, out TALDANEX.Types.PointD CenterPoint, out double dRadius)
		{
			// The arc keeps StartPoint absolute, with SecondPoint and EndPoint relative to it.
			// They are made absolute here before the centre is found.
			CenterPoint = default(TALDANEX.Types.PointD);
			TALDANEX.Types.PointD StartPoint = PointToPointD(Arc.StartPoint);
            TALDANEX.Types.PointD EndPoint = PointToPointD(Arc.EndPoint);
            TALDANEX.Types.PointD SecondPoint = PointToPointD(Arc.SecondPoint);

			EndPoint = AddPoints(StartPoint, EndPoint);
			SecondPoint = AddPoints(StartPoint, SecondPoint);

			double x0 = StartPoint.X;
			double y0 = StartPoint.Y;
			double x1 = EndPoint.X;
			double y1 = EndPoint.Y;
			double x2 = SecondPoint.X;
			double y2 = SecondPoint.Y;

			// Each pair (A, B, C) is the perpendicular-bisector equation A·x + B·y = C between the
			// start or end point and the second point.
			double A0 = x0 - x2;
			double B0 = y0 - y2;
			double C0 = (x0 * x0 - x2 * x2 + y0 * y0 - y2 * y2) / 2.0;
			double A1 = x1 - x2;
			double B1 = y1 - y2;
			double C1 = (x1 * x1 - x2 * x2 + y1 * y1 - y2 * y2) / 2.0;
			double C2 = A0 * B1 - A1 * B0;

			// C2 is the determinant of the two bisector equations. Zero means the three points are
			// collinear, and the arc degenerates to its start with radius 0.
			if (C2 == 0)
			{
				CenterPoint = StartPoint;
				dRadius = 0.0;
				return;
			}

			// Cramer's rule. Example: start (0,0), second offset (1,1), end offset (2,0) give A0 =
			// -1, B0 = -1, C0 = -1, A1 = 1, B1 = -1, C1 = 1 and C2 = 2. The centre is (1,0) and
			// the radius 1.
			CenterPoint.X = (C0 * B1 - C1 * B0) / C2;
			CenterPoint.Y = (A0 * C1 - A1 * C0) / C2;
			dRadius = System.Math.Sqrt(System.Math.Pow((CenterPoint.X - x0), 2)
				+ System.Math.Pow((CenterPoint.Y - y0), 2));
		}

		/// <summary>
		/// 将圆弧分解成一条长的折线。
		/// </summary>
		/// <param name="aGeometry">给定的圆弧对象</param>
		/// <param name="Step">分解时的角度增量</param>
		/// <returns>分解后的折线</returns>
		public static PolylineGeometry ArcToPolyline(
			TALDANEX.Entities.Geometries.ArcGeometry aGeometry, double Step)
		{
			// Samples the arc every Step degrees around its centre. The output follows the class's
			// storage form: the first row is absolute and later rows are offsets from it.
			TALDANEX.Types.PointD myPos;
			double dRadius, dStartAngle, dEndAngle, dRadianStep;
			bool dwClockwise;  //false为逆时针
			int i, j;
			TALDANEX.Types.PointD[] PointDs = new TALDANEX.Types.PointD[0];

            //创建一个空的多段线
            TALDANEX.Entities.Geometries.PolylineGeometry APolylines = new PolylineGeometry();

			// A null arc yields null, not an empty polyline.
			if (aGeometry == null)
				return null;
            //如果线弧是一个直线，则直接返回
            if (System.Math.Abs(aGeometry.SecondPoint.X - aGeometry.EndPoint.X) < 1e-10 &&
                System.Math.Abs(aGeometry.SecondPoint.Y - aGeometry.EndPoint.Y) < 1e-10)
            {
                // When the second point equals the end point, no circle can be fitted. StartPoint
                // is then appended as one more row after any rows the new PolylineGeometry already
                // holds.
                double [,]vector_temp =new double[APolylines.Vectors .GetLength (0)+1,3];
                for (i = 0; i < APolylines.Vectors.GetLength(0); i++)
                {
                    vector_temp[i, 0] = APolylines.Vectors[i, 0];
                    vector_temp[i, 1] = APolylines.Vectors[i, 1];
                    vector_temp[i, 2] = APolylines.Vectors[i, 2];
                   
                }
                vector_temp[vector_temp.GetLength (0)-1,0]=aGeometry.StartPoint.X;
                vector_temp[vector_temp.GetLength(0) - 1, 1] = aGeometry.StartPoint.Y;
                vector_temp[vector_temp.GetLength(0) - 1, 2] = aGeometry.StartPoint.Z;
                APolylines.Vectors = vector_temp;
                return APolylines;
            }
           	GetArcCenter(aGeometry, out myPos, out dRadius);

			TALDANEX.Types.PointD StartPoint = PointToPointD(aGeometry.StartPoint);
			// Second and end points are made absolute from their stored offsets, as in
			// GetArcCenter.
			TALDANEX.Types.PointD SecondPoint = AddPoint(StartPoint, PointToPointD(aGeometry.SecondPoint));
			TALDANEX.Types.PointD EndPoint = AddPoint(StartPoint, PointToPointD(aGeometry.EndPoint));

			dStartAngle = System.Math.Atan2(StartPoint.Y - myPos.Y,StartPoint.X - myPos.X);
			double dRadian1 = System.Math.Atan2(SecondPoint.Y - myPos.Y,SecondPoint.X - myPos.X);
			dEndAngle = System.Math.Atan2(EndPoint.Y - myPos.Y,EndPoint.X - myPos.X);
			// Angles are normalised to [0, 2π) so they can be compared numerically.
			if (dStartAngle < 0) dStartAngle    = dStartAngle + (2 * System.Math.PI);
			if (dRadian1    < 0) dRadian1       = dRadian1 + (2 * System.Math.PI);
			if (dEndAngle < 0) dEndAngle      = dEndAngle + (2 * System.Math.PI);

            // Step is given in degrees and converted here.
            dRadianStep = DegToRad(Step);

			// Same direction rule as GetDirection: the middle point lying between start and end
			// numerically means the arc runs directly between them.
			if (dRadian1 >= dStartAngle && dRadian1 <= dEndAngle || dRadian1 <= dStartAngle && dRadian1 >= dEndAngle)
			{
				dwClockwise = dStartAngle <= dEndAngle;
			}
			else
			{
				// Otherwise the arc passes through angle 0, and 2π is added to the far end so the
				// sweep stays continuous.
				dwClockwise = dEndAngle <= dStartAngle;
				if (dwClockwise)
					dEndAngle += (2 * System.Math.PI);
				else
					dStartAngle += (2 * System.Math.PI);
			}

			// dwClockwise true means angles increase from start to end.
			if ( dwClockwise )
			{
                // Two extra slots hold the start and the exact end. Example: a sweep of 90° with
                // Step 10 gives 11 points, namely the start, samples at 10°…90°, and the end.
                j =(int) System.Math.Truncate(  (dEndAngle - dStartAngle) / dRadianStep) +2;				
                Array.Resize(ref PointDs, j);
				PointDs[0] = StartPoint;

				for (i = 1; i <= j - 1; i++)
				{
					dStartAngle = dStartAngle + dRadianStep;
					PointDs[i] = new TALDANEX.Types.PointD();
					// Samples are written as offsets from StartPoint, while slot 0 holds
					// StartPoint itself.
					PointDs[i].X = myPos.X + dRadius * System.Math.Cos(dStartAngle) - StartPoint.X;//x
					PointDs[i].Y = myPos.Y + dRadius * System.Math.Sin(dStartAngle) - StartPoint.Y;//y
					PointDs[i].Z = 0;//z
				}
				// The last slot is overwritten with the exact end offset so rounding in the angle
				// steps cannot leave a gap.
				PointDs[PointDs.GetUpperBound(0)] = MinusPointDs(EndPoint, StartPoint);
			}
			else
			{
				// Mirror of the increasing case, stepping the angle down instead.
				j = (int)System.Math.Truncate((dStartAngle - dEndAngle) / dRadianStep) + 2;
                Array.Resize(ref PointDs, j);
                PointDs[0] = StartPoint;
                for (i = 1; i <= j - 1; i++)
                {
                    dStartAngle = dStartAngle - dRadianStep;
                    PointDs[i] = new TALDANEX.Types.PointD();
                    PointDs[i].X = myPos.X + dRadius * System.Math.Cos(dStartAngle) - StartPoint.X;//x
                    PointDs[i].Y = myPos.Y + dRadius * System.Math.Sin(dStartAngle) - StartPoint.Y;//y
                    PointDs[i].Z = 0;//z
                }
                PointDs[PointDs.GetUpperBound(0)] = MinusPointDs(EndPoint,StartPoint);
			}
			// Only the intermediate points get Z = 0; slot 0 keeps the start point's Z.
			APolylines.Vectors = PointsToDoubles(PointDs);
			PointDs = null;
			return APolylines;
		}

		/// <summary>
		/// 度转换成弧度
		/// </summary>
		/// <param name="Degrees">度</param>
		/// <returns></returns>
		public static double DegToRad(double Degrees)
		{
			// Multiplies by π/180.
			return Degrees * 0.017453292519943295;
		}

		/// <summary>
        /// 函数将圆形分解成多边形。
		/// </summary>
		/// <param name="Circle">给定的圆形对象</param>
        /// <returns></returns>
		public static PolygonGeometry CircleToPolygon(TALDANEX.Entities.Geometries.CircleGeometry Circle)
		{
			// Approximates the circle with 60 vertices. The first is absolute at (centre X +
			// radius, centre Y), and the rest are stored as offsets from it.
			double dRadius, dCenterX, dCenterY, dSeg;

            TALDANEX.Entities.Geometries.PolygonGeometry APolygon = new PolygonGeometry();
			// The array starts with zeros, so every Z value stays 0.
			APolygon.Vectors = new double[60, 3];
			dCenterX = Circle.Center.X;
			dCenterY = Circle.Center.Y;
			dRadius = Circle.Radius;//半径

			// Vertex 0 sits at angle 0 on the circle.
			APolygon.Vectors[0, 0] = dCenterX + dRadius;
			APolygon.Vectors[0, 1] = dCenterY;
            dSeg = 0;
			for (int i = 1; i < 60; i++)
			{
				// Vertex i sits at i·6°.
				dSeg = dSeg + 0.10471975511965978;
				// Absolute X would be centre X + r·cos θ; subtracting vertex 0's X leaves r·cos θ
				// − r. Y needs no correction because vertex 0 lies on the centre's Y.
				APolygon.Vectors[i, 0] = dRadius*System.Math.Cos(dSeg)-dRadius;
				APolygon.Vectors[i, 1] = dRadius*System.Math.Sin(dSeg);
			}
			return APolygon;
		}

		/// <summary>
		/// 函数将椭圆弧对象分解成折线。
		/// </summary>
		/// <param name="AGeometry">要分解的椭圆弧对象</param>
		/// <returns>折线</returns>
		public static PolylineGeometry EllipticArcToPolyline(EllipticArcGeometry AGeometry)
		{
			// Samples an elliptic arc by stepping its parameter angle. The output is a polyline
			// with the first point absolute and later points as offsets.
			double Phi, StartPhi, EndPhi, DeltaPhi, A, AreaC;
			double phi0, sinp0, cosp0, PrimaryLen, SecondaryLen;
			double m11, m12, m21, m22, Det, sinT, cosT, u, v, uPrev;
			int Count;
			TALDANEX.Types.PointD[] APoints = new TALDANEX.Types.PointD[0];
			// 分解时的角度增量
			Phi = 0.07853981633974483;

            TALDANEX.Types.PointD Primary, Secondary, StartPoint, EndPoint;
            TALDANEX.Types.PointD myPos;
			// Start and End appear to be relative to Center, since Center is added back to the
			// first point only at the end.
			myPos = PointToPointD(AGeometry.Center);
			Primary = PointToPointD(AGeometry.Primary);
			Secondary = PointToPointD(AGeometry.Secondary);
			StartPoint = PointToPointD(AGeometry.Start);
			EndPoint = PointToPointD(AGeometry.End);

			// The signs of A (start × end) and AreaC (primary × secondary) are compared to decide
			// whether the arc takes the short way or the long way round.
			A = StartPoint.X * EndPoint.Y - EndPoint.X * StartPoint.Y;
			AreaC = Primary.X * Secondary.Y - Secondary.X * Primary.Y;

			// bOppositeArea is true when the start-to-end turn and the axis orientation have
			// opposite signs.
			bool bOppositeArea = System.Math.Sign(A) != System.Math.Sign(AreaC);

			GeoDirection Direction;

			// The sign of Primary × Secondary picks the stepping direction in the loops below.
			if (AreaC < 0)
				Direction =  GeoDirection.gdCCW;
			else
				Direction =  GeoDirection.gdCW;

			// phi0 is the rotation of the primary axis from +X.
			phi0 = System.Math.Atan2(Primary.Y, Primary.X);
			PrimaryLen = System.Math.Sqrt(Primary.X * Primary.X + Primary.Y * Primary.Y);
			SecondaryLen = System.Math.Sqrt(Secondary.X * Secondary.X + Secondary.Y * Secondary.Y);
			sinp0 = System.Math.Sin(phi0);
			cosp0 = System.Math.Cos(phi0);

			// 参数坐标到平面坐标的变换矩阵
			m11 = PrimaryLen * cosp0;
			// The matrix maps the unit circle in (u,v) to the ellipse: X = m11·u − m12·v and Y =
			// m21·u + m22·v. Only the length of Secondary enters it; Secondary's direction matters
			// only through the sign of AreaC.
			m12 = SecondaryLen * sinp0;
			m21 = PrimaryLen * sinp0;
			m22 = SecondaryLen * cosp0;
			// The determinant of that mapping, used to invert it below.
			Det = m11 * m22 + m12 * m21;
			sinT = System.Math.Sin(Phi);
			cosT = System.Math.Cos(Phi);

			// Maps the end point back to the unit circle to read its parameter angle.
			u = (m22 * EndPoint.X + m12 * EndPoint.Y) / Det;
			v = (m11 * EndPoint.Y - m21 * EndPoint.X) / Det;
			EndPhi = System.Math.Atan2(v, u);

			// The start point is inverted last, so u and v keep the start parameters when the
			// sampling loop begins.
			u = (m22 * StartPoint.X + m12 * StartPoint.Y) / Det;
			v = (m11 * StartPoint.Y - m21 * StartPoint.X) / Det;
			StartPhi = System.Math.Atan2(v, u);

			// DeltaPhi is switched to its complement when its size does not fit the short-way or
			// long-way choice made above.
			DeltaPhi = System.Math.Abs(EndPhi - StartPhi);
			if ((bOppositeArea && DeltaPhi < System.Math.PI) || (!bOppositeArea && DeltaPhi > System.Math.PI))
			{
				DeltaPhi = 2 * System.Math.PI - DeltaPhi;
			}
			// The step is π/40. Two extra slots hold the exact start and end.
			Count = (int)System.Math.Truncate(DeltaPhi / Phi) + 2;			
            Array.Resize(ref APoints, Count);
			APoints[0] = StartPoint;
			int N;
			// The gdCCW branch turns (u,v) by −Phi each step and the other branch by +Phi,
			// rotating the previous parameter point by one increment.
			if (Direction == GeoDirection.gdCCW)
			{
				for (N = 1; N < Count - 1; N++)
				{
					uPrev = u;
					// uPrev keeps the old u, because v's update needs it after u has been
					// overwritten.
					u = cosT * uPrev + sinT * v;
					v = cosT * v - sinT * uPrev;

					APoints[N] = new TALDANEX.Types.PointD();
					APoints[N].X = m11 * u - m12 * v;
					APoints[N].Y = m21 * u + m22 * v;
				}
			}
			else
			{
				for (N = 1; N < Count - 1; N++)
				{
					uPrev = u;
					// The same rotation with the opposite sign of the sine terms.
					u = cosT * uPrev - sinT * v;
					v = cosT * v + sinT * uPrev;

					APoints[N] = new TALDANEX.Types.PointD();
					APoints[N].X = m11 * u - m12 * v;
					APoints[N].Y = m21 * u + m22 * v;
				}
			}

			// The exact end replaces the last sample so rounding cannot leave a gap.
			APoints[APoints.GetUpperBound(0)] = EndPoint;
			// Converts to offsets from the first point, which is still relative to the centre at
			// this moment.
			MinusPointDs(ref APoints);
			// Adding the centre to the first point only makes it absolute while the other points
			// remain offsets from it.
			APoints[0].X = APoints[0].X + myPos.X;
			APoints[0].Y = APoints[0].Y + myPos.Y;

			TALDANEX.Entities.Geometries.PolylineGeometry APolylines = new PolylineGeometry();
			APolylines.Vectors = PointsToDoubles(APoints);
			return APolylines;
		}

		/// <summary>
		/// 求范围数组的范围。
		/// </summary>
		/// <param name="APoints">要求范围的数组</param>
		/// <param name="LowPoint">out:范围的左下角</param>
		/// <param name="HighPoint">out:范围的右上角</param>
		public static void GetRange(TALDANEX.Types.PointD[] APoints, out TALDANEX.Types.PointD LowPoint, out TALDANEX.Types.PointD HighPoint)
		{
			// An empty array gives zero corners. Z is never set in any case.
			LowPoint = default(TALDANEX.Types.PointD);
			HighPoint = default(TALDANEX.Types.PointD);
			if (APoints.Length < 1)
			{
				LowPoint = new TALDANEX.Types.PointD(0, 0, 0);
				HighPoint = new TALDANEX.Types.PointD(0, 0, 0);
			}
			else
			{
				int LowLevel = APoints.GetLowerBound(0);
				int UpLevel = APoints.GetUpperBound(0);
				double Xlow, Xhigh, Ylow, Yhigh;
				Xlow = APoints[LowLevel].X;
				Xhigh = APoints[LowLevel].X;
				Ylow = APoints[LowLevel].Y;
				Yhigh = APoints[LowLevel].Y;
				// A single pass updates all four extremes at once.
				for (int i = LowLevel + 1; i <= UpLevel; i++)
				{
					if (Xlow > APoints[i].X)
					{
						Xlow = APoints[i].X;
					}
					if (Xhigh < APoints[i].X)
					{
						Xhigh = APoints[i].X;
					}
					if (Ylow > APoints[i].Y)
					{
						Ylow = APoints[i].Y;
					}
					if (Yhigh < APoints[i].Y)
					{
						Yhigh = APoints[i].Y;
					}
				}
				LowPoint.X = Xlow;
				LowPoint.Y = Ylow;
				HighPoint.X = Xhigh;
				HighPoint.Y = Yhigh;
			}
		}
		/// <summary>
		/// 判断一个角度是否位于一个圆弧内。
		/// </summary>
		/// <param name="aGeometry">给定的圆弧</param>
		/// <param name="CenterPoint">给定的圆心</param>
		/// <param name="aAngle">给定的角度</param>
		/// <returns>布尔值。True：在内，false:不在内。</returns>
		public static bool IsAngleInArc(
			TALDANEX.Entities.Geometries.ArcGeometry aGeometry,
			TALDANEX.Types.PointD CenterPoint, double aAngle)
		{
			// Decides membership using the same numeric-interval rule as GetDirection and
			// ArcToPolyline. aAngle must already be normalised to [0, 2π).
			double StartAngle, EndAngle, SecondAngle;
			GetArcAngles(aGeometry, CenterPoint, out StartAngle, out EndAngle, out SecondAngle);
			// The second point lies between start and end, so the arc is exactly that interval.
			if (IsMiddle(SecondAngle, StartAngle, EndAngle))
			{
				return IsMiddle(aAngle, StartAngle, EndAngle);
			}
			else
			{
				// Otherwise the arc wraps through 0 and is the union of [0, smaller angle] and
				// [larger angle, 2π].
				if (StartAngle < EndAngle)
					return IsMiddle(aAngle, 0, StartAngle) || IsMiddle(aAngle, EndAngle, (System.Math.PI) * 2);
				else
					return IsMiddle(aAngle, 0, EndAngle) || IsMiddle(aAngle, StartAngle, (System.Math.PI) * 2);
			}
		}

		/// <summary>
		/// 函数判断一个值是否位于一个给定的范围内。
		/// </summary>
		/// <param name="aValue">要判断的值</param>
		/// <param name="StartValue">范围的起始值</param>
		/// <param name="EndValue">范围的终止值</param>
		/// <returns>布尔值。True：aValue位于StartValue和EndValue之间，false:否则。</returns>
		public static bool IsMiddle(double aValue, double StartValue, double EndValue)
		{
			// Inclusive, and either bound may be the larger one.
			return (
				(aValue >= StartValue) && (aValue <= EndValue)) || ((aValue <= StartValue) && (aValue >= EndValue));
		}

		/// <summary>
		/// 函数求一个圆弧的各数据点的角度信息。
		/// </summary>
		/// <param name="aGeometry">给定的圆弧</param>
		/// <param name="CenterPoint">圆心</param>
		/// <param name="StartAngle">弧的起始角度</param>
		/// <param name="EndAngle">弧的终止角度</param>
		/// <param name="SecondAngle">弧的中间角度</param>
		public static void GetArcAngles(TALDANEX.Entities.Geometries.ArcGeometry aGeometry,
			TALDANEX.Types.PointD CenterPoint,
			out double StartAngle, out double EndAngle, out double SecondAngle)
		{
			// StartPoint is used as stored, while SecondPoint and EndPoint are shifted by
			// aGeometry.Origin before measuring. All three angles are taken about CenterPoint.
			StartAngle = System.Math.Atan2(aGeometry.StartPoint.Y - CenterPoint.Y, aGeometry.StartPoint.X - CenterPoint.X);

            SecondAngle = System.Math.Atan2(aGeometry.SecondPoint.Y + aGeometry.Origin.Y - CenterPoint.Y, 
                aGeometry.SecondPoint.X + aGeometry.Origin.X - CenterPoint.X);

            EndAngle = System.Math.Atan2(aGeometry.EndPoint.Y + aGeometry.Origin.Y - CenterPoint.Y,
                aGeometry.EndPoint.X + aGeometry.Origin.X - CenterPoint.X);

			// Normalises each angle to [0, 2π), as IsAngleInArc expects.
			if (StartAngle < 0)
			{
				StartAngle = StartAngle + (System.Math.PI * 2);
			}
			if (SecondAngle < 0)
			{
				SecondAngle = SecondAngle + (System.Math.PI * 2);
			}
			if (EndAngle < 0)
			{
				EndAngle = EndAngle + (System.Math.PI * 2);
			}
		}
		#endregion

		#region 符号几何对象的获取函数
		/// <summary>
		/// 函数求一个圆（单范围）的矩形。其返回值矩形就是圆的外切矩形。
		/// </summary>
		/// <param name="Origin">圆心</param>
		/// <param name="dRadius">圆的半径</param>
		/// <param name="LowPoint">out:求出的范围左下角</param>
		/// <param name="HighPoint">out:求出的范围右上角</param>
		public static void GetRangeOfCircle(TALDANEX.Types.PointD Origin, double dRadius, out TALDANEX.Types.PointD LowPoint, out TALDANEX.Types.PointD HighPoint)
		{
			// The axis-aligned square that encloses the circle.
			LowPoint = default(TALDANEX.Types.PointD);
			HighPoint = default(TALDANEX.Types.PointD);
			LowPoint.X = Origin.X - dRadius;
			LowPoint.Y = Origin.Y - dRadius;
			HighPoint.X = Origin.X + dRadius;
			HighPoint.Y = Origin.Y + dRadius;
		}

		/// <summary>
		/// 函数完成一个点绕一个中心点旋转某个弧度后所对应的坐标。
		/// </summary>
		/// <param name="APoint">旋转的点</param>
		/// <param name="AnchorPoint">旋转中心</param>
		/// <param name="ARadian">旋转的角度（弧度数）</param>
		/// <returns></returns>
		/// <remarks>旋转绕Z轴</remarks>
		public static TALDANEX.Types.PointD RotatePoint(TALDANEX.Types.PointD APoint, TALDANEX.Types.PointD AnchorPoint, double ARadian)
		{
			// Composes three matrices in row-vector order: move the anchor to the origin, rotate,
			// then move back. The point is then transformed once by the product.
			Matrix AMatrix, ResultMatrix;
			Matrix RotateMatrix = SetRotateMatrix(ARadian);
			Matrix MoveMatrix = SetMoveMatrix(AnchorPoint, new TALDANEX.Types.PointD(0, 0, 0));
			// The move matrix translates by −AnchorPoint, because its target is the origin.
			AMatrix = MultiplyMatrices(MoveMatrix, RotateMatrix);
			// Negating the translation row turns the same matrix into the move back to
			// AnchorPoint.
			MoveMatrix[3, 1] = -MoveMatrix[3, 1];
			MoveMatrix[3, 0] = -MoveMatrix[3, 0];
			// Example: rotating (2,1) about (1,1) by π/2 moves it to (1,0), rotates it to (0,1),
			// and returns (1,2). The rotation is counterclockwise with Y upward.
			ResultMatrix = MultiplyMatrices(AMatrix, MoveMatrix);
			return TransformPointByMatrix(APoint, ResultMatrix);
		}

		/// <summary>
		/// 函数完成一个点序列中的点绕一个中心点旋转了某个弧度后所对应的坐标。
		/// </summary>
		/// <param name="APoints">旋转的点序列</param>
		/// <param name="AnchorPoint">旋转中心</param>
		/// <param name="ARadian">旋转的角度（弧度数）</param>
		/// <returns></returns>
		public static TALDANEX.Types.PointD[] RotatePoints(TALDANEX.Types.PointD[] APoints,
			TALDANEX.Types.PointD AnchorPoint, double ARadian)
		{
			// The same composition as RotatePoint, applied to a whole array.
			Matrix AMatrix, ResultMatrix;
			Matrix RotateMatrix = SetRotateMatrix(ARadian);
			Matrix MoveMatrix = SetMoveMatrix(AnchorPoint, new TALDANEX.Types.PointD(0, 0, 0));
			AMatrix = MultiplyMatrices(MoveMatrix, RotateMatrix);
			MoveMatrix[3, 0] = -MoveMatrix[3, 0];
			MoveMatrix[3, 1] = -MoveMatrix[3, 1];
			ResultMatrix = MultiplyMatrices(AMatrix, MoveMatrix);
			return TransformPointsByMatrix(APoints, ResultMatrix);
		}

		/// <summary>
		/// 函数根据输入参数求出一个旋转矩阵。
		/// </summary>
		/// <param name="ARadian">操作的旋转数</param>
		/// <returns>旋转矩阵</returns>
		public static Matrix SetRotateMatrix(double ARadian)
		{
			// Laid out for row vectors (p·M): X' = x·cos − y·sin and Y' = x·sin + y·cos.
			double cosB, sinB;
			cosB = System.Math.Cos(ARadian);
			sinB = System.Math.Sin(ARadian);

			/*
				  cosB    sinB   0   0
				  -sinB   cosB   0   0
				  0        0     1   0
				  0        0     0   1
			   */

			return new Matrix(cosB, sinB, 0, 0, -sinB, cosB, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1);
		}

		/// <summary>
		/// 函数用给定的两点构造一个移动矩阵。
		/// </summary>
		/// <param name="AnchorPoint">旋转中心</param>
		/// <param name="TargetPoint">移动的点</param>
		/// <returns>矩阵</returns>
		public static Matrix SetMoveMatrix(TALDANEX.Types.PointD AnchorPoint,
			TALDANEX.Types.PointD TargetPoint)
		{
			/*
				  1       0      0   0
				  0       1      0   0
				  0       0      1   0
				  -X0    +X1    -Y0  +Y1
			   */
			return new Matrix(1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1, 0,
				-AnchorPoint.X + TargetPoint.X, -AnchorPoint.Y + TargetPoint.Y, 0, 1);
		}

		/// <summary>
		/// 函数实现两个矩阵的乘法。
		/// </summary>
		/// <param name="Matrix1">第一个矩阵</param>
		/// <param name="Matrix2">第二个矩阵</param>
		/// <returns>第一个矩阵乘以第二个矩阵的乘积矩阵</returns>
		public static Matrix MultiplyMatrices(Matrix Matrix1, Matrix Matrix2)
		{
			// Only the six 2D affine entries are computed. The remaining entries come from
			// identityMatrix, so Z rows and columns stay as in the identity.
			Matrix Matrix = identityMatrix;

			// Row 0 of the product. Column 2 of the left matrix is skipped, which is enough for
			// transforms that keep Z separate.
			Matrix[0, 0] = Matrix1[0, 0] * Matrix2[0, 0]
				+ Matrix1[0, 1] * Matrix2[1, 0]
				+ Matrix1[0, 3] * Matrix2[3, 0];

			Matrix[0, 1] = Matrix1[0, 0] * Matrix2[0, 1]
				+ Matrix1[0, 1] * Matrix2[1, 1]
				+ Matrix1[0, 3] * Matrix2[3, 1];

			Matrix[1, 1] = Matrix1[1, 0] * Matrix2[0, 1]
				+ Matrix1[1, 1] * Matrix2[1, 1]
				+ Matrix1[1, 3] * Matrix2[3, 1];

			Matrix[1, 0] = Matrix1[1, 0] * Matrix2[0, 0]
				+ Matrix1[1, 1] * Matrix2[1, 0]
				+ Matrix1[1, 3] * Matrix2[3, 0];

			// Row 3 carries the translation. Its last term uses Matrix1[3,3], which is 1 for every
			// matrix built in this class.
			Matrix[3, 0] = Matrix1[3, 0] * Matrix2[0, 0]
				+ Matrix1[3, 1] * Matrix2[1, 0]
				+ Matrix1[3, 3] * Matrix2[3, 0];

			Matrix[3, 1] = Matrix1[3, 0] * Matrix2[0, 1]
				+ Matrix1[3, 1] * Matrix2[1, 1]
				+ Matrix1[3, 3] * Matrix2[3, 1];

			return Matrix;
		}

		/// <summary>
		/// 函数实现通过乘以一个矩阵得到一个新坐标的点。
		/// </summary>
		/// <param name="APoint">要处理的点</param>
		/// <param name="AMatrix">要乘以的矩阵</param>
		/// <returns>经过转换后的新点</returns>
		public static TALDANEX.Types.PointD TransformPointByMatrix(TALDANEX.Types.PointD APoint, Matrix AMatrix)
		{
			// Row-vector transform of X and Y only. Z is not copied, so the result has a default
			// Z.
			return new TALDANEX.Types.PointD()
			{
				X = APoint.X * AMatrix[0, 0] + APoint.Y * AMatrix[1, 0] +
					AMatrix[3, 0],
				Y = APoint.X * AMatrix[0, 1] + APoint.Y * AMatrix[1, 1] +
					AMatrix[3, 1]
			};
		}


        public static TALDANEX.Entities.Geometries.Point TransformPointByMatrix(
            TALDANEX.Entities.Geometries.Point APoint,
            Matrix AMatrix)
        {
            // The same transform for Entities points; Z of the result is not set.
            TALDANEX.Entities.Geometries.Point point = new TALDANEX.Entities.Geometries.Point();
            point.X = APoint.X * AMatrix[0, 0] + APoint.Y * AMatrix[1, 0] + AMatrix[3, 0];
            point.Y = APoint.X * AMatrix[0, 1] + APoint.Y * AMatrix[1, 1] + AMatrix[3, 1];
            return point;
        }

		/// <summary>
		/// 函数实现通过乘以一个矩阵得到一个新坐标的点。
		/// </summary>
		/// <param name="x">要处理的点的x值</param>
		/// <param name="y">要处理的点的y值</param>
		/// <param name="AMatrix">要乘以的矩阵</param>
		/// <returns>经过转换后的新点</returns>
		public static TALDANEX.Types.PointD TransformPointByMatrix(double x, double y, Matrix AMatrix)
		{
			return new TALDANEX.Types.PointD()
			{
				X = x * AMatrix[0, 0] + y * AMatrix[1, 0] + AMatrix[3, 0],
				Y = x * AMatrix[0, 1] + y * AMatrix[1, 1] + AMatrix[3, 1],
				Z = 0
			};
		}

		/// <summary>
		/// 函数对一个点序列的每个点的坐标值都乘以一个矩阵，得到一个新坐标序列的点。
		/// </summary>
		/// <param name="APoints">要处理的点</param>
		/// <param name="AMatrix">要乘以的矩阵</param>
		/// <returns>经过转换后的新点序列</returns>
		public static TALDANEX.Types.PointD[] TransformPointsByMatrix(TALDANEX.Types.PointD[] APoints,
			Matrix AMatrix)
		{
			// Each result element gets X and Y from the transform; Z stays at its default.
			TALDANEX.Types.PointD[] AResult = new TALDANEX.Types.PointD[APoints.Length];
			for (int i = 0; i < APoints.Length; i++)
			{
				// Reads the same six entries that MultiplyMatrices fills in.
				AResult[i].X = APoints[i].X * AMatrix[0, 0] + APoints[i].Y * AMatrix[1, 0] + AMatrix[3, 0];
				AResult[i].Y = APoints[i].X * AMatrix[0, 1] + APoints[i].Y * AMatrix[1, 1] + AMatrix[3, 1];
			}
			return AResult;
		}

		/// <summary>
		/// 函数对一个点序列的每个点的坐标值都乘以一个矩阵，得到一个新坐标序列的点。
		/// </summary>
		/// <param name="APoints">要处理的点（double二维数组）</param>
		/// <param name="AMatrix">要乘以的矩阵</param>
		/// <returns>经过转换后的新点序列</returns>
		public static double[,] TransformPointsByMatrix(double[,] APoints,
			Matrix AMatrix)
		{
			// Column 2 of the result stays 0, since only X and Y are transformed.
			double[,] AResult = new double[APoints.GetLength(0), 3];
			for (int i = 0; i < APoints.GetLength(0); i++)
			{
				AResult[i, 0] = APoints[i, 0] * AMatrix[0, 0] + APoints[i, 1] * AMatrix[1, 0] + AMatrix[3, 0];
				AResult[i, 1] = APoints[i, 0] * AMatrix[0, 1] + APoints[i, 1] * AMatrix[1, 1] + AMatrix[3, 1];
			}
			return AResult;
		}

		/// <summary>
		/// 函数实现将一个点按一定的比例进行缩放。
		/// </summary>
		/// <param name="APoint">变换的点</param>
		/// <param name="AnchorPoint">缩放中心</param>
		/// <param name="XScale">X方向的缩放值</param>
		/// <param name="YScale">Y方向的缩放值</param>
		/// <param name="ZScale">Z方向的缩放值</param>
		/// <returns></returns>
		public static TALDANEX.Types.PointD ZoomPoint(TALDANEX.Types.PointD APoint, TALDANEX.Types.PointD AnchorPoint, double XScale, double YScale, double ZScale)
		{
			// Scales about AnchorPoint by moving it to the origin, scaling, then moving back.
			// Example: zooming (3,1) about (1,1) with XScale 2 gives (5,1).
			Matrix AMatrix, ResultMatrix;
			Matrix ZoomMatrix = SetZoomMatrix(XScale, YScale, ZScale);
			Matrix MoveMatrix = SetMoveMatrix(AnchorPoint, new TALDANEX.Types.PointD(0, 0, 0));
			AMatrix = MultiplyMatrices(MoveMatrix, ZoomMatrix);
			MoveMatrix[3, 0] = -MoveMatrix[3, 0];
			MoveMatrix[3, 1] = -MoveMatrix[3, 1];
			ResultMatrix = MultiplyMatrices(AMatrix, MoveMatrix);
			return TransformPointByMatrix(APoint, ResultMatrix);
		}

		/// <summary>
		/// 函数实现将一个点序列按一定的比例进行缩放。
		/// </summary>
		/// <param name="APoints">要变换的点序列</param>
		/// <param name="AnchorPoint">缩放中心</param>
		/// <param name="XScale">X方向的缩放值</param>
		/// <param name="YScale">Y方向的缩放值</param>
		/// <param name="ZScale">Z方向的缩放值</param>
		/// <returns></returns>
		public static TALDANEX.Types.PointD[] ZoomPoints(TALDANEX.Types.PointD[] APoints,
			TALDANEX.Types.PointD AnchorPoint, double XScale, double YScale, double ZScale)
		{
			// Array version of ZoomPoint, with the same matrix composition.
			Matrix AMatrix, ResultMatrix;
			Matrix ZoomMatrix = SetZoomMatrix(XScale, YScale, ZScale);
			Matrix MoveMatrix = SetMoveMatrix(AnchorPoint, new TALDANEX.Types.PointD(0, 0, 0));
			AMatrix = MultiplyMatrices(MoveMatrix, ZoomMatrix);
			MoveMatrix[3, 0] = -MoveMatrix[3, 0];
			MoveMatrix[3, 1] = -MoveMatrix[3, 1];
			ResultMatrix = MultiplyMatrices(AMatrix, MoveMatrix);
			return TransformPointsByMatrix(APoints, ResultMatrix);
		}

		/// <summary>
		/// 函数根据给定的参数构建一个缩放矩阵。
		/// </summary>
		/// <param name="XScale">X方向的缩放值</param>
		/// <param name="YScale">Y方向的缩放值</param>
		/// <param name="ZScale">Z方向的缩放值</param>
		/// <returns>矩阵</returns>
		public static Matrix SetZoomMatrix(double XScale, double YScale, double ZScale)
		{
			/*
							XScale	 0		 0		 0
							0		 YScale	 0		 0
							0		 0		 1       0
							0		 0		 0		 1
						 */
			return new Matrix(XScale, 0, 0, 0, 0, YScale, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1);
		}

		#region 点区域处理
		/// <summary>
		/// 矩形是否和多边形相交
		/// </summary>
		/// <param name="SymbolLowPoint">测试矩形的点</param>
		/// <param name="SymbolHighPoint">测试矩形的点</param>
		/// <param name="APolygon">用来测试的多边形。</param>
		/// <returns></returns>
		public static bool RectInsectPolygon(TALDANEX.Types.PointD SymbolLowPoint, TALDANEX.Types.PointD SymbolHighPoint,
			TALDANEX.Types.PointD[] APolygon)
		{
			// P3 and P4 are the other two corners, top-left and bottom-right. The four edges are
			// then each tested with SegInPolygon.
			bool Result;

			TALDANEX.Types.PointD P3, P4;
			P3 = default(TALDANEX.Types.PointD);
			P4 = default(TALDANEX.Types.PointD);
			P3.X = SymbolLowPoint.X;
			P3.Y = SymbolHighPoint.Y;
			P4.X = SymbolHighPoint.X;
			P4.Y = SymbolLowPoint.Y;

			Result = false;

			// The first edge that touches or crosses the polygon ends the test.
			if (SegInPolygon(P3,SymbolHighPoint, APolygon))
			{
				return true;
			}
			else if (SegInPolygon(P3, SymbolLowPoint, APolygon))
			{
				return true;
			}
			else if (SegInPolygon(P4,SymbolHighPoint, APolygon))
			{
				return true;
			}
			else if (SegInPolygon(P4,SymbolLowPoint, APolygon))
			{
				return true;
			}
			return Result;
		}

		/// <summary>
		/// 判断两条线段是否相交。
		/// </summary>
		/// <param name="Segment1Start">第一条线段的起点</param>
		/// <param name="Segment1End">第一条线段的终点</param>
		/// <param name="Segment2Start">第二条线段的起点</param>
		/// <param name="Segment2End">第二条线段的终点</param>
		/// <returns>是否相交，true：相交；false：没有相交。</returns>
		public static bool SegInterSeg(
			TALDANEX.Types.PointD Segment1Start, TALDANEX.Types.PointD Segment1End,
			TALDANEX.Types.PointD Segment2Start,
			TALDANEX.Types.PointD Segment2End)
		{
			// Unlike SegmentIntersectSegment, the box rejection is inclusive on both sides.
			// Parallel or collinear pairs whose boxes overlap count as intersecting.
			bool result;
			double x1, x2, x3, x4, y1, y2, y3, y4, numerator,
				denominator, r, s, t1, t2, t3, t4;
			TALDANEX.Types.PointD IntersectPoint;
			IntersectPoint = default(TALDANEX.Types.PointD);

			x1 = Segment1Start.X;
			x2 = Segment1End.X;
			y1 = Segment1Start.Y;
			y2 = Segment1End.Y;
			x3 = Segment2Start.X;
			x4 = Segment2End.X;
			y3 = Segment2Start.Y;
			y4 = Segment2End.Y;

			// Any separating axis in X or Y rules out contact.
			if (System.Math.Max(x1, x2) < System.Math.Min(x3, x4))
			{
				return false;
			}
			if (System.Math.Min(x1, x2) > System.Math.Max(x3, x4))
			{
				return false;
			}
			if (System.Math.Max(y1, y2) < System.Math.Min(y3, y4))
			{
				return false;
			}
			if (System.Math.Min(y1, y2) > System.Math.Max(y3, y4))
			{
				return false;
			}

			// The same Numerator/Denominator parameterisation as SegmentIntersectSegment: r runs
			// along the second segment.
			denominator = (x4 - x3) * (y2 - y1) - (y4 - y3) * (x2 - x1);
			numerator = (y3 - y1) * (x2 - x1) - (x3 - x1) * (y2 - y1);

			result = false;
			if (denominator != 0)
			{
				r = numerator / denominator;
				if (r >= 0 && r <= 1)
				{
					// A vertical first segment cannot give s from X, so Y containment on both
					// segments is used instead.
					if (x2 != x1)
					{     //跨度X不等于0
						s = (x3 + r * (x4 - x3) - x1) / (x2 - x1);
						if (s >= 0 && s <= 1)
						{
							result = true;
							IntersectPoint.X = x3 + r * (x4 - x3);
							IntersectPoint.Y = y3 + r * (y4 - y3);
						}
					}
					else
					{      //跨度X等于0
						IntersectPoint.X = x3 + r * (x4 - x3);
						IntersectPoint.Y = y3 + r * (y4 - y3);
						t1 = y1 - IntersectPoint.Y;
						t2 = y2 - IntersectPoint.Y;
						t3 = y3 - IntersectPoint.Y;
						t4 = y4 - IntersectPoint.Y;
						if (((t1 >= 0 && t2 <= 0) || (t1 <= 0 && t2 >= 0)) && ((t3 >= 0 && t4 <= 0) || (t3 <= 0 && t4 >= 0)))
							result = true;
					}
				}
			}
			else
			{
				// 线段平行或共线
				result = true;
			}
			return result;
		}

        /// <summary>
        /// 判断一个线段是否和一个给定的多边形相交
        /// </summary>
        /// <param name="StartPoint">线段的第一个点</param>
        /// <param name="EndPoint">线段的第二个点</param>
        /// <param name="APoints">多边形</param>
        /// <returns>布尔值。True：相交；false：不相交。</returns>
        public static bool SegInPolygon(TALDANEX.Types.PointD StartPoint,
			TALDANEX.Types.PointD EndPoint, TALDANEX.Types.PointD[] APoints)
		{
			// Decides whether a segment meets the polygon from where its two endpoints fall, then
			// from crossings with the polygon's edges.
			bool result;
			int pointStart, pointEnd, i, j;
			// The answer depends on PointInPolygon(point, polygon), which returns -1 outside, 1
			// inside and 0 on the boundary.
			pointStart = PointInPolygon(StartPoint, APoints);
			// An endpoint on the boundary counts as a hit at once.
			if (pointStart == 0)
			{
				return true;
			}
			pointEnd = PointInPolygon(EndPoint, APoints);
			if (pointEnd == 0)
			{
				return true;
			}
			else if (pointStart == pointEnd)
			{
				// Both endpoints inside, or both outside, is taken as no intersection without any
				// edge test. A segment leaving and re-entering the polygon is therefore not
				// detected.
				return false;
			}
			else
			{
				// Endpoints lie on opposite sides, so some edge should cross the segment. The
				// edges are scanned to confirm.
				i = 0;
				result = false;
				for (j = 0; j <= APoints.GetUpperBound(0); j++)
				{
					i++;
					// i runs one ahead of j and wraps to 0, so the pair (last, first) is tested as
					// the closing edge.
					if (i > APoints.GetUpperBound(0))
						i = 0;
					// Uses the boolean SegInterSeg, which also accepts collinear contact.
					if (SegInterSeg(StartPoint, EndPoint, APoints[j], APoints[i]))
					{
						return true;
					}
				}
			}
			return result;
		}
		#endregion
		/// <summary>
		/// 函数将SDP点格式对象转换成本地格式定义对象。
		/// </summary>
		/// <param name="aPoint">声明点对象</param>
		/// <returns>TALDANEX.Types.PointD本地格式定义对象</returns>
		public static TALDANEX.Types.PointD PointToPointD(TALDANEX.Entities.Geometries.Point aPoint)
		{
			// Copies X, Y and Z into a PointD.
			return new TALDANEX.Types.PointD(aPoint.X, aPoint.Y, aPoint.Z);
		}

		/// <summary>
		/// 函数将本地格式定义点对象转换成SDP点格式对象。
		/// </summary>
		/// <param name="aPoint">本地格式定义的点对象</param>
		/// <returns></returns>
		public static TALDANEX.Entities.Geometries.Point PointDToPoint(TALDANEX.Types.PointD aPoint)
		{
            // Copies X, Y and Z into a new Entities point.
            return new TALDANEX.Entities.Geometries.Point(aPoint.X, aPoint.Y, aPoint.Z);
		}
		#endregion

		#region 符号制图
		/// <summary>
		/// 函数克隆一个符号几何对象。
		/// </summary>
		/// <param name="SymbolGeometry">要克隆的几何对象</param>
		/// <returns>几何对象克隆后的几何对象</returns>
		public TALDANEX.Entities.Geometries.Geometry CloneSymbolGeometry(TALDANEX.Entities.Geometries.Geometry SymbolGeometry)
		{
			if (SymbolGeometry != null)
			{
				// The `as` cast yields null when Clone returns something that is not a Geometry.
				return SymbolGeometry.Clone() as TALDANEX.Entities.Geometries.Geometry;
			}
			else
				return null;

		}

		/// <summary>
		/// 函数判断一个指定的颜色是不是空颜色。
		/// </summary>
		/// <param name="aColor"></param>
		/// <returns></returns>
		public bool ColorIsNull(System.Drawing.Color aColor)
		{
			return System.Drawing.ColorTranslator.ToOle(aColor) == -1;
		}
		#endregion

		#region 弧状符号的填充
			
		/// <summary>
		/// 函数建立一个弧状符号的点的长度信息结构。
		/// </summary>
		/// <param name="Self">DotArray对象</param>
		public void DotArrayBuildLengthInfo(ref DotArray Self)
		{
			// m_Lens[i] becomes the distance along the dots from dot 0 to dot i. Example:
			// (0,0),(3,4),(3,10) gives 0, 5, 11.
			int nDotCount = Self.m_Dots.Length;
			Self.m_Lens = new double[nDotCount];
			double sum = 0;
			Self.m_Lens[0] = 0;
			// The running sum keeps the whole fill at O(n).
			for (int i = 1; i < nDotCount; i++)
			{
				sum += System.Math.Sqrt(System.Math.Pow(Self.m_Dots[i - 1].x - Self.m_Dots[i].x, 2) + System.Math.Pow(Self.m_Dots[i - 1].y - Self.m_Dots[i].y, 2));
				Self.m_Lens[i] = sum;
			}
		}

		/// <summary>
		/// 函数根据输入参数构造一个点的累加长度近似数组，后面计算机求取点的时候非常的迅速。
		/// </summary>
		/// <param name="Self">DotArray对象</param>
		/// <param name="nDotCount">点的个数</param>
		/// <param name="x">点的横坐标序列</param>
		/// <param name="y">点的纵坐标序列</param>
		/// <param name="offset">点的偏移量</param>
		public void DotArrayCreateFromArray(ref DotArray Self, ref int nDotCount, double[] x, double[] y, double offset)
		{
			//将每条线段按偏移量平移，再求相邻平移线段的交点作为新的点序列。

			Line[] lines;
            lines = new Line[0];
            Vector[] dots_temp;
             dots_temp= new Vector[0];
			bool bIntersect = false;

			// With offset 0 the dots and lengths are filled straight from the input. The method
			// has no return after this block, so the general path below also runs and rebuilds
			// m_Dots from the same points.
			if (offset == 0)
			{
				Array.Resize(ref Self.m_Dots, nDotCount);
				Array.Resize(ref Self.m_Lens, nDotCount);
				Self.m_Dots[0].x = x[0];
				Self.m_Dots[0].y = y[0];
				Self.m_Lens[0] = 0;
				double dSumLen = 0;
				for (int i = 1; i < nDotCount; i++)
				{
					Self.m_Dots[i].x = x[i];
					Self.m_Dots[i].y = y[i];
					dSumLen += System.Math.Sqrt(System.Math.Pow(x[i] - x[i - 1], 2) + System.Math.Pow(y[i] - y[i - 1], 2));
					Self.m_Lens[i] = dSumLen;
				}
			}
			// nDotCount is reassigned to the full input length, so every x,y entry is used from
			// here on and the caller sees the new count.
			nDotCount = x.Length;
			// One line per pair of consecutive input points.
			Array.Resize(ref lines, nDotCount - 1);
			for (int i = 0; i < nDotCount - 1; i++)
			{
				lines[i].Start.x = x[i];
				lines[i].Start.y = y[i];
				lines[i].Ends.x = x[i + 1];
				lines[i].Ends.y = y[i + 1];
				// Shifts each line sideways by offset along its left normal. Example: (0,0)-(4,0)
				// with offset 1 becomes (0,1)-(4,1).
				LineVertMove(ref lines[i], offset, offset);
			}

			//特殊处理两点线
			if (nDotCount == 2)
			{
				// A single line needs no joins: its two shifted ends are the result and its only
				// offset is 0.
				Array.Resize(ref Self.m_Dots, 2);
				Self.m_Dots[0] = lines[0].Start;
				Self.m_Dots[1] = lines[0].Ends;
				Array.Resize(ref Self.m_Offsets, 1);
				Self.m_Offsets[0] = 0;
				Array.Resize(ref Self.m_Lens, 2);
				Self.m_Lens[0] = 0;
				// The length comes from the shifted line, which equals the original line's length.
				Self.m_Lens[1] = LineLength(ref lines[0], lines[0]);
				Array.Resize(ref lines, 0);
			}
			else
			{
				// One join per interior vertex, between shifted line i and shifted line i+1.
				Vector[] IntersectPoints = new Vector[nDotCount - 2];
				int lIndex = 0;

				for (int i = 0; i < nDotCount - 2; i++)
				{
					bIntersect = false;
					// The joint is where the two shifted lines meet. lIndex counts one dot for a
					// joint and two when there is none.
					Vector intersectPoint = LineIntersect(lines[i], lines[i + 1], out bIntersect);
					if (bIntersect)
					{
						IntersectPoints[i] = intersectPoint;
						lIndex++;
					}
					else
					{
						// Marks a join without a usable intersection, so the second pass keeps
						// both the end of line i and the start of line i+1.
						IntersectPoints[i].x = 9.99999999E+08;
						lIndex += 2;
					}
				}
				// Sized from the counts gathered in the first pass.
				dots_temp = new Vector[lIndex];
				lIndex = 0;
				for (int i = 0; i < nDotCount - 2; i++)
				{
					if (IntersectPoints[i].x != 9.99999999E+08)
					{
						dots_temp[lIndex] = IntersectPoints[i];
						lIndex++;
					}
					else
					{
						// Without an intersection both shifted ends are kept, leaving a step
						// between the two lines.
						dots_temp[lIndex] = lines[i].Ends;
						lIndex++;
						dots_temp[lIndex] = lines[i + 1].Start;
						lIndex++;
					}
				}
				// The joints plus the first start and the last end.
				nDotCount = dots_temp.Length + 2;
				Array.Resize(ref Self.m_Dots, nDotCount);
				Self.m_Dots[0] = lines[0].Start;
				for (int i = 0; i < nDotCount - 2; i++)
				{
					Self.m_Dots[i + 1] = dots_temp[i];
				}
				// The last line is read before lines is resized; otherwise its end could be lost.
				Self.m_Dots[nDotCount - 1] = lines[lines.GetUpperBound(0)].Ends;
				// Lines are rebuilt between the new dots, so line i runs from m_Dots[i] to
				// m_Dots[i+1].
				Array.Resize(ref lines, nDotCount - 1);
				for (int i = 0; i < nDotCount - 1; i++)
				{
					lines[i].Start.x = Self.m_Dots[i].x;
					lines[i].Start.y = Self.m_Dots[i].y;
					lines[i].Ends.x = Self.m_Dots[i + 1].x;
					lines[i].Ends.y = Self.m_Dots[i + 1].y;
				}
				// One offset per new line, starting at 0.
				Array.Resize(ref Self.m_Offsets, nDotCount - 1);
				Self.m_Offsets[0] = 0;
				double dSumLen = 0;
				for (int i = 1; i < nDotCount - 1; i++)
				{
					dSumLen += LineLength(ref lines[i - 1], lines[i - 1]);
					Self.m_Offsets[i] = dSumLen + LineGetPosFromDot(ref lines[i], dots_temp[i - 1]);
				}
				// m_Lens must be rebuilt because the dots changed.
				DotArrayBuildLengthInfo(ref Self);
			}
		}
	

		/// <summary>
		/// 函数通过给定的参数获取弧状符号的一个点。
		/// </summary>
		/// <param name="Self">DotArray对象</param>
		/// <param name="len">弧状符号起点的长度</param>
		/// <param name="cDot">out 求出的点</param>
		/// <param name="nLine">out 弧状符号上此时的线序列</param>
		/// <param name="bLeft">位于左侧</param>
		/// <returns>true：要求的点在弧状符号的线上；false：求出的点不在弧状符号的线上。</returns>
		public bool DotArrayGetDotFromLength(ref DotArray Self, double len, out Vector cDot, out int nLine, bool bLeft)
		{
			// Maps a distance along the dot sequence to a point. Distances before the start or
			// past the end are extrapolated along the first or last segment.
			int nCount = Self.m_Lens.Length;
			Vector v1;
			double tmp;
			Vector v;
			// bLeft decides which segment a distance falling exactly on a vertex belongs to. See
			// DotArrayGetLineFromLength.
			nLine = DotArrayGetLineFromLength(Self, len, bLeft);

			switch (nLine)
			{
				// -1 means len is negative. The point is extended backwards from dot 0 along the
				// first segment's direction, and nLine is reported as 0.
				case -1:
					nLine = 0;
					v1.x = Self.m_Dots[1].x - Self.m_Dots[0].x;
					v1.y = Self.m_Dots[1].y - Self.m_Dots[0].y;
					VectorNormal(ref v1);
					cDot.x = Self.m_Dots[0].x + v1.x * len;
					cDot.y = Self.m_Dots[0].y + v1.y * len;
					return false;
				// -2 means len is past the total length. The point is extended beyond the last dot
				// by the surplus, and nLine is the last segment.
				case -2:
					nLine = nCount - 2;
					v1.x = Self.m_Dots[nCount - 1].x - Self.m_Dots[nCount - 2].x;
					v1.y = Self.m_Dots[nCount - 1].y - Self.m_Dots[nCount - 2].y;
					VectorNormal(ref v1);
					// tmp is the surplus beyond the total length.
					tmp = len - Self.m_Lens[Self.m_Lens.GetUpperBound(0)];
					cDot.x = Self.m_Dots[nCount - 1].x + v1.x * tmp;
					cDot.y = Self.m_Dots[nCount - 1].y + v1.y * tmp;
					return false;
				default:
					// Linear interpolation weighted by length: (Dots[n]·(L[n+1]−len) +
					// Dots[n+1]·(len−L[n])) / (L[n+1]−L[n]). Example: dots (0,0),(3,4), lens 0 and
					// 5, len 2 gives (1.2, 1.6).
					tmp = Self.m_Lens[nLine + 1] - len;
					v.x = Self.m_Dots[nLine].x * tmp;
					v.y = Self.m_Dots[nLine].y * tmp;
					tmp = len - Self.m_Lens[nLine];
					v.x = v.x + Self.m_Dots[nLine + 1].x * tmp;
					v.y = v.y + Self.m_Dots[nLine + 1].y * tmp;
					tmp = Self.m_Lens[nLine + 1] - Self.m_Lens[nLine];
					// A zero-length segment divides by 1 instead of by 0.
					if (tmp == 0)
					{
						tmp = 1;
					}
					else
					{
						tmp = 1 / tmp;
					}
					// tmp now holds the reciprocal of the segment length.
					cDot.x = v.x * tmp;
					cDot.y = v.y * tmp;
					return true;
			}
		}

		/// <summary>
		/// 函数计算弧状符号的线段与水平线的夹角。
		/// </summary>
		/// <param name="Self">DotArray对象</param>
		/// <param name="i">弧状符号的线段的索引</param>
		/// <returns>线段与水平线的夹角</returns>
		public double DotArrayGetLineAngle(ref DotArray Self, int i)
		{
			// An index outside the valid segments returns 0, not an error.
			if (i < 0 || i >= Self.m_Dots.Length - 1)
			{
				return 0;
			}
			Vector vector;
			vector.x = Self.m_Dots[i + 1].x - Self.m_Dots[i].x;
			vector.y = Self.m_Dots[i + 1].y - Self.m_Dots[i].y;
			// The direction in radians within (−π, π], measured from +X.
			return System.Math.Atan2(vector.y, vector.x);
		}

		/// <summary>
		/// 函数从指定的长度获取所在线的索引。
		/// </summary>
		/// <param name="dotArray">声明弧状符号几何点阵</param>
		/// <param name="len">长度</param>
		/// <param name="bLeft">位于左侧</param>
		/// <returns>线的索引</returns>
		public int DotArrayGetLineFromLength(DotArray dotArray, double len, bool bLeft)
		{
			// Returns the index of the segment holding distance len: -1 when negative, -2 beyond
			// the total, otherwise the segment index.
			int tmpmin, tmpmax, mid, Up, Down;
			bool bFlag;
			int index = 0;
			// Zero maps to segment 0 whatever bLeft says.
			if (len == 0)
			{
				index = 0;
				return index;
			}
			if (len < 0)
			{
				index = -1;
				return index;
			}
			// Up is the last index of m_Lens, whose value is the total length.
			Up = dotArray.m_Lens.GetUpperBound(0);
			if (len > dotArray.m_Lens[Up])
			{
				index = -2;
				return index;
			}
			// Binary search only until both a value below and a value at or above len have been
			// seen. A short linear scan then finds the exact bracket.
			tmpmin = 0;
			tmpmax = Up;
			bFlag = false;
			Down = -1;
			Up = -1;
			// With bLeft a distance equal to a vertex length picks the segment ending there (>=).
			// Otherwise it picks the segment starting there (>). Example: lens 0, 5, 11 and len 5
			// give segment 0 with bLeft and segment 1 without.
			if (bLeft)
			{
				while (tmpmin <= tmpmax && !bFlag)
				{
					// mid is rounded, not truncated, and the loop ends as soon as both sides are
					// known.
					mid = (int)System.Math.Round((tmpmin + tmpmax) / 2.0);
					if (dotArray.m_Lens[mid] >= len)
					{
						Up = mid;
						tmpmax = mid - 1;
						if (Down != -1)
						{
							bFlag = true;
						}
					}
					else
					{
						Down = mid;
						tmpmin = mid + 1;
						if (Up != -1)
						{
							bFlag = true;
						}
					}
				}
				if (bFlag)
				{
					// Scans from the last value below len to the first one at or above it. The
					// segment index is that position minus one.
					for (mid = Down; mid <= Up; mid++)
					{
						if (dotArray.m_Lens[mid] >= len)
						{
							index = mid - 1;
							return index;
						}
					}
				}
			}
			else
			{
				while (tmpmin <= tmpmax && !bFlag)
				{
					mid = (int)System.Math.Round((tmpmin + tmpmax) / 2.0);
					// The strict comparison is the only difference from the bLeft search.
					if (dotArray.m_Lens[mid] > len)
					{
						Up = mid;
						tmpmax = mid - 1;
						if (Down != -1)
						{
							bFlag = true;
						}
					}
					else
					{
						Down = mid;
						tmpmin = mid + 1;
						if (Up != -1)
						{
							bFlag = true;
						}
					}
				}
				if (bFlag)
				{
					for (mid = Down; mid <= Up; mid++)
					{
						if (dotArray.m_Lens[mid] > len)
						{
							index = mid - 1;
							return index;
						}
					}
				}
			}
			// Reached only when the search never brackets len; segment 0 is returned.
			return index;
		}

		/// <summary>
		/// 函数求出一个点偏移值指定的点。
		/// </summary>
		/// <param name="Self">DotArray对象</param>
		/// <param name="v">点</param>
		/// <param name="i">点的索引</param>
		/// <param name="OffsetX">方向偏移值</param>
		/// <param name="OffsetY">垂直偏移值</param>
		/// <returns>偏移后的点</returns>
		public Vector DotArrayGetOffsetlDot(ref DotArray Self, Vector v, int i, double OffsetX, double OffsetY)
		{
			// Moves v by OffsetX along segment i and by OffsetY along its left normal, both
			// measured in true units.
			Vector vec;
			double len;
			vec.x = Self.m_Dots[i + 1].x - Self.m_Dots[i].x;
			vec.y = Self.m_Dots[i + 1].y - Self.m_Dots[i].y;
			len = System.Math.Sqrt(System.Math.Pow(vec.x, 2) + System.Math.Pow(vec.y, 2));
			Vector offsetdot;
			// vec / len is the unit direction; len is computed once and reused for the normal.
			offsetdot.x = v.x + vec.x / len * OffsetX;
			offsetdot.y = v.y + vec.y / len * OffsetX;
			// VectorVert turns vec 90° counterclockwise without changing its length, so dividing
			// by the same len still gives a unit normal.
			VectorVert(ref vec);
			offsetdot.x = offsetdot.x + vec.x / len * OffsetY;
			offsetdot.y = offsetdot.y + vec.y / len * OffsetY;
			return offsetdot;
		}

		/// <summary>
		/// 函数求弧状符号的一个部分。从数据数组的一部分长度求取数据的子数组。
		/// </summary>
		/// <param name="Self">DotArray对象</param>
		/// <param name="StartPosLen">数组子部分的开始点的长度</param>
		/// <param name="EndPosLen">数组子部分的结束点的长度</param>
		/// <param name="ar">out 求出的数组子部分</param>
		public void DotArrayGetSubArray(ref DotArray Self, double StartPosLen, double EndPosLen, out DotArray ar)
		{
			// ar stays default, with no dots, when the bounds are negative, exceed the total, or
			// do not satisfy start < end.
			ar = default(DotArray);
			if (StartPosLen < 0 || EndPosLen > Self.m_Lens[Self.m_Lens.GetUpperBound(0)] || EndPosLen <= StartPosLen)
			{
				return;
			}
			Vector vFirst, vEnd;
			int firstLine, endLine;
			// The start uses bLeft = false and the end uses true. A bound falling on a vertex then
			// begins or ends at that vertex without copying it twice.
			DotArrayGetDotFromLength(ref Self, StartPosLen, out vFirst, out firstLine, false);
			DotArrayGetDotFromLength(ref Self, EndPosLen, out vEnd, out endLine, true);
			// Room for the start point, the whole vertices between the two segments, and the end
			// point.
			Array.Resize(ref ar.m_Dots, System.Math.Abs(endLine - firstLine) + 2);
			ar.m_Dots[0] = vFirst;
			// Copies the vertices after the start segment's first vertex, up to and including the
			// end segment's first vertex.
			for (int i = firstLine + 1; i <= endLine; i++)
			{
				ar.m_Dots[i - firstLine] = Self.m_Dots[i];
			}
			// Example: lens 0, 5, 11 with range 5…11 gives firstLine 1 and endLine 1, so the
			// sub-array is just the two points at distances 5 and 11.
			ar.m_Dots[endLine - firstLine + 1] = vEnd;
			// Lengths in the sub-array restart at 0 from its own first point.
			DotArrayBuildLengthInfo(ref ar);
		}

		/// <summary>
		/// 函数求出指定的点在线段方向上与线段起点的长度。
		/// </summary>
		/// <param name="Self">线段结构</param>
		/// <param name="d">指定的求值的点</param>
		/// <returns>点在线段方向上与线段起点的长度</returns>
		public double LineGetPosFromDot(ref Line Self, Vector d)
		{
			// Scalar projection onto the unit direction. It can be negative or larger than the
			// segment length.
			Vector v1;
			v1.x = d.x - Self.Start.x;
			v1.y = d.y - Self.Start.y;
			Vector v0;
			v0.x = Self.Ends.x - Self.Start.x;
			v0.y = Self.Ends.y - Self.Start.y;
			VectorNormal(ref v0);
			// Dot product of the offset from Start with the unit direction.
			return v1.x * v0.x + v1.y * v0.y;
		}

		/// <summary>
		/// 函数从一个线段的距离起点的长度求出一个垂直偏移的点。
		/// </summary>
		/// <param name="Self">线段对象</param>
		/// <param name="pos">从起点开始的长度</param>
		/// <param name="height">垂直方向的偏移量</param>
		/// <returns>求得的点</returns>
		public Vector LineGetVerticalDot(ref Line Self, double pos, double height)
		{
			// Walks pos along the line from Start, then height along the left normal (−y, x).
			Vector v0;
			v0.x = Self.Ends.x - Self.Start.x;
			v0.y = Self.Ends.y - Self.Start.y;
			VectorNormal(ref v0);

			Vector dot, temp;

			temp.x = Self.Start.x + v0.x * pos;
			temp.y = Self.Start.y + v0.y * pos;


			Vector v1;
			// A counterclockwise perpendicular of the unit direction, so positive height lies to
			// the left of travel.
			v1.x = -v0.y;
			v1.y = v0.x;
			dot.x = temp.x + v1.x * height;
			dot.y = temp.y + v1.y * height;
			return dot;
		}

		/// <summary>
		/// 函数求一个线段的长度。
		/// </summary>
		/// <param name="Self">线段对象</param>
		/// <param name="l">要求长度的线段</param>
		/// <returns>线段长度</returns>
		public double LineLength(ref Line Self, Line l)
		{
			// Length of l alone.
			return System.Math.Sqrt(System.Math.Pow(l.Start.x - l.Ends.x, 2) + System.Math.Pow(l.Start.y - l.Ends.y, 2));
		}


		/// <summary>
		/// 函数将线段沿垂直方向平移。
		/// </summary>
		/// <param name="aLine">线段</param>
		/// <param name="h1">起点的垂直偏移量</param>
		/// <param name="h2">终点的垂直偏移量</param>
		public void LineVertMove(ref Line aLine, double h1, double h2)
		{
			// Shifts the start by h1 and the end by h2 along the left unit normal. Unequal values
			// tilt the line.
			Vector l;
			l.x = aLine.Ends.x - aLine.Start.x;
			l.y = aLine.Ends.y - aLine.Start.y;
			double temp;
			temp = l.x;
			// Turns the direction 90° counterclockwise before normalising it.
			l.x = -l.y;
			l.y = temp;
			VectorNormal(ref l);
			// A zero-length line has a zero normal, so it is not moved.
			aLine.Start.x = aLine.Start.x + l.x * h1;
			aLine.Start.y = aLine.Start.y + l.y * h1;
			aLine.Ends.x = aLine.Ends.x + l.x * h2;
			aLine.Ends.y = aLine.Ends.y + l.y * h2;
		}
		/// <summary>
		/// 求向量的单位向量
		/// </summary>
		/// <param name="Self"></param>
		/// <param name="d"></param>
		/// <returns></returns>
		public Vector VectorNormal(ref Vector Self, Vector d)
        {
            Vector myPoint = new Vector();
            // The square root is computed three times; a zero vector gives (0,0).
            if (System.Math.Sqrt(d.x * d.x + d.y * d.y) != 0)
            {
                myPoint.x = d.x / System.Math.Sqrt(d.x * d.x + d.y * d.y);
                myPoint.y = d.y / System.Math.Sqrt(d.x * d.x + d.y * d.y);
            }
            return myPoint;

		}

		/// <summary>
		/// 函数求出过一个DotArray对象的某个端点垂直的线上的任意一定长度的点。
		/// </summary>
		/// <param name="Self">DotArray对象</param>
		/// <param name="v">指定的点</param>
		/// <param name="t">DotArray对象的点序列的索引线</param>
		/// <param name="heigth">指定的点垂直的长度</param>
		/// <returns>指定垂直线上heigth长度的点</returns>
		public Vector DotArrayGetVerticalDot(ref DotArray Self, Vector v, int t, double heigth)
		{
			// Offsets v by heigth along the left unit normal of segment t.
			Vector v0;
			// (−dy, dx) is the direction turned 90° counterclockwise.
			v0.x = -(Self.m_Dots[t + 1].y - Self.m_Dots[t].y);
			v0.y = Self.m_Dots[t + 1].x - Self.m_Dots[t].x;
			VectorNormal(ref v0);
			v0.x = v0.x * heigth;
			v0.y = v0.y * heigth;
			Vector v1;
			v1.x = v.x + v0.x;
			v1.y = v.y + v0.y;
			return v1;
		}

		/// <summary>
		/// 函数求出一个弧状符号上的一个线段。
		/// 方法主要是求出从某一点开始的一定长度值指定的新的开始点和结束点。
		/// </summary>
		/// <param name="Self">DotArray对象</param>
		/// <param name="len">从起点开始的长度</param>
		/// <param name="Start">out 求出的新的开始点</param>
		/// <param name="Ends">out 求出的新的结束点</param>
		/// <returns>true:求出的结束点距离起点的长度小于要求的符号的总长度；false：求出的结束点距离起点的长度等于要求的符号的总长度。</returns>
		public bool DotArrayMoveTraceDot(ref DotArray Self, double len, out double Start, out double Ends)
        {
            // Advances the cursor m_TraceDot by len along the dots and reports the covered
            // interval. The cursor persists in Self between calls.
            double dSumLen;
            bool result = false;
            // A negative step leaves the cursor where it is and reports an empty interval.
            if (len < 0)
            {
                Start = 0;
                Ends = 0;
                return false;
            }
            // The total length is the last cumulative entry.
            dSumLen = Self.m_Lens[Self.m_Lens.GetUpperBound(0)];
            // A step that would reach or pass the end is clamped to the end and returns false.
            // Example: total 11 and cursor 10 with len 2 give Start 10, Ends 11 and false.
            if (Self.m_TraceDot + len >= dSumLen)
            {
                Start = Self.m_TraceDot;
                Ends = dSumLen;
                Self.m_TraceDot = Ends;
                Self.m_nTraceLine = DotArrayGetLineFromLength(Self, Self.m_TraceDot, false);
                result = false;
            }
            else
            {
                // A normal step: example cursor 8 with len 2 gives Start 8, Ends 10, true, and a
                // cursor of 10.
                Start = Self.m_TraceDot;
                Self.m_TraceDot = Self.m_TraceDot + len;
                Ends = Self.m_TraceDot;
                Self.m_nTraceLine = DotArrayGetLineFromLength(Self, Self.m_TraceDot, false);
                result = true;
            }
            return result;
        }

		/// <summary>
		/// 函数用计算浮点数的算术余数。
		/// </summary>
		/// <param name="A">被除数</param>
		/// <param name="B">除数</param>
		/// <returns>求的算术的余数</returns>
		public double fmod(double A, double B)
		{

			// The sign of B is ignored, and a zero divisor is treated as 1.
			if (B < 0)
			{
				B *= -1;
			}
			if (B == 0)
			{
				B = 1;
			}
			double quotient = A / B;
			// The (int) cast truncates toward zero, so the remainder takes A's sign. Example:
			// fmod(7.5, 2) = 1.5 and fmod(-7.5, 2) = -1.5.
			quotient = (int)quotient;
			if (A > 0 && quotient < 0)
			{
				quotient++;
			}
			return A - quotient * B;
		}


		/// <summary>
		/// 函数求两条直线的夹角
		/// </summary>
		/// <param name="Line1">直线</param>
		/// <param name="Line2">直线</param>
		/// <returns></returns>
		public double GetAngle(Line Line1, Line Line2)
		{
			try
			{
				double x1 = Line1.Start.x; double y1 = Line1.Start.y;
				double x2 = Line1.Ends.x; double y2 = Line1.Ends.y;
				double x3 = Line2.Start.x; double y3 = Line2.Start.y;
				double x4 = Line2.Ends.x; double y4 = Line2.Ends.y;
				// The absolute value of the dot product gives the acute angle between the lines,
				// in [0, π/2] radians. Math.Acos returns NaN rather than throwing when a
				// zero-length line makes the ratio 0/0.
				return System.Math.Acos(System.Math.Abs((x1 - x2) * (x3 - x4) + (y1 - y2) * (y3 - y4)) / (System.Math.Sqrt(System.Math.Pow(x1 - x2, 2) + System.Math.Pow(y1 - y2, 2)) * System.Math.Sqrt(System.Math.Pow(x3 - x4, 2) + System.Math.Pow(y3 - y4, 2))));
			}
            catch (Exception)
            {
                return 0;
            }
		}

		/// <summary>
		/// 函数从一条线段指定的长度求得一个点。
		/// </summary>
		/// <param name="Self">线段对象</param>
		/// <param name="pos">指定的求值的长度</param>
		/// <returns>求的点</returns>
		public Vector LineGetDotFromPos(ref Line Self, double pos)
		{
			// Point at distance pos from Start along the unit direction, not clamped to the
			// segment.
			Vector v0;
			v0.x = Self.Ends.x - Self.Start.x;
			v0.y = Self.Ends.y - Self.Start.y;
			VectorNormal(ref v0);
			Vector dot;
			dot.x = Self.Start.x + v0.x * pos;
			dot.y = Self.Start.y + v0.y * pos;
			return dot;
		}

		/// <summary>
		/// 函数由三个点构造一条抛物线。
		/// </summary>
		/// <param name="Self">抛物线对象</param>
		/// <param name="x1">第一个点的横坐标</param>
		/// <param name="y1">第一个点的纵坐标</param>
		/// <param name="x2">第二个点的横坐标</param>
		/// <param name="y2">第二个点的纵坐标</param>
		/// <param name="x3">第三个点的横坐标</param>
		/// <param name="y3">第三个点的纵坐标</param>
		public void ParabolaCreate(ref Parabola Self, double x1, double y1, double x2, double y2, double x3, double y3)
		{
			// Fits a parabola through three points in a frame turned so that its axis is vertical,
			// and stores it in original coordinates as a·X² + b·X + c.
			double a, b, c, d, h, i, j, k, l, m, n;
			// a, b, c here are the coefficients of the line through the first two points, used to
			// test whether the third point lies on it.
			a = y2 - y1;
			b = x1 - x2;
			c = y1 * x2 - x1 * y2;

			// An exact collinearity test. Collinear points are kept as a two-piece straight path
			// whose cumulative lengths are in t1, t2, t3.
			if (a * x3 + b * y3 + c == 0)
			{
				Self.a.x = x1;
				Self.a.y = y1;
				Self.b.x = x2;
				Self.b.y = y2;
				Self.c.x = x3;
				Self.c.y = y3;
				Self.t1 = 0;
				Self.t2 = System.Math.Sqrt(System.Math.Pow(x1 - x2, 2) + System.Math.Pow(y1 - y2, 2));
				Self.t3 = Self.t2 + System.Math.Sqrt(System.Math.Pow(x3 - x2, 2) + System.Math.Pow(y3 - y2, 2));
				Self.bOnSameLine = true;
				return;
			}
			Self.bOnSameLine = false;

			// d is the distance ratio |p1p2| / |p2p3|. (h, i) is the weighted point on p1p3 that
			// sets the direction of the parabola's axis from p2.
			d = System.Math.Sqrt((System.Math.Pow(x1 - x2, 2) + System.Math.Pow(y1 - y2, 2)) / (System.Math.Pow(x2 - x3, 2) + System.Math.Pow(y2 - y3, 2)));
            h = (x1 + d * x3) / (1 + d);
            i = (y1 + d * y3) / (1 + d);
            // j is that direction plus 3π/2; rotating by it puts the axis along the new vertical.
            j = System.Math.Atan2(i - y2, h - x2) + System.Math.PI * 3.0 / 2.0;
            k = System.Math.Sin(j);
            l = System.Math.Cos(j);
            // The three points in the turned frame are (m,n), (x,y) and (q,r), with X = x·cos +
            // y·sin and Y = y·cos − x·sin.
            m = x1 * l + y1 * k;
            n = y1 * l - x1 * k;
            double x = x2 * l + y2 * k;
            double y = y2 * l - x2 * k;
            double q = x3 * l + y3 * k;
            double r = y3 * l - x3 * k;
            // s is the common denominator of the quadratic fit Y = t·X² + u·X + v through the
            // three turned points.
            double s = (m - q) * (m - x) * (x - q);
            // s is zero when two points share an X in the turned frame; dividing by 1 instead
            // avoids infinities.
            if (s == 0)
            {
                s = 1;
            }
            // Coefficients from solving the 3×3 system in closed form.
            double t = (n * (x - q) + y * (q - m) + r * (m - x)) / s;
            double u = (n * (q * q - x * x) + y * (m * m - q * q) + r * (x * x - m * m)) / s;
            double v = (n * (x * x * q - x * q * q) + y * (m * q * q - m * m * q) + r * (m * m * x - m * x * x)) / s;
            // Rotating back gives x = X·cos − Y·sin and y = X·sin + Y·cos. With Y = tX² + uX + v
            // this yields a = (−t·sin, t·cos), b = (cos − u·sin, u·cos + sin) and c = (−v·sin,
            // v·cos).
            Self.a.x = t * -k;
            Self.a.y = t * l;
            Self.b.x = l - u * k;
            Self.b.y = u * l + k;
            Self.c.x = v * -k;
            Self.c.y = v * l;
            // t1, t2, t3 are the X positions of the three points along the turned axis;
            // ParabolaGetPointD interpolates between them.
            Self.t1 = m;
            Self.t2 = x;
            Self.t3 = q;
		}

		/// <summary>
		/// 函数求抛物线上指定参数位置的点。
		/// </summary>
		/// <param name="Self">抛物线对象</param>
		/// <param name="t">参数</param>
		/// <param name="bFirstPart">是否是第一段</param>
		/// <returns>求得的点</returns>
		public Vector ParabolaGetPointD(ref Parabola Self, double t, bool bFirstPart)
		{
			Vector v0;
			// A collinear parabola is evaluated as straight pieces a→b (first part) or b→c, by
			// linear interpolation with t from 0 to 1.
			if (Self.bOnSameLine)
			{
				if (bFirstPart)
				{
					v0 = VectorOperatorMinus(ref Self.b, Self.a);
					v0 = VectorOperatorMulti(ref v0, t);
					return VectorOperatorAdd(ref Self.a, v0);
				}
				else
				{
					v0 = VectorOperatorMinus(ref Self.c, Self.b);
					v0 = VectorOperatorMulti(ref v0, t);
					return VectorOperatorAdd(ref Self.b, v0);
				}
			}
			double dt;
			// The first part maps t from 0 to 1 onto X between the first and second points, and
			// the second part onto X between the second and third.
			if (bFirstPart)
			{
				dt = Self.t1 + t * (Self.t2 - Self.t1);
			}
			else
			{
				dt = Self.t2 + t * (Self.t3 - Self.t2);
			}
			// Evaluates a·X² + b·X + c in original coordinates.
			v0 = VectorOperatorMulti(ref Self.a, dt * dt);
			v0 = VectorOperatorAdd(ref v0, VectorOperatorMulti(ref Self.b, dt));
			return VectorOperatorAdd(ref Self.c, v0);
		}

		/// <summary>
		/// 函数实现一个矢量对象加上另一个矢量对象。
		/// </summary>
		/// <param name="Self">矢量对象</param>
		/// <param name="d">另一个矢量对象</param>
		/// <returns>二者相加后的矢量对象</returns>
		public Vector VectorOperatorAdd(ref Vector Self, Vector d)
		{
			// Component-wise sum.
			Vector tmp;
			tmp.x = Self.x + d.x;
			tmp.y = Self.y + d.y;
			return tmp;
		}

		/// <summary>
		/// 函数实现一个矢量对象乘以一个数r相乘。
		/// </summary>
		/// <param name="Self">矢量对象</param>
		/// <param name="r">乘数</param>
		/// <returns>相乘后的矢量对象</returns>
		public Vector VectorOperatorMulti(ref Vector Self, double r)
		{
			// Scales both components by r.
			Vector tmp;
			tmp.x = r * Self.x;
			tmp.y = r * Self.y;
			return tmp;
		}

		/// <summary>
		/// 函数实现两个矢量对象的相乘。
		/// </summary>
		/// <param name="Self">矢量对象</param>
		/// <param name="d">另一个矢量对象</param>
		/// <returns>相乘后的矢量对象</returns>
		public Vector VectorOperatorMulti(ref Vector Self, Vector d)
		{
			// Complex multiplication: rotates and scales Self by d. Example: (0,1)·(0,1) = (−1,0).
			Vector tmp;
			tmp.x = Self.x * d.x - Self.y * d.y;
			tmp.y = Self.x * d.y + Self.y * d.x;
			return tmp;
		}

		/// <summary>
		/// 函数实现一个矢量对象和一个数的相乘。
		/// </summary>
		/// <param name="Self">矢量对象</param>
		/// <param name="r">一个数</param>
		/// <param name="d">另一个矢量对象</param>
		/// <returns>相乘后的矢量对象</returns>
		public Vector VectorOperatorMulti(ref Vector Self, double r, Vector d)
		{
			// Returns r·d.
			Vector tmp;
			tmp.x = r * d.x;
			tmp.y = r * d.y;
			return tmp;
		}

		/// <summary>
		/// 函数实现两个矢量对象的点积。
		/// </summary>
		/// <param name="Self">矢量对象</param>
		/// <param name="d">另一个矢量对象</param>
		/// <returns>点积</returns>
		public double VectorOperatorPower(ref Vector Self, Vector d)
		{
			// Dot product.
			return Self.x * d.x + Self.y * d.y;
		}

		/// <summary>
		/// 函数实现一个矢量对象和另一个矢量对象的减法。
		/// </summary>
		/// <param name="Self">矢量对象</param>
		/// <param name="d">另一个矢量对象</param>
		/// <returns>相减后的矢量对象</returns>
		public Vector VectorOperatorMinus(ref Vector Self, Vector d)
		{
			Vector tmp;
			tmp.x = Self.x - d.x;
			tmp.y = Self.y - d.y;
			return tmp;
		}

		/// <summary>
		/// 函数实现矢量对象旋转。
		/// </summary>
		/// <param name="Self">矢量对象</param>
		/// <param name="Angle">角度</param>
		/// <returns>旋转后的矢量对象</returns>
		public Vector VectorRotate(ref Vector Self,double Angle)
		{
			double radius;
			double ang;
			radius = System.Math.Sqrt(System.Math.Pow(Self.x, 2) + System.Math.Pow(Self.y, 2));
			// Converts to polar form, adds Angle degrees counterclockwise, and converts back,
			// keeping the length.
			ang = System.Math.Atan2(Self.y, Self.x);
			ang += Angle * System.Math.PI / 180;
			Vector vector;
			vector.x = radius * System.Math.Cos(ang);
			vector.y = radius * System.Math.Sin(ang);
			return vector;
		}

		/// <summary>
		/// 函数求一个向量的垂直向量。
		/// </summary>
		/// <param name="v">向量对象</param>
		public void VectorVert(ref Vector v)
		{
			// Turns v 90° counterclockwise in place: (x, y) becomes (−y, x).
			double t = v.x;
			v.x = -v.y;
			v.y = t;
		}

		/// <summary>
		/// 函数求指定的向量的垂向量。
		/// </summary>
		/// <param name="Self">原向量</param>
		/// <param name="d">指定的向量</param>
		/// <returns>指定向量的垂向量</returns>
		public Vector VectorVert(ref Vector Self, Vector d)
		{
			// Returns d turned 90° counterclockwise.
			Vector tmp;
			tmp.x = -d.y;
			tmp.y = d.x;
			return tmp;
		}
     

		/// <summary>
		/// 函数除去相邻的重复点。
		/// </summary>
		/// <param name="nDotCount">数组元素的个数</param>
		/// <param name="x">原始点的横坐标的首地址</param>
		/// <param name="y">原始点的纵坐标的首地址</param>
		public void PreparePointDsA(ref int nDotCount, double[] x, double[] y)
		{
			// Compacts consecutive duplicate points in place; j indexes the last kept point.
			// Example: x = y = [0,0,1,1,2] becomes [0,1,2] with nDotCount 3.
			int i, j;
            j = 0;
			for (i = 1; i < nDotCount; i++)
			{
				// Only neighbours are compared, so the same point reappearing later in the
				// sequence is kept.
				if (x[i] != x[j] || y[i] != y[j])
				{
					j++;
					// Copying is skipped while no duplicate has been dropped yet.
					if (i != j)
					{
						x[j] = x[i];
						y[j] = y[i];
					}
				}
			}
			// The arrays keep their length; only nDotCount tells the caller how many entries are
			// valid.
			nDotCount = j + 1;
		}

		/// <summary>
		/// 函数将指定的折线转换成光滑曲线，在每两个点之间插入指定数量的内部点。
		/// </summary>
		/// <param name="x">几何对象的横坐标序列</param>
		/// <param name="y">几何对象的纵坐标序列</param>
		/// <param name="nDotCount">点的数量</param>
		/// <param name="m">横坐标序列</param>
		/// <param name="n">纵坐标序列</param>
		/// <param name="nAddCurveDotCount">插入的内部点的数量</param>
		public void PolylineToCurve(double[] x, double[] y, int nDotCount, out double[] m, out double[] n, int nAddCurveDotCount)
		{
			// Smooths a polyline by fitting a parabola through every three consecutive points and
			// inserting nAddCurveDotCount interpolated points between each pair of originals. The
			// original points are kept exactly.
			int i, j;
			// One parabola per interior vertex, through that vertex and its two neighbours.
			Parabola[] curves = new Parabola[nDotCount - 2];
			// Each original point plus the inserted points between each consecutive pair.
			m = new double[(nDotCount - 1) * nAddCurveDotCount + nDotCount];
			n = new double[(nDotCount - 1) * nAddCurveDotCount + nDotCount];
			for (i = 0; i < nDotCount - 2; i++)
			{
				ParabolaCreate(ref curves[i], x[i], y[i], x[i + 1], y[i + 1], x[i + 2], y[i + 2]);
			}
			int index = 0;
			// Every original point is copied first; after the last one nothing is inserted.
			for (i = 0; i < nDotCount; i++)
			{
				m[index] = x[i];
				n[index] = y[i];
				index++;
				// No inserted points follow the last point.
				if (i == nDotCount - 1)
					continue;
				Vector vector1, vector2, vector3, vector4;

                double t;
				// The first span lies only on parabola 0 and uses its first half.
				if (i == 0)
				{
					for (j = 0; j < nAddCurveDotCount; j++)
					{
						// t is spaced evenly with the ends left out. Example: 3 inserted points
						// use t = 0.25, 0.5, 0.75.
						t = (double)(j + 1) / (nAddCurveDotCount + 1);
						vector1 = ParabolaGetPointD(ref curves[i], t, true);
						m[index] = vector1.x;
						n[index] = vector1.y;
						index++;
					}
				}
				else if (i == nDotCount - 2)
				{
					for (j = 0; j < nAddCurveDotCount; j++)
					{
						t = (double)(j + 1) / (nAddCurveDotCount + 1);
						vector1 = ParabolaGetPointD(ref curves[i - 1], t, false);
						m[index] = vector1.x;
						n[index] = vector1.y;
						index++;
					}
				}
				else
				{
					// Interior spans lie on two parabolas, the previous one's second half and the
					// current one's first half, and the two are blended.
					for (j = 0; j < nAddCurveDotCount; j++)
					{
						t = (double)(j + 1) / (double)(nAddCurveDotCount + 1);
						vector2 = ParabolaGetPointD(ref curves[i - 1], t, false);
						vector3 = ParabolaGetPointD(ref curves[i], t, true);
						double u;
                        // The blend weight 3t² − 2t³ runs from 0 at t = 0 to 1 at t = 1 with zero
                        // slope at both ends. The span therefore starts on the previous parabola
                        // and ends on the current one; at t = 0.5 the weight is 0.5.
                        u= 3 * (System.Math.Pow(t, 2)) - 2 * (System.Math.Pow(t, 3));
                        // Weighted average: (1 − u)·previous + u·current.
                        vector4 = VectorOperatorMulti(ref vector2, 1 - u);
                        vector1 = VectorOperatorAdd(ref vector4, VectorOperatorMulti(ref vector3, u));
						m[index] = vector1.x;
						n[index] = vector1.y;
						index++;
					}
				}
			}
		}

		/// <summary>
		/// 函数从几何对象的横纵坐标序列中除去共线的中间点。
		/// </summary>
		/// <param name="nDotCount">数量</param>
		/// <param name="x">几何对象的横坐标序列</param>
		/// <param name="y">几何对象的纵坐标序列</param>
		public void PreparePointDsB(ref int nDotCount, ref double[] x, ref double[] y)
		{
			// Removes the middle points of collinear runs. The first point, each corner where the
			// direction changes, and the last point are kept.
			double[] tmp_x = new double[nDotCount];
			double[] tmp_y = new double[nDotCount];
			tmp_x[0] = x[0];
			tmp_y[0] = y[0];
			int i, j;
			int q = 1;
			i = 0;
			// i is the anchor of the current run and j moves forward while i, j and j+1 stay
			// collinear.
			while (i < nDotCount - 1)
			{
				j = i;
				// The 1e-6 test is on an absolute cross product, which scales with segment
				// lengths. On the first pass j equals i, the product is 0, and j always advances
				// at least once.
				while (System.Math.Abs((x[j + 1] - x[i]) * (y[j] - y[i]) - (x[j] - x[i]) * (y[j + 1] - y[i])) < 0.000001)
				{
					j++;
					if (j + 2 > nDotCount)
					{
						break;
					}
				}
				// Sets i to j − 1 so that the i++ below restarts the run at the corner j.
				i = j - 1;
				// A corner is kept unless the run reached the final point, which is appended
				// separately below.
				if (!(j + 2 > nDotCount))
				{
					tmp_x[q] = x[j];
					tmp_y[q] = y[j];
					q++;
				}
				i++;
			}

			// Example: (0,0),(1,0),(2,0),(2,1) keeps (0,0), the corner (2,0), and (2,1), so
			// nDotCount becomes 3.
			tmp_x[q] = x[nDotCount - 1];
			tmp_y[q] = y[nDotCount - 1];
			// x and y are replaced by new arrays trimmed to the kept count.
			nDotCount = q + 1;
			Array.Resize(ref x, nDotCount);
			Array.Resize(ref y, nDotCount);
			Array.Copy(tmp_x, x, nDotCount);
			Array.Copy(tmp_y, y, nDotCount);
		}
		#region 图形剪裁

		/// <summary>
		/// 通过观察范围直接剪裁几何对象，如果和可视区域相交，则可看到其相交的部分，如果不相交，则视口上没有该对象实体。
		/// </summary>
        /// <param name="aGeo">多边形</param>
        /// <param name="ViewRange">范围</param>
        public static Geometry[] ClipGeometryByRange(TALDANEX.Entities.Geometries.PolygonGeometry aGeo, TALDANEX.Types.Range ViewRange)
        {
            // The polygon's offsets are turned into absolute points, and the first point is
            // repeated at the end so the closing edge is clipped like the others.
            TALDANEX.Entities.Geometries.Point[] st = DoublesToPoint(aGeo.Vectors);

            AddPoints(ref st);
            Array.Resize(ref st, st.Length + 1);
            st[st.Length - 1] = new TALDANEX.Entities.Geometries.Point(st[0].X, st[0].Y, st[0].Z);

            // Each visible run is recorded as its start index in start and its point count in
            // lens.
            int[] lens = new int[0];                                                                       //线段的长度集合
            int[] start = new int[0];                                                                      //线段的元素个数集合
            // b[i] marks points inside the range, plus the two ends of an outside-to-outside
            // segment that passes through the range.
            bool[] b = new bool[st.Length];
            for (int i = 0; i < st.Length; i++)
            {
                // IsInRange is inclusive, so points on the range border count as inside.
                if (IsInRange(st[i], ViewRange))
                {                                                    //都在范围之内
                    b[i] = true;
                    if (i > 0)                                                                              //处理第一点
                    {
                        // An inside point following an outside one opens a new run.
                        if (b[i - 1] == false)
                        {                                                           //如果前一点也在范围之内则长度不增加，只累加个数
                            Array.Resize(ref lens, lens.Length + 1);
                            Array.Resize(ref start, start.Length + 1);
                            start[lens.Length - 1] = i;
                        }
                    }
                    else
                    {
                        Array.Resize(ref lens, lens.Length + 1);
                        Array.Resize(ref start, start.Length + 1);
                        start[lens.Length - 1] = i;
                    }

                    // Every inside point, and the first point of a run, extends the current run by
                    // one.
                    lens[lens.Length - 1]++;
                }
                else
                {
                    if (i > 0)
                    {
                        if (!b[i - 1])
                        {
                            // Both points are outside. ValidPoints is a cheap pre-check that the
                            // segment spans a range corner in X or Y before the exact intersection
                            // is computed.
                            if (ValidPoints(new TALDANEX .Types.PointD (st[i].X ,st[i].Y ,0), 
                                new TALDANEX .Types.PointD (st[i-1].X ,st[i-1].Y ,0),
                                ViewRange))
                            {
                                TALDANEX.Entities.Geometries.Point[] INs = Intersection(st[i], st[i - 1], ViewRange);
                                // One contact point is treated as no crossing. With two or more
                                // the segment becomes a run of its own, two points long, starting
                                // at i − 1.
                                if (INs.Length > 1)
                                {                                         //如果只相交一个点我们视为没有相交
                                    b[i] = true;
                                    b[i - 1] = true;
                                    Array.Resize(ref lens, lens.Length + 1);
                                    Array.Resize(ref start, start.Length + 1);
                                    start[lens.Length - 1] = i - 1;
                                    lens[lens.Length - 1] += 2;
                                }
                            }
                        }
                    }
                }
            }

            // A single run and no point outside means nothing needs clipping, and the original
            // object itself is returned.
            if (lens.Length == 1 && Array.IndexOf(b, false) == -1)
            {                                 // 当在范围之内而且相交点为一个的时候，直接返回可以减少无谓的图形复制与UI更新。
                return new Geometry[] { aGeo };
            }

            // The output is a set of polylines even though the input was a polygon.
            TALDANEX.Entities.Geometries.PolylineGeometry[] lineOut = new PolylineGeometry[lens.Length];             //声明输出数组

            for (int i = 0; i < lens.Length; i++)
            {
                lineOut[i] = new PolylineGeometry();
                // Copies the run's points out of the absolute point list.
                TALDANEX.Entities.Geometries.Point[] pList = new TALDANEX.Entities.Geometries.Point[lens[i]];                                // 每个线段的元素集合
                Array.Copy(st, start[i], pList, 0, pList.Length);
                // A run that starts outside must be one of the two-point crossing runs; it is
                // replaced by its intersection points with the range.
                if (!IsInRange(pList[0], ViewRange))
                {
                    // Intersection lists hits in a fixed edge order (bottom, right, top, left),
                    // not in order along the segment.
                    TALDANEX.Entities.Geometries.Point[] INTs = Intersection(pList[0], pList[1], ViewRange);
                    if (INTs.Length >= 2)
                    {                                       // 如果只相交一个点我们视为没有相交
                        pList = INTs;
                        MinusPointDs(ref pList);
                        lineOut[i].Vectors = PointsToDoubles(pList);
                    }
                    else
                        continue;
                }
                else
                {
                    // A run preceded by an outside point gets that point's entry crossing
                    // prepended.
                    TALDANEX.Entities.Geometries.Point[] INTs1 = new TALDANEX.Entities.Geometries.Point[0];                  // 求出前一点和本线分段的第一点与剪切框的交点
                    if (start[i] > 0)                                                           // 如果线段起点不是最开始的点
                        INTs1 = Intersection(st[start[i] - 1], pList[0], ViewRange);
                    TALDANEX.Entities.Geometries.Point[] combineP = new TALDANEX.Entities.Geometries.Point[0];               //拷贝完需要的点之后结果点
                    // A run that does not end at the final point gets its exit crossing, toward
                    // the next point, appended.
                    if (pList[pList.Length - 1] != st[st.Length - 1])
                    {                             // 如果线段终点不是最后的点
                        // start[i] + pList.Length is the index of the point right after the run.
                        TALDANEX.Entities.Geometries.Point[] INTs2 = Intersection(pList[pList.Length - 1], st[start[i] + pList.Length], ViewRange);   // 求出本线分段的最后一点和后一点与剪切框的交点
                        combineP = new TALDANEX.Entities.Geometries.Point[lens[i] + INTs1.Length + INTs2.Length];
                        Array.Copy(INTs1, combineP, INTs1.Length);
                        Array.Copy(pList, 0, combineP, INTs1.Length, pList.Length);
                        Array.Copy(INTs2, 0, combineP, INTs1.Length + pList.Length, INTs2.Length);
                    }
                    else
                    {
                        combineP = new TALDANEX.Entities.Geometries.Point[lens[i] + INTs1.Length];
                        Array.Copy(INTs1, combineP, INTs1.Length);
                        Array.Copy(pList, 0, combineP, INTs1.Length, pList.Length);
                    }

                    // Back to the first-absolute, rest-relative form before storing.
                    MinusPointDs(ref combineP);
                    lineOut[i].Vectors = PointsToDoubles(combineP);
                }
            }
            return lineOut;


        }
        /// <summary>
		/// 按范围剪裁折线
		/// </summary>
		/// <param name="aGeo">指定的折线</param>
        /// <param name="ViewRange">指定的范围</param>
        public static Geometry[] ClipGeometryByRange(TALDANEX.Entities.Geometries.PolylineGeometry aGeo, TALDANEX.Types.Range ViewRange)
        {
            // Polyline version of the clip. There is no closing point, so the last vertex ends the
            // final run.
            TALDANEX.Entities.Geometries.Point[] st = DoublesToPoint(aGeo.Vectors);

            AddPoints(ref st);
            int[] lens = new int[0];                                                                       //线段的长度集合
            int[] start = new int[0];                                                                      //线段的元素个数集合
            bool[] b = new bool[st.Length];
            // The same run detection as for polygons: inside points extend a run, and an outside
            // pair crossing the range forms a two-point run.
            for (int i = 0; i < st.Length; i++)
            {
                if (IsInRange(st[i], ViewRange))
                {                                                    //都在范围之内
                    b[i] = true;
                    if (i > 0)                                                                              //处理第一点
                    {
                        if (b[i - 1] == false)
                        {                                                           //如果前一点也在范围之内则长度不增加，只累加个数
                            Array.Resize(ref lens, lens.Length + 1);
                            // start is sized from lens.Length after lens has grown. Only the first
                            // lens.Length entries are ever read.
                            Array.Resize(ref start, lens.Length + 1);
                            start[lens.Length - 1] = i;
                        }
                    }
                    else
                    {
                        Array.Resize(ref lens, lens.Length + 1);
                        Array.Resize(ref start, lens.Length + 1);
                        start[lens.Length - 1] = i;
                    }

                    lens[lens.Length - 1]++;
                }
                else
                {
                    if (i > 0)
                    {
                        if (!b[i - 1])
                        {
                            if (ValidPoints(new TALDANEX.Types.PointD(st[i].X, st[i].Y, 0),
                                new TALDANEX.Types.PointD(st[i - 1].X, st[i - 1].Y, 0),
                                ViewRange))
                            {
                                TALDANEX.Entities.Geometries.Point[] INs = Intersection(st[i], st[i - 1], ViewRange);
                                if (INs.Length > 1)
                                {                                         //如果只相交一个点我们视为没有相交
                                    b[i] = true;
                                    b[i - 1] = true;
                                    Array.Resize(ref lens, lens.Length + 1);
                                    Array.Resize(ref start, lens.Length + 1);
                                    start[lens.Length - 1] = i - 1;
                                    lens[lens.Length - 1] += 2;
                                }
                            }
                        }
                    }
                }
            }

            // Everything is inside in a single run, so the input is returned as is.
            if (lens.Length == 1 && Array.IndexOf(b, false) == -1)
            {                                 // 当在范围之内而且相交点为一个的时候，直接返回可以减少无谓的图形复制与UI更新。
                return new Geometry[] { aGeo };
            }

            TALDANEX.Entities.Geometries.PolylineGeometry[] lineOut = new PolylineGeometry[lens.Length];             //声明输出数组

            for (int i = 0; i < lens.Length; i++)
            {
                lineOut[i] = new PolylineGeometry();
                TALDANEX.Entities.Geometries.Point[] pList = new TALDANEX.Entities.Geometries.Point[lens[i]];                                // 每个线段的元素集合
                Array.Copy(st, start[i], pList, 0, pList.Length);
                // A run starting outside is one of the crossing runs and is replaced by its two or
                // more intersection points.
                if (!IsInRange(pList[0], ViewRange))
                {
                    // Only the first two points of such a run are used; they are the outside pair
                    // recorded above.
                    TALDANEX.Entities.Geometries.Point[] INTs = Intersection(pList[0], pList[1], ViewRange);
                    if (INTs.Length >= 2)
                    {                                       // 如果只相交一个点我们视为没有相交
                        pList = INTs;
                        MinusPointDs(ref pList);
                        lineOut[i].Vectors = PointsToDoubles(pList);
                    }
                    else
                        continue;
                }
                else
                {
                    // Entry crossing with the point before the run, when the run does not start at
                    // the first point.
                    TALDANEX.Entities.Geometries.Point[] INTs1 = new TALDANEX.Entities.Geometries.Point[0];                  // 求出前一点和本线分段的第一点与剪切框的交点
                    if (start[i] > 0)                                                           // 如果线段起点不是最开始的点
                        INTs1 = Intersection(st[start[i] - 1], pList[0], ViewRange);
                    TALDANEX.Entities.Geometries.Point[] combineP = new TALDANEX.Entities.Geometries.Point[0];               //拷贝完需要的点之后结果点
                    // Exit crossing with the point after the run, unless the run ends at the last
                    // point.
                    if (pList[pList.Length - 1] != st[st.Length - 1])
                    {                             // 如果线段终点不是最后的点
                        TALDANEX.Entities.Geometries.Point[] INTs2 = Intersection(pList[pList.Length - 1], st[start[i] + pList.Length], ViewRange);   // 求出本线分段的最后一点和后一点与剪切框的交点
                        combineP = new TALDANEX.Entities.Geometries.Point[lens[i] + INTs1.Length + INTs2.Length];
                        Array.Copy(INTs1, combineP, INTs1.Length);
                        Array.Copy(pList, 0, combineP, INTs1.Length, pList.Length);
                        Array.Copy(INTs2, 0, combineP, INTs1.Length + pList.Length, INTs2.Length);
                    }
                    else
                    {
                        combineP = new TALDANEX.Entities.Geometries.Point[lens[i] + INTs1.Length];
                        Array.Copy(INTs1, combineP, INTs1.Length);
                        Array.Copy(pList, 0, combineP, INTs1.Length, pList.Length);
                    }

                    // Stored as offsets from the first point, as PolylineGeometry expects.
                    MinusPointDs(ref combineP);
                    lineOut[i].Vectors = PointsToDoubles(combineP);
                }
            }
            return lineOut;
        }

		/// <summary>
		/// 求某个点是否在一个盒子里
		/// </summary>
		/// <param name="vector"></param>
		/// <param name="range"></param>
		/// <returns></returns>
		public static bool IsInRange(TALDANEX.Entities.Geometries.Point vector, TALDANEX.Types.Range range)
		{
			// Inclusive on all four sides.
			return (vector.X <= range.XHigh) && (vector.Y <= range.YHigh) &&
				(vector.X >= range.XLow) && (vector.Y >= range.YLow);
		}
		/// <summary>
		/// 测试两个点是否有效
		/// </summary>
		/// <param name="p1"></param>
		/// <param name="p2"></param>
		/// <param name="range"></param>
		/// <returns></returns>
		public static bool ValidPoints(TALDANEX.Types.PointD p1, TALDANEX.Types.PointD p2, TALDANEX.Types.Range range)
		{
			// True when the segment strictly straddles the X or the Y of any range corner. This is
			// a loose filter, not an intersection test.
			if (IsInRange(p1, p2, new TALDANEX.Types.PointD(range.XLow, range.YLow, 0)))
			{
				return true;
			}
			else if (IsInRange(p1, p2, new TALDANEX.Types.PointD(range.XHigh, range.YLow, 0)))
			{
				return true;
			}
			else if (IsInRange(p1, p2, new TALDANEX.Types.PointD(range.XLow, range.YHigh, 0)))
			{
				return true;
			}
			else if (IsInRange(p1, p2, new TALDANEX.Types.PointD(range.XHigh, range.YHigh, 0)))
			{
				return true;
			}
			return false;
		}
		/// <summary>
		/// 判断指定的点是否位于两个点之间（按X或按Y）
		/// </summary>
		/// <param name="p1"></param>
		/// <param name="p2"></param>
		/// <param name="range"></param>
		/// <returns></returns>
		public static bool IsInRange(TALDANEX.Types.PointD p1, TALDANEX.Types.PointD p2, TALDANEX.Types.PointD range)
		{
			// True when the coordinate lies strictly between the two points in X, or strictly
			// between them in Y.
			return (p1.X < range.X && p2.X > range.X) || (p1.Y < range.Y && p2.Y > range.Y) ||
				(p2.X < range.X && p1.X > range.X) || (p2.Y < range.Y && p1.Y > range.Y);
		}

		/// <summary>
		/// 求一个盒子和线段的相交点
		/// </summary>
		/// <param name="p1"></param>
		/// <param name="p2"></param>
		/// <param name="range"></param>
		/// <returns></returns>
		public static TALDANEX.Entities.Geometries.Point[] Intersection(TALDANEX.Entities.Geometries.Point p1, TALDANEX.Entities.Geometries.Point p2,
			TALDANEX.Types.Range range)
		{
			// Tests the segment against the bottom, right, top and left edges in that fixed order.
			// A segment through a corner may be reported by both edges that meet there.
			TALDANEX.Entities.Geometries.Point[] points = new TALDANEX.Entities.Geometries.Point[0];
			TALDANEX.Entities.Geometries.Point p = Intersection(p1, p2, new TALDANEX.Types.PointD(range.XLow, range.YLow, 0), new TALDANEX.Types.PointD(range.XHigh, range.YLow, 0));
			TALDANEX.Entities.Geometries.Point p3 = Intersection(p1, p2, new TALDANEX.Types.PointD(range.XHigh, range.YLow, 0), new TALDANEX.Types.PointD(range.XHigh, range.YHigh, 0));
			TALDANEX.Entities.Geometries.Point p4 = Intersection(p1, p2, new TALDANEX.Types.PointD(range.XLow, range.YHigh, 0), new TALDANEX.Types.PointD(range.XHigh, range.YHigh, 0));
			TALDANEX.Entities.Geometries.Point p5 = Intersection(p1, p2, new TALDANEX.Types.PointD(range.XLow, range.YLow, 0), new TALDANEX.Types.PointD(range.XLow, range.YHigh, 0));
            // Edges that return null add nothing, so the result has zero to four points.
            if (p != null)
            {
                Array.Resize(ref points, points.Length + 1);
                points[points.Length - 1] = p;
            }
            if (p3 != null)
            {
                Array.Resize(ref points, points.Length + 1);
                points[points.Length - 1] = p3;
            }
            if (p4 != null)
            {
                Array.Resize(ref points, points.Length + 1);
                points[points.Length - 1] = p4;
            }
            if (p5 != null)
            {
                Array.Resize(ref points, points.Length + 1);
                points[points.Length - 1] = p5;
            }
            return points;
            
		}
		/// <summary>
		/// 求一个盒子和线段的交点
		/// </summary>
		/// <param name="p1"></param>
		/// <param name="p2"></param>
		/// <param name="Rp1"></param>
		/// <param name="Rp2"></param>
		/// <returns></returns>
        public static TALDANEX.Entities.Geometries.Point Intersection(TALDANEX.Entities.Geometries.Point p1, TALDANEX.Entities.Geometries.Point p2,
            TALDANEX.Types.PointD Rp1, TALDANEX.Types.PointD Rp2)
        {
            //		若不相交则返回null
            //处理极端情况
            //		最左边，最上面，最下面，最右边
            if (p1.X > Rp1.X && p2.X > Rp1.X && p1.X > Rp2.X && p2.X > Rp2.X)
                return null;
            // Quick rejections: both segment points lie beyond both edge ends on the same side.
            if (p1.Y < Rp1.Y && p2.Y < Rp1.Y && p1.Y < Rp2.Y && p2.Y < Rp2.Y)
                return null;
            if (p1.X < Rp1.X && p2.X < Rp1.X && p1.X < Rp2.X && p2.X < Rp2.X)
                return null;
            if (p1.Y > Rp1.Y && p2.Y > Rp1.Y && p1.Y > Rp2.Y && p2.Y > Rp2.Y)
                return null;
            // An exact coincidence of a segment end with an edge end returns that segment point
            // itself.
            if (p1.X == Rp1.X && p1.Y == Rp1.Y)
                return p1;
            if (p2.X == Rp1.X && p2.Y == Rp1.Y)
                return p2;
            if (p1.X == Rp2.X && p1.Y == Rp2.Y)
                return p1;
            if (p2.X == Rp2.X && p2.Y == Rp2.Y)
                return p2;
            //		若线段是一个点则无交点
            //		若矩形是一个点则无交点
            if ((p1.X == p2.X && p1.Y == p2.Y) || (Rp1.X == Rp2.X && Rp1.Y == Rp2.Y))
                return null;
            //先将线段方程及矩形方程转换为X=α+βY式
            double a1 = (Rp1.Y - Rp2.Y) / (Rp1.X * Rp2.Y - Rp1.Y * Rp2.X);
            // Both lines are written as α·x + β·y = −1: (a1, a2) for the range edge and (b1, b2)
            // for the segment. Either end point satisfies its own equation.
            double b1 = (p1.Y - p2.Y) / (p1.X * p2.Y - p1.Y * p2.X);
            double a2 = (Rp2.X - Rp1.X) / (Rp1.X * Rp2.Y - Rp1.Y * Rp2.X);
            double b2 = (p2.X - p1.X) / (p1.X * p2.Y - p1.Y * p2.X);
            //		若线段共线且在矩形边界上则返回null
            //		若线段是一个点且在矩形边界上则返回null
            if ((a2 == 0 && b2 == 0) || (a1 == 0 && b1 == 0))
                return null;
            //由于是线性方程,所以交点只有一个
            double y1 = (a2 - b2) / (a1 * b2 - b1 * a2);
            // Solving the two equations, the variable y1 holds the X coordinate and x1 the Y
            // coordinate, which is why INTS.X takes y1 below.
            double x1 = (b1 - a1) / (a1 * b2 - b1 * a2);
            //处理特殊情况
            if (y1 > Rp1.X + 0.001 && y1 > Rp2.X + 0.001)
                return null;
            // Only the box edge's own extent, with a 0.001 margin, is checked here; the segment's
            // extent was covered by the rejections above.
            if (y1 < Rp1.X - 0.001 && y1 < Rp2.X - 0.001)
                return null;
            if (x1 > Rp1.Y + 0.001 && x1 > Rp2.Y + 0.001)
                return null;
            if (x1 < Rp1.Y - 0.001 && x1 < Rp2.Y - 0.001)
                return null;
            TALDANEX.Entities.Geometries.Point INTS;
            INTS = new TALDANEX.Entities.Geometries.Point();
            // X comes from y1 and Y from x1, matching how they were solved.
            INTS.X = y1;
            INTS.Y = x1;
            INTS.Z = 0;
            return INTS;
        }

		#endregion

		#endregion

	}

}

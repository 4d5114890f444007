/*
 * Extends one end of the selected line until it meets another feature. MouseDown picks the line
 * end nearer the click as V1 and its neighbouring vertex as V2, then calls IntersectFeture.
 * IntersectFeture asks intersectionPj for the crossing of the line through V2 and V1 with the view
 * border on V1's side. It then searches the features inside the box between V1 and that crossing
 * and sets V5 to a suitable intersection. When V5 is set, MouseDown moves the chosen end vertex of
 * LineStrip to it. The vector, line and corner fields are shared scratch state, written by one
 * step and read by the next.
 */
using System;
using System.Collections.Generic;
using TALDANEX.Types;
using TALDANEX.Map.MapTool;
using System.Drawing;
using TALDANEX.Map.Rendering;
using TALDANEX.Entities.Styles;
using TALDANEX.Map.Elements;
using TALDANEX.Frame;
using TALDANEX.Entities.Geometries;
using TALDANEX.Utilities;
using TALDANEX.Math;
using RenderStyle = TALDANEX.Map.Rendering.RenderStyle;

namespace TALDANEX.Plugin.MapTool
{
    public class LineIntersect : EditTool, IMapEvents, IRenderable2D
    {
        /// <summary>
        /// V1 is the end being extended, V2 the vertex next to it, V3 a fallback neighbour used
        /// when V1 and V2 coincide, and V5 the intersection that was found.
        /// </summary>
        private Vector V1, V2, V3, V5;
        /// <summary>
        /// Edge crossing chosen by intersectionPj; it keeps its previous value when no edge test
        /// passes.
        /// </summary>
        private Vector Vm;
        /// <summary>
        /// l, la, lb and lc are the top, left, right and bottom edges of the view built by
        /// getHoldView, and lv runs from V2 to V1.
        /// </summary>
        private Line l, la, lb, lc, lv;
        /// <summary>
        /// View corners in world coordinates, refreshed by getHoldView on each intersectionPj call.
        /// </summary>
        private Vector leftTopP, rightTopP, leftBottomP, rightBottomP;

        private GraphMath m_GraphMath = new GraphMath();
        private Application m_Application;
        /// <summary>
        /// The line being edited. It is excluded from the intersection search and is the element
        /// that Render and RenderStyle work on.
        /// </summary>
        private GeometryElement m_GeometryElement;
        public LineIntersect(Application Application)
            : base(Application)
        {
            m_Application = Application;

            // Requires at least one selected object when the tool is created. A first selection
            // that is not a GeometryElement leaves this field null.
            this.m_GeometryElement = m_Application.Map.SelectedObjects[0] as GeometryElement;
        }
        //计算两点之间的距离
        private double CalcLength(Vector P1, Vector P2)
        {
            // Euclidean distance in the plane: for (0,0) and (3,4) it gives 5.
            double Length = System.Math.Sqrt((P1.x - P2.x) * (P1.x - P2.x) + (P1.y - P2.y) * (P1.y - P2.y));
            return Length;
        }
        //获取延长线与view的交点
        private Vector intersectionPj()
        {
            bool bote = false;
            // The view rectangle is rebuilt first so that the edge tests use the current center
            // and extent.
            getHoldView();
            lv.Start.x = V2.x;
            lv.Start.y = V2.y;
            lv.Ends.x = V1.x;
            lv.Ends.y = V1.y;

            // A horizontal line never meets the top or bottom edge, so those edges are tested only
            // when the y values differ. Likewise, the left and right edges are tested only when
            // the x values differ.
            if (V1.y != V2.y)
            {
                Vector lineaIntersect = this.m_GraphMath.LineIntersect(lv, l, out bote);
                // A crossing counts only if it lies within the edge's span and is closer to V1
                // than to V2, which keeps it beyond V1. Example: V2 (0,0), V1 (1,1), and a top
                // edge spanning x from -5 to 5 crossed at (5,5). The distances are about 5.66 and
                // 7.07, so the crossing is kept, while a crossing at (-5,-5) would fail the
                // distance check.
                if (l.Start.x <= lineaIntersect.x && lineaIntersect.x <= l.Ends.x)
                {
                    if (CalcLength(lineaIntersect, V1) < CalcLength(lineaIntersect, V2))
                    {
                        Vm = lineaIntersect;
                    }
                }
                Vector lineaIntersect1 = this.m_GraphMath.LineIntersect(lv, lc, out bote);
                if (lc.Start.x <= lineaIntersect1.x && lineaIntersect1.x <= lc.Ends.x)
                {
                    if (CalcLength(lineaIntersect1, V1) < CalcLength(lineaIntersect1, V2))
                    {
                        Vm = lineaIntersect1;
                    }
                }
            }
            if (V1.x != V2.x)
            {
                Vector lineaIntersect2 = this.m_GraphMath.LineIntersect(lv, la, out bote);
                // The left and right edges run from top to bottom, so Ends.y is the lower bound of
                // the range check.
                if (la.Ends.y <= lineaIntersect2.y && lineaIntersect2.y <= la.Start.y)
                {
                    if (CalcLength(lineaIntersect2, V1) < CalcLength(lineaIntersect2, V2))
                    {
                        Vm = lineaIntersect2;
                    }
                }
                Vector lineaIntersect3 = this.m_GraphMath.LineIntersect(lv, lb, out bote);
                if (lb.Ends.y <= lineaIntersect3.y && lineaIntersect3.y <= lb.Start.y)
                {
                    if (CalcLength(lineaIntersect3, V1) < CalcLength(lineaIntersect3, V2))
                    {
                        Vm = lineaIntersect3;
                    }
                }

            }

            // The edges are checked in the order top, bottom, left, right, and each passing edge
            // overwrites Vm. When two edges pass, as at a corner, the later one is returned.
            return Vm;
        }
        //获取当前view
        private void getHoldView()
        {
            double centerx = m_Application.Map.ActivedMapview.CenterX;
            double centery = m_Application.Map.ActivedMapview.CenterY;
            double worldw = m_Application.Map.ActivedMapview.WorldWidth;
            double worldh = m_Application.Map.ActivedMapview.WorldHeight;

            // The world extent is centered on CenterX and CenterY. With center (0,0), width 10 and
            // height 6 the corners are (-5,3), (5,3), (-5,-3) and (5,-3).
            leftTopP.x = centerx - worldw / 2;
            leftTopP.y = centery + worldh / 2;

            rightTopP.x = centerx + worldw / 2;
            rightTopP.y = leftTopP.y;

            leftBottomP.x = leftTopP.x;
            leftBottomP.y = centery - worldh / 2;

            rightBottomP.x = rightTopP.x;
            rightBottomP.y = leftBottomP.y;

            // The top and bottom edges run left to right, and la and lb run top to bottom. The
            // range checks in intersectionPj rely on these directions.
            l.Start = leftTopP;
            l.Ends = rightTopP;

            la.Start = leftTopP;
            la.Ends = leftBottomP;

            lb.Start = rightTopP;
            lb.Ends = rightBottomP;

            lc.Start = leftBottomP;
            lc.Ends = rightBottomP;
        }
        //检查点是否在区中
        public bool GeoRectIncludePoint(PointF p, RectangleGeometry Rect)
        {
            // Treats row 0 as the minimum corner and row 1 as the maximum corner; points on the
            // border count as outside.
            bool inRect = ((p.X > Rect.Vectors[0, 0] && p.X < Rect.Vectors[1, 0]) &&
                            (p.Y > Rect.Vectors[0, 1] && p.Y < Rect.Vectors[1, 1]));
            return inRect;
        }
        //线状要素的延长获取相交的点
        private void IntersectFeture()
        {

            // V5 starts at the origin, and a zero pair is read as "no intersection found", both
            // here and in MouseDown.
            V5 = new Vector();

            double minLenth = 0;//最小的数置为原点
            List<double> Lenths = new List<double>();
            PointF[] PointElements = new PointF[0];
            PointF[] SegmentElements = new PointF[0];
            PointF[] IntersectPoints = new PointF[0];

            GeometryElement geometryElement = new GeometryElement();
            GeometryElement ReducedGeometryElement = new GeometryElement();
            RectangleGeometry rectangle = new RectangleGeometry();
            PolylineGeometry polyline = new PolylineGeometry();
            PolylineGeometry polyline1 = new PolylineGeometry();
            Vector V4 = new Vector();


            rectangle.Vectors = new double[4, 3];

            V4 = intersectionPj();//获取延长线与view的交点
            double P1, P2, minX, maxX, minY, maxY;
            // P1 and P2 receive the x range of V1 and V4, and minX and maxX receive their y range.
            P1 = V1.x > V4.x ? V4.x : V1.x;
            P2 = V1.x > V4.x ? V1.x : V4.x;
            minX = V1.y > V4.y ? V4.y : V1.y;
            maxX = V1.y > V4.y ? V1.y : V4.y;
            // A vertical or horizontal line would give a box with no width or height, so that side
            // is widened to the full view extent.
            if (V1.x == V2.x)
            {
                P1 = leftTopP.x;
                P2 = rightTopP.x;
            }
            if (V1.y == V2.y)
            {
                minX = leftBottomP.y;
                maxX = leftTopP.y;
            }
            // Rows 0, 1 and 2 of the rectangle hold the minimum corner, the maximum corner and the
            // lower-right corner, each with zero z.
            rectangle.Vectors[0, 0] = P1;
            rectangle.Vectors[0, 1] = minX;
            rectangle.Vectors[0, 2] = 0;

            rectangle.Vectors[1, 0] = P2;
            rectangle.Vectors[1, 1] = maxX;
            rectangle.Vectors[1, 2] = 0;

            rectangle.Vectors[2, 0] = P2;
            rectangle.Vectors[2, 1] = minX;
            rectangle.Vectors[2, 2] = 0;

            // Features touching the box are located once and reused in all passes.
            object[] geometry = m_Application.Map.ActivedMapview.Locate(rectangle);
            // Up to five passes, n = 1 to 5. In each pass the probe's second row is n/5 of the
            // offset from V1 to V4, so with V1 (0,0) and V4 (10,0) that row is (2,0), (4,0) and so
            // on up to (10,0). The loop stops at the first pass that yields V5.
            for (int n = 1; n < 6; n++)
            {
                double[,] vectory = new double[,] { { this.V1.x, this.V1.y, 0 }, { (V4.x - V1.x) * n / 5, (V4.y - V1.y) * n / 5,0 } };

                polyline1.Vectors = vectory;

                ReducedGeometryElement.Geometry = polyline1;
                #region 快速相交方法


                if (geometry.Length != 0)
                {
                    for (int i = 0; i < geometry.Length; i++)
                    {
                        // Each located element other than the edited line goes to LoadPoints
                        // together with the probe. LoadPoints fills the arrays passed by
                        // reference, and IntersectPoints is read below.
                        geometryElement = geometry[i] as GeometryElement;
                        //排除当前要素
                        if (m_GeometryElement == geometryElement)
                        {

                            //直接排除
                            continue;
                        }
                        //与当前要素不一样的时候添加点
                        LoadPoints(geometryElement, ReducedGeometryElement, ref PointElements, ref SegmentElements, ref IntersectPoints);
                    }
                }
                Vector Point = new Vector();

                // When no intersection points exist, nothing is set and the next pass runs.
                if (IntersectPoints.Length != 0)
                {
                    if (IntersectPoints.Length == 1)
                    {
                        //与交点等同的情况进行排除
                        var R0 = System.Math.Abs(IntersectPoints[0].X - V1.x) / m_Application.Map.ActivedMapview.DisplayScale;
                        var R1 = System.Math.Abs(IntersectPoints[0].Y - V1.y) / m_Application.Map.ActivedMapview.DisplayScale;
                        // A point is accepted only if it lies between V1 and V4 on both axes and
                        // differs from V1 by more than one DisplayScale unit on at least one axis.
                        // Example: V1 (0,0), V4 (10,0), DisplayScale 2: the point (4,0) passes
                        // with R0 = 2, while (1,0) gives R0 = 0.5 and is treated as V1 itself.
                        if (((IntersectPoints[0].X - V1.x) * (IntersectPoints[0].X - V4.x) <= 0) &&
                            ((IntersectPoints[0].Y - V1.y) * (IntersectPoints[0].Y - V4.y) <= 0) && (R0 > 1 || R1 > 1))
                        {
                            V5.x = IntersectPoints[0].X;
                            V5.y = IntersectPoints[0].Y;
                        }
                    }
                    else
                    {
                        // i_minDistance only records whether a non-zero length has been seen;
                        // minLenth is a running minimum that ignores zero lengths.
                        int i_minDistance = 0;
                        Lenths.Clear();
                        for (int i = 0; i < IntersectPoints.Length; i++)
                        {
                            Point.x = (IntersectPoints[i].X);
                            Point.y = (IntersectPoints[i].Y);

                            double Lenth1 = CalcLength(Point, V1);
                            Lenths.Add(Lenth1);
                            if (Lenth1 != 0)
                            {
                                if (i_minDistance == 0)
                                {
                                    minLenth = Lenth1;
                                    i_minDistance++;
                                }
                                else
                                {
                                    minLenth = System.Math.Min(minLenth, Lenth1);
                                }
                            }



                            // Each point is compared with the running minimum at its own step, so
                            // a later, closer point overwrites V5. With lengths 3, 0 and 2: the
                            // first point is tested against minimum 3, the zero length is skipped,
                            // and the third is tested against minimum 2 and, if it passes,
                            // replaces V5.
                            if (Lenths[i] == minLenth)
                            {

                                var R0 = System.Math.Abs(IntersectPoints[i].X - V1.x) / m_Application.Map.ActivedMapview.DisplayScale;
                                var R1 = System.Math.Abs(IntersectPoints[i].Y - V1.y) / m_Application.Map.ActivedMapview.DisplayScale;

                                //与交点等同的情况进行排除
                                if (((IntersectPoints[i].X - V1.x) * (IntersectPoints[i].X - V4.x) <= 0) &&
                                    ((IntersectPoints[i].Y - V1.y) * (IntersectPoints[i].Y - V4.y) <= 0) && (R0 > 1 || R1 > 1))
                                {
                                    V5.x = IntersectPoints[i].X;
                                    V5.y = IntersectPoints[i].Y;
                                }
                            }
                        }
                    }
                }

                // A non-zero value in either coordinate ends the search.
                if (V5.x != 0 || V5.y != 0)
                {
                    return;
                }
                #endregion
            }

        }
        #region IRenderable2D 成员

        public void Initialize(DrawArgs2D drawArgs)
        {
        }

        public bool IsInitialized
        {
            get
            {
                // Always reports that it is initialized; the setter ignores its value.
                return true;
            }
            set
            {
            }
        }
        public void Render(DrawArgs2D drawArgs)
        {
            // Draws the edited line through the base Paint only while it is visible and in edit
            // mode.
            if (!m_GeometryElement.Visible) return;
            if (m_GeometryElement.IsEdit)
            {
                Paint(drawArgs);
            }
        }
        public RenderStyle RenderStyle
        {
            get
            {
                // Reads and writes of the render style go straight to the edited element.
                return this.m_GeometryElement.RenderStyle;
            }
            set
            {
                this.m_GeometryElement.RenderStyle = value;
            }
        }

        public void Update(DrawArgs2D drawArgs)
        {
        }

        #endregion
        #region IMapEvents 成员

        public void MouseClick(Object sender, MapEventArgs mapEventArgs)
        {
        }
        public void MouseDoubleClick(Object sender, MapEventArgs mapEventArgs)
        {
        }
        public void MouseDown(Object sender, MapEventArgs mapEventArgs)
        {
            PointF worldLocation;
            // Only a left press on a non-empty LineStrip does anything, and the click position
            // becomes CatchPointFAtFeature.
            if (mapEventArgs.Button == System.Windows.Forms.MouseButtons.Left && LineStrip != null && LineStrip.Length != 0)
            {
                worldLocation = new PointF((float)mapEventArgs.WorldX, (float)mapEventArgs.WorldY);
                CatchPointFAtFeature = worldLocation;

                // A strip whose first and last vertices are equal is closed and has no free end,
                // so it is left alone.
                if (LineStrip[0] != LineStrip[LineStrip.Length - 1])
                {
                    double s1 = (System.Math.Sqrt((double)((worldLocation.X - LineStrip[0].X) * (worldLocation.X - LineStrip[0].X) +
                                             (worldLocation.Y - LineStrip[0].Y) * (worldLocation.Y - LineStrip[0].Y))));
                    double s2 = (System.Math.Sqrt((double)((worldLocation.X - LineStrip[LineStrip.Length - 1].X) * (worldLocation.X - LineStrip[LineStrip.Length - 1].X) +
                                             (worldLocation.Y - LineStrip[LineStrip.Length - 1].Y) * (worldLocation.Y - LineStrip[LineStrip.Length - 1].Y))));

                    // The end closer to the click is extended, and ties go to the first vertex.
                    // With a click at (1,0), first vertex (0,0) and last vertex (10,0): s1 = 1 and
                    // s2 = 9, so V1 is vertex 0 and V2 is vertex 1.
                    if (s1 <= s2)
                    {
                        this.V1.x = LineStrip[0].X;
                        this.V1.y = LineStrip[0].Y;

                        this.V2.x = LineStrip[1].X;
                        this.V2.y = LineStrip[1].Y;
                    }
                    else
                    {
                        this.V1.x = LineStrip[LineStrip.Length - 1].X;
                        this.V1.y = LineStrip[LineStrip.Length - 1].Y;

                        this.V2.x = LineStrip[LineStrip.Length - 2].X;
                        this.V2.y = LineStrip[LineStrip.Length - 2].Y;
                    }

                    // When the end vertex is repeated, the next vertex further in becomes V2 so
                    // that the line direction is defined.
                    if ((V1.x == V2.x) && (V1.y == V2.y))
                    {
                        if (s1 <= s2)
                        {
                            V3.x = LineStrip[2].X;
                            V3.y = LineStrip[2].Y;
                        }
                        if (s1 > s2)
                        {
                            V3.x = LineStrip[LineStrip.Length - 3].X;
                            V3.y = LineStrip[LineStrip.Length - 3].Y;
                        }
                        V2 = V3;
                    }

                    IntersectFeture();

                    // The end vertex is moved only when both coordinates of V5 are non-zero.
                    if ((V5.x != 0) && (V5.y != 0))
                    {
                        if (s1 <= s2)
                        {
                            LineStrip[0].X =(float) V5.x;
                            LineStrip[0].Y = (float)V5.y;
                        }
                        else
                        {
                            LineStrip[LineStrip.Length - 1].X =(float) V5.x;
                            LineStrip[LineStrip.Length - 1].Y = (float)V5.y;
                        }
                    }
                }
            }

        }
        public void MouseEnter(Object sender, MapEventArgs mapEventArgs)
        {
        }
        public void MouseHover(Object sender, MapEventArgs mapEventArgs)
        {
        }
        public void MouseLeave(Object sender, MapEventArgs mapEventArgs)
        {
        }
        public void MouseMove(Object sender, MapEventArgs mapEventArgs)
        {
            // Shows the usage hint on every mouse move.
            m_Application.UI.ShowMessage("单击延长到交点，右键提交 取消");
        }
        public void MouseUp(Object sender, MapEventArgs mapEventArgs)
        {
        }
        #endregion
    }
}

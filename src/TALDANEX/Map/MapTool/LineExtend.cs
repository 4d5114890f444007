/*
 * Lets the user lengthen a line feature by dragging its first or last vertex outward along the
 * direction of its end segment. MouseDown hit-tests both ends against the cursor in window
 * coordinates and saves the grabbed end's starting position in pX and pY. While isDown is set,
 * MouseMove passes the cursor and the end segment to GraphMath.GetVerticalofLine and moves the
 * vertex to the returned point only when that point lies beyond the saved position. MouseUp ends
 * the drag. Paint draws the line and its end markers, and Render calls it only while the element
 * is visible and being edited.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using TALDANEX.Controls;
using TALDANEX.Entities;
using TALDANEX.Map;
using TALDANEX.Map.Elements;
using TALDANEX.Map.Layers;
using TALDANEX.Map.Rendering;
using TALDANEX.Math;
using TALDANEX.Types;

namespace TALDANEX.Map.MapTool
{
    /// <summary>
    /// Besides handling map mouse events, the tool draws itself through Render and Paint.
    /// </summary>
    public class LineExtend : EditTool, IMapEvents, IRenderable2D
    {
        /// <summary>
        /// End segment used by MouseMove: Start is the neighbouring vertex and Ends is the vertex
        /// being dragged. It is refilled on every move.
        /// </summary>
        Line line;
        private MapEdit m_MapEdit;
        public MapEdit CMapEdit
        {
            get { return m_MapEdit; }
            set { m_MapEdit = value; }
        }
        /// <summary>
        /// Last cursor position in world coordinates, set by MouseDown and MouseMove and passed to
        /// GetVerticalofLine.
        /// </summary>
        private System.Drawing.PointF CursorPoint;
        private TALDANEX.Map.Elements.GeometryElement oldGeometryElement = new TALDANEX.Map.Elements.GeometryElement();
        private TALDANEX.Frame.Application m_Application;
        /// <summary>
        /// Set by MouseDown whenever LineStrip is not null, even if no end vertex was hit, and
        /// cleared by MouseUp. MouseMove uses it to choose between dragging and hover feedback.
        /// </summary>
        private bool isDown;

        /// <summary>
        /// World position of the grabbed end vertex at MouseDown. The drag tests compare against
        /// it, so an end can only move beyond where it started. If MouseDown hits no end, these
        /// keep their previous values.
        /// </summary>
        private double pX;
        private double pY;

        /// <summary>
        /// The application is kept to reach the active map view for cursors, repaints and status
        /// messages.
        /// </summary>
        public LineExtend(TALDANEX.Frame.Application Application)
            : base(Application)
        {
            m_Application = Application;
        }

        /// <summary>
        /// 获取鼠标下离指定点最近的点或边段
        /// </summary>
        /// <param name="P">指定的屏幕点</param>
        /// <param name="PointIndex">返回最近点索引</param>
        /// <param name="SegIndex">返回最近的段索引</param>
        protected override void GetNearest(System.Drawing.PointF P, out int PointIndex, out int SegIndex)
        {
            // SegIndex is never assigned below, so callers always get -1 for it. PointIndex stays
            // -1 unless an end vertex lies within LocateTolerance.
            PointIndex = -1; SegIndex = -1;
            if (LineStrip != null)
            {
                try
                {
                    // Only the two ends of pts are tested against the window point P, and a tie
                    // goes to the start. Example with tolerance 5: d1 = 3, d2 = 3 gives 0; d1 = 8,
                    // d2 = 4 gives the last index; d1 = 8, d2 = 9 gives -1.
                    double d1 = EditTool.CalcLength(pts[0], P);
                    double d2 = EditTool.CalcLength(pts[pts.Length - 1], P);
                    if (d1 <= d2 && d1 <= LocateTolerance)
                    {
                        m_Application.Map.ActivedMapview.Cursor = TALDANEX.Map.View.MapViewCursors.EndP;

                        PointIndex = 0;
                        return;
                    }
                    if (d2 < d1 && d2 <= LocateTolerance)
                    {
                        m_Application.Map.ActivedMapview.Cursor = TALDANEX.Map.View.MapViewCursors.EndP;
                        PointIndex = pts.Length - 1; return;
                    }
                    // Reached only when neither end is close enough; the view is then asked to
                    // repaint.
                    m_Application.Map.ActivedMapview.Renderable.IsRender = true;
                }
                catch { }
            }
        }

        /// <summary>
        /// 绘制线要素及其端点
        /// </summary>
        public override void Paint(TALDANEX.Map.Rendering.DrawArgs2D DrawArgs)
        {
            try
            {
                if (LineStrip == null || LineStrip.Length == 0)
                    return;
                // The draw arguments and current matrix are stored in drawArgs and m_Matrix, and
                // TransformToWindow runs before pts is read.
                drawArgs = DrawArgs;
                TransformToWindow(); //坐标变换
                m_Matrix = DrawArgs.Graphics.Transform.Clone();

                Matrix mtxPre = DrawArgs.Graphics.Transform.Clone();
                System.Drawing.Graphics g = DrawArgs.Graphics;
                System.Drawing.Drawing2D.Matrix mtx = g.Transform.Clone();
                // With an identity transform, pts is drawn as pixel positions. The saved mtxPre is
                // restored at the end.
                g.Transform = new System.Drawing.Drawing2D.Matrix();
                g.SmoothingMode = SmoothingMode.AntiAlias;

                DrawLine(g);//绘制线要素

                // Both end markers are drawn in either branch. When CurrPointIndex names a vertex,
                // that vertex is also drawn as a filled circle of LocatedPointSize.
                if (CurrPointIndex >= 0 && CurrPointIndex < LineStrip.Length)
                {
                    DrawPoint(g, pts[0]);
                    DrawPoint(g, pts[pts.Length - 1]);

                    PointF pt = pts[CurrPointIndex];
                    // Integer halving centres the circle: with LocatedPointSize 7, h is 3, so the
                    // 7-pixel square starts 3 pixels left of and above the vertex.
                    int h = LocatedPointSize / 2;
                    g.DrawEllipse(new System.Drawing.Pen(LocatedPointColor), new Rectangle((int)(pt.X - h), (int)(pt.Y - h), LocatedPointSize, LocatedPointSize));
                    g.FillEllipse(new System.Drawing.SolidBrush(LocatedPointColor), new Rectangle((int)(pt.X - h), (int)(pt.Y - h), LocatedPointSize, LocatedPointSize));
                }
                else
                {
                    DrawPoint(g, pts[0]);
                    DrawPoint(g, pts[pts.Length - 1]);
                }
                DrawArgs.Graphics.Transform = mtxPre;
            }
            catch
            {
            }
        }

        /// <summary>
        /// 鼠标单击
        /// </summary>
        /// <param name="mapEventArgs"></param>
        public void MouseClick(object sender, MapEventArgs mapEventArgs)
        {
        }

        /// <summary>
        /// 鼠标双击  
        /// </summary>
        public void MouseDoubleClick(object sender, MapEventArgs mapEventArgs)
        {

        }

        public void MouseDown(object sender, TALDANEX.Types.MapEventArgs mapEventArgs)
        {
            // The world cursor is kept for dragging, while the window position is used for
            // hit-testing against pts.
            CursorPoint.X = (float)(mapEventArgs.WorldX);
            CursorPoint.Y = (float)(mapEventArgs.WorldY);
            if (LineStrip != null)
            {
                GetNearest(new System.Drawing.PointF
                    ((float)mapEventArgs.WindowX, (float)mapEventArgs.WindowY), out CurrPointIndex, out CurrSegmentIndex);

                isDown = true;

                // Records the original position of the grabbed end. With a single-vertex strip,
                // both tests match the same vertex.
                if (CurrPointIndex == 0)
                {
                    pX = LineStrip[0].X;
                    pY = LineStrip[0].Y;
                }
                if (CurrPointIndex == LineStrip.Length - 1)
                {
                    pX = LineStrip[LineStrip.Length - 1].X;
                    pY = LineStrip[LineStrip.Length - 1].Y;
                }
            }
        }

        /// <summary>
        /// 鼠标进入  
        /// </summary>
        public void MouseEnter(object sender, MapEventArgs mapEventArgs)
        {
        }

        /// <summary>
        /// 鼠标悬停  
        /// </summary>
        public void MouseHover(object sender, MapEventArgs mapEventArgs)
        {
        }

        /// <summary>
        /// 鼠标离开  
        /// </summary>
        public void MouseLeave(object sender, MapEventArgs mapEventArgs)
        {
        }

        public void MouseMove(object sender, TALDANEX.Types.MapEventArgs mapEventArgs)
        {
            System.Drawing.PointF hitPoint = new System.Drawing.PointF();
            m_Application.Map.ActivedMapview.Cursor = TALDANEX.Map.View.MapViewCursors.Mark;
            CursorPoint.X = (float)(mapEventArgs.WorldX);
            CursorPoint.Y = (float)(mapEventArgs.WorldY);

            if (isDown)
            {
                // While dragging, the status line tells the user to drag toward the extension.
                m_Application.UI.ShowMessage("选中端点，向延长线方向拖动");

                if (LineStrip != null)
                {
                    GraphMath mathod;
                    // When PointIndex is 0, line runs from the second vertex (Start) to the first
                    // (Ends), so its direction points outward past the first vertex. Both branches
                    // read a neighbour vertex, so they assume at least two vertices.
                    if (PointIndex == 0)
                    {
                        line.Start.x = LineStrip[1].X;
                        line.Start.y = LineStrip[1].Y;
                        line.Ends.x = LineStrip[0].X;
                        line.Ends.y = LineStrip[0].Y;
                        mathod = new GraphMath();
                        // The point returned for the cursor and this segment becomes the candidate
                        // new position of the end vertex.
                        hitPoint = mathod.GetVerticalofLine(line, CursorPoint);

                        // The test uses whichever axis the segment spans more, so a nearly
                        // vertical segment, where X barely changes, is judged by Y. For a segment
                        // from x 0 to x 10 with pX 10, a hit at x 12 is taken and one at x 8 is
                        // ignored.
                        if (System.Math.Abs(line.Ends.x - line.Start.x) >= System.Math.Abs(line.Ends.y - line.Start.y))
                        {
                            if ((pX - line.Start.x) > 0)
                            {
                                if (hitPoint.X - pX > 0)
                                {
                                    LineStrip[0].X = hitPoint.X;
                                    LineStrip[0].Y = hitPoint.Y;
                                }
                            }
                            else
                            {
                                if (hitPoint.X - pX < 0)
                                {
                                    LineStrip[0].X = hitPoint.X;
                                    LineStrip[0].Y = hitPoint.Y;
                                }
                            }
                        }
                        else
                        {
                            // Same rule on Y: if the end lies at a larger Y than Start, only hits
                            // beyond pY in that direction are taken; otherwise only smaller ones
                            // are.
                            if ((pY - line.Start.y) > 0)
                            {
                                if (hitPoint.Y - pY > 0)
                                {
                                    LineStrip[0].X = hitPoint.X;
                                    LineStrip[0].Y = hitPoint.Y;
                                }
                            }
                            else
                            {
                                if (hitPoint.Y - pY < 0)
                                {
                                    LineStrip[0].X = hitPoint.X;
                                    LineStrip[0].Y = hitPoint.Y;
                                }
                            }
                        }
                    }
                    else if (PointIndex == LineStrip.Length - 1)
                    {
                        line.Start.x = LineStrip[LineStrip.Length - 2].X;
                        line.Start.y = LineStrip[LineStrip.Length - 2].Y;
                        line.Ends.x = LineStrip[LineStrip.Length - 1].X;
                        line.Ends.y = LineStrip[LineStrip.Length - 1].Y;
                        mathod = new GraphMath();
                        hitPoint = mathod.GetVerticalofLine(line, CursorPoint);

                        // Same dominant-axis test as above, checked against the last vertex's
                        // original position.
                        if (System.Math.Abs(line.Ends.x - line.Start.x) >= System.Math.Abs(line.Ends.y - line.Start.y))
                        {
                            if ((pX - line.Start.x) > 0)
                            {
                                if (hitPoint.X - pX > 0)
                                {
                                    LineStrip[LineStrip.Length - 1].X = hitPoint.X;
                                    LineStrip[LineStrip.Length - 1].Y = hitPoint.Y;
                                }
                            }
                            else
                            {
                                if (hitPoint.X - pX < 0)
                                {
                                    LineStrip[LineStrip.Length - 1].X = hitPoint.X;
                                    LineStrip[LineStrip.Length - 1].Y = hitPoint.Y;
                                }
                            }
                        }
                        else
                        {
                            if ((pY - line.Start.y) > 0)
                            {
                                if (hitPoint.Y - pY > 0)
                                {
                                    LineStrip[LineStrip.Length - 1].X = hitPoint.X;
                                    LineStrip[LineStrip.Length - 1].Y = hitPoint.Y;
                                }
                            }
                            else
                            {
                                if (hitPoint.Y - pY < 0)
                                {
                                    LineStrip[LineStrip.Length - 1].X = hitPoint.X;
                                    LineStrip[LineStrip.Length - 1].Y = hitPoint.Y;
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // Hover case: ends are hit-tested again, so Paint highlights the vertex under the
                // cursor and the status text changes.
                CursorPoint.X = (float)(mapEventArgs.WorldX);
                CursorPoint.Y = (float)(mapEventArgs.WorldY);
                GetNearest(new System.Drawing.PointF
                    ((float)mapEventArgs.WindowX, (float)mapEventArgs.WindowY), out CurrPointIndex, out CurrSegmentIndex);
                // Because GetNearest always returns SegIndex -1, this choice depends only on
                // whether an end vertex is within tolerance.
                if (CurrPointIndex != -1 || CurrSegmentIndex != -1)
                {
                    m_Application.UI.ShowMessage("按下左键选中，向延长线方向拖动");
                }
                else
                {
                    m_Application.UI.ShowMessage("选中端点延伸或右键提交 取消");
                }
                // CatchPoint's result is used only to restore the Mark cursor, which GetNearest
                // may have replaced with EndP.
                bool isCatch = CatchPoint(mapEventArgs.WorldX, mapEventArgs.WorldY);
                if (isCatch == true)
                {
                    m_Application.Map.ActivedMapview.Cursor = TALDANEX.Map.View.MapViewCursors.Mark;
                }
            }
            // Every move, dragging or not, requests a repaint so the moved vertex or highlight
            // appears.
            m_Application.Map.ActivedMapview.Renderable.IsRender = true;

        }

        /// <summary>
        /// 鼠标弹起
        /// </summary>
        public void MouseUp(object sender, TALDANEX.Types.MapEventArgs mapEventArgs)
        {
            // The end vertex stays where the last accepted move left it. pX and pY are only
            // refreshed at the next MouseDown on an end.
            isDown = false;
        }

        /// <summary>
        /// 图层要素初始化
        /// </summary>
        /// <param name="drawArgs"></param>
        public void Initialize(TALDANEX.Map.Rendering.DrawArgs2D drawArgs)
        {
        }

        /// <summary>
        /// 获取或设置是否已经初始化。
        /// </summary>
        public bool IsInitialized
        {
            get
            {
                // Always reports true and ignores assignments, so no initialisation step is needed
                // before Render.
                return true;
            }
            set { }
        }

        /// <summary>
        /// 要素要绘制的内容
        /// </summary>
        /// <param name="drawArgs"></param>
        public void Render(TALDANEX.Map.Rendering.DrawArgs2D drawArgs)
        {
            // Drawing depends on geometryElement: nothing is drawn when it is hidden or not in
            // edit mode.
            if (!geometryElement.Visible) return;
            if (geometryElement.IsEdit)
            {
                Paint(drawArgs);
            }
        }

        /// <summary>
        /// 获取或设置呈现器风格。
        /// </summary>
        public TALDANEX.Map.Rendering.RenderStyle RenderStyle
        {
            get
            {
                // The style is read from and written to geometryElement, not stored in the tool.
                return geometryElement.RenderStyle;
            }
            set { geometryElement.RenderStyle = value; }
        }

        /// <summary>
        /// 图层要素更新
        /// </summary>
        /// <param name="drawArgs"></param>
        public void Update(TALDANEX.Map.Rendering.DrawArgs2D drawArgs)
        {
        }

    }
}

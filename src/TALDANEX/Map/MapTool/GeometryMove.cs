/*
 * Lets the user drag one vertex or one segment of the geometry being edited, or move the whole
 * geometry with the mouse once MoveGeometry has been called. MouseDown picks the nearest vertex or
 * segment from window coordinates and records the starting world point. MouseMove either hovers,
 * refreshing the pick and the snap cursor, or, with the left button held, reshapes the line
 * through ChangePoint or MoveSegment and copies the new coordinates into the edit form. When the
 * move flag is set, MouseMove also passes the cursor position to Move, which shifts the geometry
 * by a single offset and rebuilds the point list. Cancel puts back the vertices saved by the first
 * Move.
 */
using System;
using TALDANEX.Types;
using TALDANEX.Map.Rendering;
using TALDANEX.Entities.Geometries;
using TALDANEX.Entities.Styles;
using TALDANEX.Frame;
using TALDANEX.Map.GeometryVisitExtension;
using TALDANEX.Map.View;
using TALDANEX.Map.Elements;
using System.Windows.Forms;
using System.Drawing;
using TALDANEX.Map.Legend;
using TALDANEX.Utilities;
using TALDANEX.Map.Layers;
using RenderStyle = TALDANEX.Map.Rendering.RenderStyle;

namespace TALDANEX.Map.MapTool
{
    public class GeometryMove : EditTool, IMapEvents, IRenderable2D
    {
        private DrawArgs2D m_drawArgs;

        /// <summary>
        /// Target world position for whole-geometry moves. MouseMove copies MovePoint here just
        /// before it calls Move, and the public properties let callers set it directly.
        /// </summary>
        private double xMouseMove;
        private double yMouseMove;
        /// <summary>
        /// Holds the last segment drag step from MouseMove. Move reuses it unchanged when a segment
        /// is held, and replaces it with a vertex-to-cursor offset when a vertex is held.
        /// </summary>
        private double xOffset;
        private double yOffset;

        /// <summary>
        /// MoveGeometry switches this on and Cancel switches it off. While it is true, every
        /// left-button drag also goes through Move.
        /// </summary>
        bool isMove = false;
        /// <summary>
        /// A new instance is created on each Move call instead of being reused.
        /// </summary>
        TALDANEX.Map.GeometryVisitExtension.GeometryMove geometryMove;
        public double XMouseMove
        {
            get
            {
                return xMouseMove;
            }
            set
            {
                xMouseMove = value;
            }
        }

        public double YMouseMove
        {
            get
            {
                return yMouseMove;
            }
            set
            {
                yMouseMove = value;
            }
        }

        /// <summary>
        /// 投影占了另一条线仍然编辑的那条线
        /// </summary>
        TALDANEX.Math.Line line = new TALDANEX.Math.Line();
        /// <summary>
        /// 上一个位置
        /// </summary>
        System.Drawing.PointF LastPoint = new System.Drawing.PointF();
        /// <summary>
        /// 当前鼠标位置
        /// </summary>
        System.Drawing.PointF MovePoint = new System.Drawing.PointF();
        /// <summary>
        /// 是否按下左键
        /// </summary>
        public bool isMouseDown = false;

        /// <summary>
        /// Copies the draw arguments of whichever map view is active when the tool is built. A
        /// later change of active view does not update them.
        /// </summary>
        public GeometryMove(TALDANEX.Frame.Application m_Application)
            : base(m_Application)
        {
            m_drawArgs = m_Application.Map.ActivedMapview.M_SdrawArgs2D;


        }

        /// <summary>
        /// Stores only the draw arguments. Unlike the other constructor, it passes no application
        /// to the base class.
        /// </summary>
        public GeometryMove(DrawArgs2D drawArgs)
        {
            m_drawArgs = drawArgs;
        }

        #region IMapEvents 成员

        public void MouseClick(object sender, MapEventArgs mapEventArgs)
        {
        }

        public void MouseDoubleClick(object sender, MapEventArgs mapEventArgs)
        {
        }

        public void MouseDown(object sender, MapEventArgs mapEventArgs)
        {
                      
            // Set before picking so that Move, which acts only while this flag is true, can work
            // on the drag that starts now. MouseUp and a right-button move clear it.
            isMouseDown = true;
            
            // GetNearest fills both indices from window coordinates, and the code treats -1 as no
            // hit. MouseMove checks the vertex index first, so a vertex hit wins over a segment
            // hit.
            GetNearest(new PointF((float)mapEventArgs.WindowX, (float)mapEventArgs.WindowY), out CurrPointIndex, out CurrSegmentIndex);
            LastPoint.X = (float)mapEventArgs.WorldX;
            LastPoint.Y = (float)mapEventArgs.WorldY;
            // Runs only on a segment hit. It reads LineStrip[CurrSegmentIndex] and the vertex
            // after it, so the index must be at most LineStrip.Length - 2. Moving LastPoint onto
            // the segment makes the first drag step start from the line, not from wherever the
            // cursor landed beside it.
            if (this.CurrSegmentIndex != -1)//按下的不是点
            {
                line.Start.x = LineStrip[CurrSegmentIndex].X;
                line.Start.y = LineStrip[CurrSegmentIndex].Y;
                line.Ends.x = LineStrip[CurrSegmentIndex + 1].X;
                line.Ends.y = LineStrip[CurrSegmentIndex + 1].Y;

                TALDANEX.Math.GraphMath gMath = new TALDANEX.Math.GraphMath();//之前吸附坐标过的点与当前线有投影，则将当前所点置为投影点
                LastPoint = gMath.GetVerticalofLine(line, LastPoint);//初始点的投影点
                // The adjusted point is written back so the event arguments carry the position on
                // the segment instead of the raw click.
                mapEventArgs.WorldX = LastPoint.X;
                mapEventArgs.WorldY = LastPoint.Y;
            }
            application.Map.ActivedMapview.Focus();
            application.Map.ActivedMapview.Renderable.IsRender = true;
        }

        public void MouseEnter(object sender, MapEventArgs mapEventArgs)
        {
        }

        public void MouseHover(object sender, MapEventArgs mapEventArgs)
        {
        }

        public void MouseLeave(object sender, MapEventArgs mapEventArgs)
        {
        }

        public void MouseUp(object sender, MapEventArgs mapEventArgs)
        {
            isMouseDown = false;
        }

        public void MouseMove(object sender, MapEventArgs mapEventArgs)
        {

            // This hint is sent again on every mouse move, whether or not a button is held.
            application.UI.ShowMessage("选中一个端点移动");


            try
            {

                bool isCatch;//判断是否吸附

                // No button means hover only. The pick is refreshed so that the next MouseDown and
                // the snap cursor match what is under the pointer.
                if (mapEventArgs.Button == MouseButtons.None)
                {
                    GetNearest(new PointF((float)mapEventArgs.WindowX, (float)mapEventArgs.WindowY), out CurrPointIndex, out CurrSegmentIndex);

                    isCatch = CatchPoint(mapEventArgs.WorldX, mapEventArgs.WorldY);
                    if (isCatch)
                        application.Map.ActivedMapview.Cursor = MapViewCursors.Mark;
                }

                else if (mapEventArgs.Button == MouseButtons.Left)
                {
                    // Vertex drags are checked before segment drags. When neither index is in
                    // range, the handler returns before it asks for a redraw.
                    if (CurrPointIndex >= 0 && CurrPointIndex < LineStrip.Length)
                    {
                        MovePoint.X = (float)mapEventArgs.WorldX;
                        MovePoint.Y = (float)mapEventArgs.WorldY;

                        isCatch = CatchPoint(mapEventArgs.WorldX, mapEventArgs.WorldY);
                        if (isCatch)
                        {
                            application.Map.ActivedMapview.Cursor = MapViewCursors.Mark;
                        }
                        ChangePoint(MovePoint, CurrPointIndex);

                        // This updates row CurrPointIndex of the form's list, so the list rows
                        // must follow LineStrip order.
                        if (m_MapEditForm != null)
                        {
                            m_MapEditForm.ListViewEx.Items[CurrPointIndex].SubItems[1].Text = MovePoint.X.ToString();
                            m_MapEditForm.ListViewEx.Items[CurrPointIndex].SubItems[2].Text = MovePoint.Y.ToString();
                        }
                    }
                    else if (CurrSegmentIndex >= 0 && CurrSegmentIndex < LineStrip.Length - 1)
                    {
                        MovePoint.X = (float)mapEventArgs.WorldX;
                        MovePoint.Y = (float)mapEventArgs.WorldY;

                        isCatch = CatchPoint(mapEventArgs.WorldX, mapEventArgs.WorldY);
                        if (isCatch)
                        {
                            application.Map.ActivedMapview.Cursor = MapViewCursors.Mark;
                        }

                        // The step is measured from LastPoint, and LastPoint moves forward below.
                        // Each event therefore shifts the segment only by the distance since the
                        // previous event, not since MouseDown.
                        System.Drawing.PointF vector = DecPoint(new System.Drawing.PointF(MovePoint.X, MovePoint.Y), LastPoint);

                        MoveSegment(vector, CurrSegmentIndex);

                        LastPoint.X = (float)MovePoint.X;
                        LastPoint.Y = (float)MovePoint.Y;

                        mapEventArgs.WorldX = (double)MovePoint.X;
                        mapEventArgs.WorldY = (double)MovePoint.Y;

                        // Kept for Move, which applies this same step to the whole geometry when a
                        // segment is held.
                        xOffset = vector.X;
                        yOffset = vector.Y;

                    }
                    else
                        return;
                }
                // A right button clears the pressed flag, so Move does nothing until the next
                // MouseDown.
                if (mapEventArgs.Button == MouseButtons.Right)
                {
                    isMouseDown = false;
                }
                application.Map.ActivedMapview.Renderable.IsRender = true;

                // Runs only after MoveGeometry: the current drag position becomes Move's target.
                // Move itself acts only while isMouseDown is set.
                if (isMove == true)
                {
                    xMouseMove = MovePoint.X;
                    yMouseMove = MovePoint.Y;
                    this.Move();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Turns on whole-geometry moves for the drags that follow. It stays on until Cancel.
        /// </summary>
        public void MoveGeometry()
        {
            isMove = true;
        }

        public void Move()
        {
            if (isMouseDown)
            {
                //判断是点还是线
                double[,] vectors;
                // Only SimpleGeometry vertices are read. For any other geometry type the call has
                // no effect.
                if (geometryElement.Geometry is SimpleGeometry)
                {
                    vectors = new double[((SimpleGeometry)geometryElement.Geometry).Vectors.GetLength(0), 3];


                    try
                    {
                        //保存原始点集合
                        if (originalRelatedVectors == null)
                        {
                            originalRelatedVectors = new double[((SimpleGeometry)geometryElement.Geometry).Vectors.GetLength(0), 3];
                            for (int i = 0; i < vectors.GetLength(0); i++)
                            {
                                originalRelatedVectors[i, 0] = ((SimpleGeometry)geometryElement.Geometry).Vectors[i, 0];
                                originalRelatedVectors[i, 1] = ((SimpleGeometry)geometryElement.Geometry).Vectors[i, 1];
                                originalRelatedVectors[i, 2] = ((SimpleGeometry)geometryElement.Geometry).Vectors[i, 2];
                            }
                        }
                        vectors[0, 0] = ((SimpleGeometry)geometryElement.Geometry).Vectors[0, 0];
                        vectors[0, 1] = ((SimpleGeometry)geometryElement.Geometry).Vectors[0, 1];
                        vectors[0, 2] = ((SimpleGeometry)geometryElement.Geometry).Vectors[0, 2];

                        // Row 0 holds an absolute position and the later rows are stored relative
                        // to it, so each later row is rebuilt as its stored value plus row 0.
                        // Example: stored rows (100,200,0) and (5,-3,0) give absolute rows
                        // (100,200,0) and (105,197,0).
                        for (int i = 1; i < vectors.GetLength(0); i++)
                        {
                            vectors[i, 0] = ((SimpleGeometry)geometryElement.Geometry).Vectors[i, 0] + ((SimpleGeometry)geometryElement.Geometry).Vectors[0, 0];
                            vectors[i, 1] = ((SimpleGeometry)geometryElement.Geometry).Vectors[i, 1] + ((SimpleGeometry)geometryElement.Geometry).Vectors[0, 1];
                            vectors[i, 2] = ((SimpleGeometry)geometryElement.Geometry).Vectors[i, 2] + ((SimpleGeometry)geometryElement.Geometry).Vectors[0, 2];
                        }
                    }

                    catch
                    {
                    }

                    // CurrPointIndex indexes the rebuilt rows, so vertex numbering in LineStrip
                    // and in Vectors has to agree.
                    if (CurrPointIndex != -1)//点
                    {
                        // The offset brings the grabbed vertex onto the cursor. Example: a vertex
                        // at absolute (105,197) with the cursor at (110,200) gives an offset of
                        // (5,3), which is passed to MoveGeometry together with the whole geometry.
                        xOffset = xMouseMove - vectors[CurrPointIndex, 0];
                        yOffset = yMouseMove - vectors[CurrPointIndex, 1];
                        geometryMove = new TALDANEX.Map.GeometryVisitExtension.GeometryMove();

                        geometryMove.MoveGeometry(xOffset, yOffset, geometryElement.Geometry);

                        // Rebuilds the vertex list from the moved geometry and makes sure the edit
                        // form is open and filled.
                        AddPoints(geometryElement);
                    }

                    else if (CurrSegmentIndex != -1)//线
                    {

                        // For a held segment, this reuses the step that MouseMove last computed
                        // and did not recompute it from vertex positions.
                        geometryMove = new TALDANEX.Map.GeometryVisitExtension.GeometryMove();

                        geometryMove.MoveGeometry(xOffset, yOffset, geometryElement.Geometry);

                        AddPoints(geometryElement);
                    }
                }
            }
        }

        public override void ChangePoint(PointF P, int PointIndex)
        {
            base.ChangePoint(P, PointIndex);
        }

        protected override void MoveSegment(PointF Vector, int SegmentIndex)
        {
            // While isMoveState is set, the base segment move is skipped, so dragging a segment
            // does not reshape the line.
            if (!isMoveState)
                base.MoveSegment(Vector, SegmentIndex);
        }


        public override void AddPoints(TALDANEX.Map.Elements.GeometryElement GeometryElement)
        {
            base.AddPoints(GeometryElement);
            // The form is created again if it is missing or already disposed, and it is linked
            // back to this tool before the list is filled.
            if (m_MapEditForm == null || m_MapEditForm.IsDisposed)
            {
                m_MapEditForm = new MapEditForm(application);
                m_MapEditForm.MapEdit = this;
            }
            AddPointToList();
            // The form is shown, owned by the active map view, only when it is hidden. Repeated
            // AddPoints calls therefore do not open it again.
            if (!m_MapEditForm.Visible)
            {
                m_MapEditForm.Show(application.Map.ActivedMapview);
            }

        }

        /// <summary>
        /// 取消
        /// </summary>
        public override void Cancel()
        {
            base.Cancel();
            // Puts back the vertices saved by the first Move, then clears the snapshot so the next
            // move session saves a fresh one. Without a snapshot nothing is restored.
            if (isMoveState && originalRelatedVectors != null)
            {
                ((SimpleGeometry)geometryElement.Geometry).Vectors = originalRelatedVectors;
                originalRelatedVectors = null;
            }
            // Whole-geometry moves stay off until MoveGeometry is called again.
            isMove = false;
        }
        #endregion

        #region IRenderable 成员

        public void Initialize(DrawArgs2D drawArgs)
        {
        }

        /// <summary>
        /// 是否进行了初始化操作
        /// </summary>
        public bool IsInitialized
        {
            // Always reports true, and any value assigned is ignored.
            get
            {
                return true;
            }
            set
            {
            }
        }

        public void Render(DrawArgs2D drawArgs)
        {
            // An invisible element draws nothing, and a visible one is painted only while it is in
            // edit mode.
            if (geometryElement.Visible == false) return;

            if (geometryElement.IsEdit)
            {
                Paint(drawArgs);
            }
        }

        /// <summary>
        /// 样式
        /// </summary>
        public RenderStyle RenderStyle
        {
            get
            {
                // The tool keeps no style of its own: reads and writes go straight to the edited
                // element.
                return geometryElement.RenderStyle;
            }

            set
            {
                geometryElement.RenderStyle = value;
            }
        }

        public void Update(DrawArgs2D drawArgs)
        {
        }

        #endregion
    }
}

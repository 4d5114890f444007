/*
 * Implements IRenderGeometry over one DrawArgs. Each draw call first maps its points through the
 * Graphics' current transform, then draws with that transform reset, so sizes stay in pixels
 * whatever the zoom or rotation. Text calls only queue items, which DrawText draws and then
 * empties, and Init discards anything still queued. Callers can therefore change the view
 * transform between calls without affecting pixel sizes.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using TALDANEX.Entities.Geometries;
using TALDANEX.Entities.Styles;
using TALDANEX.Map.Elements;
using TALDANEX.Map.Rendering;

namespace TALDANEX.Map.RenderGeometry
{
    /// <summary>
    /// 在 DrawArgs 的 Graphics 上绘制图形。坐标是视图坐标(已减去视图中心),经 Graphics 的变换到窗口;
    /// 线宽、半径和字高是窗口像素。文字先收集,DrawText 时在所有图层之后画出
    /// </summary>
    public class RenderGeometry : IRenderGeometry
    {
        private DrawArgs m_DrawArgs;

        /// <summary>
        /// A queued label; Position is stored already in window coordinates.
        /// </summary>
        private class TextItem
        {
            public string Text;
            public PointF Position;
            public TextStyle Style;
            public TextJustType Align;
            public float Angle;
            public GetTextSelectRange GetTextSelectRange;
        }

        /// <summary>
        /// Filled by AddText and emptied by DrawText and Init.
        /// </summary>
        private List<TextItem> m_Texts = new List<TextItem>();

        public RenderGeometry(DrawArgs drawArgs)
        {
            m_DrawArgs = drawArgs;
        }

        public void Init()
        {
            m_Texts.Clear();
        }

        /// <summary>
        /// 把视图坐标变到窗口坐标
        /// </summary>
        private PointF[] ToWindow(PointF[] points)
        {
            // TransformPoints rewrites the array in place, so the clone keeps the caller's points
            // unchanged.
            PointF[] ret = (PointF[])points.Clone();
            m_DrawArgs.Graphics.Transform.TransformPoints(ret);
            return ret;
        }

        /// <summary>
        /// 以单位变换执行窗口坐标的绘制,然后恢复原变换
        /// </summary>
        private delegate void DrawHandler(Graphics g);

        /// <summary>
        /// Drawing with an identity transform lets pen widths, radii and offsets be pixels. The
        /// finally block puts the saved view transform back even if the delegate throws, so later
        /// drawing is unaffected.
        /// </summary>
        private void DrawInWindow(DrawHandler draw)
        {
            Graphics g = m_DrawArgs.Graphics;
            Matrix old = g.Transform;
            g.ResetTransform();
            try
            {
                draw(g);
            }
            finally
            {
                g.Transform = old;
            }
        }

        /// <summary>
        /// lineStyle values 1 to 4 select dash, dot, dash-dot and dash-dot-dot; any other value, 0
        /// included, leaves a solid line. isRound rounds the joins and both line ends.
        /// </summary>
        private static Pen CreatePen(Color color, float width, int lineStyle, bool isRound)
        {
            Pen pen = new Pen(color, width);
            switch (lineStyle)
            {
                case 1: pen.DashStyle = DashStyle.Dash; break;
                case 2: pen.DashStyle = DashStyle.Dot; break;
                case 3: pen.DashStyle = DashStyle.DashDot; break;
                case 4: pen.DashStyle = DashStyle.DashDotDot; break;
            }
            if (isRound)
            {
                pen.LineJoin = LineJoin.Round;
                pen.StartCap = LineCap.Round;
                pen.EndCap = LineCap.Round;
            }
            return pen;
        }

        public void AddText(string Text, PointF Position, TextStyle TextStyle, TextJustType TextAlign, float Angle, GetTextSelectRange GetTextSelectRange)
        {
            TextItem item = new TextItem();
            item.Text = Text;
            // The anchor is converted now, under the transform current at this call, because
            // DrawText later runs with the transform reset.
            item.Position = ToWindow(new PointF[] { Position })[0];
            item.Style = TextStyle;
            item.Align = TextAlign;
            item.Angle = Angle;
            item.GetTextSelectRange = GetTextSelectRange;
            m_Texts.Add(item);
        }

        /// <summary>
        /// 画出收集的文字,并清空
        /// </summary>
        public void DrawText()
        {
            // Copying and clearing before drawing leaves the queue empty even if drawing throws.
            TextItem[] texts = m_Texts.ToArray();
            m_Texts.Clear();
            DrawInWindow(delegate(Graphics g)
            {
                foreach (TextItem item in texts)
                {
                    float height = (float)item.Style.textStyleProperties.TextHeight;
                    // A text height of zero or less falls back to 12 pixels.
                    using (Font font = new Font(item.Style.textStyleProperties.TextFont, height <= 0 ? 12 : height, GraphicsUnit.Pixel))
                    using (Brush brush = new SolidBrush(item.Style.GeneralStyleProperties.Color))
                    {
                        SizeF size = g.MeasureString(item.Text, font);
                        PointF offset = GetAlignOffset(item.Align, size);
                        GraphicsState state = g.Save();
                        // Translating first makes the rotation pivot on the anchor, and
                        // Save/Restore undo both for each label.
                        g.TranslateTransform(item.Position.X, item.Position.Y);
                        // 角度是逆时针弧度,窗口 Y 轴向下
                        g.RotateTransform(-item.Angle * 180 / (float)System.Math.PI);
                        g.DrawString(item.Text, font, brush, offset);
                        g.Restore(state);
                        // The reported rectangle is the unrotated box at anchor plus offset, so
                        // with a nonzero angle it does not turn with the text.
                        if (item.GetTextSelectRange != null)
                            item.GetTextSelectRange(new RectangleF(item.Position.X + offset.X, item.Position.Y + offset.Y, size.Width, size.Height));
                    }
                }
            });
        }

        /// <summary>
        /// 定位点相对文字左上角的偏移
        /// </summary>
        private static PointF GetAlignOffset(TextJustType align, SizeF size)
        {
            // Alignment is read from the enum member's name. A name ending in Right shifts by the
            // full width, and one ending in Middle or Center by half. A name starting with Base
            // shifts up by the full height, and one starting with Middle or being exactly Center
            // by half. For a 40×12 string, a name starting with Middle and ending with Right gives
            // (-40, -6).
            string name = align.ToString();
            float x = name.EndsWith("Right") ? -size.Width : (name.EndsWith("Middle") || name.EndsWith("Center") ? -size.Width / 2 : 0);
            float y = name.StartsWith("Base") ? -size.Height : (name.StartsWith("Middle") || name == "Center" ? -size.Height / 2 : 0);
            return new PointF(x, y);
        }

        public void DrawImage(Image Icon, PointF Position, float Width, float Height, float XOffect, float YOffect, float Angle)
        {
            DrawImage(Icon, new PointF[] { Position }, Width, Height, XOffect, YOffect, Angle);
        }

        /// <summary>
        /// 以各点为中心(加上偏移)画出图片,宽高是像素
        /// </summary>
        public void DrawImage(Image Icon, PointF[] Position, float Width, float Height, float XOffect, float YOffect, float Angle)
        {
            // Points are mapped to the window first. Each image is then centred on its point plus
            // XOffect and YOffect pixels, and turned by Angle radians with the same sign
            // convention as text.
            PointF[] points = ToWindow(Position);
            DrawInWindow(delegate(Graphics g)
            {
                foreach (PointF p in points)
                {
                    GraphicsState state = g.Save();
                    g.TranslateTransform(p.X + XOffect, p.Y + YOffect);
                    g.RotateTransform(-Angle * 180 / (float)System.Math.PI);
                    g.DrawImage(Icon, -Width / 2, -Height / 2, Width, Height);
                    g.Restore(state);
                }
            });
        }

        public void DrawPolyLine(PointF[] Vector, Color LineColor, float LineWidth, float LineWidthScale, int LineStyle)
        {
            DrawPolyLine(Vector, LineColor, LineWidth, LineWidthScale, LineStyle, false);
        }

        public void DrawPolyLine(PointF[] Vector, Color LineColor, float LineWidth, float LineWidthScale, int LineStyle, bool IsRound)
        {
            // Fewer than two points draws nothing.
            if (Vector.Length < 2)
                return;
            PointF[] points = ToWindow(Vector);
            DrawInWindow(delegate(Graphics g)
            {
                // Pen width is LineWidth times LineWidthScale, so 2 × 1.5 gives a 3-pixel line.
                using (Pen pen = CreatePen(LineColor, LineWidth * LineWidthScale, LineStyle, IsRound))
                    g.DrawLines(pen, points);
            });
        }

        public void DrawPolygon(PointF[] Vector, List<PointF[]> PointFs, Color Color, Color FillColor, float LineWidth, int LineStyle, float LineWidthScale)
        {
            DrawPolygon(Vector, PointFs, Color, FillColor, LineWidth, LineStyle, LineWidthScale, false);
        }

        /// <summary>
        /// 画出带内环 PointFs 的多边形:先填充,再画边线
        /// </summary>
        public void DrawPolygon(PointF[] Vector, List<PointF[]> PointFs, Color Color, Color FillColor, float LineWidth, int LineStyle, float LineWidthScale, bool IsRound)
        {
            // Fewer than three outer points draws nothing; inner rings with fewer than three
            // points are skipped one by one.
            if (Vector.Length < 3)
                return;
            // Alternate filling leaves regions covered an even number of times unfilled, such as
            // holes from inner rings.
            GraphicsPath path = new GraphicsPath(FillMode.Alternate);
            path.AddPolygon(ToWindow(Vector));
            if (PointFs != null)
                foreach (PointF[] ring in PointFs)
                    if (ring.Length >= 3)
                        path.AddPolygon(ToWindow(ring));
            DrawInWindow(delegate(Graphics g)
            {
                // An empty or fully transparent fill colour skips filling, leaving only the
                // outline.
                if (!FillColor.IsEmpty && FillColor.A > 0)
                    using (Brush brush = new SolidBrush(FillColor))
                        g.FillPath(brush, path);
                using (Pen pen = CreatePen(Color, LineWidth * LineWidthScale, LineStyle, IsRound))
                    g.DrawPath(pen, path);
            });
            path.Dispose();
        }

        public void DrawPoint(PointF pointF, Color color, Color fillColor, float Radius)
        {
            DrawPoints(new PointF[] { pointF }, color, fillColor, Radius);
        }

        public void DrawPoints(PointF[] pfs, Color color, Color fillColor, float Radius)
        {
            PointF[] points = ToWindow(pfs);
            DrawInWindow(delegate(Graphics g)
            {
                using (Brush brush = new SolidBrush(fillColor))
                using (Pen pen = new Pen(color))
                    foreach (PointF p in points)
                    {
                        // Each point gets a filled circle and then its 1-pixel outline; a Radius
                        // of 3 gives a 6×6 box centred on the point.
                        g.FillEllipse(brush, p.X - Radius, p.Y - Radius, 2 * Radius, 2 * Radius);
                        g.DrawEllipse(pen, p.X - Radius, p.Y - Radius, 2 * Radius, 2 * Radius);
                    }
            });
        }
    }
}

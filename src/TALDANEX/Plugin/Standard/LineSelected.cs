/*
 * Lets the user pick map objects by drawing a two-point line on the active map view. Every result
 * of the view's Locate for that line that is a BaseExtension is added to the selection and
 * highlight sets. The line comes from two separate left clicks, with MouseDown storing each point,
 * or from a press and drag, where MouseUp supplies the end when it differs from the press in both
 * axes. Window coordinates of -1 mark an unset point, and Initialize must run first to attach the
 * application and set those markers. MouseMove tracks the pointer so Render can draw a rubber-band
 * line, and a single right click clears the selection and the pending point.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;

using TALDANEX.Map;
using TALDANEX.Map.MapTool;
using TALDANEX.Map.Rendering;
using TALDANEX.Types;
using TALDANEX.Frame;
using TALDANEX.CoordSystem;

using TALDANEX.Entities;
using TALDANEX.Entities.Geometries;
using TALDANEX.Entities.Styles;
using TALDANEX.Frame.Commands;
using TALDANEX.Map.Elements;
using TALDANEX.Map.Layers;
using TALDANEX.SymbolicToData;
using System.Windows.Forms;
using RenderStyle = TALDANEX.Map.Rendering.RenderStyle;

namespace TALDANEX.Plugin.Standard
{
    public class LineSelected : DigitizeTool, IMapEvents, IRenderable2D
    {
        private TALDANEX.Frame.Application m_Application;
        /// <summary>
        /// Window-pixel positions of the first and second points; -1 in both coordinates means that
        /// point is not set yet.
        /// </summary>
        float mouseClickX1;
        float mouseClickY1;
        float mouseClickX2;
        float mouseClickY2;
        /// <summary>
        /// Last pointer position inside the view, compared against the first click in Render.
        /// </summary>
        float mouseMoveX;
        float mouseMoveY;
        /// <summary>
        /// World coordinates of the first point (1), second point (2) and current pointer (3); the
        /// polyline given to Locate and the line drawn in Render use these, not the window values.
        /// </summary>
        double worldX1;
        double worldY1;
        double worldX2;
        double worldY2;
        double worldX3;
        double worldY3;
        object[] m_object;
        /// <summary>
        /// Set when the pointer leaves or moves outside the view bounds; while it is true, Render
        /// draws nothing.
        /// </summary>
        bool IsLeave = false;//默认不离开
        /// <summary>
        /// Becomes true after a two-click selection completes in MouseDown, so the MouseUp of that
        /// same click is not taken as the end of a drag; reset when a new first point is taken.
        /// </summary>
        bool IsfirstDown = false;//默认第一次按下
        bool IschangeCenter = false;

        public bool IsInitialized
        {
            get
            {
                throw new Exception("The method or operation is not implemented.");
            }
            set
            {
                throw new Exception("The method or operation is not implemented.");
            }
        }

        public void Update(DrawArgs2D drawArgs)
        {

        }
        /// <summary>
        /// Draws the pending line only while a first point exists and the pointer is in the view,
        /// and only once the pointer differs from the first click in both X and Y.
        /// </summary>
        public void Render(DrawArgs2D drawArgs)
        {
            if (mouseClickX1 != -1 && mouseClickY1 != -1 && !IsLeave)
            {
                if (mouseMoveX != mouseClickX1 && mouseMoveY != mouseClickY1)
                {

                    Pen pen = new Pen(drawArgs.SelectedColor, 1F);
                    pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
                    // World coordinates are passed straight to Graphics, narrowed to float.
                    PointF p1 = new PointF((float)worldX1, (float)worldY1);
                    PointF p3 = new PointF((float)worldX3, (float)worldY3);
                    // With no second point the line follows the pointer (point 3); otherwise it
                    // runs to the stored second point.
                    if (mouseClickX2 == -1 && mouseClickY2 == -1)
                    {
                        double MinX = p1.X < p3.X ? p1.X : p3.X;
                        double MaxX = p1.X < p3.X ? p3.X : p1.X;
                        double MinY = p1.Y < p3.Y ? p1.Y : p3.Y;
                        double MaxY = p1.Y < p3.Y ? p3.Y : p1.Y;
                        drawArgs.Graphics.DrawLine(pen, p1, p3);
                    }
                    else
                    {
                        double MinX = p1.X < p3.X ? p1.X : p3.X;
                        double MaxX = p1.X < p3.X ? p3.X : p1.X;
                        double MinY = p1.Y < p3.Y ? p1.Y : p3.Y;
                        double MaxY = p1.Y < p3.Y ? p3.Y : p1.Y;
                        PointF p2 = new PointF((float)worldX2, (float)worldY2);
                        drawArgs.Graphics.DrawLine(pen, p1, p2);
                    }
                }
            }

        }

        public void Initialize(DrawArgs2D drawArgs)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public RenderStyle RenderStyle
        {
            get
            {
                throw new Exception("The method or operation is not implemented.");
            }
            set
            {
                throw new Exception("The method or operation is not implemented.");
            }
        }

        /// <summary>
        /// A single right click drops the current selection and highlights and cancels a pending
        /// first point, so the next left press starts a new line.
        /// </summary>
        public void MouseClick(object sender, MapEventArgs mapEventArgs)
        {
            if (mapEventArgs.Button == System.Windows.Forms.MouseButtons.Right && mapEventArgs.Clicks == 1)
            {
                m_Application.Map.HighlightObjects.ClearHighlightObject();
                m_Application.Map.SelectedObjects.Clear();
                mouseClickX1 = -1;
                mouseClickY1 = -1;
            }
        }

        public void MouseDoubleClick(object sender, MapEventArgs mapEventArgs)
        {
        }

        /// <summary>
        /// Two-click mode: the first left press stores point 1, and the next left press stores
        /// point 2 and runs the selection.
        /// </summary>
        public void MouseDown(object sender, MapEventArgs mapEventArgs)
        {
            if (mapEventArgs.Button == System.Windows.Forms.MouseButtons.Left && mapEventArgs.Clicks == 1)
            {
                // Both coordinates at -1 means no line is in progress.
                if (mouseClickX1 == -1 && mouseClickY1 == -1)
                {
                    mouseClickX1 = mapEventArgs.WindowX;
                    mouseClickY1 = mapEventArgs.WindowY;
                    worldX1 = mapEventArgs.WorldLocation.X;
                    worldY1 = mapEventArgs.WorldLocation.Y;

                    mouseClickX2 = -1;
                    mouseClickY2 = -1;
                    worldX2 = -1;
                    worldY2 = -1;
                    // Lets the MouseUp that follows this press finish the line as a drag.
                    IsfirstDown = false;

                }
                else if (mouseClickX2 == -1 && mouseClickY2 == -1)
                {
                    mouseClickX2 = mapEventArgs.WindowX;
                    mouseClickY2 = mapEventArgs.WindowY;
                    worldX2 = mapEventArgs.WorldLocation.X;
                    worldY2 = mapEventArgs.WorldLocation.Y;

                    // Builds a two-vertex polyline; each row holds x, y and z, with z fixed at 0.
                    PolylineGeometry polyga = new PolylineGeometry();
                    polyga.Vectors = new double[2, 3];
                    polyga.Vectors[0, 0] = worldX1;
                    polyga.Vectors[0, 1] = worldY1;
                    polyga.Vectors[0, 2] = 0;
                    polyga.Vectors[1, 0] = worldX2;
                    polyga.Vectors[1, 1] = worldY2;
                    polyga.Vectors[1, 2] = 0;

                    // Hits are added to the existing selection without clearing it, so successive
                    // lines accumulate until a right click; only results that are BaseExtension
                    // are kept.
                    object[] objs = m_Application.Map.ActivedMapview.Locate(polyga as Geometry);

                    if (objs.Length != 0)
                    {
                        for (int i = 0; i < objs.Length; i++)
                        {
                            TALDANEX.Frame.BaseExtension entiy = objs[i] as TALDANEX.Frame.BaseExtension;
                            if (entiy != null)
                            {
                                m_Application.Map.SelectedObjects.Add(entiy);
                                m_Application.Map.HighlightObjects.AddHighlightObject(entiy);
                            }

                        }
                    }

                    

                    // Resets both points to the unset marker so the next press starts a fresh
                    // line.
                    mouseClickX1 = -1;
                    mouseClickY1 = -1;

                    worldX1 = -1;
                    worldY1 = -1;

                    mouseClickX2 = -1;
                    mouseClickY2 = -1;
                    worldX2 = -1;
                    worldY2 = -1;
                    IsfirstDown = true;
                }
            }
        }

        public void MouseEnter(object sender, MapEventArgs mapEventArgs)
        {
        }

        public void MouseHover(object sender, MapEventArgs mapEventArgs)
        {
        }

        public void MouseLeave(object sender, MapEventArgs mapEventArgs)
        {
            IsLeave = true;
        }

        /// <summary>
        /// The bounds test treats WindowX in [0, Width) and WindowY in [0, Height) as inside; for
        /// an 800-pixel-wide view, WindowX 800 counts as outside and hides the line.
        /// </summary>
        public void MouseMove(object sender, MapEventArgs mapEventArgs)
        {
            if (!(mapEventArgs.WindowX < m_Application.Map.ActivedMapview.Width && mapEventArgs.WindowY < m_Application.Map.ActivedMapview.Height && mapEventArgs.WindowX >= 0 && mapEventArgs.WindowY >= 0))
            {
                IsLeave = true;
            }
            else
            {
                mouseMoveX = mapEventArgs.WindowX;
                mouseMoveY = mapEventArgs.WindowY;
                worldX3 = mapEventArgs.WorldLocation.X;
                worldY3 = mapEventArgs.WorldLocation.Y;
                IsLeave = false;
            }

        }

        /// <summary>
        /// Drag mode: releasing the left button completes the line when the release differs from
        /// the press in both axes, no second point is set and no two-click selection has just
        /// finished. Example: a press at (100, 50) and a release at (180, 90) selects along that
        /// line, while a release at (180, 50) keeps the same Y, so the tool waits for a second
        /// click instead.
        /// </summary>
        public void MouseUp(object sender, MapEventArgs mapEventArgs)
        {
            if (mapEventArgs.Button == System.Windows.Forms.MouseButtons.Left && mapEventArgs.Clicks == 1)
            {

                if (mouseClickX1 != mapEventArgs.WindowX && mouseClickY1 != mapEventArgs.WindowY && mouseClickX2 == -1 && mouseClickY2 == -1 && IsfirstDown == false)
                {
                    mouseClickX2 = mapEventArgs.WindowX;
                    mouseClickY2 = mapEventArgs.WindowY;
                    worldX2 = mapEventArgs.WorldLocation.X;
                    worldY2 = mapEventArgs.WorldLocation.Y;

                    PolylineGeometry polyga = new PolylineGeometry();
                    polyga.Vectors = new double[2, 3];
                    polyga.Vectors[0, 0] = worldX1;
                    polyga.Vectors[0, 1] = worldY1;
                    polyga.Vectors[0, 2] = 0;
                    polyga.Vectors[1, 0] = worldX2;
                    polyga.Vectors[1, 1] = worldY2;
                    polyga.Vectors[1, 2] = 0;

                    // Same locate-and-add step as in MouseDown, with the release point as the
                    // line's end.
                    object[] objs = m_Application.Map.ActivedMapview.Locate(polyga as Geometry);

                    if (objs.Length != 0)
                    {
                        for (int i = 0; i < objs.Length; i++)
                        {
                            TALDANEX.Frame.BaseExtension entiy = objs[i] as TALDANEX.Frame.BaseExtension;
                            if (entiy != null)
                            {
                                m_Application.Map.SelectedObjects.Add(entiy);
                                m_Application.Map.HighlightObjects.AddHighlightObject(entiy);
                            }
                        }
                    }

                   
                    // IsfirstDown stays false here, which is the same state the next first press
                    // sets.
                    mouseClickX1 = -1;
                    mouseClickX2 = -1;
                    mouseClickY1 = -1;
                    mouseClickY2 = -1;
                    worldX1 = -1;
                    worldX2 = -1;
                    worldY1 = -1;
                    worldY2 = -1;
                }
                else if (mouseClickX1 == mapEventArgs.WindowX && mouseClickY1 == mapEventArgs.WindowY && mouseClickX1 == -1 && mouseClickY1 == -1)
                {
                    mouseClickX2 = -1;
                    mouseClickY2 = -1;
                    mouseClickX1 = mapEventArgs.WindowX;
                    mouseClickY1 = mapEventArgs.WindowY;
                    worldX1 = mapEventArgs.WorldLocation.X;
                    worldY1 = mapEventArgs.WorldLocation.Y;
                    worldX2 = -1;
                    worldY2 = -1;
                }
            }
        }

        /// <summary>
        /// Must run before any mouse event: it attaches the application, which every handler
        /// dereferences, and sets the -1 markers that MouseDown tests; an argument that is not an
        /// Application makes the cast throw InvalidCastException.
        /// </summary>
        public override void Initialize(object TALDANEXApplication)
        {
            m_Application = (TALDANEX.Frame.Application)TALDANEXApplication;
            m_Application.Map.ActivedMapview.Cursor = System.Windows.Forms.Cursors.Cross;
            System.Drawing.Graphics g = m_Application.Map.ActivedMapview.CreateGraphics();
            g.Dispose();

            IsfirstDown = false;
            mouseClickX1 = -1;
            mouseClickX2 = -1;
            mouseClickY1 = -1;
            mouseClickY2 = -1;
            IschangeCenter = false;


        }


    }
}

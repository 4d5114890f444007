/*
 * Implements a map tool that selects features crossed by a straight line the user draws, either by
 * clicking two points or by pressing, dragging and releasing the left button. MouseDown and
 * MouseUp record the first and second points in window and world coordinates, with -1 marking an
 * unset point. Once both points exist, a two-row PolylineGeometry is passed to the active view's
 * Locate, and each hit toggles in the map's selection. MouseMove tracks the cursor for the
 * rubber-band line that Update and Render draw while a first point is pending, and it also pans
 * the view during a middle-button drag. Initialize must run first, because it stores the
 * application, sets the -1 markers and hooks the Ctrl key handlers that decide whether the
 * selection is replaced or extended.
 */
using System;
using System.Collections.Generic;
using TALDANEX.Types;
using TALDANEX.Map.View;
using TALDANEX.Entities.Geometries;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using TALDANEX.Map.Rendering;
using TALDANEX.Frame;
using TALDANEX.Utilities;
using RenderStyle = TALDANEX.Map.Rendering.RenderStyle;
namespace TALDANEX.Map.MapTool
{
    /// <summary>
    /// Serves both as the mouse-event handler for the map view and as a 2D renderable that draws
    /// the pending selection line over the map.
    /// </summary>
    public class LineSelected : ViewTool, TALDANEX.Types.IMapEvents, TALDANEX.Map.Rendering.IRenderable2D
    {
        private TALDANEX.Frame.Application m_Application;
        /// <summary>
        /// Window coordinates of the first click, the second click and the current mouse position.
        /// A value of -1 in a click pair means that point is not set.
        /// </summary>
        private float mouseClickX1, mouseClickY1, mouseClickX2, mouseClickY2, mouseMoveX, mouseMoveY;
        /// <summary>
        /// World coordinates that match the first click, the second click and the current mouse
        /// position (index 3). They are used to build the Locate line and to draw it.
        /// </summary>
        private double worldX1, worldY1, worldX2, worldY2, worldX3, worldY3;
        private object[] m_object;
        /// <summary>
        /// Set when the cursor leaves the view or moves outside its bounds, which stops Render from
        /// drawing the line.
        /// </summary>
        private bool IsLeave;
        /// <summary>
        /// True right after a selection completes. It stops Render from drawing and keeps the next
        /// MouseUp from running the drag path.
        /// </summary>
        private bool IsfirstDown;
        /// <summary>
        /// When true, the existing selection is kept and each hit toggles in or out of it instead
        /// of replacing it.
        /// </summary>
        private bool IsCtrl;
        private bool IsLoad;
        private System.Windows.Forms.ToolStrip m_tool;
        private System.Windows.Forms.ToolStripButton m_toolStripButtom;
        /// <summary>
        /// Together with DownWorldX and DownWorldY, this holds the middle-button pan state: whether
        /// the button is down and the world point under the cursor when it went down.
        /// </summary>
        private bool IsDown;
        private double DownWorldX;
        private double DownWorldY;
        private int MoveWindowX;
        private int MoveWindowY;
        #region IRenderable2D 成员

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

        /// <summary>
        /// Keeps the renderable awake while a first point is pending (mouseClickX1 is not -1), so
        /// the line follows the mouse. Otherwise the renderable is put to sleep.
        /// </summary>
        public void Update(TALDANEX.Map.Rendering.DrawArgs2D drawArgs)
        {
            if (mouseClickX1 != -1)
            {
                drawArgs.Renderable.IsRender = true;
                drawArgs.Renderable.IsSleep = false;
            }
            else
                drawArgs.Renderable.IsSleep = true;
        }

        /// <summary>
        /// Draws only between setting the first point and completing the selection, and only while
        /// the cursor is inside the view.
        /// </summary>
        public void Render(TALDANEX.Map.Rendering.DrawArgs2D drawArgs)
        {
            try
            {
              
                // Nothing is drawn between completing a selection and the next first click.
                if (!IsfirstDown)
                {
                   

                        if (mouseClickX1 != -1 && mouseClickY1 != -1 && !IsLeave)
                        {

                            // Skips a zero-length line while the mouse has not moved away from the
                            // first click.
                            if (mouseMoveX != mouseClickX1 || mouseMoveY != mouseClickY1)
                            {
                                // The pen is drawn in world coordinates, so its width is divided
                                // by the first element of the current transform to keep the stroke
                                // thin on screen as the view scale changes. The view gives no
                                // selection colour, so the line is cyan like selected elements.
                                Pen myPen = new Pen(drawArgs.SelectedColor.IsEmpty ? Color.Cyan : drawArgs.SelectedColor, 1.0f / drawArgs.Graphics.Transform.Elements[0]);
                                myPen.DashStyle = DashStyle.Solid;
                                // The view's transform is relative to the view centre.
                                double cx = drawArgs.ViewRange.Center.X, cy = drawArgs.ViewRange.Center.Y;
                                PointF PF1 = new PointF((float)(worldX1 - cx), (float)(worldY1 - cy));
                                PointF PF3 = new PointF((float)(worldX3 - cx), (float)(worldY3 - cy));
                                // While the second point is unset, the line runs to the live
                                // cursor position; otherwise it runs to the recorded second point.
                                if (mouseClickX2 == -1 && mouseClickY2 == -1)
                                {
                                    drawArgs.Graphics.DrawLine(myPen, PF1, PF3);
                                }
                                else
                                {
                                    PointF PF2 = new PointF((float)(worldX2 - cx), (float)(worldY2 - cy));
                                    drawArgs.Graphics.DrawLine(myPen, PF1, PF2);
                                }
                            }
                        }
                    
                }
            }
            catch
            {
            }

        }

        public void Initialize(TALDANEX.Map.Rendering.DrawArgs2D drawArgs)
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

        #endregion

        #region IMapEvents 成员

        public void MouseClick(object sender, TALDANEX.Types.MapEventArgs mapEventArgs)
        {
        }

        public void MouseDoubleClick(object sender, TALDANEX.Types.MapEventArgs mapEventArgs)
        {
        }

        /// <summary>
        /// The middle button starts a pan. A single left click either sets the first point or, if
        /// one already exists, completes the click-click selection.
        /// </summary>
        public void MouseDown(object sender, TALDANEX.Types.MapEventArgs mapEventArgs)
        {
            if (mapEventArgs.Button == MouseButtons.Middle)
            {
                DownWorldX = mapEventArgs.WorldLocation.X;
                DownWorldY = mapEventArgs.WorldLocation.Y;
                IsDown = true;
            }
            else
            {
                if (mapEventArgs.Button == MouseButtons.Left && mapEventArgs.Clicks == 1)
                {

                    // For the first point, the selection is cleared now unless Ctrl is held, so
                    // the old highlight disappears as soon as drawing starts.
                    if (mouseClickX1 == -1 && mouseClickY1 == -1)
                    {
                        if (!IsCtrl)
                        {
                            m_Application.Map.SelectedObjects.Clear();
                        }
                        mouseClickX1 = mapEventArgs.WindowX;
                        mouseClickY1 = mapEventArgs.WindowY;
                        worldX1 = mapEventArgs.WorldLocation.X;
                        worldY1 = mapEventArgs.WorldLocation.Y;
                        mouseClickX2 = -1;
                        mouseClickY2 = -1;
                        worldX2 = -1;
                        worldY2 = -1;
                        IsfirstDown = false;
                    }
                    else if (mouseClickX2 == -1 && mouseClickY2 == -1)
                    {
                        mouseClickX2 = mapEventArgs.WindowX;
                        mouseClickY2 = mapEventArgs.WindowY;
                        worldX2 = mapEventArgs.WorldLocation.X;
                        worldY2 = mapEventArgs.WorldLocation.Y;
                        // The selection is cleared again here unless Ctrl is held, so only the
                        // hits of this line remain selected.
                        if (!IsCtrl)
                        {
                            m_Application.Map.SelectedObjects.Clear();
                        }
                        object[] objs;
                        PolylineGeometry polyline = new PolylineGeometry();
                        // Row 0 holds the absolute start point and row 1 the offset to the end
                        // point, both with z set to 0. For example, a start at world (500, 300)
                        // and an end at (540, 270) give rows (500, 300, 0) and (40, -30, 0).
                        polyline.Vectors = new double[2, 3];
                        polyline.Vectors[0, 0] = worldX1;
                        polyline.Vectors[0, 1] = worldY1;
                        polyline.Vectors[0, 2] = 0;

                        polyline.Vectors[1, 0] = worldX2 - worldX1;
                        polyline.Vectors[1, 1] = worldY2 - worldY1;
                        polyline.Vectors[1, 2] = 0;
                        // Locate returns the objects the line meets, and each one is toggled: it
                        // is removed if already selected, otherwise added. Objects that are not
                        // BaseExtension become null through the as cast and are never added. An
                        // object returned twice is added and then removed again.
                        objs = m_Application.Map.ActivedMapview.Locate(polyline);
                        if (objs.Length != 0)
                        {
                            for (int i = 0; i < objs.Length; i++)
                            {
                                TALDANEX.Frame.BaseExtension display = objs[i] as TALDANEX.Frame.BaseExtension;
                                for (int j = 0; j < m_Application.Map.SelectedObjects.Count; j++)
                                {
                                    if (m_Application.Map.SelectedObjects[j] == display)
                                    {
                                        m_Application.Map.SelectedObjects.Remove(display);
                                        display = null;
                                        break;
                                    }
                                }
                                if (display != null)
                                {
                                    m_Application.Map.SelectedObjects.Add(display);
                                }
                            }
                        }

                        // Marks the selection as done, so Render hides the line and the MouseUp of
                        // this same click is blocked from the drag path.
                        IsfirstDown = true;

                        // OnMouseClick on the selection collection runs only when at least one
                        // object is selected.
                        if ((m_Application.Map.SelectedObjects != null) && (m_Application.Map.SelectedObjects.Count > 0))
                        {
                            m_Application.Map.SelectedObjects.OnMouseClick();
                        }
                        // Every point returns to -1, so the next left click starts a new line.
                        mouseClickX1 = -1;
                        mouseClickY1 = -1;
                        mouseClickX2 = -1;
                        mouseClickY2 = -1;
                        worldX1 = -1;
                        worldY1 = -1;
                        worldX2 = -1;
                        worldY2 = -1;

                    }
                }
            }
        }

        public void MouseEnter(object sender, TALDANEX.Types.MapEventArgs mapEventArgs)
        {
        }

        public void MouseHover(object sender, TALDANEX.Types.MapEventArgs mapEventArgs)
        {
        }

        /// <summary>
        /// Hides the line until MouseMove sees the cursor back inside the view.
        /// </summary>
        public void MouseLeave(object sender, TALDANEX.Types.MapEventArgs mapEventArgs)
        {
            IsLeave = true;
        }

        public void MouseMove(object sender, TALDANEX.Types.MapEventArgs mapEventArgs)
        {
            m_Application.Map.ActivedMapview.Cursor = MapViewCursors.Mark;
            // The matrix is built from the view and world sizes, the view angle, the world point
            // recorded at MouseDown and the current window position. Inverting it and transforming
            // the window centre gives the world point that becomes the new view centre.
            if (IsDown)
            {
                MoveWindowX = mapEventArgs.WindowLocation.X;
                MoveWindowY = mapEventArgs.WindowLocation.Y;
                Angle angle = new Angle();
                angle.Radians = m_Application.Map.ActivedMapview.Angle.Radians;
                Matrix matrix = MakeMatrix.CreateMartix((float)mapEventArgs.ViewPoint2D.ViewWidth, (float)mapEventArgs.ViewPoint2D.ViewHeight, (float)mapEventArgs.ViewPoint2D.WorldWidth, (float)mapEventArgs.ViewPoint2D.WorldHeight, angle, new PointF((float)DownWorldX, (float)DownWorldY), new PointF((float)MoveWindowX, (float)MoveWindowY));
                PointF[] pts = new PointF[1];
                pts[0] = new PointF(m_Application.Map.ActivedMapview.Width / 2, m_Application.Map.ActivedMapview.Height / 2);
                matrix.Invert();
                matrix.TransformPoints(pts);
                m_Application.Map.ActivedMapview.CenterX = pts[0].X;
                m_Application.Map.ActivedMapview.CenterY = pts[0].Y;
            }

            
                // Positions outside 0..Width-1 or 0..Height-1 count as leaving the view. Only
                // positions inside the view update the live cursor point.
                if (mapEventArgs.WindowX >= m_Application.Map.ActivedMapview.Width || mapEventArgs.WindowY >= m_Application.Map.ActivedMapview.Height || mapEventArgs.WindowX < 0 || mapEventArgs.WindowY < 0)
                {
                    IsLeave = true;
                }
                else
                {
                    mouseMoveX = mapEventArgs.WindowX;
                    mouseMoveY = mapEventArgs.WindowY;
                    // worldX3 and worldY3 are the live end of the rubber-band line drawn by
                    // Render.
                    worldX3 = mapEventArgs.WorldLocation.X;
                    worldY3 = mapEventArgs.WorldLocation.Y;
                    IsLeave = false;
                }
           
        }

        /// <summary>
        /// Any button release ends a middle-button pan. A left release completes a
        /// press-drag-release selection when a first point is pending and the release point differs
        /// from it.
        /// </summary>
        public void MouseUp(object sender, TALDANEX.Types.MapEventArgs mapEventArgs)
        {
            IsDown = false;
            if (mapEventArgs.Button == MouseButtons.Left && mapEventArgs.Clicks == 1)
            {
                // The release must differ from the first click in both X and Y. A purely
                // horizontal or vertical drag therefore leaves the first point pending, and the
                // next left click completes the line. IsfirstDown blocks the release that follows
                // a completing second click, whose points were just reset to -1.
                if ((mouseClickX1 != mapEventArgs.WindowX) && (mouseClickY1 != mapEventArgs.WindowY) && (mouseClickX2 == -1) && (mouseClickY2 == -1) && (!IsfirstDown))
                {
                    mouseClickX2 = mapEventArgs.WindowX;
                    mouseClickY2 = mapEventArgs.WindowY;
                    worldX2 = mapEventArgs.WorldLocation.X;
                    worldY2 = mapEventArgs.WorldLocation.Y;
                    if (!IsCtrl)
                    {
                        m_Application.Map.SelectedObjects.Clear();
                    }

                    object[] objs;
                    PolylineGeometry polyline = new PolylineGeometry();
                    polyline.Vectors = new double[2, 3];
                    polyline.Vectors[0, 0] = worldX1;
                    polyline.Vectors[0, 1] = worldY1;
                    polyline.Vectors[0, 2] = 0;

                    // Uses the same start-plus-offset layout as in MouseDown, so the second row is
                    // the drag vector rather than the end point.
                    polyline.Vectors[1, 0] = worldX2 - worldX1;
                    polyline.Vectors[1, 1] = worldY2 - worldY1;
                    polyline.Vectors[1, 2] = 0;
                    objs = m_Application.Map.ActivedMapview.Locate(polyline);
                    if (objs.Length != 0)
                    {
                        // Uses the same toggle as in MouseDown: objects already selected are
                        // removed, and new BaseExtension hits are added.
                        for (int i = 0; i < objs.Length; i++)
                        {
                            TALDANEX.Frame.BaseExtension display = objs[i] as TALDANEX.Frame.BaseExtension;
                            for (int j = 0; j < m_Application.Map.SelectedObjects.Count; j++)
                            {
                                if (m_Application.Map.SelectedObjects[j] == display)
                                {
                                    m_Application.Map.SelectedObjects.Remove(display);
                                    display = null;
                                    break;
                                }
                            }
                            if (display != null)
                            {
                                m_Application.Map.SelectedObjects.Add(display);
                            }
                        }
                    }

                    // Marks completion, so Render hides the line until the next first point is
                    // set.
                    IsfirstDown = true;

                    if ((m_Application.Map.SelectedObjects != null) && (m_Application.Map.SelectedObjects.Count > 0))
                    {
                        m_Application.Map.SelectedObjects.OnMouseClick();
                    }
                    mouseClickX1 = -1;
                    mouseClickX2 = -1;
                    mouseClickY1 = -1;
                    mouseClickY2 = -1;
                    worldX1 = -1;
                    worldX2 = -1;
                    worldY1 = -1;
                    worldY2 = -1;


                }
                else if (mouseClickX1 == mapEventArgs.WindowX && mouseClickY1 == mapEventArgs.WindowY)
                {
                    if (mouseClickX1 == -1 && mouseClickY1 == -1)
                    {
                        mouseClickX2 = -1;
                        mouseClickY2 = -1;
                        mouseClickX1 = mapEventArgs.WindowX;
                        mouseClickY1 = mapEventArgs.WindowY;
                        worldX1 = mapEventArgs.WorldLocation.X;
                        worldY1 = mapEventArgs.WorldLocation.Y;
                        IsfirstDown = false;
                        worldX2 = -1;
                        worldY2 = -1;
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Must run before the tool receives mouse events, because every handler uses
        /// m_Application. It sets the click coordinates to -1 (numeric fields otherwise start at 0,
        /// which would read as a pending first point) and subscribes three key handlers on the
        /// active view.
        /// </summary>
        public override void Initialize(object TALDANEXApplication)
        {
            m_Application = (TALDANEX.Frame.Application)TALDANEXApplication;
            m_Application.Map.ActivedMapview.Cursor = MapViewCursors.Mark;
            Graphics graphic = m_Application.Map.ActivedMapview.CreateGraphics();
            graphic.Dispose();
            IsfirstDown = false;
            mouseClickX1 = -1;
            mouseClickX2 = -1;
            mouseClickY1 = -1;
            mouseClickY2 = -1;
            IsCtrl = false;
            m_Application.Map.ActivedMapview.KeyDown += new KeyEventHandler(ActivedMapview_KeyDown);
            m_Application.Map.ActivedMapview.KeyUp += new KeyEventHandler(ActivedMapview_KeyUp);
            m_Application.Map.ActivedMapview.OnKeyUpEvent += new OnKeyUpEventHandler(ActivedMapview_OnKeyUpEvent);
        }

        /// <summary>
        /// Any key-up reported through the view's own event clears the Ctrl flag, not only a Ctrl
        /// release.
        /// </summary>
        private void ActivedMapview_OnKeyUpEvent(TALDANEX.Map.View.MapView MapView, TALDANEX.Types.MapEventArgs eventArgs)
        {
            IsCtrl = false;
        }

        /// <summary>
        /// Clears the flag only when the released key is Ctrl itself. Other key releases leave it
        /// set.
        /// </summary>
        private void ActivedMapview_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.ControlKey)
            {
                IsCtrl = false;
            }
        }

        /// <summary>
        /// e.Control is true for any key pressed while Ctrl is held, including Ctrl itself, so any
        /// such key press sets the flag.
        /// </summary>
        private void ActivedMapview_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Control)
            {
                IsCtrl = true;
            }
        }

        /// <summary>
        /// All working state is set in Initialize, not here.
        /// </summary>
        public LineSelected()
        {
		}	
    }
}

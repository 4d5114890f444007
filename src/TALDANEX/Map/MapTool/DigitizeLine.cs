/*
 * Lets the user digitize polylines on a map view in window pixels and draws them in red. Left
 * clicks add a vertex to points and set down, and while down is set MouseMove keeps the latest
 * cursor position in point. Update copies points into point1, and Render draws every finished line
 * in array plus point1 extended by the cursor position, so Update has to run before Render. A
 * right click clears the vertices and stores the latest point1 snapshot as a finished line.
 */
using System;
using System.Windows.Forms;
using TALDANEX.Frame;
using TALDANEX.Types;
using TALDANEX.Map.Rendering;
using System.Collections.Generic;
using System.Drawing;
using TALDANEX.Map.View;
using RenderStyle = TALDANEX.Map.Rendering.RenderStyle;

namespace TALDANEX.Map.MapTool
{
    public class DigitizeLine : DigitizeTool, IMapEvents, IRenderable2D
    {
        /// <summary>
        /// Finished polylines, each one a snapshot taken from point1 on a right click; Render skips
        /// null entries.
        /// </summary>
        private List<Point[]> array = new List<Point[]>();
        /// <summary>
        /// Copy of points made by Update; Render lengthens it by one cursor point on each call
        /// until the next Update rebuilds it.
        /// </summary>
        private Point[] point1 = null;
        private List<Point> points= new List<Point>();
        /// <summary>
        /// One-element array holding the latest cursor position while a line is in progress; a
        /// right click sets it back to null.
        /// </summary>
        private Point[] point = null;
        /// <summary>
        /// True between a left click and the next right click; MouseMove tracks the cursor only
        /// while it is set.
        /// </summary>
        private bool down = false;
        public DigitizeLine()
        {
        }
        public void Initialize(DrawArgs2D DrawArgs2D)
        {
        }

        #region IRender 成员

        public RenderStyle RenderStyle
        {
            get
            {
                return RenderStyle.General;
            }
            set
            {
                ;
            }
        }

        public bool IsInitialized
        {
            get
            {
                return true;
            }
            set
            {
                ;
            }
        }

        public void Render(DrawArgs2D DrawArgs2D)
        {
            // The lines are in window pixels, so they are drawn with an identity transform.
            System.Drawing.Drawing2D.Matrix mtrx = DrawArgs2D.Graphics.Transform;
            DrawArgs2D.Graphics.Transform = new System.Drawing.Drawing2D.Matrix();
            if (array.Count > 0)
            {
                for (int i = 0; i < array.Count; i++)
                {
                    Point[] P= array[i];
                    if (array[i] != null)
                    {
                        DrawArgs2D.Graphics.DrawLines(new Pen(Color.Red),P);
                    }
                }
                // The cursor point is appended so the line in progress ends at the mouse. Example:
                // with vertices (10,10) and (50,40) and the cursor at (70,20), three points are
                // drawn.
                if (point1.Length > 0 && point != null)
                {
                    Array.Resize<Point>(ref point1, point1.Length + 1);
                    point1[point1.Length - 1] = point[0];
                    DrawArgs2D.Graphics.DrawLines(new Pen(Color.Red), point1);
                }
            }
            else
            {
                if (point1.Length > 0 && point != null)
                {
                    Array.Resize<Point>(ref point1, point1.Length + 1);
                    point1[point1.Length - 1] = point[0]; ;
                    DrawArgs2D.Graphics.DrawLines(new Pen(Color.Red), point1);
                }
            }
            DrawArgs2D.Graphics.Transform = mtrx;
        }
        #endregion

        #region IUpdatable 成员

        public void Update(DrawArgs2D DrawArgs2D)
        {
            // Rebuilt on each update, which discards any cursor points Render appended since the
            // last one.
            point1 = new System.Drawing.Point[points.Count];
            for (int i = 0; i < points.Count; i++)
            {
                point1[i] = points[i];   
            }
        }

    
        #endregion

        #region IMapEvents 成员

        public void MouseClick(Object sender, MapEventArgs mapEventArgs)
        {
            if (mapEventArgs.Button == MouseButtons.Left)
            {
                MapView s = sender as MapView;
                if (s != null) s.Cursor = Cursors.Cross;
                down = true;
                // Window coordinates are stored, which matches the identity transform Render draws
                // with.
                Point pp = new Point(mapEventArgs.WindowX,mapEventArgs.WindowY);  
                points.Add(pp);
            }
            if (mapEventArgs.Button == MouseButtons.Right)
            {
                down = false;
                point = null;
                points.Clear();
                // Stores the latest snapshot from Update, not the cleared list; a line needs two points.
                if (point1 != null && point1.Length > 1)
                    array.Add(point1);
            }
        }

        public void MouseDoubleClick(Object sender, MapEventArgs mapEventArgs)
        {
            
        }

        public void MouseDown(Object sender, MapEventArgs mapEventArgs)
        {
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
            if (down)
            {
                // A fresh array is created on every move, so Render always reads the latest
                // position.
                point = new Point[1];//最开始设point大小为1 
                point[0].X = mapEventArgs.WindowX;
                point[0].Y = mapEventArgs.WindowY;     
            }

        }
        public void MouseUp(Object sender, MapEventArgs mapEventArgs)
        {
        }
        #endregion

    }
}

/*
 * Pans the active map view by dragging. MouseDown records the world point under the press and sets
 * IsDown. Each MouseMove while IsDown is set recomputes the view center from that point and the
 * cursor's window position. MouseUp clears the flag and switches rendering off again. The tool
 * becomes the active map tool through the toolstrip click handler.
 */
using System;

using System.Windows.Forms;

using System.Drawing;
using System.Drawing.Drawing2D;


using TALDANEX.Types;
using TALDANEX.Frame;
using TALDANEX.Map.View;
using TALDANEX.Map.MapToolBase;
using TALDANEX.Map.MapTool;
using TALDANEX.Server.Agent.Integrate;
using TALDANEX.Entities.BaseEntityClass;
using TALDANEX.Map.Layers;
using TALDANEX.Map.Elements;
using TALDANEX.Map.SelectObject;
using TALDANEX.Utilities;
namespace TALDANEX.Map.MapTool
{
    public class DigitalCity_move:ViewTool,  IMapEvents
    {
        private bool IsLoad = false;
        private bool IsDown = false;
        /// <summary>
        /// World coordinates of the press, held fixed for the whole drag.
        /// </summary>
        private double DownWorldX;
        private double DownWorldY;
        /// <summary>
        /// Latest window position of the cursor during a drag, read when the matrix is built.
        /// </summary>
        private int MoveWindowX;
        private int MoveWindowY;


        private TALDANEX.Frame.Application m_Application;
        private System.Windows.Forms.ToolStrip m_tool;
        private ToolStripButton m_toolStripButtom;

        /// <summary>
        /// Exposes the same field that Initialize sets, so either path replaces the application the
        /// handlers use.
        /// </summary>
        public TALDANEX.Frame.Application Application
        {
            get
            {
                return this.m_Application;
            }
            set
            {
                this.m_Application = value;
            }
        }
        #region IMapTool 成员

        public override void Initialize(object TALDANEXApplication)
        {
            // The argument must be an Application; an object of any other type makes this cast
            // throw.
            this.m_Application = (TALDANEX.Frame.Application)TALDANEXApplication;

        }

        #endregion

        #region IMapEvents 成员

        public void MouseClick(object sender, TALDANEX.Types.MapEventArgs mapEventArgs)
        { }
        public void MouseDoubleClick(object sender, TALDANEX.Types.MapEventArgs mapEventArgs)
        { }

        public void MouseDown(object sender, TALDANEX.Types.MapEventArgs mapEventArgs)//点击向下为记录当前点
        {
            DownWorldX = mapEventArgs.WorldLocation.X;
            DownWorldY = mapEventArgs.WorldLocation.Y;
            IsDown = true;
            // Rendering is switched on when the button is pressed and off again in MouseUp.
            this.m_Application.Map.ActivedMapview.Renderable.IsRender = true;
            this.m_Application.Map.ActivedMapview.Cursor = Cursors.Default;
        }

        public void MouseEnter(object sender, TALDANEX.Types.MapEventArgs mapEventArgs)
        { }
        public void MouseHover(object sender, TALDANEX.Types.MapEventArgs mapEventArgs)
        { }
        public void MouseLeave(object sender, TALDANEX.Types.MapEventArgs mapEventArgs)
        { }
        public void MouseMove(object sender, TALDANEX.Types.MapEventArgs mapEventArgs)
        {
            this.m_Application.Map.ActivedMapview.Cursor = Cursors.Default;
            // Moves made without a pressed button only reset the cursor.
            if (this.IsDown == true)
            {
                MoveWindowX = mapEventArgs.WindowLocation.X;
                MoveWindowY = mapEventArgs.WindowLocation.Y;
                // A new Angle receives the view's rotation in radians, so the matrix takes a
                // rotated map into account.
                Angle angle = new Angle();
                angle.Radians = this.m_Application.Map.ActivedMapview.Angle.Radians;
                //当前窗口中心点位置--实现平行移动
                System.Drawing.Drawing2D.Matrix transform = MakeMatrix.CreateMartix(
                    (float)mapEventArgs.ViewPoint2D.ViewWidth,
                    (float)mapEventArgs.ViewPoint2D.ViewHeight,
                    (float)mapEventArgs.ViewPoint2D.WorldWidth,
                    (float)mapEventArgs.ViewPoint2D.WorldHeight,
                    angle,
                    new PointF((float)DownWorldX, (float)DownWorldY),
                    new PointF((float)MoveWindowX, (float)MoveWindowY));

                // The matrix links the pressed world point to the current window point. Its
                // inverse is applied to the window center, and the resulting point becomes the new
                // view center.
                PointF[] p = new PointF[1];
                p[0] = new PointF((float)(this.m_Application.Map.ActivedMapview.Width / 2), (float)(this.m_Application.Map.ActivedMapview.Height / 2));
                // Invert changes the matrix in place before TransformPoints uses it.
                transform.Invert();
                transform.TransformPoints(p);
                this.m_Application.Map.ActivedMapview.CenterX = p[0].X;
                this.m_Application.Map.ActivedMapview.CenterY = p[0].Y;

                this.m_Application.Map.ActivedMapview.Renderable.IsRender = true;
            }
        }

        public void MouseUp(object sender, TALDANEX.Types.MapEventArgs mapEventArgs)
        {
            this.m_Application.Map.ActivedMapview.Cursor = Cursors.Default;
            // Ends the drag, so later moves no longer pan.
            this.m_Application.Map.ActivedMapview.Renderable.IsRender = false;
            IsDown = false;
        }
        #endregion

        /// <summary>
        /// Clicking the toolstrip button installs this object as the map's active tool and shows
        /// the size-all cursor. MouseDown then switches the cursor back to the default.
        /// </summary>
        private void m_toolStripButtom_Click(object sender, EventArgs e)
        {
            this.m_Application.Map.MapToolCtrl.MapTool = this;
            this.m_Application.Map.ActivedMapview.Cursor = Cursors.SizeAll;
        }
    }
}

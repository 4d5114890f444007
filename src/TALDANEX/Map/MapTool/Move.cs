/*
 * Pans the active map view by dragging. MouseDown records the press in world and window
 * coordinates and puts the view's renderer into an operation state. While the button is held,
 * MouseMove renders the view shifted by the drag distance. MouseUp draws the final shifted image,
 * computes a new centre from the pressed world point and the release pixel, sets the view there
 * with the same world size and angle, and records the pan as a view command.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using TALDANEX.Frame;

using TALDANEX.Map.MapTool;
using TALDANEX.Map.Elements;
using TALDANEX.Map.Layers;
using TALDANEX.Entities.DataClass;
using TALDANEX.Entities.Styles;

using TALDANEX.Entities.Geometries;

using TALDANEX.Types;
using TALDANEX.Utilities;
using TALDANEX.Map.View;
using Application = TALDANEX.Frame.Application;
namespace TALDANEX.Map.MapTool
{
	/// <summary>
	/// Move 平移地图视图
	/// </summary>
	public class Move : ViewTool, IMapEvents
	{       
        
        #region 成员变量
        /// <summary>
        /// Set on MouseDown and cleared at the end of every MouseUp; MouseMove and MouseUp only pan
        /// while it is set.
        /// </summary>
        bool	IsDown = false;//是否是鼠标左键按下
        /// <summary>
        /// World point under the press; it anchors the matrix built on release.
        /// </summary>
        double  DownWorldX = 0;//按下瞬间的世界坐标
        double  DownWorldY = 0;
        int     UpWindowX = 0;//抬起瞬间的窗口坐标
        int     UpWindowY = 0;
        int     MoveWindowX = 0;//移动时的窗口坐标
        int     MoveWindowY = 0;
        /// <summary>
        /// Drag offsets are measured from this pixel. A press at (200, 150) followed by a move to
        /// (260, 140) shifts the preview by (60, -10).
        /// </summary>
        int     DownWindowX = 0;//按下时的窗口坐标
        int     DownWindowY = 0;


        private Application m_Application; //TALDANEX Application
        #endregion

        #region Application
        /// <summary>
        /// 获取或设置当前对象。
        /// </summary>
        /// <returns> 返回Application. </returns>
        public Application Application
        {
            get { return m_Application; }
            set { m_Application = value; }
        }
        #endregion

        #region ITool 成员

		/// <summary>
		///初始化SDP框架接口
		/// </summary>
		/// <param name="TALDANEXApplication"></param>
		public override void Initialize(Object TALDANEXApplication)
		{
			this.m_Application=(Application)TALDANEXApplication;
			m_Application.Map.ActivedMapview.Cursor=MapViewCursors.Hand;
		}

		#endregion

        #region Imapevents
        public void MouseClick(object sender, MapEventArgs mapEventArgs)
        {

        }

        public void MouseDoubleClick(object sender, MapEventArgs mapEventArgs)
        {
        }

        public void MouseDown(object sender, MapEventArgs mapEventArgs)
        {

            DownWorldX = mapEventArgs.WorldLocation.X;
            DownWorldY = mapEventArgs.WorldLocation.Y;
            DownWindowX = mapEventArgs.WindowLocation.X;
            DownWindowY = mapEventArgs.WindowLocation.Y;
            IsDown = true;
            ((MapView)sender).Cursor = MapViewCursors.Catch;
            
            // Keeps the renderer in its operation state for the whole drag; MouseUp sets it back
            // to false.
            this.m_Application.Map.ActivedMapview.Renderable.Operation = true;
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

        public void MouseMove(object sender, MapEventArgs mapEventArgs)
        {

            if (IsDown == true)
            {
                MoveWindowX = mapEventArgs.WindowLocation.X;
                MoveWindowY = mapEventArgs.WindowLocation.Y;
                // MoveRender receives the offset from the press pixel. The image it returns is not
                // needed here and is disposed at once.
                System.Drawing.Image img = this.m_Application.Map.ActivedMapview.MoveRender(new PointF(MoveWindowX - DownWindowX, MoveWindowY - DownWindowY));
                img.Dispose();
            }
            else
            {
                ((MapView)sender).Cursor = MapViewCursors.Hand;
            }

        }

        public void MouseUp(object sender, MapEventArgs mapEventArgs)
        {
            if (IsDown == true)
            {
                 // The final offset uses the release position, and the resulting image is drawn at
                 // the view origin so the shifted picture stays visible while the view is reset
                 // below.
                 Image img =this.m_Application.Map.ActivedMapview.MoveRender(new PointF(mapEventArgs.WindowX - DownWindowX, mapEventArgs.WindowY - DownWindowY));
                 this.m_Application.Map.ActivedMapview.DrawImage(img, new PointF(0, 0));

                this.m_Application.Map.ActivedMapview.Renderable.Operation = false;
                ((MapView)sender).Cursor = MapViewCursors.Catch;
                UpWindowX = mapEventArgs.WindowLocation.X;
                UpWindowY = mapEventArgs.WindowLocation.Y;
                // The matrix is built from the view's pixel size, world size and angle, pairing
                // the pressed world point with the release pixel.
                Matrix m = MakeMatrix.CreateMartix((float)mapEventArgs.ViewPoint2D.ViewWidth, (float)mapEventArgs.ViewPoint2D.ViewHeight, (float)mapEventArgs.ViewPoint2D.WorldWidth, (float)mapEventArgs.ViewPoint2D.WorldHeight, mapEventArgs.ViewPoint2D.Angle, new PointF((float)DownWorldX, (float)DownWorldY), new PointF((float)UpWindowX, (float)UpWindowY));
                PointF[] tmpPoint = new PointF[1];
                // Centre pixel of the view, found by integer division: an 800 by 600 view gives
                // (400, 300).
                tmpPoint[0] = new PointF(this.m_Application.Map.ActivedMapview.Width / 2, this.m_Application.Map.ActivedMapview.Height / 2);
                // After inversion the matrix maps the centre pixel to the world coordinates that
                // SetView receives as the new centre.
                m.Invert();
                m.TransformPoints(tmpPoint);
                // Only the centre changes: world width, height and angle are passed back
                // unchanged, and Z is given as 0.
                this.m_Application.Map.ActivedMapview.SetView(tmpPoint[0].X, tmpPoint[0].Y, 0, this.m_Application.Map.ActivedMapview.WorldWidth, this.m_Application.Map.ActivedMapview.WorldHeight, this.m_Application.Map.ActivedMapview.Angle);

                // The pan is recorded in the view's command list before ChangeThreadState is
                // called.
                this.m_Application.Map.ActivedMapview.AddViewCommand();//为视图列表添加pan命令
                this.m_Application.Map.ActivedMapview.ChangeThreadState();
            }

            else
            {
                ((MapView)sender).Cursor = MapViewCursors.Hand;
            }
            // Cleared on every release, so a release without an earlier press only restores the
            // hand cursor.
            IsDown = false;
        }

        #endregion

        private void m_toolStripButtom_Click(object sender, EventArgs e)
        {
            // Makes this instance the active map tool and shows the size-all cursor instead of the
            // hand.
            this.m_Application.Map.MapToolCtrl.MapTool=this;
            this.m_Application.Map.ActivedMapview.Cursor=Cursors.SizeAll;
        }

    }
}

using System;
using System.Drawing.Drawing2D;
using TALDANEX.Frame;
using TALDANEX.Map.Rendering;
using TALDANEX.Map.View;
using TALDANEX.Types;
using System.Drawing;
using System.Windows.Forms;
using RenderStyle = TALDANEX.Map.Rendering.RenderStyle;

namespace TALDANEX.Map.MapTool
{
    using Math = System.Math;
    /// <summary>
    ///This tool allows the user to Circumvolve the map while he press mouse down and move to any direction
    /// </summary>
    /// 
    public class Circumvolve : ViewTool, IMapEvents, IRenderable2D
    { 
        /// <summary>
        /// Start point
        /// </summary>
        private System.Drawing.PointF point1;
        /// <summary>
        /// move to Endpoint when mouse drew
        /// </summary>
        private System.Drawing.PointF point2;

        /// <summary>
        /// end point
        /// </summary>
        private System.Drawing.PointF point3;

        private CircumvolveForm circumvolveForm;

        private TALDANEX.Frame.Application m_Application;
        public TALDANEX.Frame.Application Application
        {
            get { return m_Application;}
            set { m_Application = value;}
        }
        /// <summary>
        /// it is the image that shows at the center of MapView
        /// </summary>
        private System.Drawing.Image image;

        /// <summary>
        /// Circumvolve isdown  是否按下了
        /// </summary>
        /// 
        private bool isdown = false;

        /// <summary>
        /// We use the SaveAnfle to get an 0f 360angle  使用SaveAnfle保存需要旋转的角度
        /// </summary>
        private double SaveAnfle = 0d;
        /// <summary>
        /// Constructs a Circumvolve 
        /// <param name="kk">the application the Circumvolve works with</param>
        /// </summary>
        /// 
        public Circumvolve(Frame.Application kk)
        {
            // A marker image drawn at the view centre while dragging.
            image = TALDANEX.Map.MapTool.Properties.Resources.光标;
            this.m_Application = kk;
            circumvolveForm = new CircumvolveForm(m_Application);
            // The angle dialog opens at the map view's top-left corner in screen coordinates and
            // is owned by the map view window.
            circumvolveForm.Location = (m_Application.Map.ActivedMapview as Control).PointToScreen(new Point(0, 0));
            circumvolveForm.angleChange += new CircumvolveForm.AngleChange(circumvolveForm_angleChange);
            circumvolveForm.Show((m_Application.Map.ActivedMapview as Control) as IWin32Window);
            
            

        }

        /// <summary>
        /// When the angle is typed in the dialog, it becomes the base for the next drag, so the
        /// drag continues from it instead of snapping back.
        /// </summary>
        private void circumvolveForm_angleChange(Angle angle)
        {
            SaveAnfle = angle.Radians * 180 / Math.PI;

        }

        protected override void OnDispose()
        {
            // The dialog was opened in the constructor and is closed with the tool.
            circumvolveForm.Close();
        }
        #region implements Members
        #region IRenderable2D 接口成员
        public bool IsInitialized
        {
            get
            {
                return true;
            }
            set
            {
            }
        }

        /// <summary>
        /// Keeps the renderable awake only while dragging, so the centre marker is redrawn during
        /// rotation and nothing is redrawn otherwise.
        /// </summary>
        public void Update(DrawArgs2D drawArgs)
        {
            if(isdown)
            {
                drawArgs.Renderable.IsRender = true;
                drawArgs.Renderable.IsSleep = false;
            }
            else
                drawArgs.Renderable.IsSleep = true;

        }
        public void Render(DrawArgs2D drawArgs)
        {
            if (isdown)
            {
                // The map centre, the origin of the view's centre-relative world-to-device
                // transform, is mapped through that transform. Then the
                // transform is reset so the 16x16 marker is drawn in plain pixels, not scaled or
                // rotated with the map, and centred by the 8-pixel offset. The saved transform is
                // put back afterwards.
                Matrix matr = drawArgs.Graphics.Transform.Clone();
                PointF[] pf = new PointF[1] { new PointF(0, 0) };
                matr.TransformPoints(pf);
                drawArgs.Graphics.Transform = new Matrix();
                drawArgs.Graphics.DrawImage(image, pf[0].X - 8, pf[0].Y - 8, 16, 16);
                drawArgs.Graphics.Transform = matr;
            }
        }


        public void Initialize(DrawArgs2D drawArgs)
        {
        }

        public RenderStyle RenderStyle
        {
            get
            {
                return default(RenderStyle);
            }
            set
            {
            }
        }
        #endregion

        #region IMapEvents 接口成员
        /// <summary>
        /// MousePress
        /// </summary>
        public void MouseDown(object sender, MapEventArgs mapEventArgs)
        {
            // The !isdown check ignores a second left press before release, so point1 and the
            // recorded view state stay from the first press.
            if (mapEventArgs.Button == MouseButtons.Left && !isdown)
            {
                isdown = true;
                point1 = new PointF(mapEventArgs.WindowX, mapEventArgs.WindowY);
                (m_Application.Map.ActivedMapview as Control).Cursor = MapViewCursors.RotateCCW;

                // AddViewCommand is called on both press and release, so the view before and after
                // the drag are each passed to the map view.
                this.m_Application.Map.ActivedMapview.AddViewCommand();
 
            }
        }
        /// <summary>
        /// MouseButtonReleased
        /// </summary>
        public void MouseUp(object sender, MapEventArgs mapEventArgs)
        {
            if (mapEventArgs.Button == MouseButtons.Left && isdown)
            {
                isdown = false;
                (m_Application.Map.ActivedMapview as Control).Cursor = Cursors.Default;
                // The angle the view ended at becomes the base for the next drag. The view's
                // radians are converted to degrees, the unit SaveAnfle uses.
                SaveAnfle = m_Application.Map.ActivedMapview.Angle.Radians * 180 / Math.PI;


                this.m_Application.Map.ActivedMapview.AddViewCommand();

            }

        }
        /// <summary>
        /// MouseEnter
        /// </summary>
        public void MouseEnter(object sender, MapEventArgs mapEventArgs)
        {
        }
        /// <summary>
        /// MouseMove
        /// </summary>
        public void MouseMove(object sender, MapEventArgs mapEventArgs)
        {
            if (isdown)
            {
                #region 角度计算方式
                //1.鼠标按下的第一个点使用point1来保存，当起运动的时候的坐标系，以控件的正中间为原点，鼠标移动的坐标使用point2来记录
                //2.使用 原点，point1，point2这三个点代表的点来计算出角度a的绝对值。
                //3.用户所旋转的角度使用SaveAnfle进行保存。
                //4.然后使用b = 用户所旋转的角度SaveAnfle — a；来获取旋转的角度
                //以上能保证鼠标紧贴着旋转
                point2 = new PointF(mapEventArgs.WindowX, mapEventArgs.WindowY);

                // The control centre in window pixels, the same space as point1 and point2. The
                // angle is measured around it.
                point3 = new PointF(((m_Application.Map.ActivedMapview as Control).Width) / 2, (m_Application.Map.ActivedMapview as Control).Height / 2);
                double angle = getAngle(point1, point3, point2);
                if (angle > 360)
                {
                    angle = angle - 360;
                }
                else if (angle < -360)
                {
                    angle = angle + 360;
                }
                // Subtracting the sweep from the base angle makes the map follow the cursor. For
                // example, a base of 30 and a sweep of 90 give -60, which the wrap below turns
                // into 300.
                double realangle = SaveAnfle - angle;
                if(realangle>360)
                {
                    realangle = realangle - 360;
                }
                else if(realangle < -360)
                {
                    realangle = realangle + 360;
                }
                
                // Final wrap into 0..360 degrees. Exactly 0 and 360 both pass through unchanged.
                if (realangle < 0)
                    realangle += 360;
                if (realangle > 360)
                    realangle -= 360;
                double d = realangle;
                // The dialog shows the angle rounded to 5 decimals, but the view gets the
                // unrounded value.
                d = Math.Round(d, 5);
                
                circumvolveForm.update(d);

                this.m_Application.Map.ActivedMapview.Angle = Angle.FromRadians(realangle * Math.PI / 180);
                #endregion
            }
            else
            {
                (m_Application.Map.ActivedMapview as Control).Cursor = Cursors.Default;
            }

        }
        /// <summary>
        /// MouseLeave
        /// </summary>
        public void MouseLeave(object sender, MapEventArgs mapEventArgs)
        {
        }
        /// <summary>
        /// HoverMouse
        /// </summary>
        public void MouseHover(object sender, MapEventArgs mapEventArgs)
        { }
        /// <summary>
        /// MouseClick
        /// </summary>
        public void MouseClick(object sender, MapEventArgs mapEventArgs)
        {
        }
        /// <summary>
        /// MouseDoubleClick
        /// </summary>
        public void MouseDoubleClick(object sender, MapEventArgs mapEventArgs)
        { }
        #endregion
        #region 方法区
        /// <summary>
        /// getAngle 获取
        /// </summary>
        /// <param name="StartPoint"></param>
        /// <param name="OriginPoint"></param>
        /// <param name="EndPoint"></param>
        /// <returns></returns>
        private double getAngle(PointF StartPoint, PointF OriginPoint, System.Drawing.PointF EndPoint)
        {
            // Both bearings come from Atan2, in -π..π. Window Y grows downward, so increasing
            // angles turn clockwise on screen.
            double a = Math.Atan2(StartPoint.Y - OriginPoint.Y, StartPoint.X - OriginPoint.X);
            double b = Math.Atan2(EndPoint.Y - OriginPoint.Y, EndPoint.X - OriginPoint.X);
            double arc;
            // Returns the sweep from start to end going in the direction of increasing Atan2
            // angle, always in 0..360 degrees. With a = π/2 and b = 0, it gives 2π - π/2 = 3π/2,
            // which is 270. With a = 0 and b = π/2, it gives 90.
            if (a > b)
            {
                arc = 2 * Math.PI - (a - b);
            }
            else
            {
                arc = b - a;
            }
            return arc * 180 / Math.PI;
        }
        #endregion
        #endregion
    }
}

/*
 * Zooms the map view in to a box the user drags with the left mouse button, or by a fixed factor
 * on a plain click. MouseDown records the press point in world and window coordinates and turns on
 * the box flag, MouseMove keeps storing the latest pointer position, and Render draws a dashed
 * rectangle in window pixels while that flag is set. MouseUp clears the flag and checks the
 * current scale against a lower limit. It then sets a new extent from the two world points, fitted
 * to the control's aspect ratio. Finally it records a view command and installs a new
 * DigitalCity_Selected as the active map tool.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using TALDANEX.Types;
using TALDANEX.Map.Rendering;
using System.Drawing.Drawing2D;
using TALDANEX.Map.Elements;
using TALDANEX.CoordSystem;
using TALDANEX.Map.View;
using TALDANEX.Map.Layers;
using TALDANEX.Frame;
using TALDANEX.Map.SelectObject;
using RenderStyle = TALDANEX.Map.Rendering.RenderStyle;

namespace TALDANEX.Map.MapTool
{
    /// <summary>
    /// 拉框放大
    /// </summary>
    public class DigitalCity_ZoomInMap : ViewTool, IMapEvents, TALDANEX.Map.Rendering.IRenderable2D
    {
        /// <summary>
        /// 点击放大倍数
        /// </summary>
        private int m_ZoomFactor = 2;
        /// <summary>
        /// 判断是否已达到放大极限
        /// </summary>
        private bool m_Ctrl = false;
        /// <summary>
        /// 设置放大的比例尺极限
        /// </summary>
        private double m_ZoomInMapFactor = 0.1;
        /// <summary>
        /// 放大的比例尺极限
        /// </summary>
        public double ZoomInMapMapFactor {
            // MouseUp compares the current scale against this value; when the scale is already
            // below it, the zoom is skipped.
            get { return m_ZoomInMapFactor; }
            set { m_ZoomInMapFactor = value; }
        }       /// <summary>
        /// 鼠标按下时的世界坐标 X
        /// </summary>
        private double DownWindowX;
        /// <summary>
        /// 鼠标按下时的世界坐标 Y
        /// </summary>
        private double DownWindowY;
        /// <summary>
        /// 鼠标弹起时的世界坐标 X
        /// </summary>
        private double UpWindowX;
        /// <summary>
        /// 鼠标弹起时的世界坐标 Y
        /// </summary>
        private double UpWindowY;
        /// <summary>
        /// 绘制虚线框矩形
        /// </summary>
        private bool m_rectangle;
        /// <summary>
        /// 绘图专用画笔
        /// </summary>
        private Pen pen = new Pen(Color.Black, 1);
        /// <summary>
        /// 绘制矩形鼠标按下时的起始点
        /// </summary>
        private PointF m_rectanglePoint;
        /// <summary>
        /// 鼠标移动时的世界坐标
        /// </summary>
        private PointF m_rectanglejiesu;
        /// <summary>
        /// 鼠标移动时的窗口坐标
        /// </summary>
        private PointF mouse_move;
        /// <summary>
        /// 鼠标按下时的窗口坐标
        /// </summary>
        private PointF mouse_point;
        /// <summary>
        /// MouseUp reads Map.MapToolCtrl from this object to switch the active tool once the zoom
        /// is done.
        /// </summary>
        private TALDANEX.Frame.Application m_Application = null;
        public DigitalCity_ZoomInMap(TALDANEX.Frame.Application Application)
        {
            m_Application = Application;
        }
        /// <summary>
        /// 请求加载地图开始执行加工插件代码
        /// </summary>
        /// <param name="TALDANEXApplication"></param>
        public override void Initialize(object TALDANEXApplication)
        { 
        }
        /// <summary>
        /// 鼠标按下
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="mapEventArgs"></param>
        public void MouseDown(object sender, MapEventArgs mapEventArgs)
        {
            // Only the left button starts a box; other buttons leave the stored press point and
            // the box flag as they were.
            if (mapEventArgs.Button == MouseButtons.Left)//如果左键按下
            {
                MapView mapControl = (MapView)sender;
                if (mapControl != null) mapControl.Cursor = Cursors.Cross;
                //按下鼠标时的世界坐标
                DownWindowX = mapEventArgs.WorldX;
                // The press point is kept as doubles for the extent arithmetic in MouseUp, and
                // m_rectanglePoint below holds the same point as floats.
                DownWindowY = mapEventArgs.WorldY;

                m_rectangle = true;

                m_rectanglePoint.X = (float)mapEventArgs.WorldX;

                m_rectanglePoint.Y = (float)mapEventArgs.WorldY;
                
                // Window pixels of the press, paired with mouse_move in Render so the box is drawn
                // in screen space rather than map space.
                mouse_point.X = (float)mapEventArgs.WindowX;
                mouse_point.Y = (float)mapEventArgs.WindowY;
            }
            
        }
        /// <summary>
        /// 鼠标弹起
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="mapEventArgs"></param>
        public void MouseUp(object sender, MapEventArgs mapEventArgs)
        {
	        // Any button release reaches the view command and tool switch at the end of this
	        // method, but only the left button can change the view.
	        MapView mapControl = (MapView)sender;

	        if(mapEventArgs.Button==MouseButtons.Left)//如果左键弹起
	        {
                double scale = mapControl.DisplayScale;
                if (mapControl.DisplayCoordSystem.CoordSystemType != CoordSystemType.Geographic)
		        {
			        // Once m_Ctrl is set, the first branch below that is reached clears it and
			        // returns before SetView, so the view does not change.
			        if(scale < m_ZoomInMapFactor)
			        {
				        m_Ctrl = true;
			        }
		        }
		        else
		        {
			        // With geographic coordinates the scale is computed instead of read: 2 *
			        // Datum.Equatorial * WorldWidth / PI / Width. For example, 6378137, a world
			        // width of 0.001 and a width of 1000 pixels give about 4.06, which is above
			        // the default limit of 0.1, so the zoom goes ahead.
			        scale = 2 * mapControl.DisplayCoordSystem.Datum.Equatorial * mapControl.WorldWidth / System.Math.PI/ mapControl.Width;
			        if(scale < m_ZoomInMapFactor)
			        {
				        m_Ctrl = true;
			        }			
		        }

		        // Clearing the flag stops Render from drawing the dashed box.
		        m_rectangle = false;

                    
		        UpWindowX = mapEventArgs.WorldX;
		        UpWindowY = mapEventArgs.WorldY;
                    
		        // Height-to-width ratio of the control, used so the new extent keeps the window's
		        // shape. An 800x600 control gives 0.75.
		        float dctHight = (float)mapControl.Height/(float)mapControl.Width;
                double Xwide = System.Math.Abs(DownWindowX - UpWindowX);
                double Ywide = System.Math.Abs(DownWindowY - UpWindowY);
		        // The centre is the midpoint of the two corners, whichever way the box was
		        // dragged.
		        double CenterX = (DownWindowX + UpWindowX) / 2;
		        double CenterY = (DownWindowY + UpWindowY) / 2;
                //转换后传入地图显示函数在指定位置显示地图
		        if(Xwide != 0 && Ywide !=0)
                {
                    // The longer side of the box sets the extent and the other side is derived
                    // from dctHight. For example, a box 200 wide and 50 tall with a ratio of 0.75
                    // gives a view 200 by 150 around the centre. When both sides are nonzero and
                    // equal, neither branch runs and the view stays as it was.
                    if(Xwide > Ywide)
                    {
                        if(m_Ctrl)
				        {
					        m_Ctrl = false;
					        return;
				        }
                        mapControl.SetView(CenterX,CenterY,0,Xwide,Xwide*dctHight,mapControl.Angle);
                    }
                    if (Xwide < Ywide)
                    {
                        if (m_Ctrl)
                        {
                            m_Ctrl = false;
                            return;
                        }
                        // Example: Ywide 300 with a ratio of 0.75 gives a view 400 wide and 300
                        // tall.
                        mapControl.SetView(CenterX,CenterY,0,Ywide/dctHight, Ywide,mapControl.Angle);
                    }
                }
                // A click without drag makes both corners equal, so CenterX/CenterY is the click
                // point and the view shrinks by m_ZoomFactor around it.
                if (Xwide == 0 && Ywide == 0)
                {
                    if (m_Ctrl)
                    {
                        m_Ctrl = false;
                        return;
                    }
                    // Both extents are divided first and then passed back to SetView; with the
                    // default factor of 2, a view of 1000 by 750 becomes 500 by 375.
                    mapControl.WorldHeight = mapControl.WorldHeight / m_ZoomFactor;
                    mapControl.WorldWidth = mapControl.WorldWidth / m_ZoomFactor;
                    mapControl.SetView(CenterX, CenterY, 0, mapControl.WorldWidth, mapControl.WorldHeight, mapControl.Angle);

                }
                // A drag that is flat in one direction is treated like a click: fixed-factor zoom
                // around the midpoint.
                if (Xwide == 0 && Ywide != 0)
                {
                    if (m_Ctrl)
                    {
                        m_Ctrl = false;
                        return;
                    }
                    mapControl.WorldHeight = mapControl.WorldHeight / m_ZoomFactor;
                    mapControl.WorldWidth = mapControl.WorldWidth / m_ZoomFactor;
                    mapControl.SetView(CenterX, CenterY, 0, mapControl.WorldWidth, mapControl.WorldHeight, mapControl.Angle);

                }
                if (Xwide != 0 && Ywide == 0)
                {
                    if (m_Ctrl)
                    {
                        m_Ctrl = false;
                        return;
                    }
                    mapControl.WorldHeight = mapControl.WorldHeight / m_ZoomFactor;
                    mapControl.WorldWidth = mapControl.WorldWidth / m_ZoomFactor;
                    mapControl.SetView(CenterX, CenterY, 0, mapControl.WorldWidth, mapControl.WorldHeight, mapControl.Angle);

                }
	        }

            // Records the resulting view; the early returns above skip this when the scale limit
            // blocks the zoom.
            mapControl.AddViewCommand();

            ((MapView)sender).Cursor = Cursors.Default;
            // Replaces this tool, so each box zoom is used once and the zoom tool must be chosen
            // again for the next one.
            m_Application.Map.MapToolCtrl.MapTool = new DigitalCity_Selected();
             ((MapView)sender).Cursor = Cursors.Default;
        }
        /// <summary>
        /// 拉框放大鼠标进入地图控件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="mapEventArgs"></param>
        public void MouseEnter(object sender, MapEventArgs mapEventArgs)
        {
        }
        /// <summary>
        /// 拉框放大锁定鼠标在地图上移动
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="mapEventArgs"></param>
        public void MouseMove(object sender, MapEventArgs mapEventArgs)
        {
            ((MapView)sender).Cursor = MapViewCursors.ZoomIn;
            //存储世界坐标
            m_rectanglejiesu.X = (float)mapEventArgs.WorldX;
            // These positions are stored on every move, whether or not a button is held, so Render
            // always has the latest pointer.
            m_rectanglejiesu.Y = (float)mapEventArgs.WorldY;
            //存储窗口坐标
            mouse_move.X = (float)mapEventArgs.WindowX;
            // Render uses this window point as the moving corner of the dashed box.
            mouse_move.Y = (float)mapEventArgs.WindowY;
        }
        /// <summary>
        /// 拉框放大鼠标离开地图控件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="mapEventArgs"></param>
        public void MouseLeave(object sender, MapEventArgs mapEventArgs)
        {
        }
        /// <summary>
        /// 鼠标悬停执行
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="mapEventArgs"></param>
        public void MouseHover(object sender, MapEventArgs mapEventArgs)
        {
        }
        /// <summary>
        /// 鼠标的点击执行
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="mapEventArgs"></param>
        public void MouseClick(object sender, MapEventArgs mapEventArgs)
        {
        }
        /// <summary>
        /// 鼠标的双击执行
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="mapEventArgs"></param>
        public void MouseDoubleClick(object sender, MapEventArgs mapEventArgs)
        {
        }

        #region IRenderable 成员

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
        /// 渲染时绘制拉框放大的虚线矩形框
        /// </summary>
        /// <param name="drawArgs"></param>
        public void Render(DrawArgs2D drawArgs)
        {
            // The dash style is set on the shared pen at every render, before any drawing.
            pen.DashStyle = DashStyle.Dash;
            if (m_rectangle == true)
            {
                // The current map transform is saved so the box can be drawn with an identity
                // matrix in window pixels. Restoring it afterwards keeps later drawing in map
                // space.
                Matrix mtrx = drawArgs.Graphics.Transform.Clone();
                Matrix m = new Matrix();
                // The top-left corner is the smaller of the two coordinates and the sizes are
                // absolute differences, because DrawRectangle expects a positive width and height.
                // For example, a press at (300,200) and a move to (100,250) give x 100, y 200 and
                // a size of 200x50.
                float sx = mouse_move.X > mouse_point.X ? mouse_point.X : mouse_move.X;
                float sy = mouse_move.Y > mouse_point.Y ? mouse_point.Y : mouse_move.Y;
                float sizex =(float)System.Math.Abs(mouse_move.X - mouse_point.X);
                float sizey = (float)System.Math.Abs(mouse_move.Y - mouse_point.Y);
                drawArgs.Graphics.Transform = m;
                drawArgs.Graphics.DrawRectangle(pen, sx, sy, sizex, sizey);

                drawArgs.Graphics.Transform = mtrx;
            }
        }

        public void Initialize(DrawArgs2D drawArgs)
        {
        }

        /// <summary>
        /// Always reports General, and the setter ignores any value assigned.
        /// </summary>
        public RenderStyle RenderStyle
        {
            get
            {
                return RenderStyle.General;
            }
            set
            {

            }
        }

        #endregion
    }
}

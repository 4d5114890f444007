/*
 * Draws a freehand curve that follows the mouse and stores it as a polyline. The first press
 * starts a stroke, and the world and window coordinates of each position are kept in two parallel
 * arrays. Every move appends to both arrays and redraws the whole stroke as a spline on the map
 * view. A left double-click turns the world points into a polyline element, while a right click or
 * Escape discards the stroke. Either ending clears the arrays and disposes the pen and graphics,
 * which the next press creates again.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using TALDANEX.Types;
using TALDANEX.Frame;
using TALDANEX.Map.MapTool;
using TALDANEX.Entities.Geometries;
using TALDANEX.Entities.BaseEntityClass;
using TALDANEX.Map.Elements;
using TALDANEX.Entities.Styles;
using TALDANEX.Map.View;
using Point = System.Drawing.Point;
using Application = TALDANEX.Frame.Application;
namespace TALDANEX.Map.MapTool
{
	/// <summary>
	/// DrawCurve 绘制曲线
	/// </summary>
	public class PlotCurveLine : DigitizeTool, IMapEvents
	{
		#region 成员变量定义

		/// <summary>
		/// Set in Initialize and read on every move, so Initialize must run first.
		/// </summary>
		private Application m_Application;//应用程序接口

		/// <summary>
		/// Window pixels of the stroke, kept in step with m_Point so both arrays always hold the
		/// same count. An empty array means no stroke is in progress.
		/// </summary>
		private Point[] m_PointWindows = new Point[0];
		private PointD[] m_Point = new PointD[0];
		/// <summary>
		/// Replaced on the first press of each stroke by a pen built from the line style.
		/// </summary>
		private System.Drawing.Pen m_Pen = new Pen(System.Drawing.Color.Blue, 3);

		private LinearStyle m_TmpLinearStyle = null;

		/// <summary>
		/// View and Graphics are captured on the first press. Cancelling or finishing disposes the
		/// Graphics, and the next press creates a new one.
		/// </summary>
		private TALDANEX.Map.View.MapView tmpMapView;
		private System.Drawing.Graphics m_DrawCurveLine;
		#endregion
		#region IMapEvent 成员

		/// <summary>
		/// 鼠标按下事件
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="mapEventArgs"></param>
		public void MouseDown(object sender, MapEventArgs mapEventArgs)
		{
			// Only the first press of a stroke does anything. Later presses are ignored while
			// points exist, whatever the button.
			if (m_Point.Length == 0)
			{
				Array.Resize(ref m_Point, m_Point.Length + 1);
				m_Point[0] = mapEventArgs.WorldLocation;
				Array.Resize(ref m_PointWindows, m_PointWindows.Length + 1);
				m_PointWindows[0] = mapEventArgs.WindowLocation;
				tmpMapView = (TALDANEX.Map.View.MapView)sender;
				m_DrawCurveLine = tmpMapView.CreateGraphics();
				m_DrawCurveLine.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

				try
				{
					// Any failure here, such as a missing provider or a style of another type,
					// leaves the style null, and a red line of weight 1 is used instead.
					this.m_TmpLinearStyle = (LinearStyle)this.m_Application.Map.MapToolCtrl.StyleProvider.GetStyle(StyleType.StyleLine);
				}
				catch
				{
					m_TmpLinearStyle = null;
				}

				if (this.m_TmpLinearStyle == null)
				{
					m_TmpLinearStyle = new LinearStyle();
					m_TmpLinearStyle.GeneralStyleProperties.Color = Color.Red;
					m_TmpLinearStyle.GeneralStyleProperties.LineWeight = 1;
				}

				// The pen is built from the style's weight, colour and line style, and it draws
				// every preview of this stroke.
				this.m_Pen = UserDefinedPen.GetPenByLineStyle(m_TmpLinearStyle.GeneralStyleProperties.LineWeight, m_TmpLinearStyle.GeneralStyleProperties.Color, m_TmpLinearStyle.GeneralStyleProperties.LineStyle);
			}
		}

		/// <summary>
		/// 鼠标抬起事件
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="mapEventArgs"></param>
		public void MouseUp(object sender, MapEventArgs mapEventArgs)
		{

		}

		public void MouseEnter(object sender, MapEventArgs mapEventArgs)
		{
			
		}

		/// <summary>
		/// 鼠标移动事件
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="mapEventArgs"></param>
		public void MouseMove(object sender, MapEventArgs mapEventArgs)
		{
			this.m_Application.Map.ActivedMapview.Cursor = MapViewCursors.Mark;
			// Moves add points only while a stroke is in progress, and each move grows both arrays
			// by one.
			if (m_Point.Length > 0)
			{
				Array.Resize(ref m_Point, m_Point.Length + 1);
				m_Point[m_Point.Length - 1] = mapEventArgs.WorldLocation;
				Array.Resize(ref m_PointWindows, m_PointWindows.Length + 1);
				m_PointWindows[m_PointWindows.Length - 1] = mapEventArgs.WindowLocation;
				// Refresh clears the previous preview, then the spline is redrawn through every
				// window point. After 50 moves the stroke redraws 51 points.
				tmpMapView.Refresh();
				m_DrawCurveLine.DrawCurve(m_Pen, m_PointWindows);
			}
		}

		public void MouseLeave(object sender, MapEventArgs mapEventArgs)
		{
			
		}

		public void MouseHover(object sender, MapEventArgs mapEventArgs)
		{
			
		}

		/// <summary>
		/// 右键单击取消绘制
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="mapEventArgs"></param>
		public void MouseClick(object sender, MapEventArgs mapEventArgs)
		{
			// A right click cancels the stroke and stores nothing.
			if (mapEventArgs.Button == MouseButtons.Right)
			{
				if (m_Point.Length > 0)
				{
					m_Point = new PointD[0];
					m_PointWindows = new Point[0];
					tmpMapView.Refresh();
					m_Pen.Dispose();
					m_DrawCurveLine.Dispose();
				}
			}
		}

		/// <summary>
		/// 双击结束绘制点
		/// </summary>
		/// <param name="mapEventArgs"></param>
		public void MouseDoubleClick(object sender, MapEventArgs mapEventArgs)
		{
			if (mapEventArgs.Button == MouseButtons.Left)
			{
				if (m_Point.Length > 0)
				{
					try
					{
						PolylineGeometry polyline = new PolylineGeometry();
						polyline.Relatived = true;
						// One row per captured point, with columns X, Y and Z.
						polyline.Vectors = new double[m_Point.Length, 3];
						for (int i = 0; i < m_Point.Length; i++)
						{
							// Row 0 holds the first point's world coordinates and later rows hold
							// offsets from it, matching Relatived = true. Points (10, 20, 0) and
							// (13, 25, 0) give rows (10, 20, 0) and (3, 5, 0).
							if (i == 0)
							{
								polyline.Vectors[0, 0] = m_Point[0].X;
								polyline.Vectors[0, 1] = m_Point[0].Y;
								polyline.Vectors[0, 2] = m_Point[0].Z;
							}
							else
							{
								polyline.Vectors[i, 0] = m_Point[i].X - m_Point[0].X;
								polyline.Vectors[i, 1] = m_Point[i].Y - m_Point[0].Y;
								polyline.Vectors[i, 2] = m_Point[i].Z - m_Point[0].Z;
							}
						}
						// Without an element control the polyline is built but not stored; the
						// stroke is still cleared below.
						if (this.m_Application.Map.MapToolCtrl.ElementCtrl != null)
						{
							MapToolAddElementArgs tmpMapToolAddElementArgs = new MapToolAddElementArgs();
							tmpMapToolAddElementArgs.Element = polyline;
							tmpMapToolAddElementArgs.Style = m_TmpLinearStyle;
							CustomProperties attribute = new CustomProperties();
							// The name attribute 曲线 (curve) goes to the element control together
							// with the geometry and style.
							attribute.SetValueByName("name","曲线");
							tmpMapToolAddElementArgs.Attribute = attribute;

                            this.m_Application.Map.MapToolCtrl.ElementCtrl.AddElement(null, tmpMapToolAddElementArgs);
						}


					}
					catch
					{ }
					finally
					{
						// Runs whether or not adding succeeded, so a left double-click always ends
						// the stroke.
						m_Point = new PointD[0];
						m_PointWindows = new Point[0];
						((TALDANEX.Map.View.MapView)sender).Refresh();
						m_Pen.Dispose();
						m_DrawCurveLine.Dispose();
					}
					


				}
			}
		}

        public override void Initialize(object TALDANEXApplication)
        {
            base.Initialize(TALDANEXApplication);
            m_Application = (Application)TALDANEXApplication;
            // Escape is hooked to the view that is active at this point. Esc_KeyDown discards a
            // stroke in the same way a right click does.
            this.m_Application.Map.ActivedMapview.KeyDown += new KeyEventHandler(Esc_KeyDown);
        }
        private void Esc_KeyDown(object sender, KeyEventArgs mapEventArgs)
        {
            if (mapEventArgs.KeyCode == Keys.Escape)
            {
                if (m_Point.Length > 0)
                {
                    m_Point = new PointD[0];
                    m_PointWindows = new Point[0];
                    tmpMapView.Refresh();
                    m_Pen.Dispose();
                    m_DrawCurveLine.Dispose();
                }
            }
        }
		#endregion
	}
}

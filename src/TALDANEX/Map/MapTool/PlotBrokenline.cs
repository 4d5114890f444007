/*
 * Digitizing tool that draws one straight segment per gesture and adds it as a polyline element
 * through the map's element controller. A left press records the start in world and window
 * coordinates, opens a Graphics on the map view and builds a pen from the current polyline style.
 * Mouse moves repaint the view and draw a preview line on that Graphics, and a left release at a
 * different world point builds the geometry and adds it. Holding Ctrl keeps the segment horizontal
 * or vertical, in the preview and in the stored geometry. Right-click, Escape and double-click
 * cancel, and Initialize must run first because it sets m_Application.
 */
using System;
using TALDANEX.Types;
using TALDANEX.Map.View;
using TALDANEX.Frame;
using TALDANEX.Entities.Styles;
using TALDANEX.Entities.ConditionEntity;
using System.Drawing;
using TALDANEX.Entities.Geometries;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using TALDANEX.Entities.BaseEntityClass;
using TALDANEX.Map.Layers;
using TALDANEX.Map.EnvironmentPath;
using Point = System.Drawing.Point;

namespace TALDANEX.Map.MapTool
{
    /// <summary>
    /// m_IsClick, m_PointD, m_Point, g, m_Pen and mapView together form one drawing session:
    /// MouseDown fills them, and the release and cancel paths dispose the pen and Graphics and
    /// clear the flag.
    /// </summary>
    public class PlotBrokenline : DigitizeTool, IMapEvents
    {
        #region 基本属性

        /// <summary>
        /// 是否已经开始绘制
        /// </summary>
        private bool m_IsClick;
        /// <summary>
        /// 定义记录当前地图坐标点
        /// </summary>
        private PointD[] m_PointD = new PointD[2];
        /// <summary>
        /// 定义记录当前窗口坐标点
        /// </summary>
        private Point[] m_Point = new Point[2];
        /// <summary>
        /// 定义折线绘图画笔
        /// </summary>
        private Pen m_Pen = new Pen(Color.Blue, 3f);
        /// <summary>
        /// 定义绘图设备
        /// </summary>
        Graphics g = null;
        /// <summary>
        /// 定义地图视图
        /// </summary>
        View.MapView mapView = null;
        /// <summary>
        /// 操作地图类
        /// </summary>
        private TALDANEX.Frame.Application m_Application;
        /// <summary>
        /// 图形样式
        /// </summary>
        LinearStyle m_TmpLinearStyle = null;
        #endregion

        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        public PlotBrokenline()
        {
        }
        #endregion

        #region 标绘折线实现方法
        /// <summary>
        /// 鼠标左键按下时记录绘制的起点
        /// </summary>
        /// <param name="sender">响应MouseDown()时间的对象</param>
        /// <param name="mapEventArgs">地图的当前状态</param>
        public void MouseDown(object sender, MapEventArgs mapEventArgs)
        {
            // A left press starts a session only when none is open; further left presses during a
            // session leave the start point unchanged.
            if (mapEventArgs.Button == MouseButtons.Left)
            {
                if (m_IsClick == false)
                {
                    // When the sender is not a MapView, g is not replaced and MouseMove draws no
                    // preview, but the session still starts.
                    mapView = sender as View.MapView;
                    if (mapView != null)
                        g = mapView.CreateGraphics();
                    m_IsClick = true;
                    // The start point gets Z 0 whatever the event's WorldZ is, and MouseUp also
                    // writes 0 for the first vertex's Z.
                    m_PointD[0] = new PointD(mapEventArgs.WorldX, mapEventArgs.WorldY, 0);
                    m_Point[0] = new Point(mapEventArgs.WindowX, mapEventArgs.WindowY);
                    //检测是否存在直线样式为空的状态
                    try
                    {
                        // A failed lookup or cast leaves the style null, which falls through to
                        // the red, weight 1 default below.
                        this.m_TmpLinearStyle = (LinearStyle)m_Application.Map.MapToolCtrl.StyleProvider.GetStyle(StyleType.Polyline);
                    }
                    catch
                    {
                        this.m_TmpLinearStyle = null;
                    }
                    Color circleColor;
                    float linearWidth;
                    if (this.m_TmpLinearStyle == null)
                    {
                        circleColor = Color.Red;
                        linearWidth = 1f;
                        this.m_TmpLinearStyle = new LinearStyle();
                        this.m_TmpLinearStyle.GeneralStyleProperties.Color = circleColor;
                        this.m_TmpLinearStyle.GeneralStyleProperties.LineWeight = (int)linearWidth;
                    }
                    else
                    {
                        // LineWeight is an int in the style, so linearWidth goes through float and
                        // back to int for the pen.
                        circleColor = this.m_TmpLinearStyle.GeneralStyleProperties.Color;
                        linearWidth = this.m_TmpLinearStyle.GeneralStyleProperties.LineWeight;
                    }
                    //根据线样式创建画笔
                    m_Pen = UserDefinedPen.GetPenByLineStyle((int)linearWidth, circleColor, this.m_TmpLinearStyle.GeneralStyleProperties.LineStyle);
                }
            }
            // Right-click cancels. The refresh erases the preview drawn straight onto the view,
            // then the session's pen and Graphics are disposed, and the reset in finally runs even
            // when disposal throws or no session was open.
            if (mapEventArgs.Button == MouseButtons.Right)
            {
                try
                {
                    if (m_IsClick == true)
                    {
                        ((Control)sender).Refresh();
                        m_Pen.Dispose();
                        g.Dispose();
                    }
                }
                catch { }
                finally
                {
                    //重新声明当前坐标数据
                    m_PointD = new PointD[2];
                    //判断是否已经进行绘制操作
                    m_IsClick = false;
                    //清空地图视图
                    mapView = null;
                }
            }
        }
        public void MouseUp(object sender, MapEventArgs mapEventArgs)
        {

            // A release counts only during a session. A release at exactly the start point keeps
            // the session open, so the segment can end on a later release somewhere else.
            if (mapEventArgs.Button == MouseButtons.Left && m_IsClick == true)
            {
                if ((mapEventArgs.WorldX != m_PointD[0].X) || (mapEventArgs.WorldY !=m_PointD[0].Y))
                {
                    try
                    {
                        //记录线段第二个点坐标 
                        m_PointD[1] = new PointD(mapEventArgs.WorldX, mapEventArgs.WorldY, mapEventArgs.WorldZ);
                        //创建线段对象
                        PolylineGeometry geometry = new PolylineGeometry();
                        // Row 0 holds the start point and row 1 holds the end minus the start, the
                        // layout used with Relatived set.
                        geometry.Relatived = true;
                        geometry.Vectors = new double[2, 3];
                        geometry.Vectors[0, 0] = m_PointD[0].X;
                        geometry.Vectors[0, 1] = m_PointD[0].Y;
                        geometry.Vectors[0, 2] = 0;
                        // Ctrl keeps only the larger of the two offsets. Example: start (10, 20)
                        // and end (15, 22) give dx 5 and dy 2, so row 1 is (5, 0, 0); without Ctrl
                        // it would be (5, 2, 0). Equal offsets give a horizontal line.
                        if(mapEventArgs.Ctrl)
                        {
                            // m_PointD[Length - 1] is m_PointD[1], the end point just recorded.
                            double x = System.Math.Abs(m_PointD[m_PointD.Length - 1].X - m_PointD[0].X);
                            double y = System.Math.Abs(m_PointD[m_PointD.Length - 1].Y - m_PointD[0].Y);
                            //判断窗口也上的坐标跳变
                            if (x >= y)
                            {
                                geometry.Vectors[1, 0] = m_PointD[m_PointD.Length - 1].X - m_PointD[0].X;
                                geometry.Vectors[1, 1] =0;
                                geometry.Vectors[1, 2] = 0;
                            }
                            else
                            {
                                geometry.Vectors[1, 0] = 0;
                                geometry.Vectors[1, 1] = m_PointD[m_PointD.Length - 1].Y - m_PointD[0].Y;
                                geometry.Vectors[1, 2] = 0;
                            }
                        }
                        else
                        {
                            geometry.Vectors[1, 0] = m_PointD[m_PointD.Length - 1].X - m_PointD[0].X;
                            geometry.Vectors[1, 1] = m_PointD[m_PointD.Length - 1].Y - m_PointD[0].Y;
                            geometry.Vectors[1, 2] = 0;
                        }
                        //将几何对象加入到图层里边
                        if (m_Application.Map.MapToolCtrl.ElementCtrl != null)
                        {
                            // With no element controller the geometry is built but not stored, and
                            // the finally block still ends the session.
                            MapToolAddElementArgs e = new MapToolAddElementArgs();
                            e.Element = geometry;
                            e.Style = m_TmpLinearStyle;
                            CustomProperties cps = new CustomProperties();
                            cps.SetValueByName("name", "直线");
                            e.Attribute = cps;
                            m_Application.Map.MapToolCtrl.ElementCtrl.AddElement(null, e);
                        }
                    }
                    catch { }
                    finally
                    {
                        try
                        {
                            // Same teardown as right-click: erase the preview and dispose the pen
                            // and Graphics, then reset the state in the inner finally so a failed
                            // disposal cannot leave the session open.
                            if (m_IsClick == true)
                            {
                                ((Control)sender).Refresh();
                                m_Pen.Dispose();
                                g.Dispose();
                            }
                        }
                        catch { }
                        finally
                        {
                            
                            //重新声明当前坐标数据
                            m_PointD = new PointD[2];
                            //判断是否已经进行绘制操作
                            m_IsClick = false;
                            //清空地图视图
                            mapView = null;
                        }
                    }
                }
            }
        }
        public void MouseEnter(object sender, MapEventArgs mapEventArgs)
        {
        }

        public void MouseMove(object sender, MapEventArgs mapEventArgs)
        {
            // The Mark cursor is set on every move, so m_Application must already have been set by
            // Initialize.
            m_Application.Map.ActivedMapview.Cursor = MapViewCursors.Mark;
            try
            {
                if (m_IsClick == true)
                {
                    //获取第二个点的窗口坐标
                    m_Point[1] = new Point(mapEventArgs.WindowX, mapEventArgs.WindowY);
                    //判断是否按下CTRL键
                    if (mapEventArgs.Ctrl)
                    {
                        // Same Ctrl rule as in MouseUp, applied here to window pixels so the
                        // preview matches the stored segment: the smaller offset is flattened onto
                        // the start point's coordinate.
                        double x = System.Math.Abs(m_Point[1].X - m_Point[0].X);
                        double y = System.Math.Abs(m_Point[1].Y - m_Point[0].Y);
                        //判断窗口也上的坐标跳变
                        if (x >= y)
                        {
                            m_Point[1].X = m_Point[1].X;
                            m_Point[1].Y = m_Point[0].Y;
                        }
                        else
                        {
                            m_Point[1].X = m_Point[0].X;
                            m_Point[1].Y = m_Point[1].Y;
                        }
                    }
                    // g and mapView are null when the press did not come from a MapView; the end
                    // point is still tracked, but nothing is drawn.
                    if (g != null && mapView != null)
                    {
                        // Refresh first wipes the previous preview, because the line is drawn
                        // directly on the control and is not part of the map's own painting.
                        mapView.Refresh(); //刷新窗体
                        g.SmoothingMode = SmoothingMode.AntiAlias;//设置绘图平滑
                        //绘制窗口动态线段
                        g.DrawLine(m_Pen, m_Point[0], m_Point[1]);
                    }
                }
            }
            catch
            {
                // Any drawing error stops the preview. m_IsClick becomes false, so a later MouseUp
                // builds no line, and Escape and right-click no longer dispose anything.
                this.m_IsClick = false;
            }
        }

        public void MouseLeave(object sender, MapEventArgs mapEventArgs)
        {
        }

        public void MouseHover(object sender, MapEventArgs mapEventArgs)
        {
        }
        public void MouseClick(object sender, MapEventArgs mapEventArgs)
        {
        }
        /// <summary>
        /// 鼠标左键双击事件封装
        /// </summary>
        /// <param name="sender">响应MouseDoubClick()时间的对象</param>
        /// <param name="mapEventArgs">地图的当前状态</param>
        public void MouseDoubleClick(object sender, MapEventArgs mapEventArgs)
        {
            // A left double-click during a session only cancels it: no segment is added.
            if (mapEventArgs.Button == MouseButtons.Left)
            {
                if (m_IsClick == true)
                {
                    ((Control)sender).Refresh();
                    m_IsClick = false;
                    m_Pen.Dispose();
                    g.Dispose();
                    mapView = null;
                }
            }
        }

        /// <summary>
        /// Base initialization runs first. Then the application is stored for the handlers, and
        /// Escape pressed on the view that is active now is routed to Esc_KeyDown.
        /// </summary>
        public override void Initialize(object TALDANEXApplication)
        {
            base.Initialize(TALDANEXApplication);
            this.m_Application = (TALDANEX.Frame.Application)TALDANEXApplication;
            this.m_Application.Map.ActivedMapview.Cursor = MapViewCursors.Mark;
            this.m_Application.Map.ActivedMapview.KeyDown += new KeyEventHandler(Esc_KeyDown);
        }

        private void Esc_KeyDown(object sender, KeyEventArgs mapEventArgs)
        {
            // Escape cancels like right-click, but only while a session is open; the sender is the
            // view that raised KeyDown, and refreshing it erases the preview.
            if (mapEventArgs.KeyCode == Keys.Escape)
            {
                if (m_IsClick == true)
                {
                    m_IsClick = false;
                    ((Control)sender).Refresh();
                    m_Pen.Dispose();
                    g.Dispose();
                    mapView = null;
                }
            }
        }

        #endregion
    }


}

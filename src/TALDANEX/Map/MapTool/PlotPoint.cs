/*
 * A point-digitizing tool that holds the mouse point, snap tolerance, target feature, well number,
 * map view and point geometry, and answers the map's mouse and render callbacks. Its mouse
 * handlers do nothing, so within this class m_Point changes only through clean, which sets it to
 * zero. Render draws a marker at m_Point while neither coordinate is zero, sized from the map
 * view's LocateTolerance. Update marks the renderable for drawing.
 */
using System;
using TALDANEX.Types;
using System.Windows.Forms;
using TALDANEX.Map.View;
using TALDANEX.Frame;
using TALDANEX.Map.Rendering;
using TALDANEX.Entities.Geometries;
using TALDANEX.Entities.FeatureEntity;
using TALDANEX.Map.Layers;
using TALDANEX.Entities.Styles;
using RenderStyle = TALDANEX.Map.Rendering.RenderStyle;

namespace TALDANEX.Map.MapTool
{
    /// <summary>
    ///绘点
    /// </summary>
    public class PlotPoint : DigitizeTool, IMapEvents, IRenderable2D
    {
        /// <summary>
        /// 鼠标的点
        /// </summary>
        private PointD m_Point;

        /// <summary>
        /// 吸附容差
        /// </summary>
        private double m_LoccteTolerance;

        /// <summary>
        /// 实体
        /// </summary>
        private Feature m_Feature;

        /// <summary>
        /// 绘点窗体
        /// </summary>
        private MapView m_GMapView;

        /// <summary>
        /// 几何类
        /// </summary>
        private PointGeometry m_Geometry;

        /// <summary>
        /// GDI类
        /// </summary>
        System.Drawing.Graphics myGraphics;

        /// <summary>
        /// 井号
        /// </summary>
        private string m_WellNum;

        /// <summary>
        /// 吸附容差
        /// </summary>
        public double LoccteTolerance
        {
            get { return m_LoccteTolerance; }
            set { m_LoccteTolerance = value; }
        }

        /// <summary>
        /// 实体
        /// </summary>
        public Feature Feature
        {
            get { return m_Feature; }
            set { m_Feature = value; }
        }

        /// <summary>
        /// 井号
        /// </summary>
        public string WellNum
        {
            get { return m_WellNum; }
            set { m_WellNum = value; }
        }

        /// <summary>
        /// Only passes the application object on to DigitizeTool.
        /// </summary>
        public override void Initialize(object TALDANEXApplication)
        {
            base.Initialize(TALDANEXApplication);

        }

        #region IMapEvents 成员

        public void MouseClick(object sender, MapEventArgs mapEventArgs)
        {
            
        }

        public void MouseDoubleClick(object sender, MapEventArgs mapEventArgs)
        {
            
        }

        public void MouseDown(object sender, MapEventArgs mapEventArgs)
        {
            if (mapEventArgs.Button == MouseButtons.Left)
            {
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
          
        }

        public void MouseMove(object sender, MapEventArgs mapEventArgs)
        {
           
        }

        public void MouseUp(object sender, MapEventArgs mapEventArgs)
        {
           
        }

        #endregion

        #region IRenderable 成员

        public void Initialize(TALDANEX.Map.Rendering.DrawArgs2D drawArgs)
        {
           

        }

        /// <summary>
        /// 初始化
        /// </summary>
        public bool IsInitialized
        {
            get
            {
                throw new Exception("The method or operation is not implemented.");
            }
            set
            {
                
            }
        }

        /// <summary>
        /// 渲染
        /// </summary>
        /// <param name="drawArgs">所需参数</param>
        public void Render(TALDANEX.Map.Rendering.DrawArgs2D drawArgs)
        {
            // A zero on either axis counts as no point, which matches the reset in clean. A point
            // lying on the X or Y axis is therefore not drawn.
            if (m_Point.X != 0 && m_Point.Y != 0)
            {
                myGraphics = this.CreateGraphics();//画点
                System.Drawing.Brush b1 = new System.Drawing.SolidBrush(System.Drawing.Color.LightGreen);
                // The filled circle starts at m_Point and is 10 pixels smaller than
                // LocateTolerance. The red outline starts 5 pixels up and to the left and uses the
                // full tolerance. Example: tolerance 20 and point (100,50) give a 10×10 fill at
                // (100,50) and a 20×20 outline at (95,45).
                System.Drawing.Rectangle rect1 = new System.Drawing.Rectangle((int)m_Point.X, (int)m_Point.Y, (int)m_GMapView.LocateTolerance - 10, (int)m_GMapView.LocateTolerance - 10);
                myGraphics.FillEllipse(b1, rect1);
                myGraphics.DrawEllipse(new System.Drawing.Pen(System.Drawing.Color.Red), (float)m_Point.X - 5, (float)m_Point.Y - 5, (float)m_GMapView.LocateTolerance, (float)m_GMapView.LocateTolerance);
            }
        }

        /// <summary>
        /// 清除掉原有的点
        /// </summary>
        public void clean()
        {
            // Setting both coordinates to 0 is what makes Render skip the marker.
            m_Point.X = 0;
            m_Point.Y = 0;
        }

        /// <summary>
        /// 创建GDI属性工具
        /// </summary>
        /// <returns>GDI属性工具</returns>
        private System.Drawing.Graphics CreateGraphics()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// 更新
        /// </summary>
        /// <param name="drawArgs">所需参数</param>
        public void Update(DrawArgs2D drawArgs)
        {
            // Sets IsRender on the renderable held by the draw arguments.
            drawArgs.Renderable.IsRender = true;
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
    }
}

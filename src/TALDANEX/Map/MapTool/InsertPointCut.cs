/*
 * Map edit tool that breaks the geometry being edited at a clicked point. Mouse moves track the
 * nearest vertex and segment and show a status prompt. A click on a segment calls Cut, which saves
 * the current geometry, inserts a vertex at the click and asks the user for a target feature
 * class. DivideLine then works with that class, and the saved geometry is restored when the user
 * cancels or DivideLine returns true. Drawing is left to the base class's Paint, which runs only
 * while the edited element is visible and in edit mode.
 */
using System.Windows.Forms;
using System.Drawing;
using TALDANEX.Types;
using TALDANEX.Map.View;
using TALDANEX.Map.Rendering;
using TALDANEX.Entities.BaseEntityClass;
using TALDANEX.Frame;
using TALDANEX.Entities.Geometries;
using TALDANEX.Map.Layers;
using SD.Tools.AlgorithmX.Forms;
using TALDANEX.Entities.Styles;
using TALDANEX.Map.Elements;

namespace TALDANEX.Map.MapTool
{
    /// <summary>
    /// 插入点截断工具
    /// </summary>
    public class InsertPointCut : EditTool, IMapEvents,IRenderable2D
    {
        /// <summary>
        /// SDP应用对象
        /// </summary>
        private TALDANEX.Frame.Application m_Application;
        /// <summary>
        /// 是否已截断
        /// </summary>
        private bool IsCutted = false;

        /// <summary>
        /// 插入点截断构造函数
        /// </summary>
        /// <param name="_Application">SDP应用对象</param>
        public InsertPointCut(TALDANEX.Frame.Application _Application)
            : base(_Application)
        {
            this.m_Application = _Application;
        }

        /// <summary>
        /// 截断操作
        /// </summary>
        public void Cut()
        {
            // The geometry is saved first so RecoverOriginGeometry can undo the inserted vertex if
            // the cut does not go ahead.
            this.SaveCurrentGeometryInfo();
            //在点击位置插入点
            this.InsertPoint();

            int currentpoint = this.CurrPointIndex;          

            //选择目标地物类
            frm_SelectFeature frm = new frm_SelectFeature(m_Application);
            // An empty return from the selection dialog means no class was chosen; the inserted
            // point is then undone.
            string dllName = frm.ShowOwn();
            if (dllName != "")
            {
                this.IsInsertPoint = true;
                PointGeometry inSertPoint = new PointGeometry();

                // The result is read in reverse: false marks the tool as cut, and true restores
                // the saved geometry.
                bool devideResult = this.DivideLine(dllName, inSertPoint);
                if (!devideResult)
                {
                    // From here on MouseMove shows the commit-or-cancel prompt instead of the
                    // click prompt.
                    this.IsCutted = true;
                }
                else
                {
                    this.RecoverOriginGeometry();
                }
            }
            else
            {
                this.RecoverOriginGeometry();
            }
        }
        #region IMapEvents 成员

        /// <summary>
        /// 鼠标按下事件
        /// </summary>
        /// <param name="sender">事件相应对象</param>
        /// <param name="mapEventArgs">事件参数</param>
        public void MouseDown(object sender, MapEventArgs mapEventArgs)
        {
           
        }

        /// <summary>
        /// 鼠标抬起事件
        /// </summary>
        /// <param name="sender">事件响应对象</param>
        /// <param name="mapEventArgs">事件参数</param>
        public void MouseUp(object sender, MapEventArgs mapEventArgs)
        {
            
        }

        /// <summary>
        /// 鼠标进入事件
        /// </summary>
        /// <param name="sender">事件响应对象</param>
        /// <param name="mapEventArgs">事件参数</param>
        public void MouseEnter(object sender, MapEventArgs mapEventArgs)
        {
           
        }

        /// <summary>
        /// 鼠标移动事件
        /// </summary>
        /// <param name="sender">事件响应对象</param>
        /// <param name="mapEventArgs">事件参数</param>
        public void MouseMove(object sender, MapEventArgs mapEventArgs)
        {
            // The cursor position in world units, narrowed to float, is the point that CatchPoint
            // and the base snapping work from.
            CatchPointFAtFeature.X = (float)mapEventArgs.WorldX;
            CatchPointFAtFeature.Y = (float)mapEventArgs.WorldY;

            // GetNearest works in window pixels and writes the nearest vertex and segment indices
            // straight into the base fields.
            GetNearest(new PointF(mapEventArgs.WindowX, mapEventArgs.WindowY), out CurrPointIndex, out CurrSegmentIndex);
            // The Mark cursor is set only when CatchPoint returns true; otherwise the cursor is
            // left as it is.
            bool eventType = CatchPoint(mapEventArgs.WorldX, mapEventArgs.WorldY);
            if (eventType)
            {
                m_Application.Map.ActivedMapview.Cursor = MapViewCursors.Mark;
            }
            // The prompt follows IsCutted: before a cut it asks for a click on the line to break
            // it, and after a cut it asks for a right-click to commit or cancel.
            if (!IsCutted)
            {
                m_Application.UI.ShowMessage("在线上单击断开");
            }
            else
            {
                m_Application.UI.ShowMessage("右键提交 取消");
            }
        }

        /// <summary>
        /// 鼠标离开事件
        /// </summary>
        /// <param name="sender">事件响应对象</param>
        /// <param name="mapEventArgs">事件参数</param>
        public void MouseLeave(object sender, MapEventArgs mapEventArgs)
        {
            
        }

        /// <summary>
        /// 鼠标悬停事件
        /// </summary>
        /// <param name="sender">事件相应对象</param>
        /// <param name="mapEventArgs">事件参数</param>
        public void MouseHover(object sender, MapEventArgs mapEventArgs)
        {
            
        }

        /// <summary>
        /// 鼠标点击事件
        /// </summary>
        /// <param name="sender">事件响应对象</param>
        /// <param name="mapEventArgs">事件参数</param>
        public void MouseClick(object sender, MapEventArgs mapEventArgs)
        {
            bool eventType = CatchPoint(mapEventArgs.WorldX, mapEventArgs.WorldY);
            if (eventType)
            {
                m_Application.Map.ActivedMapview.Cursor = MapViewCursors.Mark;
            }

            // A SegmentIndex of -1 stops the click before Cut, so nothing is inserted or split.
            if (SegmentIndex == -1)
            {
                return;
            }
            Cut();
        }
        

        /// <summary>
        /// 鼠标双击事件
        /// </summary>
        /// <param name="sender">事件相应对象</param>
        /// <param name="mapEventArgs">事件参数</param>
        public void MouseDoubleClick(object sender, MapEventArgs mapEventArgs)
        {
            
        }


        #endregion

        #region IRenderable2D 成员
        /// <summary>
        /// 初始化
        /// </summary>
        public bool IsInitialized
        {
            // Always reports as initialized; the setter discards whatever value it is given.
            get { return true; }
            set { }
        }

        /// <summary>
        /// 更新
        /// </summary>
        /// <param name="drawArgs">地图绘制参数</param>
        public void Update(DrawArgs2D drawArgs)
        {
           
        }

        /// <summary>
        /// 绘制
        /// </summary>
        /// <param name="drawArgs">地图绘制参数</param>
        public void Render(DrawArgs2D drawArgs)
        {
            // Nothing is painted for a hidden element, and a visible one is painted only while it
            // is being edited.
            if (!geometryElement.Visible) return;
            if (geometryElement.IsEdit)
            {
                Paint(drawArgs);        
                
            }
        }

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="drawArgs">地图绘制参数</param>
        public void Initialize(DrawArgs2D drawArgs)
        {
            
        }

        /// <summary>
        /// 地图标绘渲染样式
        /// </summary>
        public TALDANEX.Map.Rendering.RenderStyle RenderStyle
        {
            get
            {
                // Reads and writes go straight to the edited element, so the tool keeps no style
                // of its own.
                return this.geometryElement.RenderStyle;
            }
            set
            {
                this.geometryElement.RenderStyle = value;
            }
        }
        #endregion
    }
}

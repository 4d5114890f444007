/*
 * Splits the edited line at the point the user clicks. On each mouse move, the pointer's world
 * position and the nearest point and segment are recorded in inherited state, the cursor changes
 * when a point is caught, and a prompt is shown. A click runs Cut when SegmentIndex is not -1. Cut
 * saves the current geometry info, inserts a point, then divides the line. Render draws through
 * the inherited Paint only while the edited element is visible and in edit mode.
 */
using System.Drawing;
using System.Windows.Forms;
using TALDANEX.Frame;
using TALDANEX.Map.Rendering;
using TALDANEX.Map.View;
using TALDANEX.Types;
using TALDANEX.Map.Elements;
using TALDANEX.Entities.Geometries;
using TALDANEX.Frame.Extension;
using RenderStyle = TALDANEX.Map.Rendering.RenderStyle;

namespace TALDANEX.Map.MapTool
{
    /// <summary>
    ///This tool allows the user to split the edited line at the clicked point.
    /// </summary>
    public class CutLine : EditTool, IMapEvents, IRenderable2D
    {
        TALDANEX.Frame.Application m_Application;
        /// <summary>
        /// Chooses which prompt MouseMove shows. It starts false, is set only in Cut when
        /// DivideLine returns false, and is never reset here.
        /// </summary>
        private bool Iscutted = false;
        public CutLine(TALDANEX.Frame.Application _Application)
            : base(_Application)
        {
            m_Application = _Application;
        }
        public void Cut()
        {
            // The order matters: the geometry info is saved before InsertPoint and DivideLine
            // change it. DivideLine receives an empty name and a freshly built PointGeometry.
            IsInsertPoint = false;
            PointGeometry point = new PointGeometry();
            SaveCurrentGeometryInfo();
            InsertPoint();
            bool isdivide = DivideLine("", point);
            if (false == isdivide)
            {
                Iscutted = true;
            }
        }

        #region implements Members
        #region IMapEvents 接口成员        
        /// <summary>
        /// MousePress
        /// </summary>
        public void MouseDown(object sender, MapEventArgs mapEventArgs)
        {
          
        }
        /// <summary>
        /// MouseButtonReleased
        /// </summary>
        public void MouseUp(object sender, MapEventArgs mapEventArgs)
        {
           
        }
        /// <summary>
        /// MouseEnter
        /// </summary>
        public void MouseEnter(object sender, MapEventArgs mapEventArgs)
        { }
        /// <summary>
        /// MouseMove
        /// </summary>
        public void MouseMove(object sender, MapEventArgs mapEventArgs)
        {
            try
            {
                // The catch point takes world coordinates, while GetNearest works in window
                // pixels. Each move overwrites CurrPointIndex and CurrSegmentIndex.
                CatchPointFAtFeature.X = (float)mapEventArgs.WorldX;
                CatchPointFAtFeature.Y = (float)mapEventArgs.WorldY;
                GetNearest(new PointF(mapEventArgs.WindowX, mapEventArgs.WindowY), out CurrPointIndex, out  CurrSegmentIndex);
                bool isCatchPoint = CatchPoint(mapEventArgs.WorldX, mapEventArgs.WorldY);
                if (isCatchPoint)
                {
                    (m_Application.Map.ActivedMapview as Control).Cursor = MapViewCursors.Mark;
             }
                // Before a cut the prompt asks for a click on the line. After Iscutted is set, it
                // names the right-click actions instead.
                if (false == Iscutted)
                {
                    m_Application.UI.ShowMessage("在线上单击断开");
                }
                else
                {
                    m_Application.UI.ShowMessage("右键提交 取消");
                }
            }
            catch { }
           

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
            bool isCatchPoint = CatchPoint(mapEventArgs.WorldX, mapEventArgs.WorldY);
            if (isCatchPoint)
            {
                (m_Application.Map.ActivedMapview as Control).Cursor = MapViewCursors.Mark;
            }
            // When SegmentIndex is -1, a click only updates the cursor and nothing is cut.
            if (SegmentIndex != -1)
            {
                {
                    Cut();
                }
            }
        }
        /// <summary>
        /// MouseDoubleClick
        /// </summary>
        public void MouseDoubleClick(object sender, MapEventArgs mapEventArgs)
        { }
        #endregion
        #region IRenderable2D 接口成员
        public bool IsInitialized
        {
            get { return true; }
            set { }
        }

        public void Update(DrawArgs2D drawArgs)
        {
        }
        public void Render(DrawArgs2D drawArgs)
        {
            // Nothing is drawn for a hidden element, and a visible one is painted only while
            // IsEdit is true.
            if (!geometryElement.Visible)
                return;
             {
                if (geometryElement.IsEdit)
                {
                    Paint(drawArgs);
                }
             }
        }


        public void Initialize(DrawArgs2D drawArgs)
        {
        }

        public RenderStyle RenderStyle
        {
            get
            {
                // This property has no storage of its own, so reading or setting it acts directly
                // on the edited element's style.
                return geometryElement.RenderStyle;
            }
            set
            {
                geometryElement.RenderStyle = value;
            }
        }
        #endregion

        #endregion
    }
}

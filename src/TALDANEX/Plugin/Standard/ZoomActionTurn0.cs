/*
 * A menu item that resets the active map view's rotation to 0 degrees. Execute first ends any
 * length or area measurement. It then sets the view angle to 0 radians, records the view as a
 * command, and flags the view for rendering. The Move tool is left active. Enabled always reads
 * true, and its setter does nothing.
 */
using System;
using TALDANEX.Frame;
using TALDANEX.Types;
using System.Drawing;
using TALDANEX.CoordSystem;
using TALDANEX.Map.MapTool;

namespace TALDANEX.Plugin.Standard
{
    /// <summary>实现应用程序0度旋转。
    /// 
    /// 实现地图视口旋转0度。
    /// </summary>
    public class ZoomActionTurn0 : IAction
    {
        private Application m_Application;

        /// <summary>构造方-实现地图视口旋转0度。
        public ZoomActionTurn0(Application Application)
        {
            m_Application = Application;
        }
        #region IAction 成员

        /// <summary>测量长度DoClick移除。
        public void MeasureReMove()
        {
            MeasureLength ML;
            MeasureArea MA;
            // The removal routine runs only when flage is set; the tool is unset either way, which
            // also skips the area check below.
            if (m_Application.Map.MapToolCtrl.MapTool != null && m_Application.Map.MapToolCtrl.MapTool is MeasureLength)
            {
                ML = new MeasureLength(m_Application);
                ML = (MeasureLength)m_Application.Map.MapToolCtrl.MapTool;
                if (ML.flage == true)
                {
                    ML.MeasureLengthReMove();
                }
                m_Application.Map.MapToolCtrl.MapTool= null;
            }
            // Reached only when the current tool was not a length tool, because that branch sets
            // MapTool to null.
            if (m_Application.Map.MapToolCtrl.MapTool != null && m_Application.Map.MapToolCtrl.MapTool is MeasureArea)
            {
                MA = new MeasureArea(m_Application);
                MA = (MeasureArea)m_Application.Map.MapToolCtrl.MapTool;
                if (MA.flage == true)
                {
                    MA.MeasureAreaReMove();
                }
                m_Application.Map.MapToolCtrl.MapTool= null;
            }
        }

        /// <summary>对按钮执行确定的行为。
        public void Execute(object sender,EventArgs  e)
        {
            MeasureReMove();
            // The angle is absolute, not added: a view at 90° or at 270° both end up at 0°.
            m_Application.Map.ActivedMapview.Angle = Angle.FromRadians(0);
            // Recorded after the angle change, so the stored view already includes the reset.
            m_Application.Map.ActivedMapview.AddViewCommand();
            // Flags the view to be drawn again with the new angle.
            m_Application.Map.ActivedMapview.Renderable.IsRender = true;
            // Move replaces any tool left after cleanup, such as the Circumvolve rotation tool.
            m_Application.Map.MapToolCtrl.MapTool = new Move();
        }

        /// <summary>按钮所属工具组名称。
        public string Group
        {
            get { return "视口工具"; }
        }

        /// <summary> 鼠标移动到工具上面所显示的文本。
        public string Hint
        {
            get { return "旋转0度"; }
        }

        /// <summary> 定义一个插件名称。
        public string ID
        {
            get { return "TALDANEX.Plugin.Standard.ZoomActionTurn0"; }
        }

        /// <summary> 按钮上显示的图片。
        public Image Image
        {
            get { return Resource1._0; }
        }

        /// <summary> 按钮上显示的文本。 
        public string Title
        {
            get { return "旋转0度"; }
        }

        /// <summary> 工具按钮类型。
        public string Type
        {
            get { return "ToolStripMenuItem"; }
        }

        /// <summary> 工具按钮是否可用。
        public bool Enabled
        {
            get { return true; }
            set { }
        }

        #endregion
    }
}

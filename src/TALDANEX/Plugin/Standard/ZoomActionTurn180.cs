/*
 * A menu item that sets the active map view's rotation to 180 degrees (π radians). Execute first
 * ends any length or area measurement through MeasureReMove. It then sets the angle, records the
 * view as a command, and requests rendering. Finally it makes Move the active tool. Enabled is
 * fixed at true.
 */
using System;
using TALDANEX.Frame;
using TALDANEX.Types;
using System.Drawing;
using TALDANEX.CoordSystem;
using TALDANEX.Map.MapTool;

namespace TALDANEX.Plugin.Standard
{
    /// <summary>实现地图视口旋转180度。
    /// </summary>
    public class ZoomActionTurn180 : IAction
    {
        private Application m_Application;

        /// <summary>构造方-实现地图视口旋转180度。
        public ZoomActionTurn180(Application Application)
        {
            m_Application = Application;
        }
        #region IAction 成员
        /// <summary>测量长度DoClik移除。
        public void MeasureReMove()
        {
            MeasureLength ML;
            MeasureArea MA;
            // For a length tool, the removal routine runs only when flage is true; unsetting the
            // tool afterwards means the area branch cannot also run.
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
            // An area tool gets the same handling, using MeasureAreaReMove.
            if (m_Application.Map.MapToolCtrl.MapTool != null && m_Application.Map.MapToolCtrl.MapTool is MeasureArea)
            {
                MA = new MeasureArea(m_Application);
                MA = (MeasureArea)m_Application.Map.MapToolCtrl.MapTool;
                if (MA.flage == true)
                {
                    MA.MeasureAreaReMove();
                }
                m_Application.Map.MapToolCtrl.MapTool = null;
            }
        }
        /// <summary>对按钮执行确定的行为。
        public void Execute(object sender,EventArgs  e)
        {
            MeasureReMove();
            // The angle is absolute: a view at 180° stays there, and one at 30° jumps to 180°, not
            // 210°.
            m_Application.Map.ActivedMapview.Angle = Angle.FromRadians(System.Math.PI);
            // Recorded after the angle change, so the command holds the rotated view.
            m_Application.Map.ActivedMapview.AddViewCommand();
            // Flags the view to be drawn again at the new angle.
            m_Application.Map.ActivedMapview.Renderable.IsRender = true;
            // Move replaces whatever tool remains, including a Circumvolve set by the
            // free-rotation button.
            m_Application.Map.MapToolCtrl.MapTool = new Move();

        }

        /// <summary>按钮所属工具组名称。
        public string Group
        {
            get { return "视口工具"; }
        }

        /// <summary>鼠标移动到工具上面所显示的文本。
        public string Hint
        {
            get { return "旋转180度"; }
        }

        /// <summary>定义一个插件名称。
        public string ID
        {
            get { return "TALDANEX.Plugin.Standard.ZoomActionTurn180"; }
        }

        /// <summary>按钮上显示的图片。
        public Image Image
        {
            get { return Resource1._180; }
        }

        /// <summary>按钮上显示的文本。
        public string Title
        {
            get { return "旋转180度"; }
        }

        /// <summary>工具按钮类型。
        public string Type
        {
            get { return "ToolStripMenuItem"; }
        }

        /// <summary>工具按钮是否可用。
        public bool Enabled
        {
            get { return true; }
            set { }
        }

        #endregion
    }
}

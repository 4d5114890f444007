/*
 * Implements the toolbar action that turns the active map view to 270 degrees. Execute first
 * clears measurements through a temporary ZoomActionTurn180. It then sets the view angle, records
 * the view, requests a redraw and switches the map tool to Move. The angle is assigned rather than
 * added, so repeated clicks leave the view at 270 degrees.
 */
using System;
using TALDANEX.Frame;
using TALDANEX.Types;
using System.Drawing;
using TALDANEX.Map.MapTool;

namespace TALDANEX.Plugin.Standard
{
    /// <summary>实现地图视口旋转270度。
    /// </summary>
    public class ZoomActionTurn270 : IAction
    {
        private Application m_Application;

        /// <summary>构造方-实现地图视口旋转270度。
        public ZoomActionTurn270(Application Application)
        {
            m_Application = Application;
        }
        #region IAction 成员
        /// <summary>对按钮执行确定的行为。
        public void Execute(object sender, EventArgs e)
        {
            // 测量与旋转180度相同,先移除
            new ZoomActionTurn180(m_Application).MeasureReMove();
            // 3π/2 radians is 270 degrees, about 4.712.
            m_Application.Map.ActivedMapview.Angle = Angle.FromRadians(System.Math.PI * 3 / 2);
            m_Application.Map.ActivedMapview.AddViewCommand();
            m_Application.Map.ActivedMapview.Renderable.IsRender = true;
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
            get { return "旋转270度"; }
        }

        /// <summary>定义一个插件名称。
        public string ID
        {
            get { return "TALDANEX.Plugin.Standard.ZoomActionTurn270"; }
        }

        /// <summary>按钮上显示的图片。
        public Image Image
        {
            get { return Resource1.ViewRotor; }
        }

        /// <summary>按钮上显示的文本。
        public string Title
        {
            get { return "旋转270度"; }
        }

        /// <summary>工具按钮类型。
        public string Type
        {
            get { return "ToolStripMenuItem"; }
        }

        /// <summary>工具按钮是否可用。
        public bool Enabled
        {
            // Always reports enabled, and the setter discards any assigned value, so this property
            // cannot disable the button.
            get { return true; }
            set { }
        }

        #endregion
    }
}

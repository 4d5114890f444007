/*
 * A toolbar split button that installs the free-rotation tool Circumvolve on the map. Execute
 * first runs MeasureReMove, which cleans up an active length or area measuring tool and unsets it.
 * It then sets the new tool, so any measurement in progress ends before rotation starts. Enabled
 * always reads true, and setting it has no effect.
 */
using System;
using TALDANEX.Frame;
using TALDANEX.Types;
using System.Drawing;
using TALDANEX.CoordSystem;
using TALDANEX.Map.MapTool;

namespace TALDANEX.Plugin.Standard
{
    /// <summary>旋转-可任意旋转地图角度。
    /// 
    /// 实现地图视口任意旋转。
    /// </summary>
    public class ZoomActionTurn : IAction
    {
        private Application m_Application;

        /// <summary>构造方-实现地图视口任意旋转。
        public ZoomActionTurn(Application Application)
        {
            m_Application = Application;
        }
        #region IAction 成员
        /// <summary>测量长度DoClick-清空 。
        public void MeasureReMove()
        {
            MeasureLength ML;
            MeasureArea MA;
            // The length tool's removal routine runs only when flage is true, and the tool is then
            // unset; the null MapTool then makes the area check fail.
            if (m_Application.Map.MapToolCtrl.MapTool != null && m_Application.Map.MapToolCtrl.MapTool is MeasureLength)
            {
                ML = new MeasureLength(m_Application);
                ML = (MeasureLength)m_Application.Map.MapToolCtrl.MapTool;
                if (ML.flage == true)
                {
                    ML.MeasureLengthReMove();
                }
                m_Application.Map.MapToolCtrl.MapTool = null ;
            }
            // An area measuring tool is handled the same way through MeasureAreaReMove.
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
            // Cleanup must run while the measuring tool is still the current MapTool; replacing it
            // first would skip the removal.
            MeasureReMove();
            // A new Circumvolve is created on every click, so any earlier rotation tool is
            // replaced.
            m_Application.Map.MapToolCtrl.MapTool = new Circumvolve(m_Application);
        }

        /// <summary> 按钮所属工具组名称。 
        public string Group
        {
            get { return "视口工具"; }
        }

        /// <summary> 鼠标移动到工具上面所显示的文本。 
        public string Hint
        {
            get { return "旋转"; }
        }

        /// <summary> 定义一个插件名称。 
        public string ID
        {
            get { return "TALDANEX.Plugin.Standard.ZoomActionTurn"; }
        }

        /// <summary> 按钮上显示的图片。
        public Image Image
        {
            get { return Resource1.ViewRotor; }
        }

        /// <summary> 按钮上显示的文本。 
        public string Title
        {
            get { return "旋转"; }
        }

        /// <summary> 工具按钮类型。 
        public string Type
        {
            get { return "ToolStripSplitButton"; }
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

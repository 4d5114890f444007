/*
 * A toolbar button that switches the map to the zoom-in tool. Before ZoomInMap is installed,
 * Execute ends any edit session and any measuring tool. EditFormClose cancels a MapEdit or
 * EditTool, closes its form and shows a message. MeasureReMove runs a measuring tool's removal
 * routine and unsets the tool. Both helpers inspect the current MapTool, so it is replaced only
 * after they have run.
 */
using System;
using TALDANEX.Frame;
using TALDANEX.Frame.Form;
using TALDANEX.Types;
using System.Drawing;
using TALDANEX.Map.MapTool;

namespace TALDANEX.Plugin.Standard
{
    // TALDANEX.Plugin.MapEdit (the MapEdit plug-in) hides the tool
    using MapEdit = TALDANEX.Map.MapTool.MapEdit;
    /// <summary>
    /// 放大工具
    /// </summary>
    public class ZoomActionEnlarge : IAction
    {
        private Application m_Application;
        /// <summary>
        /// The enabled state, which can be set freely and starts true.
        /// </summary>
        private bool m_Enabled=true;

        /// <summary>
        /// 构造方法-放大工具
        /// </summary>
        public ZoomActionEnlarge(Application Application)
        {
            m_Application = Application;
        }

        /// <summary>
        /// 测量长度DoClick移除
        /// </summary>
        public void MeasureReMove()
        {
            MeasureLength ML;
            MeasureArea MA;
            // A length-measuring tool has its removal routine run only when flage is true, and is
            // then unset in either case.
            if (m_Application.Map.MapToolCtrl.MapTool != null && m_Application.Map.MapToolCtrl.MapTool is MeasureLength)
            {
                ML = new MeasureLength(m_Application);
                ML = (MeasureLength)m_Application.Map.MapToolCtrl.MapTool;
                if (ML.flage == true)
                {
                    ML.MeasureLengthReMove();
                }
                // Setting MapTool to null makes the area check below fail, so at most one branch
                // acts per call.
                m_Application.Map.MapToolCtrl.MapTool = null;
            }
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

        /// <summary>
        /// 编辑DoClose事件
        /// </summary>
        public void EditFormClose()
        {
            // A tool matching MapEdit is cancelled, its form is closed if still open, and "取消编辑"
            // is shown.
            if (m_Application.Map.MapToolCtrl.MapTool is MapEdit)
            {
                MapEdit mapedit = m_Application.Map.MapToolCtrl.MapTool as MapEdit;
                mapedit.Cancel();
                // The IsDisposed test stops Close from being called on a form that is already
                // gone.
                if (mapedit.MapEditForm != null && !mapedit.MapEditForm.IsDisposed)
                {
                    mapedit.MapEditForm.Close();
                }
                m_Application.UI.ShowMessage("取消编辑");
            }

            // EditTool gets the same teardown; the tool itself stays as MapTool until Execute
            // replaces it.
            if (m_Application.Map.MapToolCtrl.MapTool is EditTool)
            {
                EditTool tool = m_Application.Map.MapToolCtrl.MapTool as EditTool;
                tool.Cancel();
                if (tool.MapEditForm != null && !tool.MapEditForm.IsDisposed)
                {
                    tool.MapEditForm.Close();
                }
                m_Application.UI.ShowMessage("取消编辑");
            }
        }

        /// <summary>
        /// 对按钮执行确定的行为。
        /// </summary>
        public void Execute(object sender,EventArgs  e)
        {
            // Edit teardown runs first, then measuring cleanup, then the new tool is set; both
            // helpers must still see the old tool.
            EditFormClose();
            MeasureReMove();
            // Replaces whatever tool remains, including an edit tool left in place by
            // EditFormClose.
            m_Application.Map.MapToolCtrl.MapTool = new ZoomInMap(m_Application);
        }

        /// <summary>
        /// 按钮所属工具组名称
        /// </summary>
        public string Group
        {
            get { return "视口工具"; }
        }

        /// <summary>
        /// 鼠标移动到工具上面所显示的文本
        /// </summary>
        public string Hint
        {
            get { return "放大工具"; }
        }

        /// <summary>
        /// 定义一个插件名称
        /// </summary>
        public string ID
        {
            get { return "TALDANEX.Plugin.Standard.ZoomActionEnlarge"; }
        }

        /// <summary>
        /// 按钮上显示的图片
        /// </summary>
        public Image Image
        {
            get { return Resource1.fangda; }
        }

        /// <summary>
        /// 按钮上显示的文本
        /// </summary>
        public string Title
        {
            get { return "放大"; }
        }

        /// <summary>
        /// 工具按钮类型
        /// </summary>
        public string Type
        {
            get { return "ToolStripButton"; }
        }

        /// <summary>
        /// 工具按钮是否可用
        /// </summary>
        public bool Enabled
        {
            get
            {
                return m_Enabled;
            }
            set
            {
                m_Enabled = value;
            }
        }
    }
}

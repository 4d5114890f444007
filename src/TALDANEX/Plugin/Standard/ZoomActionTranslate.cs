/*
 * Switches the active map tool to a new Move tool. Before that, Execute cancels an active MapEdit
 * or EditTool, closing its open edit form and showing a cancel message, and then releases an
 * active length or area measuring tool. Both steps act on whatever tool is current, so they must
 * run before the replacement.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using TALDANEX.Types;
using TALDANEX.Map;
using TALDANEX.Map.MapTool;
using TALDANEX.Frame;

namespace TALDANEX.Plugin.Standard
{
    // TALDANEX.Plugin.MapEdit (the MapEdit plug-in) hides the tool
    using MapEdit = TALDANEX.Map.MapTool.MapEdit;
    public class ZoomActionTranslate : IAction
    {
        private TALDANEX.Frame.Application m_Application;

        /// <summary>
        /// Backing value for Enabled; starts true and changes only through the setter.
        /// </summary>
        private bool m_Enabled = true;

        public ZoomActionTranslate(TALDANEX.Frame.Application Application)
        {
            m_Application = Application;
        }

        /// <summary>
        /// 释放量测工具
        /// </summary>
        public void MeasureReMove()
        {
            // Handles a MeasureLength tool: its drawn measurement is removed when flage is true,
            // and the tool is cleared either way.
            if (m_Application.Map.MapToolCtrl.MapTool != null && m_Application.Map.MapToolCtrl.MapTool is MeasureLength)
            {
                MeasureLength MeasureLengthTool = new MeasureLength(m_Application);
                MeasureLengthTool = (MeasureLength)m_Application.Map.MapToolCtrl.MapTool;
                if (MeasureLengthTool.flage ==true)
                {
                    MeasureLengthTool.MeasureLengthReMove();
                }
                // Clearing the tool here means the MeasureArea check below sees null, so at most
                // one measuring tool is released per call.
                m_Application.Map.MapToolCtrl.MapTool = null;
          
            }

            // Same release for an area-measuring tool.
            if (m_Application.Map.MapToolCtrl.MapTool != null && m_Application.Map.MapToolCtrl.MapTool is MeasureArea)
            {
                MeasureArea MeasureAreaTool = new MeasureArea(m_Application);
                MeasureAreaTool = (MeasureArea)m_Application.Map.MapToolCtrl.MapTool;
                if (MeasureAreaTool.flage == true)
                {
                    MeasureAreaTool.MeasureAreaReMove();
                }
                m_Application.Map.MapToolCtrl.MapTool = null;
            }
        }

        /// <summary>
        /// 释放编辑工具
        /// </summary>
        public void EditFormClose()
        {
            //编辑状态关闭平移工具时，自动关闭属性框
            if (m_Application.Map.MapToolCtrl.MapTool is MapEdit)
            {
                // Cancel runs before the form is closed, and the form is closed only when it
                // exists and has not been disposed.
                TALDANEX.Map.MapTool.MapEdit mapedit = m_Application.Map.MapToolCtrl.MapTool as TALDANEX.Map.MapTool.MapEdit;
                mapedit.Cancel();
                    if ((mapedit.MapEditForm != null) && (mapedit.MapEditForm.IsDisposed == false))
                    {
                        mapedit.MapEditForm.Close();
                    }
                    m_Application.UI.ShowMessage("取消编辑");
                
            }
            // Checked separately from MapEdit; neither branch clears MapTool, because Execute
            // replaces it afterwards.
            if (m_Application.Map.MapToolCtrl.MapTool is EditTool)
            {
                EditTool editool = m_Application.Map.MapToolCtrl.MapTool as EditTool;
                editool.Cancel();
                if ((editool.MapEditForm != null) && (editool.MapEditForm.IsDisposed == false))
                {
                    editool.MapEditForm.Close();
                }
                m_Application.UI.ShowMessage("取消编辑");
            }
            

        }
        #region IAction 成员


        //平移工具
        public void Execute(object sender, EventArgs e)
        {
            // Order matters: edit tools are cancelled and measuring tools released while they are
            // still the current tool, before the new Move tool replaces them.
            EditFormClose();
            MeasureReMove();

            m_Application.Map.MapToolCtrl.MapTool = new Move();
        }

        public string Group
        {
            get { return "视口工具"; }
        }

        public string Hint
        {
            get { return "平移工具"; }
        }

        public string ID
        {
            get { return "TALDANEX.Plugin.Standard.ZoomActionTranslate"; }
        }

        public System.Drawing.Image Image
        {
            get { return Resource1.pingyi; }
        }

        public string Title
        {
            get { return "平移"; }
        }

        public string Type
        {
            get { return "ToolStripButton"; }
        }

        /// <summary>
        /// Unlike ZoomActionSelect, the setter stores the value and the getter returns it.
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

        #endregion
    }
}

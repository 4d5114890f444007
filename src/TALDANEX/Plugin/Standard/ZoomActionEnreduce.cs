/*
 * A toolbar button action that switches the map to the zoom-out tool. Execute first cancels any
 * active MapEdit or EditTool and closes its edit form. It then removes an active MeasureLength or
 * MeasureArea tool. Last, it installs a new ZoomOutMap tool, so the outgoing tool cleans up before
 * it is replaced. Enabled is a plain flag that starts as true.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using TALDANEX.Map.MapTool;
using TALDANEX.Types;
using TALDANEX.Frame;


namespace TALDANEX.Plugin.Standard
{
    // TALDANEX.Plugin.MapEdit (the MapEdit plug-in) hides the tool
    using MapEdit = TALDANEX.Map.MapTool.MapEdit;
    public class ZoomActionEnreduce : TALDANEX.Types.IAction
    {
        private TALDANEX.Frame.Application m_Application;
        private bool m_Enabled = true;

        public ZoomActionEnreduce(TALDANEX.Frame.Application Application)
        {
            m_Application = Application;
        }
        /// <summary>
        /// 移除测量工具
        /// </summary>
        public void MeasureReMove()
        {
            //如果当前的地图工具是MeasureLength类型的
            if (m_Application.Map.MapToolCtrl.MapTool != null && m_Application.Map.MapToolCtrl.MapTool is MeasureLength)
            {
                MeasureLength m_MapTool = new MeasureLength(m_Application);
                m_MapTool = (MeasureLength)(m_Application.Map.MapToolCtrl.MapTool);
                // The measure-length cleanup method runs only when the current tool's flage is
                // true, before the tool slot is cleared.
                if (m_MapTool.flage == true)
                {
                    m_MapTool.MeasureLengthReMove();
                }
                // Clearing the slot here means the MeasureArea check below sees null and is
                // skipped.
                m_Application.Map.MapToolCtrl.MapTool = null;
            }
            if (m_Application.Map.MapToolCtrl.MapTool != null && m_Application.Map.MapToolCtrl.MapTool is MeasureArea)
            {
                MeasureArea m_MapTool = new MeasureArea(m_Application);
                m_MapTool = (MeasureArea)(m_Application.Map.MapToolCtrl.MapTool);
                // Same rule for area measurement: the current tool's flage decides whether
                // MeasureAreaReMove runs.
                if (m_MapTool.flage == true)
                {
                    m_MapTool.MeasureAreaReMove();
                }
                m_Application.Map.MapToolCtrl.MapTool = null;
            }
        }
        /// <summary>
        /// 关闭编辑操作窗体
        /// </summary>
        public void EditFormClose()
        {
            if (m_Application.Map.MapToolCtrl.MapTool is MapEdit)
            {
                MapEdit _Mapedit = m_Application.Map.MapToolCtrl.MapTool as MapEdit;

                // Cancel runs before the form is closed. The form is closed only if it exists and
                // is not yet disposed, so a form the user already closed is left alone.
                _Mapedit.Cancel();
                if (_Mapedit.MapEditForm != null && !_Mapedit.MapEditForm.IsDisposed)
                {
                    _Mapedit.MapEditForm.Close();
                }

                // This method does not clear MapToolCtrl.MapTool. Execute replaces the tool
                // afterwards.
                m_Application.UI.ShowMessage("取消编辑");
            }
            if (m_Application.Map.MapToolCtrl.MapTool is EditTool)
            {

                // EditTool gets the same sequence: cancel, close a live form, then show the
                // message.
                EditTool et = m_Application.Map.MapToolCtrl.MapTool as EditTool;
                et.Cancel();
                if (et.MapEditForm != null && !et.MapEditForm.IsDisposed)
                {
                    et.MapEditForm.Close();

                }
                m_Application.UI.ShowMessage("取消编辑");
            }


        }
        /// <summary>
        /// 缩小操作方法
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void Execute(object sender, EventArgs e)
        {
            // The edit check runs first so that the edit form closes while its tool is still
            // installed. MeasureReMove may then clear the slot before the zoom-out tool is
            // assigned.
            EditFormClose();
            MeasureReMove();
            // A new ZoomOutMap instance is created on every execution and replaces whatever tool
            // remains.
            m_Application.Map.MapToolCtrl.MapTool = new TALDANEX.Map.MapTool.ZoomOutMap(m_Application);
        }

        public string Group
        {
            get { return "视口工具"; }
        }

        public string Hint
        {
            get { return "缩小工具"; }
        }

        public string ID
        {
            get { return "TALDANEX.Plugin.Standard.ZoomActionEnreduce"; }
        }

        public Image Image
        {
            get { return Resource1.suoxiao; }
        }
        /// <summary>
        /// 属性不带参数并返回字符串
        /// </summary>
        public string Title
        {
            get { return "缩小"; }
        }
        /// <summary>
        /// 属性不带参数并返回字符串
        /// </summary>
        public string Type
        {
            get { return "ToolStripButton"; }
        }
        /// <summary>
        /// 功能是否可用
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

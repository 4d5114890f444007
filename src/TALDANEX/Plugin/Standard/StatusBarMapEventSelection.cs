/*
 * Shows how many map objects are selected by writing the selection count into the status bar item
 * keyed m_ToolStripStatusLabel1.
 */
namespace TALDANEX.Plugin.Standard
{
    /// <summary>
    /// 状态栏地图事件:选中元素个数
    /// </summary>
    public partial class StatusBarMapEvent
    {
        /// <summary>
        /// 选中对象变化时在状态栏显示选中元素的个数
        /// </summary>
        void XianShi()
        {
            m_Application.UI.StatusBar.Items["m_ToolStripStatusLabel1"].Text = " 共选中 " + m_Application.Map.SelectedObjects.Count.ToString() + " 个元素 ";
        }
    }
}

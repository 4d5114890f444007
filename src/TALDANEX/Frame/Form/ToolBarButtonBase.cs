using System.Windows.Forms;

namespace TALDANEX.Frame.Form
{
    /// <summary>
    /// 工具条上由动作生成的按钮,点击时作为 sender 交给动作
    /// </summary>
    public class ToolBarButtonBase : ToolStripButton
    {
    }
}

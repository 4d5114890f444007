/*
 * Defines what a toolbar or menu needs from one action: identity and display texts, an optional
 * image, an enabled flag, and the handler that runs it.
 */
using System;
using System.Drawing;

namespace TALDANEX.Types
{
    /// <summary>
    /// 工具条或菜单上的一个动作
    /// </summary>
    public interface IAction
    {
        string ID { get; }
        string Title { get; }
        string Hint { get; }
        /// <summary>
        /// "ToolStripButton" 或 "ToolStripSplitButton"
        /// </summary>
        string Type { get; }
        string Group { get; }
        Image Image { get; }
        bool Enabled { get; set; }
        void Execute(object sender, EventArgs e);
    }
}

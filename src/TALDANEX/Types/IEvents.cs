/*
 * Receives a control's raw WinForms mouse events. MouseLeave takes plain EventArgs because that
 * event carries no position or button.
 */
using System;
using System.Windows.Forms;

namespace TALDANEX.Types
{
    /// <summary>
    /// 接收控件原始鼠标事件
    /// </summary>
    public interface IEvents
    {
        void MouseClick(object sender, MouseEventArgs e);
        void MouseDoubleClick(object sender, MouseEventArgs e);
        void MouseDown(object sender, MouseEventArgs e);
        void MouseMove(object sender, MouseEventArgs e);
        void MouseUp(object sender, MouseEventArgs e);
        void MouseLeave(object sender, EventArgs e);
    }
}

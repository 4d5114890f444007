/*
 * Builds a sizable tool window whose only control is a list box filling it, left public for
 * callers to fill and read.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace TALDANEX.Map.MapTool
{
    /// <summary>
    /// 重叠对象的列表选择窗口
    /// </summary>
    public class SelectObjectForm : Form
    {
        public ListBox IListBox;

        public SelectObjectForm()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.IListBox = new System.Windows.Forms.ListBox();
            this.SuspendLayout();
            this.IListBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.IListBox.IntegralHeight = false;
            this.ClientSize = new System.Drawing.Size(200, 150);
            this.Controls.Add(this.IListBox);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.ShowInTaskbar = false;
            this.Text = "选择对象";
            this.ResumeLayout(false);
        }
    }
}

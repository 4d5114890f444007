/*
 * Builds a fixed tool window whose labelled text box, prefilled with 5, is public for callers to
 * read the edge count.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace TALDANEX.Map.MapTool
{
    /// <summary>
    /// 设置正多边形边数的窗口
    /// </summary>
    public class SetEdge : Form
    {
        public TextBox M_Txt;
        private Label label1;

        public SetEdge()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.M_Txt = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            this.label1.Location = new System.Drawing.Point(10, 12);
            this.label1.Size = new System.Drawing.Size(60, 20);
            this.label1.Text = "边数:";
            this.M_Txt.Location = new System.Drawing.Point(75, 10);
            this.M_Txt.Size = new System.Drawing.Size(80, 21);
            this.M_Txt.Text = "5";
            this.ClientSize = new System.Drawing.Size(170, 40);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.M_Txt);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.ShowInTaskbar = false;
            this.Text = "正多边形";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}

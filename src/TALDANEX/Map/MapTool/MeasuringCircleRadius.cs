/*
 * A tool window that shows a radius in a read-only box; the write-only setter is the only way to
 * fill it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace TALDANEX.Map.MapTool
{
    /// <summary>
    /// 显示所画圆半径的窗口
    /// </summary>
    public class MeasuringCircleRadius : Form
    {
        private TextBox m_RadiusText;
        private Label label1;

        public MeasuringCircleRadius()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 设置显示的半径
        /// </summary>
        public double CircleLengthCompute
        {
            // Shown with three decimals, so 12.34567 appears as "12.346".
            set { m_RadiusText.Text = value.ToString("F3"); }
        }

        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.m_RadiusText = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            this.label1.Location = new System.Drawing.Point(10, 12);
            this.label1.Size = new System.Drawing.Size(40, 20);
            this.label1.Text = "半径:";
            this.m_RadiusText.Location = new System.Drawing.Point(55, 10);
            this.m_RadiusText.ReadOnly = true;
            this.m_RadiusText.Size = new System.Drawing.Size(120, 21);
            this.ClientSize = new System.Drawing.Size(190, 40);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.m_RadiusText);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Text = "圆半径";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}

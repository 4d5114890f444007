/*
 * Builds a fixed tool window with five numbered buttons in a row above a horizontal scroll bar.
 * The constructor hides buttons beyond the object count and enables scrolling only when there are
 * more than five objects.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace TALDANEX.Map.MapTool
{
    /// <summary>
    /// 重叠对象的编号选择窗口:五个按钮显示编号,滚动条翻动编号
    /// </summary>
    public class SelectForm : Form
    {
        public Button Btn1;
        public Button Btn2;
        public Button Btn3;
        public Button Btn4;
        public Button Btn5;
        public HScrollBar IHScrollBar;

        public SelectForm(int count)
        {
            InitializeComponent();
            Button[] btns = new Button[] { Btn1, Btn2, Btn3, Btn4, Btn5 };
            for (int i = 0; i < btns.Length; i++)
                btns[i].Visible = i < count;
            // 每格一个编号,最后一屏的五个按钮显示最后五个对象
            this.IHScrollBar.Maximum = count > 5 ? count - 5 : 0;
            // With one step per page, a count of 8 gives Maximum 3 and four scroll positions.
            this.IHScrollBar.LargeChange = 1;
            this.IHScrollBar.Enabled = count > 5;
        }

        private void InitializeComponent()
        {
            this.IHScrollBar = new System.Windows.Forms.HScrollBar();
            this.SuspendLayout();
            Button[] btns = new Button[5];
            for (int i = 0; i < 5; i++)
            {
                btns[i] = new System.Windows.Forms.Button();
                btns[i].Location = new System.Drawing.Point(4 + i * 34, 4);
                btns[i].Size = new System.Drawing.Size(32, 28);
                btns[i].Text = (i + 1).ToString();
                this.Controls.Add(btns[i]);
            }
            this.Btn1 = btns[0];
            this.Btn2 = btns[1];
            this.Btn3 = btns[2];
            this.Btn4 = btns[3];
            this.Btn5 = btns[4];
            this.IHScrollBar.Location = new System.Drawing.Point(4, 36);
            this.IHScrollBar.Size = new System.Drawing.Size(168, 16);
            this.Controls.Add(this.IHScrollBar);
            this.ClientSize = new System.Drawing.Size(176, 56);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.ShowInTaskbar = false;
            this.Text = "选择对象";
            this.ResumeLayout(false);
        }
    }
}

/*
 * Builds a fixed tool window of text-annotation settings with preset defaults. setplottext links
 * the PlotText tool, which is told through FormClose when the user closes the window. The window
 * then hides instead of disposing, so the same instance and its entered values can be shown again.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace TALDANEX.Map.MapTool
{
    /// <summary>
    /// 标注文字的设置窗口:方法、内容、字高字宽、行距字距、字角、对齐和是否依比例;字体为窗口的 Font
    /// </summary>
    public class frmSetText : Form
    {
        public ComboBox M_fangfa;
        public TextBox M_TxtContent;
        public TextBox M_TxtHeigth;
        public TextBox M_TxtWidth;
        public TextBox M_Linetext;
        public TextBox M_Pitchtext;
        public TextBox M_TxtCharacterAngle;
        public ComboBox M_cobCharacterAlgin;
        public CheckBox M_yibili;
        public Button ResetBtn;
        public Button CloseButton;

        private PlotText m_PlotText;

        public frmSetText()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 设置使用本窗口的标注工具
        /// </summary>
        public void setplottext(PlotText plotText)
        {
            m_PlotText = plotText;
        }

        /// <summary>
        /// 关闭窗口时只隐藏,并结束标注工具的预览
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (e.CloseReason == CloseReason.UserClosing)
            {
                // Only user closes are cancelled; other close reasons, such as shutdown, close the
                // form normally.
                e.Cancel = true;
                Hide();
                if (m_PlotText != null)
                    m_PlotText.FormClose();
            }
            base.OnFormClosing(e);
        }

        /// <summary>
        /// Each row is 28 pixels tall: row n puts the label at y = 12 + 28n and the box at y = 8 +
        /// 28n, so row 6 sits at y = 176.
        /// </summary>
        private TextBox AddText(string label, string text, int row)
        {
            Label l = new Label();
            l.Location = new System.Drawing.Point(8, 12 + row * 28);
            l.Size = new System.Drawing.Size(70, 20);
            l.Text = label;
            TextBox t = new TextBox();
            t.Location = new System.Drawing.Point(80, 8 + row * 28);
            t.Size = new System.Drawing.Size(150, 21);
            t.Text = text;
            this.Controls.Add(l);
            this.Controls.Add(t);
            return t;
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.M_fangfa = new System.Windows.Forms.ComboBox();
            this.M_fangfa.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.M_fangfa.Items.AddRange(new object[] { "方法一", "方法二" });
            this.M_fangfa.Location = new System.Drawing.Point(80, 8);
            this.M_fangfa.Size = new System.Drawing.Size(150, 20);
            this.Controls.Add(this.M_fangfa);
            this.M_fangfa.SelectedIndex = 0;
            this.M_TxtContent = AddText("内容:", "", 1);
            this.M_TxtHeigth = AddText("字高:", "10", 2);
            this.M_TxtWidth = AddText("字宽:", "5", 3);
            this.M_Linetext = AddText("行距:", "0", 4);
            this.M_Pitchtext = AddText("字距(%):", "0", 5);
            this.M_TxtCharacterAngle = AddText("字角:", "0", 6);
            this.M_cobCharacterAlgin = new System.Windows.Forms.ComboBox();
            this.M_cobCharacterAlgin.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.M_cobCharacterAlgin.Items.AddRange(new object[] { "基线左", "基线中", "基线右", "中左", "中心", "中右", "上左", "上中", "上右" });
            this.M_cobCharacterAlgin.Location = new System.Drawing.Point(80, 204);
            this.M_cobCharacterAlgin.Size = new System.Drawing.Size(150, 20);
            this.Controls.Add(this.M_cobCharacterAlgin);
            this.M_cobCharacterAlgin.SelectedIndex = 0;
            this.M_yibili = new System.Windows.Forms.CheckBox();
            this.M_yibili.Location = new System.Drawing.Point(8, 232);
            this.M_yibili.Size = new System.Drawing.Size(100, 20);
            this.M_yibili.Text = "依比例";
            this.Controls.Add(this.M_yibili);
            this.ResetBtn = new System.Windows.Forms.Button();
            this.ResetBtn.Location = new System.Drawing.Point(74, 260);
            this.ResetBtn.Size = new System.Drawing.Size(75, 25);
            this.ResetBtn.Text = "重置";
            this.Controls.Add(this.ResetBtn);
            this.CloseButton = new System.Windows.Forms.Button();
            this.CloseButton.Location = new System.Drawing.Point(155, 260);
            this.CloseButton.Size = new System.Drawing.Size(75, 25);
            this.CloseButton.Text = "关闭";
            this.Controls.Add(this.CloseButton);
            this.ClientSize = new System.Drawing.Size(240, 294);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.ShowInTaskbar = false;
            this.Text = "文字标注";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}

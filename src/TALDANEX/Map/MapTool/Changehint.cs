/*
 * A small read-only text dialog that write fills. Because btnOK carries DialogResult.OK and is the
 * AcceptButton, clicking it or pressing Enter closes a modal showing with OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace TALDANEX.Map.MapTool
{
    /// <summary>
    /// 显示上次修改的地物类的窗口
    /// </summary>
    public class Changehint : Form
    {
        private TextBox m_HintText;
        private Button btnOK;

        public Changehint()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 写入要显示的修改提示
        /// </summary>
        public void write(string hint)
        {
            m_HintText.Text = hint;
        }

        private void InitializeComponent()
        {
            this.m_HintText = new System.Windows.Forms.TextBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.SuspendLayout();
            this.m_HintText.Location = new System.Drawing.Point(8, 8);
            this.m_HintText.Multiline = true;
            this.m_HintText.ReadOnly = true;
            this.m_HintText.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.m_HintText.Size = new System.Drawing.Size(280, 180);
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(213, 196);
            this.btnOK.Size = new System.Drawing.Size(75, 25);
            this.btnOK.Text = "确定";
            this.AcceptButton = this.btnOK;
            this.ClientSize = new System.Drawing.Size(296, 230);
            this.Controls.Add(this.m_HintText);
            this.Controls.Add(this.btnOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Text = "上次修改的地物";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}

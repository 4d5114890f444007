// Stand-in for the ActiveX control "MyDataInPut" (an outside OCX) and its interop wrapper
// AxMyDataInPut.AxMyDataInPutActive, with only the members TALDANEX.Map.MapTool.MyDataInPut and
// SpatialDataBaseSave call. It shows the feature's attribute data as editable XML
// (<ROWDATA><ROW name="value" .../></ROWDATA>); "提交" sets CommitFlag and closes the window.
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace AxMyDataInPut
{
    public class AxMyDataInPutActive : Control, ISupportInitialize
    {
        private TextBox m_Text = new TextBox();
        private Button m_Commit = new Button();
        private int m_CommitFlag = 0;

        public AxMyDataInPutActive()
        {
            m_Text.Multiline = true;
            m_Text.ScrollBars = ScrollBars.Both;
            m_Text.Dock = DockStyle.Fill;
            m_Text.Text = "<ROWDATA><ROW /></ROWDATA>";
            m_Commit.Text = "提交";
            m_Commit.Dock = DockStyle.Bottom;
            m_Commit.Click += new EventHandler(m_Commit_Click);
            Controls.Add(m_Text);
            Controls.Add(m_Commit);
        }

        private void m_Commit_Click(object sender, EventArgs e)
        {
            m_CommitFlag = 1;
            Form form = FindForm();
            if (form != null)
                form.Close();
        }

        /// <summary>
        /// 控件的保存状态;替身不使用
        /// </summary>
        public AxHost.State OcxState { get; set; }

        public string FilePath { get; set; }

        public string ParamStr { get; set; }

        public int RunFlag { get; set; }

        /// <summary>
        /// 1 when the entry was committed
        /// </summary>
        public int CommitFlag
        {
            get { return m_CommitFlag; }
        }

        /// <summary>
        /// The entered data as ROWDATA/ROW XML
        /// </summary>
        public string Information
        {
            get { return m_Text.Text; }
        }

        public void CloseFlag()
        {
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }
}

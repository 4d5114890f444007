/*
 * Lays out a fixed dialog with a two-column grid of read-only names beside editable values, and
 * two buttons; no click handlers are attached here, so callers wire BtnAdd and BtnExit.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace TALDANEX.Map.MapTool
{
    /// <summary>
    /// 添加属性窗口:第一列为属性名,第二列填写属性值
    /// </summary>
    public class AddAttributes : Form
    {
        private DataGridView m_Grid;
        public DataGridViewTextBoxColumn Column;
        private DataGridViewTextBoxColumn m_ValueColumn;
        public Button BtnAdd;
        public Button BtnExit;

        public AddAttributes()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.m_Grid = new System.Windows.Forms.DataGridView();
            this.Column = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.m_ValueColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.BtnAdd = new System.Windows.Forms.Button();
            this.BtnExit = new System.Windows.Forms.Button();
            this.SuspendLayout();
            this.Column.HeaderText = "属性";
            this.Column.ReadOnly = true;
            this.m_ValueColumn.HeaderText = "值";
            this.m_ValueColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.m_Grid.AllowUserToAddRows = false;
            this.m_Grid.Columns.AddRange(new DataGridViewColumn[] { this.Column, this.m_ValueColumn });
            this.m_Grid.Location = new System.Drawing.Point(4, 4);
            this.m_Grid.RowHeadersVisible = false;
            this.m_Grid.Size = new System.Drawing.Size(292, 220);
            this.BtnAdd.Location = new System.Drawing.Point(140, 232);
            this.BtnAdd.Size = new System.Drawing.Size(75, 25);
            this.BtnAdd.Text = "确定";
            this.BtnExit.Location = new System.Drawing.Point(221, 232);
            this.BtnExit.Size = new System.Drawing.Size(75, 25);
            this.BtnExit.Text = "取消";
            this.ClientSize = new System.Drawing.Size(300, 264);
            this.Controls.Add(this.m_Grid);
            this.Controls.Add(this.BtnAdd);
            this.Controls.Add(this.BtnExit);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Text = "添加属性";
            this.ResumeLayout(false);
        }
    }
}

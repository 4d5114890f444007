/*
 * Hosts an ActiveX input control that fills the whole window, and turns the control's state into
 * plain .NET values when the window closes. The closed handler copies the control's commit flag
 * and information text into fields and then shuts the control down. So CommitFlag and Info hold
 * real values only after the form has closed; before that they are false and null.
 * MyDataInPutActive exposes the control itself for setup while the form is open.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace TALDANEX.Map.MapTool
{
	/// <summary>
	/// MyDataInPut 的摘要说明。
	/// </summary>
	public class MyDataInPut : System.Windows.Forms.Form
	{
        private AxMyDataInPut.AxMyDataInPutActive axMyDataInPutActive1;

        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.Container components = null;

        private bool m_CommitFlag;
        private string m_Info;

        /// <summary>
        /// 是否提交修改
        /// </summary>
        public bool CommitFlag
        {
            get { return m_CommitFlag;}
            
        }

        /// <summary>
        /// 返回图形信息
        /// </summary>
        public string Info
        {
            get { return m_Info; }
            
        }

        public MyDataInPut()
        {
            //
            // Windows 窗体设计器支持所必需的
            //
            InitializeComponent();
        }

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码
        /// <summary>
        /// 设计器支持所需的方法 - 不要使用代码编辑器修改
        /// 此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MyDataInPut));
            this.axMyDataInPutActive1 = new AxMyDataInPut.AxMyDataInPutActive();
            ((System.ComponentModel.ISupportInitialize)(this.axMyDataInPutActive1)).BeginInit();
            this.SuspendLayout();
            // 
            // axMyDataInPutActive1
            // 
            this.axMyDataInPutActive1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.axMyDataInPutActive1.Location = new System.Drawing.Point(0, 0);
            this.axMyDataInPutActive1.Name = "axMyDataInPutActive1";
            this.axMyDataInPutActive1.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axMyDataInPutActive1.OcxState")));
            this.axMyDataInPutActive1.Size = new System.Drawing.Size(816, 673);
            this.axMyDataInPutActive1.TabIndex = 0;
            // 
            // MyDataInPut
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(816, 673);
            this.Controls.Add(this.axMyDataInPutActive1);
            this.Name = "MyDataInPut";
            this.Text = "图形录入";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.MyDataInPut_FormClosed);
            ((System.ComponentModel.ISupportInitialize)(this.axMyDataInPutActive1)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// 返回录入界面控件
        /// </summary>
        public AxMyDataInPut.AxMyDataInPutActive MyDataInPutActive
        {
            get { return this.axMyDataInPutActive1; }
           
        }

        /// <summary>
        /// Runs after the form closes. The values are copied before CloseFlag and Dispose so that
        /// they stay readable through the properties after the control is released.
        /// </summary>
        private void MyDataInPut_FormClosed(object sender, System.Windows.Forms.FormClosedEventArgs e)
        {
            m_CommitFlag = Convert.ToBoolean(axMyDataInPutActive1.CommitFlag);
            m_Info = axMyDataInPutActive1.Information;

            axMyDataInPutActive1.CloseFlag();
            axMyDataInPutActive1.Dispose();

            
        }
	}
}

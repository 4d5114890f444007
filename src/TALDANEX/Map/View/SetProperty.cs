/*
 * A settings form that edits the display flags of a GeoViewAttribues value. A caller assigns
 * TmpGeoViewAttribues, whose setter stores it and mirrors its flags into the check boxes. The
 * Apply button copies the check boxes back into the stored value and closes with DialogResult.OK.
 * The caller then reads the edited flags through the same property. The Close button changes
 * nothing and returns Cancel.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using System.Data.OleDb;

using TALDANEX.Map.Rendering;

namespace TALDANEX.Map.View
{
    public class SetProperty : Form
    {
        public TALDANEX.Map.Rendering.GeoViewAttribues TmpGeoViewAttribues
        {
            get
            {
                return tmpGeoViewAttribues;
            }
            set
            {
                tmpGeoViewAttribues = value;
                
                // The boxes are loaded from value only when at least one tested flag is true; if
                // every flag is false, the boxes keep their designer state, all unchecked.
                // IsPatterns, IsSymbolSizeConstant and IsTextSizeConstant count in this test
                // although no box displays them.
                if ((value.IsFill==true || value.IsLineStyles==true || value.IsLineWeights==true||
                    value.IsPatterns==true|| value.IsRaster==true||
                    value.IsSymbol==true||value.IsSymbolSizeConstant==true||value.IsText==true)||value.IsTextSizeConstant==true)
                {
                    // The selected-fill box and the pattern-fill box are always cleared here,
                    // whatever value holds.
                    this.ckBxXZTCS.Checked = false;
                    this.CkbxTATC.Checked = false;
                    this.CkbxXX.Checked = value.IsLineStyles;
                    this.CkbxWB.Checked = value.IsText;
                    this.CkbxGSTB.Checked = value.IsRaster;
                    this.CkbxTCS.Checked = value.IsFill;
                    // The scale-bar and north-arrow boxes are forced on here without reading
                    // IsScaleVisiable or IsCatererVisiable.
                    this.CkbxBLC.Checked = true;
                    this.CkbxZBZ.Checked = true;

                    this.CkbxFH.Checked = value.IsSymbol;
                    this.CkbxXK.Checked = value.IsLineWeights;
                }
            }
        }

        /// <summary>
        /// Holds the value passed to the setter; btYY_Click writes the edited flags into it.
        /// </summary>
        private TALDANEX.Map.Rendering.GeoViewAttribues tmpGeoViewAttribues;

        private GroupBox gpBxCGSZ;
        private GroupBox gpBxTXSZ;
        private Label label3;
        private Label label1;
        private Label label6;
        private Label label5;
        private Label label4;
        private CheckBox ckBxXZTCS;
        private TextBox txtBZ;
        private TextBox txtCS;
        private ComboBox cmbMJ;
        private ComboBox cmbCD;
        private CheckBox CkbxTATC;
        private CheckBox CkbxXX;
        private CheckBox CkbxXK;
        private CheckBox CkbxWB;
        private CheckBox CkbxGSTB;
        private CheckBox CkbxTCS;
        private CheckBox CkbxBLC;
        private CheckBox CkbxZBZ;
        private CheckBox CkbxFH;
        private Button btYY;
        private Button btquit;
        private Panel PlTCS;
        private Panel PlXZYS;

        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public SetProperty()                        //构造函数
        {
            InitializeComponent();
        }

        /// <summary>
        /// The button's DialogResult is Cancel, so a ShowDialog caller sees Cancel and the stored
        /// flags stay as they were.
        /// </summary>
        private void btquit_Click(object sender, System.EventArgs e)      //退出
        {
            this.Close();
        }

        /// <summary>
        /// Each checked state becomes the matching flag, so unchecking a box clears its flag.
        /// CkbxTATC, IsPatterns and the unit and tolerance inputs are not read.
        /// </summary>
        private void btYY_Click(object sender, System.EventArgs e)        //应用
        {
            if (this.CkbxXX.Checked == true)
                tmpGeoViewAttribues.IsLineStyles = true;
            else
                tmpGeoViewAttribues.IsLineStyles = false;

            if (this.CkbxWB.Checked == true)
                tmpGeoViewAttribues.IsText = true;
            else
                tmpGeoViewAttribues.IsText = false;

            if (this.CkbxGSTB.Checked == true)
                tmpGeoViewAttribues.IsRaster = true;
            else
                tmpGeoViewAttribues.IsRaster = false;

            if (this.CkbxTCS.Checked == true)
                tmpGeoViewAttribues.IsFill = true;
            else
                tmpGeoViewAttribues.IsFill = false;

            if (this.CkbxFH.Checked == true)
                tmpGeoViewAttribues.IsSymbol = true;
            else
                tmpGeoViewAttribues.IsSymbol = false;

            if (this.CkbxXK.Checked == true)
                tmpGeoViewAttribues.IsLineWeights = true;
            else
                tmpGeoViewAttribues.IsLineWeights = false;
             // The north-arrow and scale-bar boxes write back too, even though the setter only
             // ever checks them.
             if (this.CkbxZBZ.Checked == true)
                tmpGeoViewAttribues.IsCatererVisiable = true;
            else
                tmpGeoViewAttribues.IsCatererVisiable = false;
            if (this.CkbxBLC.Checked == true)
                tmpGeoViewAttribues.IsScaleVisiable = true;
            else
                tmpGeoViewAttribues.IsScaleVisiable = false;


            // The button's DialogResult of OK is already set at this point, so a ShowDialog caller
            // sees OK after the flags are written.
            this.Close();

        }

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components is only non-null if designer components were added to it, so only then is
            // there something to release.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.gpBxCGSZ = new System.Windows.Forms.GroupBox();
            this.PlTCS = new System.Windows.Forms.Panel();
            this.PlXZYS = new System.Windows.Forms.Panel();
            this.cmbMJ = new System.Windows.Forms.ComboBox();
            this.cmbCD = new System.Windows.Forms.ComboBox();
            this.txtBZ = new System.Windows.Forms.TextBox();
            this.txtCS = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.ckBxXZTCS = new System.Windows.Forms.CheckBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.gpBxTXSZ = new System.Windows.Forms.GroupBox();
            this.CkbxBLC = new System.Windows.Forms.CheckBox();
            this.CkbxZBZ = new System.Windows.Forms.CheckBox();
            this.CkbxFH = new System.Windows.Forms.CheckBox();
            this.CkbxTATC = new System.Windows.Forms.CheckBox();
            this.CkbxXX = new System.Windows.Forms.CheckBox();
            this.CkbxXK = new System.Windows.Forms.CheckBox();
            this.CkbxWB = new System.Windows.Forms.CheckBox();
            this.CkbxGSTB = new System.Windows.Forms.CheckBox();
            this.CkbxTCS = new System.Windows.Forms.CheckBox();
            this.btYY = new System.Windows.Forms.Button();
            this.btquit = new System.Windows.Forms.Button();
            this.gpBxCGSZ.SuspendLayout();
            this.gpBxTXSZ.SuspendLayout();
            this.SuspendLayout();
            // 
            // gpBxCGSZ
            // 
            this.gpBxCGSZ.Controls.Add(this.PlTCS);
            this.gpBxCGSZ.Controls.Add(this.PlXZYS);
            this.gpBxCGSZ.Controls.Add(this.cmbMJ);
            this.gpBxCGSZ.Controls.Add(this.cmbCD);
            this.gpBxCGSZ.Controls.Add(this.txtBZ);
            this.gpBxCGSZ.Controls.Add(this.txtCS);
            this.gpBxCGSZ.Controls.Add(this.label6);
            this.gpBxCGSZ.Controls.Add(this.label5);
            this.gpBxCGSZ.Controls.Add(this.label4);
            this.gpBxCGSZ.Controls.Add(this.ckBxXZTCS);
            this.gpBxCGSZ.Controls.Add(this.label3);
            this.gpBxCGSZ.Controls.Add(this.label1);
            this.gpBxCGSZ.Location = new System.Drawing.Point(0, 1);
            this.gpBxCGSZ.Name = "gpBxCGSZ";
            this.gpBxCGSZ.Size = new System.Drawing.Size(212, 245);
            this.gpBxCGSZ.TabIndex = 0;
            this.gpBxCGSZ.TabStop = false;
            this.gpBxCGSZ.Text = "常规设置";
            // 
            // PlTCS
            // 
            this.PlTCS.BackColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.PlTCS.Location = new System.Drawing.Point(139, 45);
            this.PlTCS.Name = "PlTCS";
            this.PlTCS.Size = new System.Drawing.Size(57, 26);
            this.PlTCS.TabIndex = 8;

            // 
            // PlXZYS
            // 
            this.PlXZYS.BackColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.PlXZYS.Location = new System.Drawing.Point(138, 11);
            this.PlXZYS.Name = "PlXZYS";
            this.PlXZYS.Size = new System.Drawing.Size(58, 25);
            this.PlXZYS.TabIndex = 7;

            // 
            // cmbMJ
            // 
            this.cmbMJ.FormattingEnabled = true;
            this.cmbMJ.Items.AddRange(new object[] {
            "平方千米",
            "平方米",
            "平方分米",
            "平方厘米"});
            this.cmbMJ.Location = new System.Drawing.Point(91, 189);
            this.cmbMJ.Name = "cmbMJ";
            this.cmbMJ.Size = new System.Drawing.Size(105, 20);
            this.cmbMJ.TabIndex = 6;
            // 
            // cmbCD
            // 
            this.cmbCD.FormattingEnabled = true;
            this.cmbCD.Items.AddRange(new object[] {
            "千米",
            "米",
            "分米",
            "厘米",
            "毫米"});
            this.cmbCD.Location = new System.Drawing.Point(91, 152);
            this.cmbCD.Name = "cmbCD";
            this.cmbCD.Size = new System.Drawing.Size(105, 20);
            this.cmbCD.TabIndex = 1;
            // 
            // txtBZ
            // 
            this.txtBZ.Location = new System.Drawing.Point(138, 81);
            this.txtBZ.Name = "txtBZ";
            this.txtBZ.Size = new System.Drawing.Size(58, 21);
            this.txtBZ.TabIndex = 5;
            this.txtBZ.Text = "3";
            // 
            // txtCS
            // 
            this.txtCS.Location = new System.Drawing.Point(138, 115);
            this.txtCS.Name = "txtCS";
            this.txtCS.Size = new System.Drawing.Size(58, 21);
            this.txtCS.TabIndex = 4;
            this.txtCS.Text = "3";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(12, 192);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(53, 12);
            this.label6.TabIndex = 0;
            this.label6.Text = "面积单位";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(12, 148);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(53, 12);
            this.label5.TabIndex = 0;
            this.label5.Text = "长度单位";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(9, 116);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(89, 12);
            this.label4.TabIndex = 0;
            this.label4.Text = "查询公差(像素)";
            // 
            // ckBxXZTCS
            // 
            this.ckBxXZTCS.AutoSize = true;
            this.ckBxXZTCS.Location = new System.Drawing.Point(14, 49);
            this.ckBxXZTCS.Name = "ckBxXZTCS";
            this.ckBxXZTCS.Size = new System.Drawing.Size(84, 16);
            this.ckBxXZTCS.TabIndex = 0;
            this.ckBxXZTCS.Text = "选中填充色";
            this.ckBxXZTCS.UseVisualStyleBackColor = true;

            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(9, 86);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(89, 12);
            this.label3.TabIndex = 0;
            this.label3.Text = "捕捉公差(像素)";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 18);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(77, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "元素选中颜色";
            // 
            // gpBxTXSZ
            // 
            this.gpBxTXSZ.Controls.Add(this.CkbxBLC);
            this.gpBxTXSZ.Controls.Add(this.CkbxZBZ);
            this.gpBxTXSZ.Controls.Add(this.CkbxFH);
            this.gpBxTXSZ.Controls.Add(this.CkbxTATC);
            this.gpBxTXSZ.Controls.Add(this.CkbxXX);
            this.gpBxTXSZ.Controls.Add(this.CkbxXK);
            this.gpBxTXSZ.Controls.Add(this.CkbxWB);
            this.gpBxTXSZ.Controls.Add(this.CkbxGSTB);
            this.gpBxTXSZ.Controls.Add(this.CkbxTCS);
            this.gpBxTXSZ.Location = new System.Drawing.Point(218, 1);
            this.gpBxTXSZ.Name = "gpBxTXSZ";
            this.gpBxTXSZ.Size = new System.Drawing.Size(122, 245);
            this.gpBxTXSZ.TabIndex = 1;
            this.gpBxTXSZ.TabStop = false;
            this.gpBxTXSZ.Text = "图形显示设置";
            // 
            // CkbxBLC
            // 
            this.CkbxBLC.AutoSize = true;
            this.CkbxBLC.Location = new System.Drawing.Point(6, 213);
            this.CkbxBLC.Name = "CkbxBLC";
            this.CkbxBLC.Size = new System.Drawing.Size(84, 16);
            this.CkbxBLC.TabIndex = 9;
            this.CkbxBLC.Text = "显示比例尺";
            this.CkbxBLC.UseVisualStyleBackColor = true;
            // 
            // CkbxZBZ
            // 
            this.CkbxZBZ.AutoSize = true;
            this.CkbxZBZ.Location = new System.Drawing.Point(6, 191);
            this.CkbxZBZ.Name = "CkbxZBZ";
            this.CkbxZBZ.Size = new System.Drawing.Size(84, 16);
            this.CkbxZBZ.TabIndex = 8;
            this.CkbxZBZ.Text = "显示指北针";
            this.CkbxZBZ.UseVisualStyleBackColor = true;
            // 
            // CkbxFH
            // 
            this.CkbxFH.AutoSize = true;
            this.CkbxFH.Location = new System.Drawing.Point(6, 168);
            this.CkbxFH.Name = "CkbxFH";
            this.CkbxFH.Size = new System.Drawing.Size(72, 16);
            this.CkbxFH.TabIndex = 7;
            this.CkbxFH.Text = "显示符号";
            this.CkbxFH.UseVisualStyleBackColor = true;
            // 
            // CkbxTATC
            // 
            this.CkbxTATC.AutoSize = true;
            this.CkbxTATC.Location = new System.Drawing.Point(6, 94);
            this.CkbxTATC.Name = "CkbxTATC";
            this.CkbxTATC.Size = new System.Drawing.Size(96, 16);
            this.CkbxTATC.TabIndex = 5;
            this.CkbxTATC.Text = "显示图案填充";
            this.CkbxTATC.UseVisualStyleBackColor = true;
            // 
            // CkbxXX
            // 
            this.CkbxXX.AutoSize = true;
            this.CkbxXX.Location = new System.Drawing.Point(6, 46);
            this.CkbxXX.Name = "CkbxXX";
            this.CkbxXX.Size = new System.Drawing.Size(72, 16);
            this.CkbxXX.TabIndex = 4;
            this.CkbxXX.Text = "显示线形";
            this.CkbxXX.UseVisualStyleBackColor = true;
            // 
            // CkbxXK
            // 
            this.CkbxXK.AutoSize = true;
            this.CkbxXK.Location = new System.Drawing.Point(6, 69);
            this.CkbxXK.Name = "CkbxXK";
            this.CkbxXK.Size = new System.Drawing.Size(72, 16);
            this.CkbxXK.TabIndex = 3;
            this.CkbxXK.Text = "显示线宽";
            this.CkbxXK.UseVisualStyleBackColor = true;
            // 
            // CkbxWB
            // 
            this.CkbxWB.AutoSize = true;
            this.CkbxWB.Location = new System.Drawing.Point(6, 117);
            this.CkbxWB.Name = "CkbxWB";
            this.CkbxWB.Size = new System.Drawing.Size(72, 16);
            this.CkbxWB.TabIndex = 2;
            this.CkbxWB.Text = "显示文本";
            this.CkbxWB.UseVisualStyleBackColor = true;
            // 
            // CkbxGSTB
            // 
            this.CkbxGSTB.AutoSize = true;
            this.CkbxGSTB.Location = new System.Drawing.Point(6, 142);
            this.CkbxGSTB.Name = "CkbxGSTB";
            this.CkbxGSTB.Size = new System.Drawing.Size(96, 16);
            this.CkbxGSTB.TabIndex = 1;
            this.CkbxGSTB.Text = "显示光栅图标";
            this.CkbxGSTB.UseVisualStyleBackColor = true;
            // 
            // CkbxTCS
            // 
            this.CkbxTCS.AutoSize = true;
            this.CkbxTCS.Location = new System.Drawing.Point(6, 20);
            this.CkbxTCS.Name = "CkbxTCS";
            this.CkbxTCS.Size = new System.Drawing.Size(84, 16);
            this.CkbxTCS.TabIndex = 0;
            this.CkbxTCS.Text = "显示填充色";
            this.CkbxTCS.UseVisualStyleBackColor = true;
            // 
            // btYY
            // 
            this.btYY.Location = new System.Drawing.Point(63, 270);
            this.btYY.Name = "btYY";
            this.btYY.Size = new System.Drawing.Size(70, 24);
            this.btYY.TabIndex = 3;
            this.btYY.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btYY.Text = "应用";
            this.btYY.UseVisualStyleBackColor = true;
            this.btYY.Click += new System.EventHandler(this.btYY_Click);
            // 
            // btquit
            // 
            this.btquit.Location = new System.Drawing.Point(207, 270);
            this.btquit.Name = "btquit";
            this.btquit.Size = new System.Drawing.Size(70, 24);
            this.btquit.TabIndex = 4;
            this.btquit.Text = "关闭";
            this.btquit.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btquit.UseVisualStyleBackColor = true;
            this.btquit.Click += new System.EventHandler(this.btquit_Click);
            // 
            // SetProperty
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(341, 325);
            this.Controls.Add(this.btquit);
            this.Controls.Add(this.btYY);
            this.Controls.Add(this.gpBxTXSZ);
            this.Controls.Add(this.gpBxCGSZ);
            this.Name = "SetProperty";
            this.Text = "环境设置";
            this.gpBxCGSZ.ResumeLayout(false);
            this.gpBxCGSZ.PerformLayout();
            this.gpBxTXSZ.ResumeLayout(false);
            this.gpBxTXSZ.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
    }

}

/*
 * Modal dialog that lists the distinct values of the 表名 attribute found on features of the open
 * feature layers, and returns the value the user picks. The constructor builds the controls, fills
 * the list through Getclassname and preselects the first entry. ShowOwn shows the dialog and
 * returns the chosen name, or an empty string when the user cancels or nothing is selected.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using TALDANEX.Map.Elements;
using TALDANEX.Map.Layers;
using TALDANEX.Map.SelectObject;

namespace TALDANEX.Map.MapTool
{
    /// <summary>
    /// 选择添加点的表窗口
    /// </summary>
    public class frm_SelectFeature : Form
    {
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Single selection, sorted ascending, so the preselected first item is the first name in
        /// sort order.
        /// </summary>
        private ListView lstViewFeatureMetaClassName;

        private Button btnCancel;
        private Button btnEnter;
        private ColumnHeader columnHeader1;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 选择的窗体设计器生成的代码

        private void InitializeComponent()
        {
            this.lstViewFeatureMetaClassName = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnEnter = new System.Windows.Forms.Button();
            this.SuspendLayout();
            //
            // lstViewFeatureMetaClassName
            //
            this.lstViewFeatureMetaClassName.Alignment = System.Windows.Forms.ListViewAlignment.Left;
            this.lstViewFeatureMetaClassName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right));
            this.lstViewFeatureMetaClassName.CausesValidation = false;
            this.lstViewFeatureMetaClassName.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1});
            this.lstViewFeatureMetaClassName.FullRowSelect = true;
            this.lstViewFeatureMetaClassName.GridLines = true;
            this.lstViewFeatureMetaClassName.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.lstViewFeatureMetaClassName.HideSelection = false;
            this.lstViewFeatureMetaClassName.Location = new System.Drawing.Point(3, 4);
            this.lstViewFeatureMetaClassName.MultiSelect = false;
            this.lstViewFeatureMetaClassName.Name = "lstViewFeatureMetaClassName";
            this.lstViewFeatureMetaClassName.Size = new System.Drawing.Size(300, 281);
            this.lstViewFeatureMetaClassName.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.lstViewFeatureMetaClassName.TabIndex = 0;
            this.lstViewFeatureMetaClassName.UseCompatibleStateImageBehavior = false;
            this.lstViewFeatureMetaClassName.View = System.Windows.Forms.View.Details;

            //
            //columnHeader1
            //
            this.columnHeader1.Text = "表名";
            this.columnHeader1.Width = 295;
            //
            // btnCancel
            //
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(147, 291);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 30);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "取消";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            //
            // btnEnter
            //
            this.btnEnter.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnEnter.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnEnter.Location = new System.Drawing.Point(228, 291);
            this.btnEnter.Name = "btnEnter";
            this.btnEnter.Size = new System.Drawing.Size(75, 30);
            this.btnEnter.TabIndex = 2;
            this.btnEnter.Text = "确认";
            this.btnEnter.UseVisualStyleBackColor = true;
            this.btnEnter.Click += new System.EventHandler(this.btnEnter_Click);
            //
            // frm_SelectFeature
            //
            this.AcceptButton = this.btnEnter;
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(306, 329);
            this.Controls.Add(this.btnEnter);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.lstViewFeatureMetaClassName);
            this.Name = "frm_SelectFeature";
            this.Text = "选择添加点的表";
            this.ResumeLayout(false);

        }

        #endregion 选择的窗体设计器生成的代码

        //窗体上的字段
        private Hashtable Hashtable = new Hashtable();//已添加的表名

        //自定义控件
        private MapEdit NewMapEdit;

        //系统平台的字段Application
        private TALDANEX.Frame.Application m_Application;

        //窗体的构造方法
        public frm_SelectFeature(TALDANEX.Frame.Application m_Application)
        {
            this.InitializeComponent();
            this.m_Application = m_Application;
            this.Getclassname();
            // On an empty list nothing is preselected, and ShowOwn returns an empty string even
            // after OK.
            if (lstViewFeatureMetaClassName.Items.Count > 0)
            {
                lstViewFeatureMetaClassName.Items[0].Selected = true;//选中第一个子项
            }
        }

        public frm_SelectFeature()
        {
        }

        //窗体的方法:获得图层中的表名
        private void Getclassname()
        {
            try
            {
                // Scans every entry of AllOpenMap and reads only FeatureLayer entries.
                for (int i = 0; i < this.m_Application.Map.AllOpenMap.Count; i++)
                {
                        if (this.m_Application.Map.AllOpenMap[i] is FeatureLayer)
                        {
                            FeatureLayer featureLayer = this.m_Application.Map.AllOpenMap[i] as FeatureLayer;
                            List<GeoElement> featureEnumerate = featureLayer.GeometryElements;
                            for (int j = 0; j < featureEnumerate.Count; j++)
                            {
                                GeometryElement geoElement = featureEnumerate[j] as GeometryElement;
                                try
                                {
                                    // A feature without this attribute throws here and is skipped
                                    // by the inner catch. An element that is not a GeometryElement
                                    // becomes null and is skipped the same way.
                                    string tableName = geoElement.Feature.GetAttrByName("表名").ToString();

                                    // The hashtable marks names already listed. A missing key
                                    // yields null, which Convert.ToInt32 turns into 0, so only the
                                    // first feature with a given name adds a row; features named
                                    // A, B, A give the rows A and B.
                                    if (Convert.ToInt32(Hashtable[tableName]) == 1)
                                    {
                                        continue;
                                    }

                                    ListViewItem listViewItem = new ListViewItem();
                                    listViewItem.SubItems[0].Text = tableName;
                                    lstViewFeatureMetaClassName.Items.Add(listViewItem);
                                    Hashtable.Add(tableName, 1);
                                }
                                catch (Exception e)
                                {
                                }
                            }
                        }
                }
            }
            catch (Exception e)
            {
            }
        }

        //窗体上的事件:点击确认
        private void btnEnter_Click(object sender, EventArgs e)
        {
        }

        //窗体上的事件:点击取消
        private void btnCancel_Click(object sender, EventArgs e)
        {
            // The cancel button's DialogResult is Cancel, so ShowOwn's check fails and it returns
            // an empty string.
            this.Dispose();
        }

        //窗体的方法:确认
        public string ShowOwn()
        {
            // The OK button closes the dialog through its DialogResult, since its click handler
            // does nothing. A name is returned only when the result is OK and a row is selected.
            if (this.ShowDialog() == DialogResult.OK && this.lstViewFeatureMetaClassName.SelectedItems.Count > 0)
            {
                return this.lstViewFeatureMetaClassName.SelectedItems[0].Text;
            }
            return "";
        }
    }
}

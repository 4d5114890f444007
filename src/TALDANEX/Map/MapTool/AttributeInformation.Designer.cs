using System;
using System.Collections.Generic;
using System.Windows.Forms;
using TALDANEX.Entities.DataClass;
using TALDANEX.Entities.BaseEntityClass;
using TALDANEX.Controls.ElementInfo;
using TALDANEX.Entities.FeatureEntity;
using TALDANEX.Map.Elements;
using TALDANEX.Entities.MapEntities;
using TALDANEX;
using TALDANEX.Map.Layers;
using TALDANEX.Types;
using TALDANEX.Map.SpatialOperate;
using TALDANEX.Entities.Geometries;
using TALDANEX.Frame;

namespace TALDANEX.Map.MapTool
{
    public partial class AttributeInformation
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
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
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.AttribureInfo = new System.Windows.Forms.TabPage();
            this.elementInfoControl1 = new TALDANEX.Controls.ElementInfo.ElementInfoControl();
            this.treeView1 = new System.Windows.Forms.TreeView();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.LoCATEButton = new System.Windows.Forms.ToolStripButton();
            this.PolygonButton = new System.Windows.Forms.ToolStripButton();
            this.CircleButton = new System.Windows.Forms.ToolStripButton();
            this.DelectButton = new System.Windows.Forms.ToolStripButton();
            this.ClearButton = new System.Windows.Forms.ToolStripButton();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.tabControl1.SuspendLayout();
            this.AttribureInfo.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            this.tabControl1.Alignment = System.Windows.Forms.TabAlignment.Bottom;
            this.tabControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.tabControl1.Controls.Add(this.AttribureInfo);
            this.tabControl1.Location = new System.Drawing.Point(3, 3);
            this.tabControl1.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(202, 360);
            this.tabControl1.TabIndex = 0;
            // 
            // AttribureInfo
            // 
            this.AttribureInfo.Controls.Add(this.elementInfoControl1);
            this.AttribureInfo.Location = new System.Drawing.Point(4, 4);
            this.AttribureInfo.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.AttribureInfo.Name = "AttribureInfo";
            this.AttribureInfo.Padding = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.AttribureInfo.Size = new System.Drawing.Size(194, 335);
            this.AttribureInfo.TabIndex = 0;
            this.AttribureInfo.Text = "属性信息";
            this.AttribureInfo.UseVisualStyleBackColor = true;
            // 
            // elementInfoControl1
            // 
            this.elementInfoControl1.Anchor = (System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right));
            this.elementInfoControl1.AutoScroll = true;
            this.elementInfoControl1.AutoSize = true;
            this.elementInfoControl1.CausesValidation = false;
            this.elementInfoControl1.Location = new System.Drawing.Point(0, 5);
            this.elementInfoControl1.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.elementInfoControl1.Name = "elementInfoControl1";
            this.elementInfoControl1.Size = new System.Drawing.Size(201, 326);
            this.elementInfoControl1.TabIndex = 0;
            // 
            // treeView1
            // 
            this.treeView1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.treeView1.Location = new System.Drawing.Point(0, 3);
            this.treeView1.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.treeView1.Name = "treeView1";
            this.treeView1.Size = new System.Drawing.Size(138, 365);
            this.treeView1.TabIndex = 0;
            this.treeView1.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeView1_NodeMouseClick);
            // 
            // toolStrip1
            // 
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.LoCATEButton,
            this.PolygonButton,
            this.CircleButton,
            this.DelectButton,
            this.ClearButton});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(353, 35);
            this.toolStrip1.TabIndex = 5;
            this.toolStrip1.Text = "toolStrip1";
            this.toolStrip1.MouseEnter += new System.EventHandler(this.toolStrip1_MouseEnter);
            // 
            // LoCATEButton
            // 
            this.LoCATEButton.Image = global::TALDANEX.Map.MapTool.Properties.Resources.DW1;
            this.LoCATEButton.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.LoCATEButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.LoCATEButton.ImageTransparentColor = System.Drawing.Color.Black;
            this.LoCATEButton.Name = "LoCATEButton";
            this.LoCATEButton.Size = new System.Drawing.Size(33, 32);
            this.LoCATEButton.Text = "定位";
            this.LoCATEButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.LoCATEButton.Click += new System.EventHandler(this.LoCATEButton_Click);
            // 
            // PolygonButton
            // 
            this.PolygonButton.Image = global::TALDANEX.Map.MapTool.Properties.Resources.duobianxing;
            this.PolygonButton.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.PolygonButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.PolygonButton.ImageTransparentColor = System.Drawing.Color.Black;
            this.PolygonButton.Name = "PolygonButton";
            this.PolygonButton.Size = new System.Drawing.Size(33, 32);
            this.PolygonButton.Text = "多选";
            this.PolygonButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.PolygonButton.Click += new System.EventHandler(this.PolygonButton_Click);
            // 
            // CircleButton
            // 
            this.CircleButton.Image = global::TALDANEX.Map.MapTool.Properties.Resources.yuan;
            this.CircleButton.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.CircleButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.CircleButton.ImageTransparentColor = System.Drawing.Color.Black;
            this.CircleButton.Name = "CircleButton";
            this.CircleButton.Size = new System.Drawing.Size(33, 32);
            this.CircleButton.Text = "圈选";
            this.CircleButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.CircleButton.Click += new System.EventHandler(this.CircleButton_Click);
            // 
            // DelectButton
            // 
            this.DelectButton.Image = global::TALDANEX.Map.MapTool.Properties.Resources.shanchu;
            this.DelectButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.DelectButton.Name = "DelectButton";
            this.DelectButton.Size = new System.Drawing.Size(33, 32);
            this.DelectButton.Text = "删除";
            this.DelectButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.DelectButton.Click += new System.EventHandler(this.DelectButton_Click);
            // 
            // ClearButton
            // 
            this.ClearButton.Image = global::TALDANEX.Map.MapTool.Properties.Resources.qingkong;
            this.ClearButton.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.ClearButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.ClearButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.ClearButton.Name = "ClearButton";
            this.ClearButton.Size = new System.Drawing.Size(33, 32);
            this.ClearButton.Text = "清空";
            this.ClearButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.ClearButton.Click += new System.EventHandler(this.ClearButton_Click);
            // 
            // splitContainer1
            // 
            this.splitContainer1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.splitContainer1.Location = new System.Drawing.Point(0, 38);
            this.splitContainer1.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.treeView1);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.AutoScroll = true;
            this.splitContainer1.Panel2.Controls.Add(this.tabControl1);
            this.splitContainer1.Size = new System.Drawing.Size(353, 371);
            this.splitContainer1.SplitterDistance = 141;
            this.splitContainer1.TabIndex = 6;
            // 
            // AttributeInformation
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(353, 421);
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.toolStrip1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AttributeInformation";
            this.ShowInTaskbar = false;
            this.Text = "属性信息";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.AttributeInformation_FormClosing);
            this.tabControl1.ResumeLayout(false);
            this.AttribureInfo.ResumeLayout(false);
            this.AttribureInfo.PerformLayout();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TreeView treeView1;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton LoCATEButton;
        private System.Windows.Forms.ToolStripButton ClearButton;
        private System.Windows.Forms.ToolStripButton DelectButton;
        private System.Windows.Forms.ToolStripButton PolygonButton;
        private System.Windows.Forms.ToolStripButton CircleButton;
        private System.Windows.Forms.TabPage AttribureInfo;
        private TALDANEX.Controls.ElementInfo.ElementInfoControl elementInfoControl1;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private PolygonGeometry polygonGeometry;
        private CircleGeometry circleGeometry;
        private System.Windows.Forms.Form tmpForm;
        private GeometryElement element;
        private Selected selected;
        private object[] obj2;
        private Frame.Application m_Application;
        private Frame.Application application;

        private SelectObjectForm selectObjectForm;
        private SelectForm m_SelectForm;
        private PlotPlygon plotPolygon = new PlotPlygon();
        private PlotCircle plotCircle = new PlotCircle();
        private GeometryElement m_GeometryElement;

        private bool IsMselect = false;

        private bool m_IsControlPress = false;
        private int m_PixelTolerance = 6;
        private bool IsSelect = true;
        private String Mapname;
        private double worldX;
        private double worldY;
        private TreeNode ParentNode = new TreeNode();
        private TreeNode FeatureLayerNode = new TreeNode();
        private TreeNode VectorLayerNode = new TreeNode();
        
        private TreeNode F_SheetEntryNode = new TreeNode();
        private TreeNode V_SheetEntryNode = new TreeNode();
        private TreeNode node1 = new TreeNode();
        private string LayerName = null;
    }
}

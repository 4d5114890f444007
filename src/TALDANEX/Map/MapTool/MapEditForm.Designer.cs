namespace TALDANEX.Map.MapTool
{
    partial class MapEditForm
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

        private void InitializeComponent()
        {
            this.TiJiao = new System.Windows.Forms.Button();
            this.QueDing = new System.Windows.Forms.Button();
            this.QuXiao = new System.Windows.Forms.Button();
            this.listViewEx1 = new 可编辑listview.ListViewEx();
            this.Order = new System.Windows.Forms.ColumnHeader();
            this.X = new System.Windows.Forms.ColumnHeader();
            this.Y = new System.Windows.Forms.ColumnHeader();
            this.Z = new System.Windows.Forms.ColumnHeader();
            this.SuspendLayout();
            // 
            // TiJiao
            // 
            this.TiJiao.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.TiJiao.Location = new System.Drawing.Point(1, 240);
            this.TiJiao.Name = "TiJiao";
            this.TiJiao.Size = new System.Drawing.Size(75, 23);
            this.TiJiao.TabIndex = 1;
            this.TiJiao.Text = "提交";
            this.TiJiao.UseVisualStyleBackColor = true;
            this.TiJiao.Click += new System.EventHandler(this.TiJiao_Click);
            // 
            // QueDing
            // 
            this.QueDing.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.QueDing.Location = new System.Drawing.Point(87, 240);
            this.QueDing.Name = "QueDing";
            this.QueDing.Size = new System.Drawing.Size(75, 23);
            this.QueDing.TabIndex = 2;
            this.QueDing.Text = "确定";
            this.QueDing.UseVisualStyleBackColor = true;
            this.QueDing.Click += new System.EventHandler(this.QueDing_Click);
            // 
            // QuXiao
            // 
            this.QuXiao.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.QuXiao.Location = new System.Drawing.Point(168, 240);
            this.QuXiao.Name = "QuXiao";
            this.QuXiao.Size = new System.Drawing.Size(75, 23);
            this.QuXiao.TabIndex = 3;
            this.QuXiao.Text = "取消";
            this.QuXiao.UseVisualStyleBackColor = true;
            this.QuXiao.Click += new System.EventHandler(this.QuXiao_Click);
            // 
            // listViewEx1
            // 
            this.listViewEx1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.listViewEx1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.Order,
            this.X,
            this.Y,
            this.Z});
            this.listViewEx1.FullRowSelect = true;
            this.listViewEx1.GridLines = true;
            this.listViewEx1.Location = new System.Drawing.Point(1, 2);
            this.listViewEx1.Name = "listViewEx1";
            this.listViewEx1.Size = new System.Drawing.Size(242, 232);
            this.listViewEx1.TabIndex = 0;
            this.listViewEx1.UseCompatibleStateImageBehavior = false;
            this.listViewEx1.View = System.Windows.Forms.View.Details;
            this.listViewEx1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.listViewEx1_MouseUp);
            this.listViewEx1.ItemSelectionChanged += new System.Windows.Forms.ListViewItemSelectionChangedEventHandler(this.listViewEx1_ItemSelectionChanged);
            // 
            // Order
            // 
            this.Order.Text = "序号";
            // 
            // X
            // 
            this.X.Text = "X";
            // 
            // Y
            // 
            this.Y.Text = "Y";
            // 
            // Z
            // 
            this.Z.Text = "Z";
            // 
            // MapEditForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(243, 268);
            this.Controls.Add(this.QuXiao);
            this.Controls.Add(this.QueDing);
            this.Controls.Add(this.TiJiao);
            this.Controls.Add(this.listViewEx1);
            this.Name = "MapEditForm";
            this.ShowInTaskbar = false;
            this.Text = "编辑";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MapEditForm_FormClosing);
            this.ResumeLayout(false);

        }

        private 可编辑listview.ListViewEx listViewEx1;
        private System.Windows.Forms.ColumnHeader Order;
        private System.Windows.Forms.ColumnHeader X;
        private System.Windows.Forms.ColumnHeader Y;
        private System.Windows.Forms.ColumnHeader Z;
        private System.Windows.Forms.Button TiJiao;
        private System.Windows.Forms.Button QueDing;
        private System.Windows.Forms.Button QuXiao;
    }
}

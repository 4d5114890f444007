/*
 * A dialog that lists feature class names so the user can pick one before drawing a polyline. When
 * it is built, the list is filled from the feature classes of the connection's SystemID, and the
 * Hashtable acts as a set of names already shown. Pressing the mouse in the list starts a short
 * timer whose tick copies the selected name into a new Feature. The OK button then closes the
 * dialog, gives that Feature to a new SpatialDataBaseSave as the element controller and makes
 * PlotPolyline the active map tool.
 */
using System;
using System.Collections.Generic;
using TALDANEX.Frame;
using TALDANEX.Map.View;
using System.Collections;
using TALDANEX.Entities.Geometries;
using TALDANEX.Entities.Styles;
using TALDANEX.Entities.FeatureEntity;
using TALDANEX.Map.Elements;
using System.Windows.Forms;

namespace TALDANEX.Map.MapTool
{
    public class InsertPolyline : Form
    {
        InsertPolyline m_InsertPolyline;
        TALDANEX.Frame.Application m_Application;
        SpatialDataBaseSave m_SpatialDataBaseSave;
        string m_SystemID = "";

        private System.Windows.Forms.ListView listView1;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.Timer timer1;
        private System.ComponentModel.IContainer components = null;

        private Entities.FeatureEntity.Feature feature = new Entities.FeatureEntity.Feature();
        private Hashtable m_Hashtable = new Hashtable();
        Timer Timer = new Timer();
        /// <summary>
        /// Grows by one for each listed name, in the same order as the list rows. timer1_Tick uses
        /// its length to limit the scan of listView1.Items.
        /// </summary>
        string[] m_Metaclassname = new string[0];
        public Hashtable Hashtable
        {
            get { return m_Hashtable; }
            set { m_Hashtable = value; }
        }

        public Entities.FeatureEntity.Feature Feature
        {
            get { return feature; }
            set { feature = value; }
        }

        public InsertPolyline(TALDANEX.Frame.Application sdpapplication )
        {
            InitializeComponent();
            m_Application = sdpapplication;
           
            // The field initializer creates the table empty, so a new dialog always loads the
            // names here.
            if (m_Hashtable.Count==0)
            {
                GetMetaClassName();
            }
        }

        private void GetMetaClassName()
        {
            MetaClassMGR metaClassPageMGR = new MetaClassMGR(m_Application);
            TALDANEX.Entities.DataClass.MetaClasses metaClasses = metaClassPageMGR.GetFeatureClasses(m_Application.Connection.SystemID);
            int count = metaClasses.Count;
            for (int i = 0; i < count; i++)
            {
                string name = metaClasses[i].MetaClassName;

                // Empty names are left out of the list.
                if (name != "")
                {
                   int mark ;
                     // Convert.ToInt32 turns a missing key (null) into 0, so only names already
                     // recorded with 1 are skipped. The same check stops Hashtable.Add below from
                     // throwing on a duplicate key.
                     mark = Convert.ToInt32(Hashtable[name]);
                        if (mark == 1)
                            continue;
                        
                        Array.Resize<string>(ref m_Metaclassname, m_Metaclassname.Length + 1);
                        m_Metaclassname[m_Metaclassname.Length - 1] = name;
                        System.Windows.Forms.ListViewItem lvitem = new ListViewItem();
                        lvitem.SubItems[0].Text = name;
                        listView1.Items.Add(lvitem);
                        Hashtable.Add(name, 1);           
                    
                }
            }
        }


        /// <summary>
        /// Gathers names from a second source: the 表名 attribute of each element in the open feature
        /// layers. They go through the same table, so names already listed are skipped.
        /// </summary>
        void Getclassname()
        {
            for (int i = 0; i < m_Application.Map.AllOpenMap.Count; i++)
            {
                if (m_Application.Map.AllOpenMap[i] is TALDANEX.Map.Layers.FeatureLayer)
                {
                    TALDANEX.Map.Layers.FeatureLayer layer = m_Application.Map.AllOpenMap[i] as TALDANEX.Map.Layers.FeatureLayer;
                    List<TALDANEX.Map.Elements.GeoElement> geoElements = layer.GeometryElements;
                    for (int j=0;j<geoElements.Count;j++)
                    {
                        GeometryElement geometryElement = geoElements[j] as GeometryElement;
                        string name = geometryElement.Feature.GetAttrByName("表名").ToString();

                        int mark;
                        mark = Convert.ToInt32(Hashtable[name]);
                        if (mark == 1)
                            continue;
                        Array.Resize<string>(ref m_Metaclassname, m_Metaclassname.Length + 1);
                        m_Metaclassname[m_Metaclassname.Length - 1] = name;
                        System.Windows.Forms.ListViewItem lvitem = new ListViewItem();
                        lvitem.SubItems[0].Text = name;
                        listView1.Items.Add(lvitem);
                        Hashtable.Add(name, 1);
                    }
                }
            }
        }

        private void listView1_SelectedIndexChanged(object sender, EventArgs e)
        {
           
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            // The tick runs once: the timer is turned off at the start, so each click in the list
            // gives a single read.
            timer1.Enabled = false;
            // Only the first selected row counts. With nothing selected, Feature keeps its
            // previous value, which may be an earlier pick.
            for (int i = 0; i < m_Metaclassname.Length; i++)
            {
                if (listView1.Items[i].Selected)
                {
                    // A new Feature is created each time, so a Feature handed out earlier keeps
                    // its class name.
                    Feature = new Feature();
                    Feature.MetaClassName = listView1.Items[i].SubItems[0].Text;//将选中的特征类传递给Feature
                    break;
                }
            }
            timer1.Stop();
        }

        private void button1_Click(object sender, EventArgs e)
        {
            //传递用户选中的数据集名称
            if (string.IsNullOrEmpty(Feature.MetaClassName))
                return;
            // With no class picked, the method returns and the dialog stays open. Otherwise the
            // dialog closes first, and the tool setup below still runs inside this handler.
            this.DialogResult = DialogResult.OK;
            this.Close();
        
            // A class has been picked at this point, so Feature carries its class name.
            m_SpatialDataBaseSave = new SpatialDataBaseSave(m_Application);
            
            m_SpatialDataBaseSave.Feature = Feature;

            // The element controller is cleared before the new SpatialDataBaseSave, which carries
            // the picked Feature, is assigned.
            m_Application.Map.MapToolCtrl.ElementCtrl = null;
            m_Application.Map.MapToolCtrl.ElementCtrl = m_SpatialDataBaseSave;
            
            // The style XML is emptied before PlotPolyline becomes the active tool.
            m_Application.Map.MapToolCtrl.StyleProvider.StyleXml = string.Empty;
            m_Application.Map.MapToolCtrl.MapTool = new PlotPolyline(m_Application);
            m_Application.Map.ActivedMapview.Focus();
         
            m_Application.UI.ShowMessage("点击左键绘制线，右键结束绘制");
        }

        private void button2_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
            m_Application.Map.ActivedMapview.Focus();
        }

        private void listView1_MouseDown(object sender, MouseEventArgs e)
        {
            // The tick fires about 100 ms after the press, so the selection is read after the list
            // has handled the click.
            timer1.Enabled = true;
            timer1.Interval = 100;
        }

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
            this.components = new System.ComponentModel.Container();
            this.listView1 = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.button1 = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // listView1
            // 
            this.listView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1});
            this.listView1.GridLines = true;
            this.listView1.Location = new System.Drawing.Point(-3, -3);
            this.listView1.Name = "listView1";
            this.listView1.Size = new System.Drawing.Size(199, 188);
            this.listView1.TabIndex = 0;
            this.listView1.UseCompatibleStateImageBehavior = false;
            this.listView1.View = System.Windows.Forms.View.Details;
            this.listView1.SelectedIndexChanged += new System.EventHandler(this.listView1_SelectedIndexChanged);
            this.listView1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.listView1_MouseDown);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "请选择一个特征类集合";
            this.columnHeader1.Width = 244;
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(12, 191);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(75, 23);
            this.button1.TabIndex = 1;
            this.button1.Text = "确定";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // button2
            // 
            this.button2.Location = new System.Drawing.Point(106, 191);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(75, 23);
            this.button2.TabIndex = 2;
            this.button2.Text = "取消";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // timer1
            // 
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // InsertPolyline
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(193, 221);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.listView1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Name = "InsertPolyline";
            this.Text = "插入线";
            this.ResumeLayout(false);
        }
    }
}

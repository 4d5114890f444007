/*
 * Shows a dialog that lists the database's feature classes. Once the user picks one and confirms,
 * it switches the active map to point digitizing for that class. The constructor fills the list
 * from the metaclass manager and records each name in m_Hashtable, so every name appears once.
 * Each name also goes into m_Metaclassname, in the same order as the list rows. A mouse press on
 * the list starts a short timer whose tick reads the selection into Feature. The OK button then
 * hands that Feature to a SpatialDataBaseSave, sets it as the map's element controller and
 * activates the DigitizePoint tool.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;
using TALDANEX.Types;
using TALDANEX.Entities;
using TALDANEX.Entities.FeatureEntity;
using TALDANEX.Entities.DataClass;
using TALDANEX.Serialize;
using TALDANEX.Serialize.SpatialDataBase;
using TALDANEX.Serialize.LocalDataSerialize;
using TALDANEX.Server.Sockets.Client;
using TALDANEX.Server.AgentCallTransform;
using TALDANEX.Server.Agent;

using TALDANEX.Frame;
using TALDANEX.Frame.Utility;
using TALDANEX.Wrapper;
using TALDANEX.Controls;
using TALDANEX.CoordSystem;
using TALDANEX.Wrapper .SpatialWrapper ;
using TALDANEX.Map.Elements;
using TALDANEX.Map.Layers;
using TALDANEX.Math.Geometries;
using TALDANEX.Entities.Geometries;
using TALDANEX.Entities.Styles;
using TALDANEX.Entities.BaseEntityClass;
using TALDANEX.Map.SpatialOperate;


namespace TALDANEX.Map.MapTool
{
	/// <summary>
	/// 插入点窗口。让用户选择插入点的分类。
	/// </summary>
    public class InsertPoint : Form
    {
        TALDANEX.Frame.Application m_Application;
        private SpatialDataBaseSave m_SpatialDataBaseSave;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.ListView listView1;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.Timer timer1;

        /// <summary>
        /// Exposes the set of class names already listed. An added name maps to 1, and an absent
        /// name reads as null, which Convert.ToInt32 turns into 0.
        /// </summary>
        public Hashtable Hashtable
        {
            set { m_Hashtable = value; }
            get { return m_Hashtable; }
        }

        public Feature Feature
        {
            set { feature = value; }
            get { return feature; }
        }
        string m_SystemID = "";
        /// <summary>
        /// Holds the chosen class; each selection tick replaces it and the OK button passes it on.
        /// </summary>
        Feature feature = new Feature();
        Hashtable m_Hashtable = new Hashtable();
        Timer Timer = new Timer();
        /// <summary>
        /// Grows by one per listed name, so index i matches listView1.Items[i]; timer1_Tick relies
        /// on that pairing.
        /// </summary>
        string[] m_Metaclassname = new string[0]; //要素类名
        public InsertPoint(TALDANEX.Frame.Application sdpapplication)
        {
            InitializeComponent();
            m_Application = sdpapplication;
            m_SystemID = m_Application.Connection.SystemID;

            // m_Hashtable comes from its field initializer and is empty at this point, so the list
            // is filled during construction.
            if (m_Hashtable.Count == 0)
            {
                //初始化时加载窗口  
                GetMetaClassName();
            }
        }

        #region 求出数据库中特征类名

        /// <summary>
        /// Asks the metaclass manager for the feature classes of the current connection's system
        /// and adds each non-empty name not yet listed as a row. For example, classes A, B, A give
        /// two rows, A and B, because the second A reads 1 from the table.
        /// </summary>
        private void GetMetaClassName ( )
        {
            TALDANEX.Frame.MetaClassMGR metaMgr = new MetaClassMGR(m_Application);
            MetaClasses metaClasss = metaMgr.GetFeatureClasses(m_Application.Connection.SystemID);
            int count = metaClasss.Count;		
			for( int i=0; i<count; i++ )
			{
                string metaclassname = metaClasss[i].MetaClassName;
                    if (metaclassname != "")
                    {
                        // This check has to come before Hashtable.Add, which throws on a key that
                        // is already present.
                        if (Convert.ToInt32(Hashtable[metaclassname]) != 1)
                        {
                            Array.Resize(ref m_Metaclassname, m_Metaclassname.Length + 1);
                            m_Metaclassname[m_Metaclassname.Length - 1] = metaclassname;
                            ListViewItem listViewItem = new ListViewItem();
                            listViewItem.SubItems[0].Text = metaclassname;
                            listView1.Items.Add(listViewItem);
                            Hashtable.Add(metaclassname, 1);
                        }
                    }
			}
        }

        /// <summary>
        /// Builds the same list from the open map layers instead: each GeometryElement of every
        /// FeatureLayer contributes the value of its 表名 attribute. Elements that are not
        /// GeometryElement, or that lack that attribute, throw inside the inner try and are skipped
        /// one by one.
        /// </summary>
        private void Getclassname()
        {
            try
            {
                //搜索图中所有图层，提取所有图层下所有特征类属性下表名属性，放到特征类列表中   
                for (int i = 0; i < m_Application.Map.AllOpenMap.Count; i++)
                {
                    if (m_Application.Map.AllOpenMap[i] is FeatureLayer)
                    {
                        FeatureLayer featurelayer = m_Application.Map.AllOpenMap[i] as FeatureLayer;
                        System.Collections.Generic.List<GeoElement> geoElements = featurelayer.GeometryElements;
                        for (int j = 0; j < geoElements.Count; j++)
                        {
                            try
                            {
                                GeometryElement geometryElement = geoElements[j] as GeometryElement;
                                string metaclassname = geometryElement.Feature.GetAttrByName("表名").ToString();
                                if (Convert.ToInt32(Hashtable[metaclassname]) != 1)
                                {
                                    Array.Resize(ref m_Metaclassname, m_Metaclassname.Length + 1);
                                    m_Metaclassname[m_Metaclassname.Length - 1] = metaclassname;
                                    ListViewItem listViewItem = new ListViewItem();
                                    listViewItem.SubItems[0].Text = metaclassname;
                                    listView1.Items.Add(listViewItem);
                                    Hashtable.Add(metaclassname, 1);
                                }
                            }
                            catch { }
                        }
                    }
                }
            }
            catch { }
        }
        #endregion

        private void listView1_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        private void InsertPoint_Load ( object sender, System.EventArgs e )
        {
		}
		/// <summary>
		/// 确定按钮，以所选特征类开始交互绘制点
		/// </summary>
		private void button2_Click(object sender, EventArgs e)
		{
            // With no class chosen, nothing happens and the dialog stays open.
            if (string.IsNullOrEmpty(Feature.MetaClassName))
                return;
			// The dialog closes before the tool is set up; the remaining lines still run because
			// Close does not end this method.
			DialogResult = DialogResult.OK;
			this.Close();
            m_SpatialDataBaseSave = new SpatialDataBaseSave(m_Application);
            m_SpatialDataBaseSave.Feature = Feature;
            // The controller is cleared and then set, so the map tool gets the new
            // SpatialDataBaseSave that carries the selected class for the drawn point.
            m_Application.Map.MapToolCtrl.ElementCtrl = null;
            m_Application.Map.MapToolCtrl.ElementCtrl = m_SpatialDataBaseSave;
            // DigitizePoint starts with empty style XML.
            m_Application.Map.MapToolCtrl.StyleProvider.StyleXml = string.Empty;
            m_Application.Map.MapToolCtrl.MapTool = new  DigitizePoint() ;
            m_Application.Map.ActivedMapview.Focus();
			m_Application.UI.ShowMessage( "单击绘制点" );
		}

		private void button1_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
			this.Close();
			m_Application.Map.ActivedMapview.Focus();
		}

		/// <summary>
		/// The selection is not read here but in timer1_Tick, 100 ms later, after the ListView has
		/// handled the press.
		/// </summary>
		private void listView1_MouseDown(object sender, MouseEventArgs e)
		{
			timer1.Enabled = true;
			timer1.Interval = 100;
		}

		/// <summary>
		/// Takes the first selected row as the class of a new Feature; with no row selected,
		/// Feature keeps its previous value. Disabling the timer first means each press yields a
		/// single tick.
		/// </summary>
		private void timer1_Tick(object sender, EventArgs e)
		{
			timer1.Enabled = false;
			for (int i=0;i<m_Metaclassname.Length;i++)
			{
				if (listView1.Items[i].Selected)
				{
					Feature = new Feature();
					Feature.MetaClassName = listView1.Items[i].SubItems[0].Text;
					break;
				}
			}
			timer1.Stop();
			

		}
        #region Windows窗口设计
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
            this.components = new System.ComponentModel.Container();
            this.button1 = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.listView1 = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(106, 191);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(75, 23);
            this.button1.TabIndex = 0;
            this.button1.Text = "取消";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // button2
            // 
            this.button2.Location = new System.Drawing.Point(12, 191);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(75, 23);
            this.button2.TabIndex = 1;
            this.button2.Text = "确定";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // listView1
            // 
            this.listView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1});
            this.listView1.GridLines = true;
            this.listView1.Location = new System.Drawing.Point(-4, -3);
            this.listView1.Name = "listView1";
            this.listView1.Size = new System.Drawing.Size(199, 188);
            this.listView1.TabIndex = 2;
            this.listView1.UseCompatibleStateImageBehavior = false;
            this.listView1.View = System.Windows.Forms.View.Details;
            this.listView1.SelectedIndexChanged += new System.EventHandler(this.listView1_SelectedIndexChanged);
            this.listView1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.listView1_MouseDown);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "请选择一个特征类名：";
            this.columnHeader1.Width = 239;
            // 
            // timer1
            // 
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // InsertPoint
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(193, 221);
            this.Controls.Add(this.listView1);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.button1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Name = "InsertPoint";
            this.Text = "插入点";
            this.ResumeLayout(false);

        }
        #endregion
    }
}

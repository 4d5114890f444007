/*
 * Lists a feature's custom property names and values as stored, without meta class titles, in a
 * small tool window. The constructor fills the list once, and IsEmpyt tells the caller whether any
 * row was added.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using TALDANEX.Entities.FeatureEntity;

namespace TALDANEX.Controls.ElementInfo
{
    /// <summary>
    /// 要素属性窗口:列出要素的属性名和属性值
    /// </summary>
    public class InfomationPick : Form
    {
        private ListView m_List;
        /// <summary>
        /// Starts true so a null feature also reads as empty.
        /// </summary>
        private bool m_IsEmpyt = true;

        public InfomationPick(Feature feature, TALDANEX.Frame.Application application)
        {
            m_List = new ListView();
            m_List.Dock = DockStyle.Fill;
            m_List.View = View.Details;
            m_List.FullRowSelect = true;
            m_List.GridLines = true;
            m_List.Columns.Add("属性", 100);
            m_List.Columns.Add("值", 180);
            Controls.Add(m_List);
            ClientSize = new Size(300, 240);
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
            ShowInTaskbar = false;
            // Manual, so the caller sets Location before showing the window.
            StartPosition = FormStartPosition.Manual;
            Text = "属性信息";
            // A null feature still yields a fully built, empty window.
            if (feature == null)
                return;
            string[] names = new string[0];
            feature.CustomProperties.GetPropertyNames(ref names);
            foreach (string name in names)
            {
                object value = feature.CustomProperties.GetValueByName(name);
                m_List.Items.Add(new ListViewItem(new string[] { name, value == null ? "" : value.ToString() }));
            }
            // Also true when the feature exists but has no properties.
            m_IsEmpyt = m_List.Items.Count == 0;
        }

        /// <summary>
        /// 要素没有属性
        /// </summary>
        public bool IsEmpyt
        {
            get { return m_IsEmpyt; }
        }
    }
}

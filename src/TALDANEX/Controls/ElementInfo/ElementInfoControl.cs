/*
 * Shows a feature's custom properties in a docked two-column list. Each row is labelled with the
 * column title from the feature's meta class when one is found, and with the raw property name
 * otherwise. Each load clears the list first.
 */
using System.Windows.Forms;
using TALDANEX.Entities.DataClass;
using TALDANEX.Entities.FeatureEntity;

namespace TALDANEX.Controls.ElementInfo
{
    /// <summary>
    /// 图元属性面板:列出要素的属性,有元数据类时用它的列标题
    /// </summary>
    public class ElementInfoControl : UserControl
    {
        private ListView m_List = new ListView();

        public ElementInfoControl()
        {
            m_List.Dock = DockStyle.Fill;
            m_List.View = View.Details;
            m_List.FullRowSelect = true;
            m_List.GridLines = true;
            m_List.Columns.Add("属性", 80);
            m_List.Columns.Add("值", 110);
            Controls.Add(m_List);
        }

        public void ElementInfoControlLoad(Feature feature, TALDANEX.Frame.Application application)
        {
            ElementInfoClear();
            // Clearing comes first, so a null feature leaves the list empty.
            if (feature == null)
                return;
            // May be null when the system has no such meta class; every row then uses the raw
            // name.
            MetaClass metaClass = application.MetaClassMGR.GetMetaClass(application.Connection.SystemID, feature.MetaClassName);
            string[] names = new string[0];
            feature.CustomProperties.GetPropertyNames(ref names);
            foreach (string name in names)
            {
                ClassDef def = metaClass == null ? null : metaClass.classDefs[name];
                object value = feature.CustomProperties.GetValueByName(name);
                // A missing definition or an empty title falls back to the name, so property
                // "AREA" with no title shows "AREA". A null value shows as an empty cell.
                m_List.Items.Add(new ListViewItem(new string[] { def == null || string.IsNullOrEmpty(def.ColumnTitle) ? name : def.ColumnTitle, value == null ? "" : value.ToString() }));
            }
        }

        public void ElementInfoClear()
        {
            m_List.Items.Clear();
        }
    }
}

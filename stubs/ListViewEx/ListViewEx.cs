// Stand-in for the outside "可编辑listview" control library: a ListView whose cells can be edited.
// A double-click on a cell puts a text box over it; Enter or leaving the box writes the text back,
// Esc drops it.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace 可编辑listview
{
    public class ListViewEx : ListView
    {
        private TextBox m_Editor = new TextBox();
        private ListViewItem.ListViewSubItem m_EditingCell;

        public ListViewEx()
        {
            m_Editor.Visible = false;
            m_Editor.BorderStyle = BorderStyle.FixedSingle;
            m_Editor.KeyDown += new KeyEventHandler(m_Editor_KeyDown);
            m_Editor.Leave += new EventHandler(m_Editor_Leave);
            Controls.Add(m_Editor);
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            ListViewHitTestInfo hit = HitTest(e.Location);
            if (hit.Item == null || hit.SubItem == null)
                return;
            m_EditingCell = hit.SubItem;
            Rectangle bounds = hit.SubItem.Bounds;
            // 第一列的 Bounds 是整行
            if (hit.Item.SubItems.IndexOf(hit.SubItem) == 0 && Columns.Count > 0)
                bounds.Width = Columns[0].Width;
            m_Editor.Bounds = bounds;
            m_Editor.Text = hit.SubItem.Text;
            m_Editor.Visible = true;
            m_Editor.Focus();
            m_Editor.SelectAll();
        }

        private void EndEdit(bool accept)
        {
            if (m_EditingCell != null && accept)
                m_EditingCell.Text = m_Editor.Text;
            m_EditingCell = null;
            m_Editor.Visible = false;
        }

        private void m_Editor_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
                EndEdit(true);
            else if (e.KeyCode == Keys.Escape)
                EndEdit(false);
        }

        private void m_Editor_Leave(object sender, EventArgs e)
        {
            EndEdit(true);
        }
    }
}

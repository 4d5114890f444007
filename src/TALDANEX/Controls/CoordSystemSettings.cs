/*
 * Builds a modal dialog whose three drop-down lists hold the names of the coordinate system, datum
 * and projection enums. ShowCoordSystem selects the names that match the current object. The OK
 * handler parses the selections back into enum values and writes them into that same object, so
 * the caller sees the change without a copy being returned. Cancel closes the dialog with no
 * writes, and CoordSystemForm is the same dialog built with an application reference.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using TALDANEX.CoordSystem;

namespace TALDANEX.Controls
{
    /// <summary>
    /// 坐标系设置对话框:选择坐标系类型、基准面和投影方式,确定时写入所编辑的坐标系对象
    /// </summary>
    public class CoordSystemSettings : Form
    {
        /// <summary>
        /// Starts with a fresh object so the constructor's ShowCoordSystem has values to show
        /// before a caller assigns one.
        /// </summary>
        private TALDANEX.CoordSystem.CoordSystem m_CoordSystem = new TALDANEX.CoordSystem.CoordSystem();
        private ComboBox m_TypeBox = new ComboBox();
        private ComboBox m_DatumBox = new ComboBox();
        private ComboBox m_ProjectionBox = new ComboBox();

        public CoordSystemSettings()
        {
            this.Text = "坐标系统";
            this.ClientSize = new Size(260, 130);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            // Rows sit 30 pixels apart, at y 10, 40 and 70.
            AddBox("类型", m_TypeBox, Enum.GetNames(typeof(CoordSystemType)), 10);
            AddBox("基准面", m_DatumBox, Enum.GetNames(typeof(DatumType)), 40);
            AddBox("投影", m_ProjectionBox, Enum.GetNames(typeof(ProjectionType)), 70);

            Button ok = new Button();
            ok.Text = "确定";
            ok.Location = new Point(90, 100);
            ok.Click += new EventHandler(ok_Click);
            Button cancel = new Button();
            cancel.Text = "取消";
            cancel.Location = new Point(175, 100);
            cancel.DialogResult = DialogResult.Cancel;
            this.Controls.Add(ok);
            this.Controls.Add(cancel);
            this.AcceptButton = ok;
            this.CancelButton = cancel;
            ShowCoordSystem();
        }

        private void AddBox(string title, ComboBox box, string[] items, int y)
        {
            Label label = new Label();
            label.Text = title;
            label.Location = new Point(10, y + 3);
            label.Size = new Size(60, 20);
            // DropDownList allows only the enum names already in the list, which is what
            // Enum.Parse in ok_Click expects.
            box.DropDownStyle = ComboBoxStyle.DropDownList;
            box.Items.AddRange(items);
            box.Location = new Point(75, y);
            box.Size = new Size(175, 20);
            this.Controls.Add(label);
            this.Controls.Add(box);
        }

        /// <summary>
        /// 所编辑的坐标系。确定时修改的就是这个对象
        /// </summary>
        public TALDANEX.CoordSystem.CoordSystem coordSystem
        {
            get { return m_CoordSystem; }
            // Replaces the reference and reselects the boxes; this is the object that ok_Click
            // changes in place.
            set
            {
                m_CoordSystem = value;
                ShowCoordSystem();
            }
        }

        private void ShowCoordSystem()
        {
            m_TypeBox.SelectedItem = m_CoordSystem.CoordSystemType.ToString();
            m_DatumBox.SelectedItem = m_CoordSystem.Datum.DatumType.ToString();
            m_ProjectionBox.SelectedItem = m_CoordSystem.Projection.ProjectionType.ToString();
        }

        private void ok_Click(object sender, EventArgs e)
        {
            // Each box needs a selection, since a null SelectedItem makes Enum.Parse throw.
            m_CoordSystem.CoordSystemType = (CoordSystemType)Enum.Parse(typeof(CoordSystemType), (string)m_TypeBox.SelectedItem);
            DatumType datum = (DatumType)Enum.Parse(typeof(DatumType), (string)m_DatumBox.SelectedItem);
            // The setter runs only on a real change, so an unchanged datum is left as it is.
            if (m_CoordSystem.Datum.DatumType != datum)
                m_CoordSystem.Datum.DatumType = datum;
            ProjectionType projection = (ProjectionType)Enum.Parse(typeof(ProjectionType), (string)m_ProjectionBox.SelectedItem);
            if (m_CoordSystem.Projection.ProjectionType != projection)
                m_CoordSystem.Projection.ProjectionType = projection;
            // Setting DialogResult closes the modal dialog and makes ShowDialog return OK. The OK
            // button has no DialogResult of its own, so this happens only after the writes.
            this.DialogResult = DialogResult.OK;
        }
    }

    /// <summary>
    /// 显示坐标系对话框
    /// </summary>
    public class CoordSystemForm : CoordSystemSettings
    {
        private TALDANEX.Frame.Application m_Application;

        /// <summary>
        /// The base constructor runs first, so the controls already exist and show a default
        /// coordinate system.
        /// </summary>
        public CoordSystemForm(TALDANEX.Frame.Application application)
        {
            m_Application = application;
        }
    }
}

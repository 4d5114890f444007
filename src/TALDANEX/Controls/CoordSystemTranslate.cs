/*
 * Converts one point between two coordinate systems, each held by its own settings dialog that the
 * user edits in place through a button. Translate reads X and Y from the text boxes, transforms
 * them from the source system to the target with z set to 0, and shows the result.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace TALDANEX.Controls
{
    /// <summary>
    /// 坐标转换对话框:把输入的坐标从源坐标系转换到目标坐标系
    /// </summary>
    public class CoordSystemTranslate : Form
    {
        /// <summary>
        /// Each dialog keeps its own coordinate system object across ShowDialog calls, so settings
        /// persist between conversions.
        /// </summary>
        private CoordSystemSettings m_Source = new CoordSystemSettings();
        private CoordSystemSettings m_Target = new CoordSystemSettings();
        private TextBox m_XBox = new TextBox();
        private TextBox m_YBox = new TextBox();
        private Label m_Result = new Label();

        public CoordSystemTranslate()
        {
            this.Text = "坐标转换";
            this.ClientSize = new Size(260, 130);
            m_XBox.Location = new Point(10, 10);
            m_YBox.Location = new Point(130, 10);
            m_Result.Location = new Point(10, 40);
            m_Result.Size = new Size(240, 20);
            this.Controls.Add(m_XBox);
            this.Controls.Add(m_YBox);
            this.Controls.Add(m_Result);
            AddButton("源坐标系", 10, delegate { m_Source.ShowDialog(); });
            AddButton("目标坐标系", 95, delegate { m_Target.ShowDialog(); });
            AddButton("转换", 180, new EventHandler(Translate_Click));
        }

        private void AddButton(string text, int x, EventHandler click)
        {
            Button button = new Button();
            button.Text = text;
            button.Location = new Point(x, 95);
            button.Click += click;
            this.Controls.Add(button);
        }

        private void Translate_Click(object sender, EventArgs e)
        {
            // Both boxes must hold numbers that double.Parse accepts in the current culture.
            double x = double.Parse(m_XBox.Text), y = double.Parse(m_YBox.Text), z = 0;
            // x, y and z are overwritten in place; only x and y are shown.
            m_Source.coordSystem.Transform(ref x, ref y, ref z, m_Target.coordSystem);
            m_Result.Text = x.ToString() + ", " + y.ToString();
        }
    }
}

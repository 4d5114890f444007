/*
 * Shows a measured area and perimeter. Callers store both values as strings through the write-only
 * setters, then call round, which parses them and fills the text boxes and unit labels.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace TALDANEX.Map.MapTool
{
    /// <summary>
    /// 面积量算窗口:显示面积和周长
    /// </summary>
    public class AreaFrom : Form
    {
        private Label label1;
        private Label label2;
        private TextBox m_AreaText;
        private TextBox m_PerimeterText;
        private Label m_AreaUnit;
        private Label m_PerimeterUnit;
        private string m_Area = "0";
        private string m_Perimeter = "0";

        public AreaFrom()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 面积(平方米),round 时显示
        /// </summary>
        public string Area
        {
            set { m_Area = value; }
        }

        /// <summary>
        /// 周长(米),round 时显示
        /// </summary>
        public string m_perimeter
        {
            set { m_Perimeter = value; }
        }

        /// <summary>
        /// 显示的面积和单位
        /// </summary>
        public string GetAreaText
        {
            get { return m_AreaText.Text + m_AreaUnit.Text; }
        }

        /// <summary>
        /// 显示面积和周长:面积大于一平方公里时以平方公里为单位,周长大于一公里时以公里为单位
        /// </summary>
        public void round()
        {
            // Decimal places come from the area string alone and apply to both values. For
            // example, "1234567.89" gives 2, so the area shows "1.23" 平方公里 and a perimeter of
            // "850.5" shows "850.50" 米; exactly 1000000 already switches to square kilometres, and
            // exactly 1000 to kilometres.
            int digits = 0;
            int dot = m_Area.IndexOf('.');
            if (dot >= 0)
                digits = m_Area.Length - dot - 1;
            // double.Parse uses the current culture and throws on text that is not a number; both
            // fields start as "0".
            double area = double.Parse(m_Area);
            double perimeter = double.Parse(m_Perimeter);
            if (area < 1000000)
            {
                m_AreaText.Text = area.ToString("F" + digits);
                m_AreaUnit.Text = "平方米";
            }
            else
            {
                m_AreaText.Text = (area / 1000000).ToString("F" + digits);
                m_AreaUnit.Text = "平方公里";
            }
            if (perimeter < 1000)
            {
                m_PerimeterText.Text = perimeter.ToString("F" + digits);
                m_PerimeterUnit.Text = "米";
            }
            else
            {
                m_PerimeterText.Text = (perimeter / 1000).ToString("F" + digits);
                m_PerimeterUnit.Text = "公里";
            }
        }

        /// <summary>
        /// 清空显示
        /// </summary>
        public void r()
        {
            // Only the numbers are cleared; the unit labels and the stored strings keep their
            // values.
            m_AreaText.Text = "";
            m_PerimeterText.Text = "";
        }

        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.m_AreaText = new System.Windows.Forms.TextBox();
            this.m_PerimeterText = new System.Windows.Forms.TextBox();
            this.m_AreaUnit = new System.Windows.Forms.Label();
            this.m_PerimeterUnit = new System.Windows.Forms.Label();
            this.SuspendLayout();
            this.label1.Location = new System.Drawing.Point(5, 13);
            this.label1.Size = new System.Drawing.Size(50, 20);
            this.label1.Text = "面积:";
            this.m_AreaText.Location = new System.Drawing.Point(60, 10);
            this.m_AreaText.ReadOnly = true;
            this.m_AreaText.Size = new System.Drawing.Size(110, 21);
            this.m_AreaUnit.Location = new System.Drawing.Point(175, 13);
            this.m_AreaUnit.Size = new System.Drawing.Size(60, 20);
            this.m_AreaUnit.Text = "平方米";
            this.label2.Location = new System.Drawing.Point(5, 43);
            this.label2.Size = new System.Drawing.Size(50, 20);
            this.label2.Text = "周长:";
            this.m_PerimeterText.Location = new System.Drawing.Point(60, 40);
            this.m_PerimeterText.ReadOnly = true;
            this.m_PerimeterText.Size = new System.Drawing.Size(110, 21);
            this.m_PerimeterUnit.Location = new System.Drawing.Point(175, 43);
            this.m_PerimeterUnit.Size = new System.Drawing.Size(60, 20);
            this.m_PerimeterUnit.Text = "米";
            this.ClientSize = new System.Drawing.Size(240, 70);
            this.Controls.AddRange(new Control[] { this.label1, this.m_AreaText, this.m_AreaUnit, this.label2, this.m_PerimeterText, this.m_PerimeterUnit });
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.ShowInTaskbar = false;
            this.Text = "面积测量";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}

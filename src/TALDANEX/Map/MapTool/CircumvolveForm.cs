/*
 * Small always-on-top dialog that rotates the active map view by a typed angle. The button parses
 * the text box as degrees and rejects values outside 0–360. It converts the value to radians, sets
 * the active view's Angle and records a view command. When angleChange has a subscriber, it also
 * marks the view for rendering and raises the event. update lets other code push an angle back
 * into the text box.
 */
using System;
using System.Windows.Forms;
using TALDANEX.Types;


namespace TALDANEX.Map.MapTool
{
    public partial class CircumvolveForm : Form
    {
        /// <summary>
        /// Signature of angleChange; subscribers receive the view's Angle after it has been
        /// assigned.
        /// </summary>
        public delegate void AngleChange(Angle angle);
        public event AngleChange angleChange;
        private TALDANEX.Frame.Application m_Application = null;
        private bool isdown = false;
        private double number;

        public CircumvolveForm(TALDANEX.Frame.Application obj)
            : base()
        {
            InitializeComponent();
            m_Application = obj;
            this.comboBox1.SelectedIndex = 0;
        }
        private void button1_Click(object sender, EventArgs e)
        {
            try
            {
                // Empty or non-numeric text throws into the catch below, which shows the format
                // message; the bounds are inclusive, so 0 and 360 both pass.
                double mm = double.Parse(this.textBox1.Text.Trim());
                if (mm > 360 || mm < 0)
                {
                    MessageBox.Show("请输入0-360之间的角度", "提示");
                    return;
                }
                else
                {
                    // Degrees to radians, e.g. 90 gives 90·π/180 ≈ 1.5708.
                    m_Application.Map.ActivedMapview.Angle = Angle.FromRadians(mm * System.Math.PI / 180);
                    m_Application.Map.ActivedMapview.AddViewCommand();
                    // The render flag and the event depend on angleChange having a subscriber;
                    // without one the angle is still set and the command still recorded.
                    if (angleChange != null)
                    {
                        m_Application.Map.ActivedMapview.Renderable.IsRender = true;
                        angleChange(m_Application.Map.ActivedMapview.Angle);
                    }
                }
            }
            catch
            {
                MessageBox.Show("请输入正确格式（0-360）°", "提示");
            }
        }

        /// <summary>
        /// 刷新用到的方法
        /// </summary>
        /// <param name="pp"></param>
        public void update(double pp)
        {
            number = pp;
            // Setting Text raises TextChanged, so pushed values also go through the leading-zero
            // check.
            this.textBox1.Text = pp.ToString();
        }

        private void comboBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (comboBox1.SelectedItem.ToString() == "度")
            {
                if (isdown)
                {
                    string one = this.textBox1.Text;
                }
                isdown = false;
            }
        }

        private void textBox1_TextChanged(object sender, EventArgs e)
        {
            try
            {
                string c = Convert.ToString(textBox1.Text);
                // Warns when the text starts with '0' followed by anything but '.': "05" warns,
                // while "0.5" and "0" do not. On empty text c[0] throws and the empty catch
                // ignores it.
                if (c[0] == '0')
                {
                    if (textBox1.Text.Length > 1)
                    {
                        if (c[1] != '.')
                        {
                            MessageBox.Show("您当前的输入有误！", "警告");
                        }
                    }

                }
            }
            catch
            {

            }

        }
    }
}

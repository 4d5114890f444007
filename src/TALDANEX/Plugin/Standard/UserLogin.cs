/*
 * A WinForms dialog checks a user name and password against the server and derives a level from
 * the returned record. When the chosen operation is "构网" and the level allows it, it loads two
 * server tables as features into new map layers. UserLogin_Load creates the ServerCallAgent that
 * every later query uses. The login button re-runs the permission check through
 * comboBox2_TextChanged, then ExcuteStructureNet turns each table's bytes into Features and hands
 * them to FeatruesToGeometryElements. That method widens the shared m_Range and sets
 * m_CoordSystem, which SetView then uses to zoom the active map view.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using TALDANEX.Map.Layers;
using TALDANEX.Map.Elements;
using TALDANEX.Entities.FeatureEntity;
using TALDANEX.Frame;
using TALDANEX.Entities.Styles;
using TALDANEX.Frame.Commands;
using TALDANEX.CoordSystem;
using TALDANEX.Map.View;
using TALDANEX.Map.MapTool;

using TALDANEX.Frame.Form;
using TALDANEX.Entities.Geometries;
using TALDANEX.Types;
using TALDANEX.Plugin.Standard;
using TALDANEX.Server.Agent;
using TALDANEX.Entities.MapEntities;
using TALDANEX.Entities.DataClass;
using TALDANEX.Entities.BaseEntityClass;

namespace TALDANEX.Plugin.Standard
{
    /// <summary>
    /// 构网操作界面类
    /// </summary>
    public class UserLogin : Form
    {
        // Fields

        private TALDANEX.Server.Agent.ServerCallAgent m_ServerCallAgent;
        /// <summary>
        /// Empty means no valid login or a denied operation; otherwise JudgeUserLevel sets it to
        /// "NumberOne", "NumberTwo" or "NumberThree".
        /// </summary>
        private string UserLevel = "";
        /// <summary>
        /// Receives a copy of the server's user record, with slot 7 then overwritten by the derived
        /// level.
        /// </summary>
        private string[] LoginUserInfo = new string[8];
        private TALDANEX.Frame.Application m_Application;
        /// <summary>
        /// Replaced by each loaded layer's storage coordinate system, so after a build it holds the
        /// last layer's system, which SetView transforms from.
        /// </summary>
        private CoordSystem.CoordSystem m_CoordSystem = new TALDANEX.CoordSystem.CoordSystem();
        /// <summary>
        /// Null until the first element with geometry is loaded; after that it is only widened,
        /// covering elements from both tables.
        /// </summary>
        private TALDANEX.Types.Range m_Range = null;

        private Button button2;
        private Button button1;
        private ComboBox comboBox2;
        private Label label3;
        private TextBox textBox1;
        private ComboBox comboBox1;
        private Label label2;
        private Label label1;
        private IContainer components = null;

        /// <summary>
        /// The server agent is not created here but in UserLogin_Load, so credential checks need
        /// the form to have loaded first.
        /// </summary>
        public UserLogin(TALDANEX.Frame.Application application, MapToolPlugin plugin)
        {
            this.InitializeComponent();
            m_Application = application;
        }

        private void button1_Click(object sender, EventArgs e)
        {
            base.Close();
        }

        /// <summary>
        /// The check runs again here so UserLevel reflects the current fields and operation rather
        /// than an earlier keystroke; with "管理用户" the dialog just closes.
        /// </summary>
        private void button2_Click(object sender, EventArgs e)
        {
            // 只有按当前的用户名、密码与操作通过了用户等级判断才构网
            comboBox2_TextChanged(sender, e);
            if (UserLevel != "" && comboBox2.Text == "构网")
                ExcuteStructureNet();
            Close();
        }



        /// <summary>
        /// 判断用户等级方法：通过用户名和密码判断等级
        /// </summary>
        private void JudgeUserLevel()
        {
            // If either field is empty only a message is shown and UserLevel keeps the empty value
            // its caller set.
            if (comboBox1.Text != "" && textBox1.Text != "")
            {
                // A null result is treated as an unknown user; otherwise element 1 is compared
                // with the typed password.
                string[] strings = m_ServerCallAgent.GetQueryUser(comboBox1.Text);
                if (strings == null)
                {
                    MessageBox.Show("该用户名不存在！请重新输入");
                }
                else//用户存在，下一步判断密码
                {
                    if (textBox1.Text == strings[1].ToString())//密码正确,结果值分三种情况
                    {
                        // Fields 2, 3 and 4 decide the level: all equal gives NumberOne; 2
                        // different from an equal 3 and 4 gives NumberTwo; any other pattern, such
                        // as 3 differing from 4, gives NumberThree.
                        if (strings[2] == strings[3] && strings[3] == strings[4])
                        {
                            UserLevel = "NumberOne";
                        }
                        else if (strings[2] != strings[3] && strings[3] == strings[4])
                        {
                            UserLevel = "NumberTwo";
                        }
                        else
                        {
                            UserLevel = "NumberThree";
                        }
                        // Copies the whole record into the eight-slot array before slot 7 is set
                        // to the level.
                        for (int i = 0; i < strings.Length; i++)
                        {
                            LoginUserInfo[i] = strings[i];
                        }
                        LoginUserInfo[7] = UserLevel;
                    }
                    else
                    {

                        int number = textBox1.Text.Length;
                        int Realnumber = strings[1].Length;
                        MessageBox.Show("密码不正确，请重新输入！");
                    }
                }
            }
            else
            {
                MessageBox.Show("请将信息填写完整！");
            }
        }


        /// <summary>
        /// 登录界面导入方法
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UserLogin_Load(object sender, EventArgs e)
        {

            // Every later server call goes through this agent, including the user lookup and the
            // table queries.
            m_ServerCallAgent = new ServerCallAgent(m_Application.Connection);
            m_ServerCallAgent.GetInitializeDatabase();

            this.Visible = true;
            base.Show();
        }
        /// <summary>
        /// 判断用户等级方法
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void comboBox2_TextChanged(object sender, EventArgs e)
        {
            // Cleared first so a level from an earlier check never survives a failed one.
            UserLevel = "";
            this.JudgeUserLevel();
            // "管理用户" is refused to NumberThree and "构网" to NumberOne and NumberTwo, so only
            // NumberThree can build. Any other operation text passes with no message. Because this
            // handler is also wired to TextChanged, the lookup and its messages repeat on every
            // edit of the operation box.
            if ((comboBox2.Text == "管理用户" && UserLevel == "NumberThree") || (comboBox2.Text == "构网" && (UserLevel == "NumberOne" || UserLevel == "NumberTwo")))
            {
                MessageBox.Show("您无权执行该操作！");
                UserLevel = "";
            }
        }


        /// <summary>
        /// 构网操作方法
        /// </summary>
        private void ExcuteStructureNet()
        {
            try
            {
                // Both tables are loaded before SetView because m_Range accumulates across them;
                // the second table's coordinate system is then the one in m_CoordSystem.
                byte[] byts = this.m_ServerCallAgent.QueryTempTable("MZ_油系统_井");
                MemoryStream stream = new MemoryStream(byts);
                Features features = new Features();
                features.LoadFromStream(stream);
                this.FeatruesToGeometryElements(features);

                byte[] byts1 = this.m_ServerCallAgent.QueryTempTable("HH_油系统_JCDL06");
                MemoryStream stream1 = new MemoryStream(byts1);
                Features features1 = new Features();
                features1.LoadFromStream(stream1);
                this.FeatruesToGeometryElements(features1);
                this.SetView(m_Range);

            }
            catch (Exception ex)
            {
                // Failures while querying or reading the streams end here; exceptions inside
                // FeatruesToGeometryElements are caught there and do not reach this message.
                MessageBox.Show("构网失败：" + ex.Message);
            }
        }
        private void SetView(TALDANEX.Types.Range _Range)
        {
            // Nothing is done when no element with geometry has been loaded.
            if (_Range != null)
            {
                // The range corners become two points with z set to 0, so they can be transformed
                // together.
                double[,] tempPts = new double[2, 3]
                 {
                    {_Range.XLow,_Range.YLow,0},
                    {_Range.XHigh,_Range.YHigh,0}
                 };
                TALDANEX.Entities.Geometries.Points points = new TALDANEX.Entities.Geometries.Points(tempPts, true);

                // Transforms only when the source system differs from the view's display system.
                if (!m_CoordSystem.Equals(m_Application.Map.ActivedMapview.DisplayCoordSystem))
                {
                    m_CoordSystem.Transform(points, m_Application.Map.ActivedMapview.DisplayCoordSystem);
                }
                // The centre is the midpoint and the size the difference of the corners: X
                // 100..300 and Y 50..150 give centre (200, 100) and size 200 by 100.
                m_Application.Map.ActivedMapview.SetView((points[0].X + points[1].X) / 2, (points[1].Y + points[0].Y) / 2, 0, points[1].X - points[0].X, points[1].Y - points[0].Y, TALDANEX.Types.Angle.Zero);

            }

        }
        private void FeatruesToGeometryElements(Features Features)
        {
            try
            {
                // An empty Features adds no layer.
                if (Features.Count > 0)
                {
                    FeatureLayer _GeometryLayers = new FeatureLayer();
                    TALDANEX.Types.Range range = null;
                    // The layer name comes from the first feature's "表名" attribute and is then
                    // used to fetch that table's coordinate system data.
                    _GeometryLayers.Name = Features[0].GetAttrByName("表名").ToString();
                    TALDANEX.CoordSystem.CoordSystem coordSystem = new TALDANEX.CoordSystem.CoordSystem();
                    string rr = m_ServerCallAgent.QueryTemDBGeometryPropertiesCoordSystem(_GeometryLayers.Name);
                    coordSystem.Data = m_ServerCallAgent.QueryTemDBGeometryPropertiesCoordSystem(_GeometryLayers.Name);
                    _GeometryLayers.StorageCoordSystem = coordSystem;
                    this.m_CoordSystem = coordSystem;
                    if (Features.MetaClassName == null)
                    {
                        _GeometryLayers.FeatureClassID = "";
                    }
                    else
                    {
                        _GeometryLayers.FeatureClassID = Features.MetaClassName;
                    }
                    for (int i = 0; i < Features.Count; i++)
                    {
                        // Features without geometry are skipped and do not count toward either
                        // range.
                        if ((Features[i] as Feature).Geometry != null)
                        {
                            GeometryElement geometryElement = new GeometryElement();
                            geometryElement.Feature = Features[i] as Feature;
                            geometryElement.MetaClassName = Features[i].MetaClassName;
                            geometryElement.ObjectID = Features[i].ObjectID;
                            geometryElement.Geometry = (Features[i] as Feature).Geometry;
                            geometryElement.Style = this.GetStyle(Features[i] as Feature);
                            geometryElement.CustomProperties = (Features[i] as Feature).CustomProperties;
                            _GeometryLayers.GeometryElements.Add(geometryElement);
                            // The layer takes the first non-null element style as its own.
                            if (_GeometryLayers.Style == null)
                            {
                                _GeometryLayers.Style = geometryElement.Style;
                            }
                            // The first element of the whole build seeds m_Range. For the second
                            // table m_Range is already set, so the local range starts null and the
                            // ref overload adopts the first element's range.
                            if (m_Range == null)
                            {
                                m_Range = geometryElement.GraphRange;
                                range = geometryElement.GraphRange;
                            }
                            else
                            {
                                getGeometryElementsRange(geometryElement);
                                getGeometryElementsRange(ref range, geometryElement);
                            }

                        }



                    }

                    // Range stays null when no feature had geometry, and the layer bounds are then
                    // left unset.
                    if (range != null)
                    {
                        _GeometryLayers.XLow = range.XLow;
                        _GeometryLayers.XHigh = range.XHigh;
                        _GeometryLayers.YLow = range.YLow;
                        _GeometryLayers.YHigh = range.YHigh;
                    }

                    _GeometryLayers.Visible = true;
                    // The layer is registered with the open map, rendering is switched on, and the
                    // same layer is added to the "MapSheet" control.
                    this.m_Application.Map.AllOpenMap.Add(_GeometryLayers);
                    m_Application.Map.ActivedMapview.Renderable.IsRender = true;

                    System.Windows.Forms.Control control = m_Application.UI.Controls["MapSheet"];
                    ((TALDANEX.Controls.Mapsheet)control).AddObject(_GeometryLayers);
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// 取得最大的环绕矩形
        /// </summary>
        /// <param name="_GeometryElement"></param>
        private void getGeometryElementsRange(GeometryElement _GeometryElement)
        {
            // Widens m_Range in place and needs it non-null: m_Range X 0..10 and an element X
            // -5..8 give XLow -5 with XHigh staying 10.
            TALDANEX.Types.Range range = _GeometryElement.GraphRange;
            if (m_Range.XLow > range.XLow)
            {
                m_Range.XLow = range.XLow;
            }
            if (m_Range.XHigh < range.XHigh)
            {
                m_Range.XHigh = range.XHigh;
            }
            if (m_Range.YLow > range.YLow)
            {
                m_Range.YLow = range.YLow;
            }
            if (m_Range.YHigh < range.YHigh)
            {
                m_Range.YHigh = range.YHigh;
            }
        }

        /// <summary>
        /// Like the overload above but for the caller's local range, adopting the element's range
        /// object when the local one is still null.
        /// </summary>
        private void getGeometryElementsRange(ref TALDANEX.Types.Range _Range, GeometryElement _GeometryElement)
        {
            TALDANEX.Types.Range range = _GeometryElement.GraphRange;
            if (_Range == null)
            {
                _Range = range;
            }
            else
            {
                if (_Range.XLow > range.XLow)
                {
                    _Range.XLow = range.XLow;
                }
                if (_Range.XHigh < range.XHigh)
                {
                    _Range.XHigh = range.XHigh;
                }
                if (_Range.YLow > range.YLow)
                {
                    _Range.YLow = range.YLow;
                }
                if (_Range.YHigh < range.YHigh)
                {
                    _Range.YHigh = range.YHigh;
                }
            }
        }
        /// <summary>
        /// 取得元素样式
        /// </summary>
        /// <param name="_Feature"></param>
        /// <returns></returns>
        private TALDANEX.Entities.Styles.Style GetStyle(Feature _Feature)
        {
            // Point geometries use the style provider's point style, or a default red and green
            // point style when the provider is absent or returns null.
            if (_Feature.Geometry is PointGeometry || _Feature.Geometry is PointGeometries)
            {
                PointStyle _PointStyle;
                if (this.m_Application.Map.MapToolCtrl.StyleProvider == null)
                {
                    _PointStyle = null;
                }
                else
                {
                    _PointStyle = (PointStyle)this.m_Application.Map.MapToolCtrl.StyleProvider.GetStyle(StyleType.PointStyle);
                }
                if (_PointStyle == null)
                {
                    _PointStyle = new PointStyle();
                    _PointStyle.GeneralStyleProperties.Color = Color.Red;
                    _PointStyle.GeneralStyleProperties.FillColor = Color.Green;
                    _PointStyle.GeneralStyleProperties.LineStyle = 10;
                    _PointStyle.GeneralStyleProperties.LineWeight = 10;
                    _PointStyle.pointStyleProperties.SymbolName = "";
                    _PointStyle.pointStyleProperties.ViewDependable = false;
                }
                return _PointStyle;
            }
            else if (_Feature.Geometry is PolylineGeometry || _Feature.Geometry is LineGeometries)
            {
                LinearStyle _LindeStyle;
                // Any failure of the lookup, including a null provider or a style of the wrong
                // type, falls back to the default line style.
                try
                {
                    _LindeStyle = (LinearStyle)this.m_Application.Map.MapToolCtrl.StyleProvider.GetStyle(StyleType.LinearStyle);
                }
                catch
                {
                    _LindeStyle = null;

                }
                if (_LindeStyle == null)
                {
                    Color c = Color.Red;
                    float z = 1;
                    _LindeStyle = new LinearStyle();
                    _LindeStyle.GeneralStyleProperties.Color = c;
                    _LindeStyle.GeneralStyleProperties.LineWeight = (int)z;
                }
                else
                {
                    Color c = _LindeStyle.GeneralStyleProperties.Color;
                    float z = _LindeStyle.GeneralStyleProperties.LineWeight;
                }
                // A weight of 0 from the provider is raised to 1 so the lines keep a nonzero
                // weight.
                if (_LindeStyle.GeneralStyleProperties.LineWeight == 0)
                {
                    float z = 1;
                    _LindeStyle.GeneralStyleProperties.LineWeight = 1;
                }
                return _LindeStyle;
            }
            else
            {
                // Other geometry types get no style; because the layer style is set only while
                // null, a later element can still supply it.
                return null;
            }

        }
        /// <summary>
        /// 释放资源
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer's component container only on explicit disposal, then lets the
            // base form release its own resources.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Lays out the dialog; the operation box's TextChanged and the form's Load event are wired
        /// here to the permission check and to server setup.
        /// </summary>
        private void InitializeComponent()
        {
            this.button2 = new System.Windows.Forms.Button();
            this.button1 = new System.Windows.Forms.Button();
            this.comboBox2 = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.comboBox1 = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // button2
            // 
            this.button2.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.button2.Location = new System.Drawing.Point(101, 121);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(40, 23);
            this.button2.TabIndex = 15;
            this.button2.Text = "登录";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // button1
            // 
            this.button1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.button1.Location = new System.Drawing.Point(156, 121);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(40, 23);
            this.button1.TabIndex = 14;
            this.button1.Text = "取消";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // comboBox2
            // 
            this.comboBox2.FormattingEnabled = true;
            this.comboBox2.Items.AddRange(new object[] {
            "管理用户",
            "构网"});
            this.comboBox2.Location = new System.Drawing.Point(74, 95);
            this.comboBox2.Name = "comboBox2";
            this.comboBox2.Size = new System.Drawing.Size(112, 20);
            this.comboBox2.TabIndex = 13;
            this.comboBox2.TextChanged += new System.EventHandler(this.comboBox2_TextChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label3.Location = new System.Drawing.Point(13, 98);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(29, 12);
            this.label3.TabIndex = 12;
            this.label3.Text = "操作";
            // 
            // textBox1
            // 
            this.textBox1.Location = new System.Drawing.Point(74, 55);
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new System.Drawing.Size(112, 21);
            this.textBox1.TabIndex = 11;
            // 
            // comboBox1
            // 
            this.comboBox1.FormattingEnabled = true;
            this.comboBox1.Location = new System.Drawing.Point(74, 18);
            this.comboBox1.Name = "comboBox1";
            this.comboBox1.Size = new System.Drawing.Size(112, 20);
            this.comboBox1.TabIndex = 10;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label2.Location = new System.Drawing.Point(13, 64);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(29, 12);
            this.label2.TabIndex = 9;
            this.label2.Text = "密码";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label1.Location = new System.Drawing.Point(13, 26);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(41, 12);
            this.label1.TabIndex = 8;
            this.label1.Text = "用户名";
            // 
            // UserLogin
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(198, 150);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.comboBox2);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.textBox1);
            this.Controls.Add(this.comboBox1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(206, 177);
            this.MinimumSize = new System.Drawing.Size(206, 177);
            this.Name = "UserLogin";
            this.Text = "用户登录";
            this.Load += new System.EventHandler(this.UserLogin_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}

/*
 * Shows a two-column grid of a feature's attribute names and current values, lets the user edit
 * the values, and writes them back to the feature when OK is clicked. The constructor chosen sets
 * the mode: a GeneralClass lists its class definitions by column title and writes edits without
 * checks, while name arrays list the names and pass each edited value through Check, against its
 * type and maximum length, before SetAttrByName. Attributes_Load fills the grid from the fields
 * the constructor set, and btnAdd_Click matches each row back to an attribute by its name cell.
 * Failed checks are appended to m_ErrorStr, and the dialog result is set to OK only when a click
 * adds no message.
 */
namespace TALDANEX.Map.MapTool
{
    using TALDANEX.Entities.BaseEntityClass;
    using TALDANEX.Entities.DataClass;
    using TALDANEX.Entities.FeatureEntity;
    using System;
    using System.Windows.Forms;

    /// <summary>
    /// 输入特征SD：要素的属性值
    /// </summary>
    public class Attributes : Form
    {
        /// <summary>
        /// True only when the form is built from the name/length/type table; btnAdd_Click then
        /// takes its first branch, which checks values the same way as the plain name-array branch.
        /// </summary>
        bool IsChecked = false;
        /// <summary>
        /// Separators for the NUMBER and INTEGER checks: splitting on a dot and every digit leaves
        /// a piece only when the text holds some other character, so "12.5" passes NUMBER and "12a" fails.
        /// </summary>
        string[] splitstr = new string[] { ".", "0", "1", "2", "3", "4", "5", "6", "7", "8", "9" };
        /// <summary>
        /// Grows by one message per failed check and is kept across clicks; the OK handler shows the
        /// messages added by each click.
        /// </summary>
        string[] m_ErrorStr = new string[0];
        /// <summary>
        /// 构造方法
        /// - 通过要素和要素类定义。
        /// </summary>
        /// <param name="feature">绘制的要素</param>
        /// <param name="generalClass">要素类定义</param>
        public Attributes(Feature feature, GeneralClass generalClass)
        {
            // Only the fields are set here; the grid is filled later, in Attributes_Load, from
            // these fields.
            this.generalClass = generalClass;
            this.feature = feature;
            InitializeComponent();
        }
        /// <summary>
        /// 构造方法
        /// - 通过要素和要素类定义。
        /// </summary>
        /// <param name="feature">绘制的要素</param>
        /// <param name="AttributesNames">绘制要素所包含的字段名称集合</param>
        public Attributes(Feature feature, string[] AttributesNames)
        {
            // With no GeneralClass, Attributes_Load and btnAdd_Click both take the name-array
            // path.
            this.generalClass = null;
            this.m_AttributesNames = AttributesNames;
            this.feature = feature;
            IsWrited = new bool[AttributesNames.Length];
            for (int t = 0; t < AttributesNames.Length; t++)
            {
                // One flag per name, cleared before the dialog is shown.
                IsWrited[t] = false;
            }
            InitializeComponent();
        }

        /// <summary>
        /// Each row of the table is one attribute: column 0 holds its name, column 1 its maximum
        /// length as a number in text, and column 2 its type, where Check acts on NUMBER, INTEGER
        /// and DATE.
        /// </summary>
        public Attributes(Feature feature, string[,] AttributesNames)
        {
            IsChecked = true;
            this.generalClass = null;
            // Length counts every element of the two-dimensional array, so dividing by three gives
            // the row count: a 4×3 table has Length 12 and yields 4 attributes.
            int i = AttributesNames.Length / 3;
            this.m_AttributesNames = new string[i];
            this.m_Length = new string[i];
            this.m_types = new string[i];
            IsWrited = new bool[i];
            // The three arrays and IsWrited are filled in step, so index t names the same
            // attribute in each of them.
            for (int t = 0; t < i; t++)
            {
                m_AttributesNames[t] = AttributesNames[t, 0];
                m_Length[t] = AttributesNames[t, 1];
                m_types[t] = AttributesNames[t, 2];
                IsWrited[t] = false;

            }
            this.feature = feature;
            InitializeComponent();

        }

        #region 事件处理

        #region OnLoad
        /// <summary>
        /// 窗体的Load事件处理方法
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Attributes_Load(object sender, EventArgs e)
        {
            // Name-array path: one row per non-null name, showing the feature's current value or
            // an empty string when the feature returns none.
            if (m_AttributesNames != null && this.generalClass == null)
            {
                for (int t = 0; t < this.m_AttributesNames.Length; t++)
                {
                    if (m_AttributesNames[t] == null)
                        continue;
                    object o = feature.GetAttrByName(m_AttributesNames[t]);
                    string strValue = "";
                    if (o != null)
                        strValue = o.ToString();
                    string[] s = new string[2] { m_AttributesNames[t], strValue };
                    this.dataGridView1.Rows.Add(s);
                    // The tooltip on the value cell tells the user the expected type and maximum
                    // length; for example, a type of INTEGER and a length of 8 ask for INTEGER
                    // data of at most 8 characters.
                    DataGridViewCell cell = dataGridView1.Rows[t].Cells[1];
                    s = new string[] { "此处必须填写 ", this.m_types[t], " 类型，最大长度为 ", this.m_Length[t], " 的数据" };
                    cell.ToolTipText = string.Concat(s);

                }
                // The return keeps the GeneralClass loop below from running, since generalClass is
                // null on this path.
                return;
            }
            for (int i = 0; i < generalClass.classDefs.Count; i++)
            {
                if (generalClass.classDefs[i] == null)
                { continue; }
                // Definitions with a class relation or of BLOB reference type get no row of their
                // own.
                if (this.generalClass.classDefs[i].classRelation != null || this.generalClass.classDefs[i].RefClassType == RefClassTypeEnum.REF_CLASS_TYPE_BLOB)
                { continue; }
                object GetAttrByName = feature.GetAttrByName(this.generalClass.classDefs[i].AttrName);
                string strValues = "";
                if (GetAttrByName != null)
                    strValues = GetAttrByName.ToString();
                // Rows show the ColumnTitle rather than AttrName; btnAdd_Click maps the title back
                // to AttrName when it writes the value.
                string[] str = new string[2] { this.generalClass.classDefs[i].ColumnTitle, strValues };
                this.dataGridView1.Rows.Add(str);
            }
        }
        #endregion

        #endregion
        private void btnExit_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            // Keeps the count of messages left by earlier clicks, so only this click's messages
            // are shown and decide the result below.
            int errorCount = m_ErrorStr.Length;
            for (int i = 0; i < this.dataGridView1.Rows.Count; i++)
            {
                if (IsChecked)
                {
                    for (int j = 0; j < this.m_AttributesNames.Length; j++)
                    {
                        object name = this.dataGridView1.Rows[i].Cells[0].Value;
                        if (name == null) continue;
                        // The row is matched by the text in its name cell; j then indexes the
                        // name, length, type and IsWrited arrays together.
                        if (name.ToString() != this.m_AttributesNames[j]) continue;
                        object value = this.dataGridView1.Rows[i].Cells[1].Value;
                        // Check runs before the IsWrited test, so a value that was already written
                        // still reports errors; once written, an attribute is not set again on
                        // later clicks even if its cell changes.
                        if ((this.Check(this.m_AttributesNames[j], value, this.m_types[j], this.m_Length[j])) && (IsWrited[j] == false))
                        {
                            feature.SetAttrByName(this.m_AttributesNames[j], value);
                            IsWrited[j] = true;
                        }
                    }
                }
                else
                {
                    // Same check-and-write steps as the IsChecked branch, reached through the
                    // plain name-array constructor.
                    if (this.generalClass == null && this.m_AttributesNames != null)
                    {
                        for (int j = 0; j < this.m_AttributesNames.Length; j++)
                        {
                            object name = this.dataGridView1.Rows[i].Cells[0].Value;
                            if (name == null)
                            {
                                continue;
                            }
                            if (name.ToString() != this.m_AttributesNames[j])
                            {
                                continue;
                            }
                            object value = this.dataGridView1.Rows[i].Cells[1].Value;
                            if ((this.Check(this.m_AttributesNames[j], value, this.m_types[j], this.m_Length[j])) && (IsWrited[j] == false))
                            {
                                feature.SetAttrByName(this.m_AttributesNames[j], value);
                                IsWrited[j] = true;
                            }
                        }
                    }
                    else
                    {
                        for (int j = 0; j < this.generalClass.classDefs.Count; j++)
                        {
                            object name = this.dataGridView1.Rows[i].Cells[0].Value;
                            if (name == null)
                            {
                                continue;
                            }
                            if (name.ToString() != this.generalClass.classDefs[j].ColumnTitle)
                            {
                                continue;
                            }
                            object value = this.dataGridView1.Rows[i].Cells[1].Value;
                            // The GeneralClass path writes every matched value under its AttrName
                            // with no type or length check.
                            feature.SetAttrByName(this.generalClass.classDefs[j].AttrName, value);
                        }
                    }
                }

            }
            // New messages mean at least one value failed: they are shown joined by line breaks
            // and the dialog stays open for correction, while values that passed in this click are
            // already written.
            if (m_ErrorStr.Length > errorCount)
            {
                MessageBox.Show(string.Join("\n", m_ErrorStr, errorCount, m_ErrorStr.Length - errorCount));
                return;
            }
            // Set only when every check in this click passed.
            this.DialogResult = DialogResult.OK;
        }
        /// <summary>
        /// Returns false and appends one message for each rule that fails; several rules can fail
        /// for one value, so INTEGER "12a" with length "2" fails both the type rule and the length
        /// rule and adds two messages.
        /// </summary>
        private bool Check(string name, object o, string types, string length)
        {
            bool IsSuc = true;
            string str = o.ToString();
            if (types == "NUMBER")
            {
                // Example: "3.14" splits into nothing and passes, while "3,14" leaves "," and
                // fails.
                string[] strs = str.Split(splitstr, StringSplitOptions.RemoveEmptyEntries);
                if (strs != null && strs.Length > 0)
                {
                    Array.Resize(ref m_ErrorStr, m_ErrorStr.Length + 1);
                    m_ErrorStr[m_ErrorStr.Length - 1] = "你输入" + name + "的值类型不对，请输入NUMBER类型的值";
                    IsSuc = false;
                }
            }
            if (types == "INTEGER")
            {
                string[] strs = o.ToString().Split(splitstr, StringSplitOptions.RemoveEmptyEntries);
                // INTEGER also rejects a dot, so "12" passes and "12.0" fails.
                if ((strs != null && strs.Length > 0) || str.Contains("."))
                {
                    Array.Resize(ref m_ErrorStr, m_ErrorStr.Length + 1);
                    m_ErrorStr[m_ErrorStr.Length - 1] = "你输入" + name + "的值类型不对，请输入INTEGER类型的值";
                    IsSuc = false;
                }
            }
            if (types == "DATE")
            {
                try
                {
                    // Only whether DateTime.Parse throws matters; the parsed value is discarded.
                    DateTime time = DateTime.Parse(str);
                }
                catch
                {
                    Array.Resize(ref m_ErrorStr, m_ErrorStr.Length + 1);
                    m_ErrorStr[m_ErrorStr.Length - 1] = "你输入" + name + "的值类型不对，请输入DATA类型的值";
                    IsSuc = false;
                }
            }
            // NUMBER and DATE values skip the length rule; other values fail when longer than the
            // stated length, e.g. "abcdef" against "5".
            if (types != "NUMBER" && types != "DATE" && str.Length > int.Parse(length))
            {
                Array.Resize(ref m_ErrorStr, m_ErrorStr.Length + 1);
                m_ErrorStr[m_ErrorStr.Length - 1] = "你输入" + name + "的值长度不对";
                IsSuc = false;
            }
            return IsSuc;
        }

        #region 成员变量
        private System.ComponentModel.IContainer components = null;
        private Button btnAdd;
        private Button btnExit;
        private DataGridView dataGridView1;
        private GeneralClass generalClass;
        private Feature feature;
        /// <summary>
        /// m_AttributesNames is null under the GeneralClass constructor, and m_Length and m_types
        /// are set only by the table constructor.
        /// </summary>
        private string[] m_AttributesNames;
        private string[] m_Length;
        private string[] m_types;
        private DataGridViewTextBoxColumn Column1;
        private DataGridViewTextBoxColumn Column2;
        /// <summary>
        /// One flag per attribute name, set once its value has been written, so later OK clicks
        /// skip writing it.
        /// </summary>
        private bool[] IsWrited;
        #endregion

        #region 释放资源
        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            // Releases the designer's component container before the base form disposes its
            // controls.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Windows 窗体设计器生成的代码
        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.btnAdd = new System.Windows.Forms.Button();
            this.btnExit = new System.Windows.Forms.Button();
            this.dataGridView1 = new System.Windows.Forms.DataGridView();
            this.Column1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.SuspendLayout();
            // 
            // btnAdd
            // 
            this.btnAdd.Location = new System.Drawing.Point(165, 312);

            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(60, 23);
            this.btnAdd.TabIndex = 4;
            this.btnAdd.Text = "确定";
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // btnExit
            // 
            this.btnExit.Location = new System.Drawing.Point(237, 312);

            this.btnExit.Name = "btnExit";
            this.btnExit.Size = new System.Drawing.Size(57, 23);
            this.btnExit.TabIndex = 5;
            this.btnExit.Text = "取消";
            this.btnExit.UseVisualStyleBackColor = true;
            this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
            //
            // dataGridView1
            // 
            this.dataGridView1.BackgroundColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.dataGridView1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView1.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Column1,
            this.Column2});

            this.dataGridView1.Location = new System.Drawing.Point(0, -1);
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.RowHeadersVisible = false;
            this.dataGridView1.RowTemplate.Height = 23;
            this.dataGridView1.Size = new System.Drawing.Size(294, 298);
            this.dataGridView1.TabIndex = 6;

            // 
            // Column1
            // 
            this.Column1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.Column1.HeaderText = "属性名称";
            this.Column1.Name = "Column1";
            this.Column1.ReadOnly = true;
            // 
            // Column2
            // 
            this.Column2.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.Column2.HeaderText = "属性值";
            this.Column2.Name = "Column2";
            // 
            // Attributes
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(300, 343);
            this.ControlBox = false;
            this.Controls.Add(this.dataGridView1);
            this.Controls.Add(this.btnExit);
            this.Controls.Add(this.btnAdd);
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(308, 370);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(308, 370);
            this.Name = "Attributes";
            this.ShowInTaskbar = false;
            this.Text = "添加特征属性值";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.Attributes_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }
}

/*
 * Plain data for thematic maps: a rule kind, legend names and colors, and per-kind value fields.
 * ThemeMap ties a rule to filter conditions and attribute field names, and nothing here applies
 * the rules.
 */
using System.Drawing;
using TALDANEX.Entities.ConditionEntity;

namespace TALDANEX.Map.Legend
{
    /// <summary>
    /// 专题规则的类型:按值、按范围、分级、随机
    /// </summary>
    public enum THEMERULETYPES
    {
        TheValue,
        TheRange,
        TheGrade,
        TheRandom
    }

    /// <summary>
    /// 专题规则
    /// </summary>
    public class ThemeRules
    {
        private THEMERULETYPES m_ThemeRuleType;

        public ThemeRules(THEMERULETYPES themeRuleType)
        {
            m_ThemeRuleType = themeRuleType;
        }

        /// <summary>
        /// Fixed by each subclass constructor, so a reader can switch on it and cast to the
        /// matching rule class.
        /// </summary>
        public THEMERULETYPES ThemeRuleType
        {
            get { return m_ThemeRuleType; }
        }

        /// <summary>图例中各项的名称</summary>
        public string[] Names = new string[0];

        /// <summary>图例中各项的颜色</summary>
        public Color[] Colors = new Color[0];
    }

    /// <summary>
    /// 按值着色:属性值等于 Value[j] 时用 Colors[j]
    /// </summary>
    public class ThemeByValueRule : ThemeRules
    {
        public ThemeByValueRule() : base(THEMERULETYPES.TheValue) { }

        /// <summary>
        /// Read by index alongside Colors; like the other arrays here, it starts empty rather than
        /// null.
        /// </summary>
        public string[] Value = new string[0];
    }

    /// <summary>
    /// 按范围着色:MinValue[j] 不大于属性值且属性值小于 MaxValue[j] 时用 Colors[j]
    /// </summary>
    public class ThemeByRangRule : ThemeRules
    {
        public ThemeByRangRule() : base(THEMERULETYPES.TheRange) { }

        /// <summary>
        /// MinValue[j] and MaxValue[j] together bound the band that gets Colors[j].
        /// </summary>
        public double[] MinValue = new double[0];
        public double[] MaxValue = new double[0];
    }

    /// <summary>
    /// 分级着色:从 MinColor 到 Maxcolor
    /// </summary>
    public class ThemeGradeRule : ThemeRules
    {
        public ThemeGradeRule() : base(THEMERULETYPES.TheGrade) { }

        public double MinValue;
        public double MaxValue;
        /// <summary>
        /// Both colors stay Color.Empty until set.
        /// </summary>
        public Color MinColor;
        public Color Maxcolor;
    }

    /// <summary>
    /// 专题图:满足条件的要素按规则着色
    /// </summary>
    public class ThemeMap
    {
        public string ThemeMapName;
        public bool Visible = true;
        /// <summary>
        /// Null until assigned, whereas Conditions starts as an empty set.
        /// </summary>
        public ThemeRules ThemeRules;
        public Conditions Conditions = new Conditions();

        /// <summary>用来查名称-值表的属性</summary>
        public string AttributeFieldName;

        /// <summary>查得的值写入要素的属性</summary>
        public string AttributeValueFieldName;
    }
}

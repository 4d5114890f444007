/*
 * Models query conditions in two forms: a Condition holding only a SQL where-clause, and a
 * SimpleCondition that compares one attribute with a value and can also be tested against a
 * Feature in memory. ConditionFactory writes a type code and then calls the condition's SaveBody,
 * which writes the base where-clause before any subclass fields. LoadCondition uses the code to
 * choose the class, and LoadBody then reads the same fields in the same order. ConditionConvert
 * turns a condition into SQL text, returning the where-clause for plain conditions and building a
 * clause from attribute, operator and value for simple ones.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using TALDANEX.Entities.BaseEntityClass;
using TALDANEX.Entities.FeatureEntity;

namespace TALDANEX.Entities.ConditionEntity
{
    /// <summary>
    /// 比较方式
    /// </summary>
    public enum CompareTypeEnum
    {
        /// <summary>
        /// Values 0 to 6 index the operator table in ConditionConvert and are stored as Int32 in
        /// streams, so reordering the members changes both.
        /// </summary>
        Equal,
        NotEqual,
        Greater,
        GreaterEqual,
        Less,
        LessEqual,
        Like,
        In
    }

    /// <summary>
    /// 条件：以 SQL 条件子句（WhereClause）表达，由数据库求值，对客户端的要素总是成立
    /// </summary>
    [Serializable]
    public class Condition
    {
        private string m_WhereClause;

        public string WhereClause
        {
            get { return m_WhereClause; }
            set { m_WhereClause = value; }
        }

        public virtual bool Validate(Feature aFeature)
        {
            // A plain condition is not evaluated on the client, so it accepts every feature.
            return true;
        }

        internal virtual void SaveBody(TALDANEXEncodingWriter writer)
        {
            writer.WriteAnsiString(m_WhereClause);
        }

        internal virtual void LoadBody(TALDANEXEncodingReader reader)
        {
            m_WhereClause = reader.ReadAnsiString();
        }
    }

    /// <summary>
    /// 简单条件：要素的属性 AttrName 与 Value 按 CompareOperator 比较；In 时 Value 为数组
    /// </summary>
    [Serializable]
    public class SimpleCondition : Condition
    {
        public string AttrName;
        public string MetaClassName;
        public CompareTypeEnum CompareOperator;
        public object Value;

        public override bool Validate(Feature aFeature)
        {
            object attrValue = aFeature.GetAttrByName(AttrName);
            // For In, Value must be an Array; the attribute matches if it compares equal to any
            // element, so an empty array matches nothing.
            if (CompareOperator == CompareTypeEnum.In)
            {
                foreach (object item in (Array)Value)
                {
                    if (Compare(attrValue, item) == 0)
                        return true;
                }
                return false;
            }
            if (CompareOperator == CompareTypeEnum.Like)
            {
                // Builds an anchored regex from the SQL pattern; Regex.Escape leaves % and _ as
                // they are, so they become .* and . afterwards. E.g. "Ab%" gives ^Ab.*$, which
                // matches "Abc" but not "xAb"; matching is case-sensitive.
                string pattern = "^" + Regex.Escape(Convert.ToString(Value, CultureInfo.InvariantCulture)).Replace("%", ".*").Replace("_", ".") + "$";
                return Regex.IsMatch(Convert.ToString(attrValue, CultureInfo.InvariantCulture), pattern, RegexOptions.Singleline);
            }
            // The ordering operators share one comparison result; the default branch serves
            // LessEqual.
            int result = Compare(attrValue, Value);
            switch (CompareOperator)
            {
                case CompareTypeEnum.Equal: return result == 0;
                case CompareTypeEnum.NotEqual: return result != 0;
                case CompareTypeEnum.Greater: return result > 0;
                case CompareTypeEnum.GreaterEqual: return result >= 0;
                case CompareTypeEnum.Less: return result < 0;
                default: return result <= 0;
            }
        }

        /// <summary>
        /// 两值都能转为数值时按数值比较，否则按文本比较
        /// </summary>
        private static int Compare(object a, object b)
        {
            // Both sides become invariant text first, so null turns into an empty string and takes
            // the text path.
            string sa = Convert.ToString(a, CultureInfo.InvariantCulture);
            string sb = Convert.ToString(b, CultureInfo.InvariantCulture);
            double da, db;
            // Numeric only when both parse; e.g. "10" against "9" compares 10 > 9, while "10"
            // against "9a" falls to ordinal text order, where "10" is smaller.
            if (double.TryParse(sa, NumberStyles.Float, CultureInfo.InvariantCulture, out da) &&
                double.TryParse(sb, NumberStyles.Float, CultureInfo.InvariantCulture, out db))
                return da.CompareTo(db);
            return string.CompareOrdinal(sa, sb);
        }

        internal override void SaveBody(TALDANEXEncodingWriter writer)
        {
            // Base fields come first, so the stream holds the where-clause, AttrName,
            // MetaClassName, the operator as Int32 and then the value as a variant.
            base.SaveBody(writer);
            writer.WriteAnsiString(AttrName);
            writer.WriteAnsiString(MetaClassName);
            writer.Write((int)CompareOperator);
            // The value goes through the variant adapter onto the same underlying stream, directly
            // after the operator.
            OleVariantAdapter.SaveVariantToStream_Condition(writer.BaseStream, Value);
        }

        internal override void LoadBody(TALDANEXEncodingReader reader)
        {
            base.LoadBody(reader);
            AttrName = reader.ReadAnsiString();
            MetaClassName = reader.ReadAnsiString();
            CompareOperator = (CompareTypeEnum)reader.ReadInt32();
            Value = OleVariantAdapter.ReadVariantFromStream_Condition(reader.BaseStream);
        }
    }

    /// <summary>
    /// 条件的列表
    /// </summary>
    [Serializable]
    public class Conditions
    {
        private List<Condition> m_Conditions = new List<Condition>();

        public void Add(Condition aCondition)
        {
            m_Conditions.Add(aCondition);
        }

        public int Count
        {
            get { return m_Conditions.Count; }
        }

        public Condition this[int Index]
        {
            get { return m_Conditions[Index]; }
        }
    }

    /// <summary>
    /// 条件与字节流之间的转换：Int32 类型码（null 为 0，Condition 为 1，SimpleCondition 为 2）后跟条件内容
    /// </summary>
    public class ConditionFactory
    {
        public ConditionFactory()
        {
        }

        public static void SaveCondition(Stream AStream, Condition aCondition)
        {
            TALDANEXEncodingWriter writer = new TALDANEXEncodingWriter(AStream);
            // Codes: 0 for null, 2 for SimpleCondition and any class derived from it, 1 for any
            // other Condition.
            writer.Write(aCondition == null ? 0 : (aCondition is SimpleCondition ? 2 : 1));
            if (aCondition != null)
                aCondition.SaveBody(writer);
        }

        public static Condition LoadCondition(Stream AStream)
        {
            TALDANEXEncodingReader reader = new TALDANEXEncodingReader(AStream);
            int type = reader.ReadInt32();
            // Any code other than 0 or 2 builds a plain Condition.
            Condition aCondition = type == 0 ? null : (type == 2 ? new SimpleCondition() : new Condition());
            if (aCondition != null)
                aCondition.LoadBody(reader);
            return aCondition;
        }
    }

    /// <summary>
    /// 把条件转为 SQL 条件子句；字符串值加单引号，其中的单引号成对
    /// </summary>
    public class ConditionConvert
    {
        public ConditionConvert()
        {
        }

        public string ConditionToString(Condition aCondition)
        {
            SimpleCondition simple = aCondition as SimpleCondition;
            // A plain condition returns its stored where-clause unchanged.
            if (simple == null)
                return aCondition.WhereClause;
            if (simple.CompareOperator == CompareTypeEnum.In)
            {
                StringBuilder sb = new StringBuilder();
                foreach (object item in (Array)simple.Value)
                    sb.Append(sb.Length == 0 ? "" : ",").Append(ToSqlValue(item));
                return simple.AttrName + " in (" + sb + ")";
            }
            // Indexed by the operator's numeric value, so this table must stay in step with
            // CompareTypeEnum; In never reaches it. E.g. Equal on Name with "O'Neil" gives
            // Name='O''Neil'.
            string[] operators = { "=", "<>", ">", ">=", "<", "<=", " like " };
            return simple.AttrName + operators[(int)simple.CompareOperator] + ToSqlValue(simple.Value);
        }

        private static string ToSqlValue(object Value)
        {
            // Only strings are quoted, with each single quote doubled; other values use invariant
            // text, so 1.5 becomes 1.5 and null becomes an empty string.
            if (Value is string)
                return "'" + ((string)Value).Replace("'", "''") + "'";
            return Convert.ToString(Value, CultureInfo.InvariantCulture);
        }
    }
}

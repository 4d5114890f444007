/*
 * Converts database column values, which may be null or DBNull, into the CLR types of entity
 * attributes, using a fixed default for missing values and the invariant culture for conversions.
 * ToAttrValue chooses the typed helper from the attribute type.
 */
using System;
using System.Globalization;
using TALDANEX.Entities.DataClass;

namespace TALDANEX.Entities.BaseEntityClass
{
    /// <summary>
    /// 把数据库读出的值（可能为 DBNull）转换为实体字段的类型
    /// </summary>
    public static class VarDataReader
    {
        private static bool IsNull(object Value)
        {
            // Null and DBNull.Value are treated alike, so every converter maps both to its
            // default.
            return Value == null || Value is DBNull;
        }

        public static string ToString(object Value)
        {
            return IsNull(Value) ? string.Empty : Convert.ToString(Value, CultureInfo.InvariantCulture);
        }

        public static int ToInt(object Value)
        {
            return IsNull(Value) ? 0 : Convert.ToInt32(Value, CultureInfo.InvariantCulture);
        }

        public static double ToDouble(object Value)
        {
            return IsNull(Value) ? 0 : Convert.ToDouble(Value, CultureInfo.InvariantCulture);
        }

        public static bool ToBool(object Value)
        {
            if (IsNull(Value))
                return false;
            if (Value is string)
            {
                bool result;
                // Strings first try "true" or "false" in any case; other strings such as "1" fall
                // through to the numeric test, and text that is neither throws FormatException.
                if (bool.TryParse((string)Value, out result))
                    return result;
            }
            // Non-string values count as true when nonzero, e.g. 2 or -1.0.
            return Convert.ToDouble(Value, CultureInfo.InvariantCulture) != 0;
        }

        /// <summary>
        /// 按属性类型转换；二进制属性为 null 时返回 null
        /// </summary>
        public static object ToAttrValue(object Value, AttrTypeEnum AttrType)
        {
            switch (AttrType)
            {
                case AttrTypeEnum.atInteger:
                    return ToInt(Value);
                case AttrTypeEnum.atDouble:
                    return ToDouble(Value);
                case AttrTypeEnum.atBoolean:
                    return ToBool(Value);
                case AttrTypeEnum.atDate:
                    // Missing dates become DateTime.MinValue rather than null.
                    return IsNull(Value) ? DateTime.MinValue : Convert.ToDateTime(Value, CultureInfo.InvariantCulture);
                case AttrTypeEnum.atBlob:
                    // Blob values pass through unchanged; the check only turns DBNull into null.
                    return IsNull(Value) ? null : Value;
                default:
                    // atText, and any value outside the listed cases, becomes a string.
                    return ToString(Value);
            }
        }
    }
}

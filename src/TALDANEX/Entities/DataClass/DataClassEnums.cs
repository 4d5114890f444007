/*
 * Declares the numeric codes for attribute data types, attribute-to-class relations, meta-class
 * kinds and simple-class payload kinds; several members are aliases that share a value with a main
 * member.
 */
using System;

namespace TALDANEX.Entities.DataClass
{
    /// <summary>
    /// 属性的数据类型（数值存于元数据表中）。String 与 atText 是同一类型
    /// </summary>
    public enum AttrTypeEnum
    {
        /// <summary>
        /// VarDataReader.ToAttrValue switches on these values and treats atText, or any value not
        /// listed, as text.
        /// </summary>
        atText = 0,
        String = atText,
        atInteger = 1,
        atDouble = 2,
        atBoolean = 3,
        atDate = 4,
        atBlob = 5
    }
}

namespace TALDANEX.Entities.DataClass
{
    /// <summary>
    /// 属性与所属类的关系。各服务用不同的名字称呼同一种关系，别名与主名取同一值：
    /// 普通属性列（Normal、ctLink、PropertyClass、Relation），
    /// 引用另一个类的属性（Association、ctTag），以二进制存储的复合属性（Complex、REF_CLASS_TYPE_BLOB）
    /// </summary>
    public enum RefClassTypeEnum
    {
        Normal = 0,
        /// <summary>
        /// Aliases compare equal to their main member, so code reading the value cannot tell which
        /// name was used.
        /// </summary>
        ctLink = Normal,
        PropertyClass = Normal,
        Relation = Normal,
        Association = 1,
        ctTag = Association,
        Complex = 2,
        REF_CLASS_TYPE_BLOB = Complex
    }

    /// <summary>
    /// 元类的种类：一般类、以二进制存于属性中的简单类（ImageFile）、枚举类
    /// </summary>
    public enum ClassTypeEnum
    {
        CommonClass = 0,
        ImageFile = 1,
        ctEnum = 2
    }

    /// <summary>
    /// 简单类所存对象的种类，决定用哪个工厂从字节重建对象
    /// </summary>
    public enum SimpleTypeEnum
    {
        /// <summary>
        /// None is 0, so a field left at its default value means no payload kind.
        /// </summary>
        None = 0,
        Geometry = 1,
        Style = 2,
        Condition = 3,
        Symbol = 4
    }
}

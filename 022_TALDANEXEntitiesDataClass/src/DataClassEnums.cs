using System;

namespace TALDANEX.Entities.DataClass
{
    /// <summary>
    /// 属性的数据类型（数值存于元数据表中）。String 与 atText 是同一类型
    /// </summary>
    public enum AttrTypeEnum
    {
        atText = 0,
        String = atText,
        atInteger = 1,
        atDouble = 2,
        atBoolean = 3,
        atDate = 4,
        atBlob = 5
    }
}

/*
 * Turns an indirect style, which holds only a style name, into bytes and back: SaveStyle writes
 * the name as one ANSI string and LoadStyle reads one into a new object, so the two must be paired
 * at the same stream position.
 */
using System;
using System.IO;
using TALDANEX.Entities.BaseEntityClass;

namespace TALDANEX.Entities.IndirectStyles
{
    /// <summary>
    /// 间接样式：按名字引用样式库中的样式
    /// </summary>
    [Serializable]
    public class IndirectStyle
    {
        public string StyleName;
    }

    /// <summary>
    /// 间接样式与字节流之间的转换：ANSI 样式名
    /// </summary>
    public class IndirectStyleFactory
    {
        public IndirectStyleFactory()
        {
        }

        public IndirectStyle LoadStyle(Stream AStream)
        {
            IndirectStyle aStyle = new IndirectStyle();
            aStyle.StyleName = new TALDANEXEncodingReader(AStream).ReadAnsiString();
            return aStyle;
        }

        public void SaveStyle(Stream AStream, IndirectStyle aStyle)
        {
            new TALDANEXEncodingWriter(AStream).WriteAnsiString(aStyle.StyleName);
        }
    }
}

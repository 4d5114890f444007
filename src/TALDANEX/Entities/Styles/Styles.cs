/*
 * Defines the drawing styles of map features and their byte layout. Every style carries a version
 * and a shared block of general properties. Point and composite styles add a symbol block and text
 * styles add a text block, while linear and area styles carry the general block only. StyleFactory
 * writes an Int32 type code before the body; on reading, it uses that code to pick the class whose
 * LoadBody reads the rest. Each Save and Load pair must therefore list its fields in the same
 * order with the same types, and Clone reuses this round trip to copy a style.
 */
using System;
using System.Drawing;
using System.IO;
using TALDANEX.Entities.BaseEntityClass;

namespace TALDANEX.Entities.Styles
{
    /// <summary>
    /// 样式类型。同一类型在各处有几个名字，别名与主名取同一值
    /// </summary>
    public enum StyleType
    {
        /// <summary>
        /// These five values are the codes written ahead of each style body. 0 is not a type: the
        /// factory writes it for a null style and reads it back as null.
        /// </summary>
        PointStyle = 1,
        LinearStyle = 2,
        AreaStyle = 3,
        TextStyle = 4,
        CompositeStyle = 5,
        /// <summary>
        /// The aliases add no new codes, because each compares equal to its main member, so the
        /// factory's switch handles them without extra cases; for example (int)StyleType.Polyline
        /// is 2.
        /// </summary>
        StylePoint = PointStyle,
        Linear = LinearStyle,
        LINEAR_STYLE = LinearStyle,
        Polyline = LinearStyle,
        StyleLine = LinearStyle,
        Area = AreaStyle,
        FillStyle = AreaStyle,
        Text = TextStyle
    }

    /// <summary>
    /// 文字绘制方式，各位表示文字四周描边（晕圈）的方向
    /// </summary>
    [Flags]
    public enum TextdrawMode
    {
        /// <summary>
        /// Apart from 0 every value is a single bit, so modes combine with |; TS_ALIGNLEFT |
        /// TS_ALIGNTOP is 40 and is stored as the Int32 40.
        /// </summary>
        NomalGauss = 0,
        TS_ALIGNBASELINE = 1,
        TS_ALIGNBOTTOM = 2,
        TS_ALIGNCENTER = 4,
        TS_ALIGNLEFT = 8,
        TS_ALIGNRIGHT = 16,
        TS_ALIGNTOP = 32,
        TS_ALIGNTOPLINE = 64,
        TS_ALIGNVCENTER = 128,
        TS_FRAME = 256,
        TS_KERN = 512,
        TS_OUTPUTTDF = 1024
    }

    /// <summary>
    /// 自定义线型：线型名与线型的缩放参数
    /// </summary>
    [Serializable]
    public class CustomLineStyle
    {
        /// <summary>
        /// DashScale, GapScale and LineStyleScale default to 1 and the two width fields to 0;
        /// GeneralStyleProperty.Load overwrites all six from the stream.
        /// </summary>
        public string LineStyleName;
        public double DashScale = 1;
        public double GapScale = 1;
        public double Endwith;
        public double StartWidth;
        public double LineStyleScale = 1;

        public CustomLineStyle()
        {
        }
    }

    /// <summary>
    /// 所有样式共有的属性
    /// </summary>
    [Serializable]
    public class GeneralStyleProperty
    {
        public Color Color = Color.Black;
        public Color FillColor = Color.White;
        public Color AColor = Color.Black;
        public Color AFillColor = Color.White;
        public Color FrameColor = Color.Black;
        public int LineStyle;
        public int LineWeight = 1;
        public int Level;
        public TextdrawMode TextDrawMode;
        /// <summary>
        /// This is separate from Style.Version: both are written, the style's version first and
        /// this one inside the general block.
        /// </summary>
        public int Version;
        public CustomLineStyle CustomLineStyle;

        internal void Save(TALDANEXEncodingWriter writer)
        {
            // The colors are stored as 32-bit ARGB ints, followed by the int fields, then a
            // boolean flag that says whether a custom line style block follows.
            writer.Write(Color.ToArgb());
            writer.Write(FillColor.ToArgb());
            writer.Write(AColor.ToArgb());
            writer.Write(AFillColor.ToArgb());
            writer.Write(FrameColor.ToArgb());
            writer.Write(LineStyle);
            writer.Write(LineWeight);
            writer.Write(Level);
            writer.Write((int)TextDrawMode);
            writer.Write(Version);
            // The flag lets a null CustomLineStyle round-trip as null; when it is true, the name
            // and five doubles follow in the order Load reads them.
            writer.WriteAnsiBoolean(CustomLineStyle != null);
            if (CustomLineStyle != null)
            {
                writer.WriteAnsiString(CustomLineStyle.LineStyleName);
                writer.Write(CustomLineStyle.DashScale);
                writer.Write(CustomLineStyle.GapScale);
                writer.Write(CustomLineStyle.Endwith);
                writer.Write(CustomLineStyle.StartWidth);
                writer.Write(CustomLineStyle.LineStyleScale);
            }
        }

        internal void Load(TALDANEXEncodingReader reader)
        {
            Color = Color.FromArgb(reader.ReadInt32());
            FillColor = Color.FromArgb(reader.ReadInt32());
            AColor = Color.FromArgb(reader.ReadInt32());
            AFillColor = Color.FromArgb(reader.ReadInt32());
            FrameColor = Color.FromArgb(reader.ReadInt32());
            LineStyle = reader.ReadInt32();
            LineWeight = reader.ReadInt32();
            Level = reader.ReadInt32();
            TextDrawMode = (TextdrawMode)reader.ReadInt32();
            Version = reader.ReadInt32();
            // The field is cleared first so that, when the stream says there is no custom line
            // style, one left over from an earlier Load or assignment is not kept.
            CustomLineStyle = null;
            if (reader.ReadAnsiBoolean())
            {
                CustomLineStyle = new CustomLineStyle();
                CustomLineStyle.LineStyleName = reader.ReadAnsiString();
                CustomLineStyle.DashScale = reader.ReadDouble();
                CustomLineStyle.GapScale = reader.ReadDouble();
                CustomLineStyle.Endwith = reader.ReadDouble();
                CustomLineStyle.StartWidth = reader.ReadDouble();
                CustomLineStyle.LineStyleScale = reader.ReadDouble();
            }
        }
    }

    /// <summary>
    /// 点样式（符号）的属性；Angle 为弧度
    /// </summary>
    [Serializable]
    public class PointStyleProperty
    {
        public string SymbolName;
        public double Angle;
        public double XScale = 1;
        public double YScale = 1;
        public double ZScale = 1;
        public bool ViewDependable;

        /// <summary>
        /// The layout is the symbol name as an ANSI string, then the angle and three scales as
        /// doubles, then the view-dependence flag; Load reads them back in the same order.
        /// </summary>
        internal void Save(TALDANEXEncodingWriter writer)
        {
            writer.WriteAnsiString(SymbolName);
            writer.Write(Angle);
            writer.Write(XScale);
            writer.Write(YScale);
            writer.Write(ZScale);
            writer.WriteAnsiBoolean(ViewDependable);
        }

        internal void Load(TALDANEXEncodingReader reader)
        {
            SymbolName = reader.ReadAnsiString();
            Angle = reader.ReadDouble();
            XScale = reader.ReadDouble();
            YScale = reader.ReadDouble();
            ZScale = reader.ReadDouble();
            ViewDependable = reader.ReadAnsiBoolean();
        }
    }

    /// <summary>
    /// 文字样式的属性；Angle 为弧度，TextHeight 与 TextHeightg 是同一个文字高度
    /// </summary>
    [Serializable]
    public class TextStyleProperty
    {
        public double Angle;
        public Color BKColor = Color.White;
        public string TextFont = "宋体";
        public double TextWidth;
        public double TextHeightg = 12;
        public double CharSpacing;
        public double LineSpacing;
        public double XOffset;
        public double YOffset;
        public bool ViewDependable;

        public double TextHeight
        {
            get { return TextHeightg; }
            set { TextHeightg = value; }
        }

        /// <summary>
        /// The height is written once, through TextHeightg, so the TextHeight property needs no
        /// bytes of its own.
        /// </summary>
        internal void Save(TALDANEXEncodingWriter writer)
        {
            writer.Write(Angle);
            writer.Write(BKColor.ToArgb());
            writer.WriteAnsiString(TextFont);
            writer.Write(TextWidth);
            writer.Write(TextHeightg);
            writer.Write(CharSpacing);
            writer.Write(LineSpacing);
            writer.Write(XOffset);
            writer.Write(YOffset);
            writer.WriteAnsiBoolean(ViewDependable);
        }

        internal void Load(TALDANEXEncodingReader reader)
        {
            Angle = reader.ReadDouble();
            BKColor = Color.FromArgb(reader.ReadInt32());
            TextFont = reader.ReadAnsiString();
            TextWidth = reader.ReadDouble();
            TextHeightg = reader.ReadDouble();
            CharSpacing = reader.ReadDouble();
            LineSpacing = reader.ReadDouble();
            XOffset = reader.ReadDouble();
            YOffset = reader.ReadDouble();
            ViewDependable = reader.ReadAnsiBoolean();
        }
    }

    /// <summary>
    /// 样式基类
    /// </summary>
    [Serializable]
    public abstract class Style
    {
        /// <summary>
        /// The object is created with the style and exposed read-only, so callers edit the general
        /// properties in place rather than replacing the object.
        /// </summary>
        private GeneralStyleProperty m_GeneralStyleProperties = new GeneralStyleProperty();
        private int m_Version;

        public GeneralStyleProperty GeneralStyleProperties
        {
            get { return m_GeneralStyleProperties; }
        }

        public int Version
        {
            get { return m_Version; }
            set { m_Version = value; }
        }

        /// <summary>
        /// Tells StyleFactory which code to write. It must match the case in CreateStyle that
        /// builds this class, or a saved style would load as another type or as null.
        /// </summary>
        internal abstract StyleType StyleType { get; }

        /// <summary>
        /// 深拷贝：经由 StyleFactory 的字节形式复制
        /// </summary>
        public Style Clone()
        {
            // The whole copy goes through bytes, so nothing is shared with the original, including
            // CustomLineStyle, because Load rebuilds each nested object.
            MemoryStream aStream = new MemoryStream();
            StyleFactory.SaveStyle(aStream, this);
            // Rewinds to the start so that LoadStyle reads the bytes just written rather than the
            // empty end of the stream.
            aStream.Position = 0;
            return StyleFactory.LoadStyle(aStream);
        }

        /// <summary>
        /// The base layout is the version, then the general block. Overrides must call this first
        /// and append their own block after it, as PointStyle does.
        /// </summary>
        internal virtual void SaveBody(TALDANEXEncodingWriter writer)
        {
            writer.Write(m_Version);
            m_GeneralStyleProperties.Save(writer);
        }

        /// <summary>
        /// Reads in exactly the order SaveBody writes. An override that read its own block before
        /// calling this would misread every field.
        /// </summary>
        internal virtual void LoadBody(TALDANEXEncodingReader reader)
        {
            m_Version = reader.ReadInt32();
            m_GeneralStyleProperties.Load(reader);
        }
    }

    [Serializable]
    public class PointStyle : Style
    {
        private PointStyleProperty m_PointStyleProperties = new PointStyleProperty();

        public PointStyleProperty pointStyleProperties
        {
            get { return m_PointStyleProperties; }
        }

        internal override StyleType StyleType
        {
            get { return StyleType.PointStyle; }
        }

        internal override void SaveBody(TALDANEXEncodingWriter writer)
        {
            base.SaveBody(writer);
            m_PointStyleProperties.Save(writer);
        }

        internal override void LoadBody(TALDANEXEncodingReader reader)
        {
            base.LoadBody(reader);
            m_PointStyleProperties.Load(reader);
        }
    }

    [Serializable]
    public class LinearStyle : Style
    {
        /// <summary>
        /// Linear and area styles add no fields, so their body is only the base layout.
        /// </summary>
        internal override StyleType StyleType
        {
            get { return StyleType.LinearStyle; }
        }
    }

    [Serializable]
    public class AreaStyle : Style
    {
        internal override StyleType StyleType
        {
            get { return StyleType.AreaStyle; }
        }
    }

    [Serializable]
    public class TextStyle : Style
    {
        private TextStyleProperty m_TextStyleProperties = new TextStyleProperty();

        public TextStyleProperty textStyleProperties
        {
            get { return m_TextStyleProperties; }
        }

        internal override StyleType StyleType
        {
            get { return StyleType.TextStyle; }
        }

        internal override void SaveBody(TALDANEXEncodingWriter writer)
        {
            base.SaveBody(writer);
            m_TextStyleProperties.Save(writer);
        }

        internal override void LoadBody(TALDANEXEncodingReader reader)
        {
            base.LoadBody(reader);
            m_TextStyleProperties.Load(reader);
        }
    }

    /// <summary>
    /// 复合样式：符号加线/面
    /// </summary>
    [Serializable]
    public class CompositeStyle : Style
    {
        /// <summary>
        /// Composite styles store the same point block as PointStyle, so their bytes differ only in
        /// the type code, 5 instead of 1.
        /// </summary>
        private PointStyleProperty m_PointStyleProperties = new PointStyleProperty();

        public PointStyleProperty pointStyleProperties
        {
            get { return m_PointStyleProperties; }
        }

        internal override StyleType StyleType
        {
            get { return StyleType.CompositeStyle; }
        }

        internal override void SaveBody(TALDANEXEncodingWriter writer)
        {
            base.SaveBody(writer);
            m_PointStyleProperties.Save(writer);
        }

        internal override void LoadBody(TALDANEXEncodingReader reader)
        {
            base.LoadBody(reader);
            m_PointStyleProperties.Load(reader);
        }
    }

    /// <summary>
    /// 样式与字节流之间的转换：Int32 样式类型码（null 为 0）后跟样式内容
    /// </summary>
    public class StyleFactory
    {
        public StyleFactory()
        {
        }

        /// <summary>
        /// Builds an empty style for a stored code; 0 and any code outside 1 to 5 give null.
        /// </summary>
        private static Style CreateStyle(StyleType aType)
        {
            switch (aType)
            {
                case StyleType.PointStyle: return new PointStyle();
                case StyleType.LinearStyle: return new LinearStyle();
                case StyleType.AreaStyle: return new AreaStyle();
                case StyleType.TextStyle: return new TextStyle();
                case StyleType.CompositeStyle: return new CompositeStyle();
                default: return null;
            }
        }

        public static void SaveStyle(Stream AStream, Style aStyle)
        {
            TALDANEXEncodingWriter writer = new TALDANEXEncodingWriter(AStream);
            // A null style is written as the single Int32 0 with no body; any other style is
            // written as its type code followed by its body.
            writer.Write(aStyle == null ? 0 : (int)aStyle.StyleType);
            if (aStyle != null)
                aStyle.SaveBody(writer);
        }

        public static Style LoadStyle(Stream AStream)
        {
            TALDANEXEncodingReader reader = new TALDANEXEncodingReader(AStream);
            // Trace: bytes starting with 4 build a TextStyle, whose LoadBody reads the version,
            // the general block and the text block; a leading 0 returns null and reads nothing
            // more.
            Style aStyle = CreateStyle((StyleType)reader.ReadInt32());
            if (aStyle != null)
                aStyle.LoadBody(reader);
            return aStyle;
        }
    }
}

namespace TALDANEX.Entities.Styles.SymbolLibUnit
{
}

namespace TALDANEX.Entities.StyleEntities
{
}

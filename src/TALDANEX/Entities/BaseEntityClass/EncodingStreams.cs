/*
 * Provides binary writers and readers that replace BinaryWriter's 7-bit string length prefix with
 * a fixed Int32 prefix. The ANSI pair counts bytes in code page 936, while UnicodeWriter counts
 * UTF-16 characters. The TALDANEX pair adds only named wrappers over these overrides plus an Int16
 * boolean form, and each reader decodes the layout of the writer it is paired with.
 */
using System;
using System.IO;
using System.Text;

namespace TALDANEX.Entities.BaseEntityClass
{
    /// <summary>
    /// 以 ANSI（GB2312，代码页936）写字符串的写入器：Int32 字节数后跟字符串字节，空串与 null 都写为 0。
    /// 布尔值写一个字节。
    /// </summary>
    public class AnsiEncodingWriter : BinaryWriter
    {
        /// <summary>
        /// Shared by the writer and AnsiEncodingReader, so both directions use the same code page.
        /// </summary>
        internal static readonly Encoding AnsiEncoding = Encoding.GetEncoding(936);

        public AnsiEncodingWriter(Stream AStream)
            : base(AStream)
        {
        }

        public override void Write(string value)
        {
            byte[] bytes = AnsiEncoding.GetBytes(value ?? string.Empty);
            // The prefix is the encoded byte count, not the character count; e.g. "ab" writes 02
            // 00 00 00 61 62.
            base.Write(bytes.Length);
            base.Write(bytes);
        }
    }

    /// <summary>
    /// 读 AnsiEncodingWriter 写出的数据
    /// </summary>
    public class AnsiEncodingReader : BinaryReader
    {
        public AnsiEncodingReader(Stream AStream)
            : base(AStream)
        {
        }

        public override string ReadString()
        {
            int count = ReadInt32();
            // Null and empty strings both come back as an empty string, since both were written
            // with a zero count.
            return AnsiEncodingWriter.AnsiEncoding.GetString(ReadBytes(count));
        }
    }

    /// <summary>
    /// 平台实体的写入器：ANSI 字符串，ANSI 布尔（一个字节），Unicode 布尔（Int16，真为 -1）
    /// </summary>
    public class TALDANEXEncodingWriter : AnsiEncodingWriter
    {
        public TALDANEXEncodingWriter(Stream AStream)
            : base(AStream)
        {
        }

        public void WriteAnsiString(string value)
        {
            Write(value);
        }

        public void WriteAnsiBoolean(bool value)
        {
            // Resolves to BinaryWriter.Write(bool), which writes one byte, 0 or 1, because only
            // the string overload is replaced.
            Write(value);
        }

        public void WriteUnicodeBoolean(bool value)
        {
            // True is written as -1 (FF FF) and false as 0; ReadUnicodeBoolean treats any nonzero
            // Int16 as true.
            Write((short)(value ? -1 : 0));
        }
    }

    /// <summary>
    /// 读 TALDANEXEncodingWriter 写出的数据
    /// </summary>
    public class TALDANEXEncodingReader : AnsiEncodingReader
    {
        public TALDANEXEncodingReader(Stream AStream)
            : base(AStream)
        {
        }

        public string ReadAnsiString()
        {
            return ReadString();
        }

        public bool ReadAnsiBoolean()
        {
            return ReadBoolean();
        }

        public bool ReadUnicodeBoolean()
        {
            return ReadInt16() != 0;
        }
    }

    /// <summary>
    /// 以 Unicode（UTF-16）写字符串的写入器：Int32 字符数后跟字符
    /// </summary>
    public class UnicodeWriter : BinaryWriter
    {
        public UnicodeWriter(Stream AStream)
            : base(AStream)
        {
        }

        public override void Write(string value)
        {
            string s = value ?? string.Empty;
            // The prefix counts characters, so a reader must take twice that many bytes; e.g. "ab"
            // writes 02 00 00 00 and then 4 bytes.
            base.Write(s.Length);
            base.Write(Encoding.Unicode.GetBytes(s));
        }
    }
}

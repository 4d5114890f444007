/*
 * Encodes one .NET value as an Int16 variant type code followed by its payload, and decodes it
 * back, recursing for arrays of variants. WriteVariant picks the code from the runtime type,
 * testing byte[] before other arrays and handling int together with any enum; ReadVariant switches
 * on the code after first checking the array bit. Both public methods wrap the stream in a new
 * BinaryWriter or BinaryReader on each call, so a value can sit between data written by other
 * writers on the same stream. Some types come back changed: an enum returns as int, and any array
 * other than byte[] or string[] returns as object[].
 */
using System;
using System.IO;
using System.Text;

namespace TALDANEX.Entities.BaseEntityClass
{
    /// <summary>
    /// 把一个 OLE VARIANT 形式的值写入流并读回：Int16 类型码（VT_xxx）后跟值。
    /// 字符串为 Int32 字符数后跟 UTF-16 字符；数组（VT_ARRAY|元素类型）为 Int32 元素个数后跟各元素。
    /// </summary>
    public static class OleVariantAdapter
    {
        /// <summary>
        /// The codes follow the OLE VARIANT type numbers; VT_ARRAY is a flag OR-ed with the element
        /// code, e.g. VT_ARRAY | VT_BSTR is 0x2008.
        /// </summary>
        private const short VT_EMPTY = 0, VT_NULL = 1, VT_I2 = 2, VT_I4 = 3, VT_R4 = 4, VT_R8 = 5, VT_DATE = 7,
            VT_BSTR = 8, VT_BOOL = 11, VT_VARIANT = 12, VT_DECIMAL = 14, VT_I1 = 16, VT_UI1 = 17, VT_UI2 = 18,
            VT_UI4 = 19, VT_I8 = 20, VT_UI8 = 21, VT_ARRAY = 0x2000;

        public static void SaveVariantToStream_Condition(Stream AStream, object Value)
        {
            BinaryWriter writer = new BinaryWriter(AStream, Encoding.Unicode);
            WriteVariant(writer, Value);
        }

        public static object ReadVariantFromStream_Condition(Stream AStream)
        {
            BinaryReader reader = new BinaryReader(AStream, Encoding.Unicode);
            return ReadVariant(reader);
        }

        private static void WriteVariant(BinaryWriter writer, object Value)
        {
            // Null maps to VT_EMPTY and DBNull to VT_NULL; neither carries a payload, and
            // ReadVariant returns null and DBNull.Value for them.
            if (Value == null)
                writer.Write(VT_EMPTY);
            else if (Value is DBNull)
                writer.Write(VT_NULL);
            else if (Value is byte[])
            {
                byte[] bytes = (byte[])Value;
                // Checked before the general Array branch because byte[] is also an Array; the
                // bytes are written raw as 0x2011, the count, then the bytes.
                writer.Write((short)(VT_ARRAY | VT_UI1));
                writer.Write(bytes.Length);
                writer.Write(bytes);
            }
            else if (Value is Array)
            {
                Array items = (Array)Value;
                // String arrays store each element as a bare string. Every other array type uses
                // 0x200C and writes each element as a full variant, e.g. int[] {1, 2} becomes
                // 0x200C, 2, then (3, 1) and (3, 2).
                writer.Write((short)(VT_ARRAY | (Value is string[] ? VT_BSTR : VT_VARIANT)));
                writer.Write(items.Length);
                foreach (object item in items)
                {
                    if (Value is string[])
                        WriteString(writer, (string)item);
                    else
                        WriteVariant(writer, item);
                }
            }
            else if (Value is string) { writer.Write(VT_BSTR); WriteString(writer, (string)Value); }
            else if (Value is bool) { writer.Write(VT_BOOL); writer.Write((short)((bool)Value ? -1 : 0)); }
            else if (Value is short) { writer.Write(VT_I2); writer.Write((short)Value); }
            else if (Value is int || Value is Enum) { writer.Write(VT_I4); writer.Write(Convert.ToInt32(Value)); }
            else if (Value is float) { writer.Write(VT_R4); writer.Write((float)Value); }
            else if (Value is double) { writer.Write(VT_R8); writer.Write((double)Value); }
            else if (Value is DateTime) { writer.Write(VT_DATE); writer.Write(((DateTime)Value).ToOADate()); }
            else if (Value is decimal) { writer.Write(VT_DECIMAL); writer.Write((decimal)Value); }
            else if (Value is sbyte) { writer.Write(VT_I1); writer.Write((sbyte)Value); }
            else if (Value is byte) { writer.Write(VT_UI1); writer.Write((byte)Value); }
            else if (Value is ushort) { writer.Write(VT_UI2); writer.Write((ushort)Value); }
            else if (Value is uint) { writer.Write(VT_UI4); writer.Write((uint)Value); }
            else if (Value is long) { writer.Write(VT_I8); writer.Write((long)Value); }
            else if (Value is ulong) { writer.Write(VT_UI8); writer.Write((ulong)Value); }
            else
                throw new ArgumentException("不支持的VARIANT类型: " + Value.GetType().FullName);
        }

        private static object ReadVariant(BinaryReader reader)
        {
            short vt = reader.ReadInt16();
            // The array flag is tested before the scalar switch, so any code with 0x2000 set is
            // read as an array, whatever its element code.
            if ((vt & VT_ARRAY) != 0)
            {
                int count = reader.ReadInt32();
                short elementType = (short)(vt & ~VT_ARRAY);
                // Only UI1 and BSTR elements have compact forms; any other element code is read as
                // a sequence of nested variants into an object[].
                if (elementType == VT_UI1)
                    return reader.ReadBytes(count);
                if (elementType == VT_BSTR)
                {
                    string[] strings = new string[count];
                    for (int i = 0; i < count; i++)
                        strings[i] = ReadString(reader);
                    return strings;
                }
                object[] items = new object[count];
                for (int i = 0; i < count; i++)
                    items[i] = ReadVariant(reader);
                return items;
            }
            switch (vt)
            {
                case VT_EMPTY: return null;
                case VT_NULL: return DBNull.Value;
                case VT_BSTR: return ReadString(reader);
                // Any nonzero Int16 reads as true, not only -1.
                case VT_BOOL: return reader.ReadInt16() != 0;
                case VT_I2: return reader.ReadInt16();
                case VT_I4: return reader.ReadInt32();
                case VT_R4: return reader.ReadSingle();
                case VT_R8: return reader.ReadDouble();
                case VT_DATE: return DateTime.FromOADate(reader.ReadDouble());
                case VT_DECIMAL: return reader.ReadDecimal();
                case VT_I1: return reader.ReadSByte();
                case VT_UI1: return reader.ReadByte();
                case VT_UI2: return reader.ReadUInt16();
                case VT_UI4: return reader.ReadUInt32();
                case VT_I8: return reader.ReadInt64();
                case VT_UI8: return reader.ReadUInt64();
                default:
                    // Reached for unknown codes, and also for codes such as VT_VARIANT that are
                    // only handled as array element types.
                    throw new InvalidDataException("非法的VARIANT类型码: " + vt);
            }
        }

        private static void WriteString(BinaryWriter writer, string Value)
        {
            string s = Value ?? string.Empty;
            // The prefix is the UTF-16 character count, so ReadString reads count * 2 bytes; null
            // is written as empty and reads back as an empty string.
            writer.Write(s.Length);
            writer.Write(Encoding.Unicode.GetBytes(s));
        }

        private static string ReadString(BinaryReader reader)
        {
            int count = reader.ReadInt32();
            return Encoding.Unicode.GetString(reader.ReadBytes(count * 2));
        }
    }
}

/*
 * Keeps a name-to-value bag as two parallel lists, where index i of m_Names and index i of
 * m_Values belong to the same property, and names are matched ignoring case with the invariant
 * culture. Lookups go through IndexOf, a linear scan, so SetValueByName updates a value in place
 * or appends a new entry, and GetValueByName returns null for an absent name. The same contents
 * can be copied out as arrays, rendered as XML text, or written to a stream in three binary
 * layouts. Each Load method clears both lists and reads back only the layout its matching Save
 * method wrote.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;

namespace TALDANEX.Entities.BaseEntityClass
{
    /// <summary>
    /// 自定义属性：按名字（不区分大小写）存取的一组值，实体中没有字段对应的属性存在这里。
    /// </summary>
    [Serializable]
    public class CustomProperties
    {
        /// <summary>
        /// Parallel to m_Values: every method adds to or clears both lists together, so the indexes
        /// stay aligned.
        /// </summary>
        private List<string> m_Names = new List<string>();
        private List<object> m_Values = new List<object>();

        public CustomProperties()
        {
        }

        /// <summary>
        /// Returns the first index whose name equals Name ignoring case, or -1 if there is none;
        /// e.g. with names {"Width"}, IndexOf("WIDTH") gives 0.
        /// </summary>
        private int IndexOf(string Name)
        {
            for (int i = 0; i < m_Names.Count; i++)
            {
                if (string.Compare(m_Names[i], Name, true, CultureInfo.InvariantCulture) == 0)
                    return i;
            }
            return -1;
        }

        /// <summary>
        /// 设定属性名，原有的属性全部清除，新属性的值为 null
        /// </summary>
        public void SetPropertyNames(string[] Names)
        {
            m_Names.Clear();
            m_Values.Clear();
            if (Names == null)
                return;
            foreach (string name in Names)
            {
                // Names are added as given, without IndexOf, so a repeated name yields two entries
                // and later lookups only reach the first one.
                m_Names.Add(name);
                m_Values.Add(null);
            }
        }

        public void GetPropertyNames(ref string[] Names)
        {
            // Returns a new array, so changing the caller's array does not rename the stored
            // properties.
            Names = m_Names.ToArray();
        }

        /// <summary>
        /// 设置属性值；没有这个名字的属性时添加一个
        /// </summary>
        public void SetValueByName(string Name, object Value)
        {
            int index = IndexOf(Name);
            if (index == -1)
            {
                // A new name keeps the spelling given here; a later set using other casing updates
                // the value but not the stored name.
                m_Names.Add(Name);
                m_Values.Add(Value);
            }
            else
                m_Values[index] = Value;
        }

        /// <summary>
        /// 取属性值；没有这个名字的属性时返回 null
        /// </summary>
        public object GetValueByName(string Name)
        {
            int index = IndexOf(Name);
            return index == -1 ? null : m_Values[index];
        }

        /// <summary>
        /// 全部属性，形如 object[] { string[] 属性名, object[] 属性值 }
        /// </summary>
        public object GetProperties()
        {
            // Both arrays are taken in the same order, so names[i] pairs with values[i]; the value
            // objects themselves are shared, not cloned.
            return new object[] { m_Names.ToArray(), m_Values.ToArray() };
        }

        /// <summary>
        /// 以 GetProperties 的形式替换全部属性；null 清除全部属性
        /// </summary>
        public void SetProperties(object Properties)
        {
            m_Names.Clear();
            m_Values.Clear();
            // Anything that is not an object[], including null, leaves the property set empty.
            object[] properties = Properties as object[];
            if (properties == null)
                return;
            object[] names = (object[])properties[0];
            object[] values = (object[])properties[1];
            // Entries go through SetValueByName, so names that differ only in case collapse into
            // one entry, and the later value wins.
            for (int i = 0; i < names.Length; i++)
                SetValueByName((string)names[i], values[i]);
        }

        /// <summary>
        /// 属性的 XML 形式：根元素下每个属性一个以属性名为名的子元素，其文本为属性值。
        /// 赋值时替换全部属性，值为字符串。
        /// </summary>
        public string PropertyData
        {
            get
            {
                XmlDocument doc = new XmlDocument();
                XmlElement root = doc.CreateElement("CustomProperties");
                doc.AppendChild(root);
                for (int i = 0; i < m_Names.Count; i++)
                {
                    // EncodeLocalName escapes characters that are not valid in an XML name, e.g.
                    // "a b" becomes "a_x0020_b", and DecodeName in the setter turns it back into
                    // "a b".
                    XmlElement node = doc.CreateElement(XmlConvert.EncodeLocalName(m_Names[i]));
                    // Values become invariant-culture text, e.g. 1.5 becomes "1.5" and null
                    // becomes an empty string; the type is not kept, so reading back yields
                    // strings.
                    node.InnerText = Convert.ToString(m_Values[i], CultureInfo.InvariantCulture);
                    root.AppendChild(node);
                }
                return doc.OuterXml;
            }
            set
            {
                m_Names.Clear();
                m_Values.Clear();
                if (string.IsNullOrEmpty(value))
                    return;
                XmlDocument doc = new XmlDocument();
                // With no resolver set, the parser does not fetch external DTDs or entities while
                // loading.
                doc.XmlResolver = null;
                doc.LoadXml(value);
                // Only element children of the root become properties; text and comment nodes are
                // skipped, and any nested markup is flattened into InnerText.
                foreach (XmlNode node in doc.DocumentElement.ChildNodes)
                {
                    if (node is XmlElement)
                        SetValueByName(XmlConvert.DecodeName(node.Name), node.InnerText);
                }
            }
        }

        /// <summary>
        /// 标准格式：Int32 个数，每个属性为 ANSI 属性名后跟 VARIANT 值
        /// </summary>
        public void SaveToStream(Stream AStream)
        {
            // Each property is written as its name and then its value, interleaved; the ANSI
            // writer and the variant adapter append to the same stream in turn, so this order
            // fixes the byte layout LoadFromStream expects.
            TALDANEXEncodingWriter writer = new TALDANEXEncodingWriter(AStream);
            writer.Write(m_Names.Count);
            for (int i = 0; i < m_Names.Count; i++)
            {
                writer.WriteAnsiString(m_Names[i]);
                OleVariantAdapter.SaveVariantToStream_Condition(AStream, m_Values[i]);
            }
        }

        public void LoadFromStream(Stream AStream)
        {
            TALDANEXEncodingReader reader = new TALDANEXEncodingReader(AStream);
            m_Names.Clear();
            m_Values.Clear();
            // Entries are added directly rather than through SetValueByName, so names repeated in
            // the stream are kept as separate entries.
            int count = reader.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                m_Names.Add(reader.ReadAnsiString());
                m_Values.Add(OleVariantAdapter.ReadVariantFromStream_Condition(AStream));
            }
        }

        /// <summary>
        /// 专业叠加格式：Int32 个数，先是全部 ANSI 属性名，再是全部 VARIANT 值
        /// </summary>
        public void SaveToStream_SpectialSplice(Stream AStream)
        {
            // Uses the same count and element encodings as SaveToStream, but all names come first,
            // e.g. two properties give count, name0, name1, value0, value1.
            TALDANEXEncodingWriter writer = new TALDANEXEncodingWriter(AStream);
            writer.Write(m_Names.Count);
            foreach (string name in m_Names)
                writer.WriteAnsiString(name);
            foreach (object value in m_Values)
                OleVariantAdapter.SaveVariantToStream_Condition(AStream, value);
        }

        public void LoadFromStream_SpectialSplice(Stream AStream)
        {
            TALDANEXEncodingReader reader = new TALDANEXEncodingReader(AStream);
            m_Names.Clear();
            m_Values.Clear();
            // The single count read here sizes both loops, so the names block and the values block
            // must have the same length.
            int count = reader.ReadInt32();
            for (int i = 0; i < count; i++)
                m_Names.Add(reader.ReadAnsiString());
            for (int i = 0; i < count; i++)
                m_Values.Add(OleVariantAdapter.ReadVariantFromStream_Condition(AStream));
        }

        /// <summary>
        /// OLE 值格式：Int32 个数，每个属性的名字和值都是 VARIANT
        /// </summary>
        public void SaveToStreamByOleValued(Stream AStream)
        {
            // The count is a plain little-endian Int32, and names are stored as VT_BSTR variants
            // (UTF-16) instead of ANSI strings, so this layout cannot be read by the other two
            // Load methods.
            new BinaryWriter(AStream).Write(m_Names.Count);
            for (int i = 0; i < m_Names.Count; i++)
            {
                OleVariantAdapter.SaveVariantToStream_Condition(AStream, m_Names[i]);
                OleVariantAdapter.SaveVariantToStream_Condition(AStream, m_Values[i]);
            }
        }

        public void LoadFromStreamByOleValued(Stream AStream)
        {
            m_Names.Clear();
            m_Values.Clear();
            int count = new BinaryReader(AStream).ReadInt32();
            for (int i = 0; i < count; i++)
            {
                // Each name slot must decode to a string; a variant holding any other type fails
                // this cast with InvalidCastException.
                m_Names.Add((string)OleVariantAdapter.ReadVariantFromStream_Condition(AStream));
                m_Values.Add(OleVariantAdapter.ReadVariantFromStream_Condition(AStream));
            }
        }
    }
}

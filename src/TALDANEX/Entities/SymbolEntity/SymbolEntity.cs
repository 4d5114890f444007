/*
 * Describes one symbol of a symbol library as an attribute object that adds a name and a
 * point-or-line kind. Both fields can be reached by attribute name, and the base class handles
 * every other name. When saving, both are written after the base's bytes, and they are read back
 * in the same order.
 */
using System;
using System.IO;
using TALDANEX.Entities.BaseEntityClass;

namespace TALDANEX.Entities.SymbolEntity
{
    /// <summary>
    /// 符号的种类（数据库中点为 0，线为 1）
    /// </summary>
    public enum SymbolType
    {
        stPoint = 0,
        stLine = 1
    }

    /// <summary>
    /// 符号库中的一个符号：名字（NAME）、种类（SYMBOLTYPE），其余属性（如符号数据）在自定义属性中
    /// </summary>
    [Serializable]
    public class Symbol : AttributeObject
    {
        private string m_Name;
        private SymbolType m_SymbolType;

        public string Name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        public SymbolType SymbolType
        {
            get { return m_SymbolType; }
            set { m_SymbolType = value; }
        }

        public override object GetAttrByName(string AttrName)
        {
            // Names are upper-cased before matching, so "symbolType" also reaches the kind; the
            // kind comes back as the SymbolType enum, not as an int.
            switch (AttrName.ToUpper())
            {
                case "NAME":
                    return m_Name;
                case "SYMBOLTYPE":
                    return m_SymbolType;
                default:
                    return base.GetAttrByName(AttrName);
            }
        }

        public override void SetAttrByName(string AttrName, object AttrValue)
        {
            switch (AttrName.ToUpper())
            {
                case "NAME":
                    m_Name = VarDataReader.ToString(AttrValue);
                    break;
                case "SYMBOLTYPE":
                    // The cast does not check the value, so an input of 2 is stored as
                    // (SymbolType)2 rather than rejected.
                    m_SymbolType = (SymbolType)VarDataReader.ToInt(AttrValue);
                    break;
                default:
                    base.SetAttrByName(AttrName, AttrValue);
                    break;
            }
        }

        public override void SaveToStream(Stream AStream)
        {
            base.SaveToStream(AStream);
            TALDANEXEncodingWriter writer = new TALDANEXEncodingWriter(AStream);
            writer.WriteAnsiString(m_Name);
            // The kind is stored as an Int32 after the ANSI name.
            writer.Write((int)m_SymbolType);
        }

        public override void LoadFromStream(Stream AStream)
        {
            base.LoadFromStream(AStream);
            TALDANEXEncodingReader reader = new TALDANEXEncodingReader(AStream);
            m_Name = reader.ReadAnsiString();
            m_SymbolType = (SymbolType)reader.ReadInt32();
        }
    }

    [Serializable]
    public class Symbols : ObjectCollection<Symbol>
    {
    }
}

/*
 * Defines two abstract bases for serialisable entities. AttributeObject holds the object ID, meta
 * class name and entirety flag in fields, and sends every other attribute name to the custom
 * property store it inherits. The by-name accessors, the bulk value methods and the stream methods
 * all follow that split. ObjectCollection<T> keeps a list of objects addressed by position or by
 * object ID, and loads each stored element back as a new T. In both, loading must read fields in
 * exactly the order saving wrote them.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace TALDANEX.Entities.BaseEntityClass
{
    /// <summary>
    /// 属性由元数据决定的一般对象：OBJECTID、METACLASSNAME、ISENTIRETY 之外的属性都存在自定义属性中。
    /// 流格式：整体类型、对象ID、元类名、自定义属性，子类在其后追加自己的字段。
    /// </summary>
    [Serializable]
    public abstract class AttributeObject : GeneralObject
    {
        private string m_ObjectID;
        private string m_MetaClassName;
        private EntiretyTypeEnum m_IsEntirety;

        public override string ObjectID
        {
            get { return m_ObjectID; }
            set { m_ObjectID = value; }
        }

        public override string MetaClassName
        {
            get { return m_MetaClassName; }
            set { m_MetaClassName = value; }
        }

        public override EntiretyTypeEnum IsEntirety
        {
            get { return m_IsEntirety; }
            set { m_IsEntirety = value; }
        }

        public override ObjectTypeEnum ObjectType
        {
            // The type is fixed for every subclass, so SetAttrByName ignores writes to it.
            get { return ObjectTypeEnum.otGeneralObject; }
        }

        public override string GetTypeName()
        {
            // Uses the runtime type, so subclasses report their own names.
            return GetType().Name;
        }

        public override object GetAttrByName(string AttrName)
        {
            // Reserved names match in any case, so "objectId" reaches the field; other names go to
            // the property store with their case unchanged.
            switch (AttrName.ToUpper())
            {
                case "OBJECTTYPE":
                    return this.ObjectType;
                case "ISENTIRETY":
                    return m_IsEntirety;
                case "OBJECTID":
                    return m_ObjectID;
                case "METACLASSNAME":
                    return m_MetaClassName;
                case "CUSTOMPROPERTIES":
                    // Returns the whole property set rather than one value.
                    return m_Properties.GetProperties();
                default:
                    return m_Properties.GetValueByName(AttrName);
            }
        }

        public override void SetAttrByName(string AttrName, object AttrValue)
        {
            switch (AttrName.ToUpper())
            {
                case "OBJECTTYPE":
                    break;
                case "ISENTIRETY":
                    // The value is converted through VarDataReader, so it need not already be an
                    // int.
                    m_IsEntirety = (EntiretyTypeEnum)VarDataReader.ToInt(AttrValue);
                    break;
                case "OBJECTID":
                    m_ObjectID = VarDataReader.ToString(AttrValue);
                    break;
                case "METACLASSNAME":
                    m_MetaClassName = VarDataReader.ToString(AttrValue);
                    break;
                case "CUSTOMPROPERTIES":
                    m_Properties.SetProperties(AttrValue);
                    break;
                default:
                    m_Properties.SetValueByName(AttrName, AttrValue);
                    break;
            }
        }

        public override void GetValues(GetValuesModeEnum aMode, ref object[] Names, ref object[] Values)
        {
            // The result holds names at [0] and values at [1]; only custom properties appear, not
            // the three fields.
            object[] properties = (object[])m_Properties.GetProperties();
            Names = (object[])properties[0];
            Values = (object[])properties[1];
        }

        public override void SetValues(GetValuesModeEnum aMode, object[] Names, object[] Values)
        {
            // Names and Values pair by index, and each pair goes through SetAttrByName, so
            // reserved names still reach the fields.
            for (int i = 0; i < Names.Length; i++)
                SetAttrByName((string)Names[i], Values[i]);
        }

        public override void SaveToStream(Stream AStream)
        {
            TALDANEXEncodingWriter writer = new TALDANEXEncodingWriter(AStream);
            // The entirety flag is written as an Int32 ahead of the two strings.
            writer.Write((int)m_IsEntirety);
            writer.WriteAnsiString(m_ObjectID);
            writer.WriteAnsiString(m_MetaClassName);
            m_Properties.SaveToStream(AStream);
        }

        public override void LoadFromStream(Stream AStream)
        {
            TALDANEXEncodingReader reader = new TALDANEXEncodingReader(AStream);
            // These reads mirror SaveToStream step by step; any change there must be matched here.
            m_IsEntirety = (EntiretyTypeEnum)reader.ReadInt32();
            m_ObjectID = reader.ReadAnsiString();
            m_MetaClassName = reader.ReadAnsiString();
            m_Properties.LoadFromStream(AStream);
        }
    }

    /// <summary>
    /// 元素类型为 T 的集合，按序号或对象ID（字符串，找不到为 -1）取元素。
    /// 流格式：元类名、个数，然后逐个元素。
    /// </summary>
    [Serializable]
    public abstract class ObjectCollection<T> : CollectionObject where T : GeneralObject, new()
    {
        private string m_MetaClassName;
        /// <summary>
        /// The list is typed as GeneralObject. Append adds whatever it receives, and IsValidElement
        /// is the separate test against T.
        /// </summary>
        private List<GeneralObject> m_Items = new List<GeneralObject>();

        public override string MetaClassName
        {
            get { return m_MetaClassName; }
            set { m_MetaClassName = value; }
        }

        public override ObjectTypeEnum ObjectType
        {
            get { return ObjectTypeEnum.otCollection; }
        }

        public override string GetTypeName()
        {
            return GetType().Name;
        }

        private int GetIntIndex(object Index)
        {
            // A non-string converts to a position. A string is searched as an object ID: the first
            // match wins and -1 means absent, so "A7" gives the index of the first item whose ID
            // is "A7".
            if (!(Index is string))
                return Convert.ToInt32(Index);
            return m_Items.FindIndex(delegate(GeneralObject item) { return item.ObjectID == (string)Index; });
        }

        public override void Append(GeneralObject Value)
        {
            m_Items.Add(Value);
        }

        public override void Clear()
        {
            m_Items.Clear();
        }

        public override int Count
        {
            get { return m_Items.Count; }
        }

        public override void Delete(object Index)
        {
            int idx = GetIntIndex(Index);
            // A missing ID (-1) deletes nothing.
            if (idx != -1)
                m_Items.RemoveAt(idx);
        }

        public override void Insert(object Index, GeneralObject Value)
        {
            int idx = GetIntIndex(Index);
            // Inserts before the item found; a missing ID inserts nothing.
            if (idx != -1)
                m_Items.Insert(idx, Value);
        }

        public override bool IsValidElement(GeneralObject Value)
        {
            return Value is T;
        }

        public override GeneralObject this[object Index]
        {
            // A missing ID gives -1 here, and the list indexer then throws
            // ArgumentOutOfRangeException.
            get { return m_Items[GetIntIndex(Index)]; }
        }

        public override void SaveToStream(Stream AStream)
        {
            TALDANEXEncodingWriter writer = new TALDANEXEncodingWriter(AStream);
            writer.WriteAnsiString(m_MetaClassName);
            // The count is written as an Int32 before the elements, which LoadFromStream relies on
            // to know how many to read.
            writer.Write(m_Items.Count);
            foreach (GeneralObject item in m_Items)
                item.SaveToStream(AStream);
        }

        public override void LoadFromStream(Stream AStream)
        {
            TALDANEXEncodingReader reader = new TALDANEXEncodingReader(AStream);
            // Loading replaces any current items.
            m_Items.Clear();
            m_MetaClassName = reader.ReadAnsiString();
            int count = reader.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                // Every element comes back as T, since saving writes no per-item type. new T()
                // relies on the parameterless constructor constraint.
                T item = new T();
                item.LoadFromStream(AStream);
                m_Items.Add(item);
            }
        }
    }
}

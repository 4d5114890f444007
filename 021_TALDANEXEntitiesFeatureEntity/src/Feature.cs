using System;
using System.Collections.Generic;
using System.IO;
using TALDANEX.Entities.BaseEntityClass;
using TALDANEX.Entities.Geometries;

namespace TALDANEX.Entities.FeatureEntity
{
    /// <summary>
    /// 要素：一个几何图形加一组属性。属性按名字存取，OBJECTID、METACLASSNAME、ISENTIRETY、GEOMETRY
    /// 以外的名字存在自定义属性中。GEOMETRY 的值是 GeometryFactory 写出的字节。
    /// </summary>
    [Serializable]
    public class Feature : GeneralObject
    {
        private string m_ObjectID;
        private string m_MetaClassName;
        private EntiretyTypeEnum m_IsEntirety;
        private Geometry m_Geometry;

        public Feature()
            : base()
        {
        }

        public Geometry Geometry
        {
            get { return m_Geometry; }
            set { m_Geometry = value; }
        }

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
            get { return ObjectTypeEnum.otGeneralObject; }
        }

        public override string GetTypeName()
        {
            return "Feature";
        }

        public override object GetAttrByName(string AttrName)
        {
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
                    return m_Properties.GetProperties();
                case "GEOMETRY":
                    if (m_Geometry == null)
                        return null;
                    MemoryStream aStream = new MemoryStream();
                    new GeometryFactory().SaveGeometry(aStream, m_Geometry);
                    return aStream.ToArray();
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
                case "GEOMETRY":
                    byte[] bytes = AttrValue as byte[];
                    m_Geometry = bytes == null ? null : new GeometryFactory().LoadGeometry(new MemoryStream(bytes));
                    break;
                default:
                    m_Properties.SetValueByName(AttrName, AttrValue);
                    break;
            }
        }

        public override void GetValues(GetValuesModeEnum aMode, ref object[] Names, ref object[] Values)
        {
            object[] properties = (object[])m_Properties.GetProperties();
            Names = (object[])properties[0];
            Values = (object[])properties[1];
        }

        public override void SetValues(GetValuesModeEnum aMode, object[] Names, object[] Values)
        {
            for (int i = 0; i < Names.Length; i++)
                SetAttrByName((string)Names[i], Values[i]);
        }

        /// <summary>
        /// 整体类型、对象ID、元类名、自定义属性，然后是几何图形标志（有为 -1，无为 0）与几何图形
        /// </summary>
        public override void SaveToStream(Stream AStream)
        {
            TALDANEXEncodingWriter writer = new TALDANEXEncodingWriter(AStream);
            writer.Write((int)m_IsEntirety);
            writer.WriteAnsiString(m_ObjectID);
            writer.WriteAnsiString(m_MetaClassName);
            m_Properties.SaveToStream(AStream);
            writer.Write(m_Geometry == null ? 0 : -1);
            if (m_Geometry != null)
                new GeometryFactory().SaveGeometry(AStream, m_Geometry);
        }

        public override void LoadFromStream(Stream AStream)
        {
            TALDANEXEncodingReader reader = new TALDANEXEncodingReader(AStream);
            m_IsEntirety = (EntiretyTypeEnum)reader.ReadInt32();
            m_ObjectID = reader.ReadAnsiString();
            m_MetaClassName = reader.ReadAnsiString();
            m_Properties.LoadFromStream(AStream);
            m_Geometry = reader.ReadInt32() == 0 ? null : new GeometryFactory().LoadGeometry(AStream);
        }
    }

    /// <summary>
    /// 要素集合：元类名、个数，然后逐个要素
    /// </summary>
    [Serializable]
    public class Features : CollectionObject
    {
        private string m_MetaClassName;
        private List<GeneralObject> m_Features = new List<GeneralObject>();

        public Features()
        {
        }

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
            return "Features";
        }

        /// <summary>
        /// 序号为整数，或是要素的对象ID；找不到时为 -1
        /// </summary>
        private int GetIntIndex(object Index)
        {
            if (!(Index is string))
                return Convert.ToInt32(Index);
            return m_Features.FindIndex(delegate(GeneralObject item) { return item.ObjectID == (string)Index; });
        }

        public override void Append(GeneralObject Value)
        {
            m_Features.Add(Value);
        }

        public override void Clear()
        {
            m_Features.Clear();
        }

        public override int Count
        {
            get { return m_Features.Count; }
        }

        public override void Delete(object Index)
        {
            int idx = GetIntIndex(Index);
            if (idx != -1)
                m_Features.RemoveAt(idx);
        }

        public override void Insert(object Index, GeneralObject Value)
        {
            int idx = GetIntIndex(Index);
            if (idx != -1)
                m_Features.Insert(idx, Value);
        }

        public override bool IsValidElement(GeneralObject Value)
        {
            return Value is Feature;
        }

        public override GeneralObject this[object Index]
        {
            get { return m_Features[GetIntIndex(Index)]; }
        }

        public override void SaveToStream(Stream AStream)
        {
            TALDANEXEncodingWriter writer = new TALDANEXEncodingWriter(AStream);
            writer.WriteAnsiString(m_MetaClassName);
            writer.Write(m_Features.Count);
            foreach (GeneralObject item in m_Features)
                item.SaveToStream(AStream);
        }

        public override void LoadFromStream(Stream AStream)
        {
            TALDANEXEncodingReader reader = new TALDANEXEncodingReader(AStream);
            m_Features.Clear();
            m_MetaClassName = reader.ReadAnsiString();
            int count = reader.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                Feature aFeature = new Feature();
                aFeature.LoadFromStream(AStream);
                m_Features.Add(aFeature);
            }
        }
    }
}

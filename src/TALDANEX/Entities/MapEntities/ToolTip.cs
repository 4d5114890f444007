/*
 * ToolTip is a titled object that owns a ToolTipEntries collection and a set of custom properties.
 * It persists the entirety flag, ObjectID, MetaClassName, custom properties, title and then the
 * entries, and LoadFromStream reads them back in the same order. GetAttrByName and SetAttrByName
 * expose these values by case-insensitive name. They move the entries in and out as byte arrays
 * and route unknown names to the custom properties.
 */
using System;
using TALDANEX.Entities.BaseEntityClass;

namespace TALDANEX.Entities.MapEntities
{
    [Serializable]
    public class ToolTip : GeneralObject
    {
        /// <summary>
        /// Creates the entries, a fresh CustomProperties and the conversion helper, so later loads
        /// and attribute calls find them in place.
        /// </summary>
        public ToolTip()
		{
            m_ToolTipEntries = new ToolTipEntries();
            this.m_Properties = new CustomProperties();
            MapEntityPublicUnit = new MapEntityPublicUnit();
		}

        /// <summary>
        /// Custom properties use the plain SaveToStream here rather than the SpectialSplice form
        /// Map uses, and LoadFromStream must pair with the same form.
        /// </summary>
        public override void SaveToStream(System.IO.Stream AStream)
        {
            System.IO.BinaryWriter TempWriter =
                new AnsiEncodingWriter(AStream);

            TempWriter.Write((int)m_IsEntirety);
            TempWriter.Write(this.ObjectID);
            TempWriter.Write(this.MetaClassName);
            this.m_Properties.SaveToStream(AStream);
            TempWriter.Write(this.Title);

            this.ToolTipEntries.SaveToStream(AStream);
        }

        /// <summary>
        /// Reads fields in the order SaveToStream wrote them; the entries come last, so anything
        /// added to the format must go after them in both methods.
        /// </summary>
        public override void LoadFromStream(System.IO.Stream AStream)
        {
            System.IO.BinaryReader Reader =
                new AnsiEncodingReader(AStream);
            this.m_IsEntirety = (EntiretyTypeEnum)Reader.ReadInt32();
            this.m_ObjectID = Reader.ReadString();
            this.m_MetaClassName = Reader.ReadString();
            this.m_Properties.LoadFromStream(AStream);
            this.m_Title = Reader.ReadString();

            this.ToolTipEntries.LoadFromStream(AStream);
        }

        public override void SetAttrByName(string AttrName, object AttrValue)
        {
            switch (AttrName.ToUpper())
            {
                case "OBJECTTYPE":
                    break;
                case "ISENTIRETY":
                    // The value is unboxed directly rather than parsed from text as in Map, so a
                    // string such as "1" throws here.
                    this.IsEntirety = (EntiretyTypeEnum)AttrValue;
                    break;
                case "OBJECTID":
                    this.ObjectID = (string)AttrValue;
                    break;
                case "METACLASSNAME":
                    this.MetaClassName = (string)AttrValue;
                    break;
                case "CUSTOMPROPERTIES":
                    this.m_Properties.SetProperties(AttrValue);
                    break;
                case "TITLE":
                    // Title and the IDs are cast rather than converted: a non-string value throws,
                    // and null is stored as null.
                    this.Title = (string)AttrValue;
                    break;
                case "TOOLTIPENTRIES":
                    // Loads the bytes into the existing entries collection rather than replacing
                    // it.
                    MapEntityPublicUnit.VarToObject((byte[])AttrValue, this.ToolTipEntries, Factory.faNotFactory);
                    break;
                default:
                    // Names not matched above are written to the custom properties.
                    m_Properties.SetValueByName(AttrName, AttrValue);
                    break;
            }

        }

        public override object GetAttrByName(string AttrName)
        {
            switch (AttrName.ToUpper())
            {
                case "OBJECTTYPE":
                    return this.ObjectType;
                case "ISENTIRETY":
                    return this.IsEntirety;
                case "OBJECTID":
                    return this.ObjectID;
                case "METACLASSNAME":
                    return this.MetaClassName;
                case "CUSTOMPROPERTIES":
                    // The as operator yields null instead of throwing when GetProperties returns
                    // something other than an object array.
                    return this.m_Properties.GetProperties() as object[];
                case "TITLE":
                    return this.Title;
                case "TOOLTIPENTRIES":
                    {
                        byte[] temp_Variant;
                        temp_Variant = null;
                        // Returns a byte form of the entries; changes to that array do not reach
                        // the live collection.
                        MapEntityPublicUnit.ObjectToVar(ref temp_Variant, this.ToolTipEntries, null, Factory.faNotFactory);
                        return temp_Variant; 
                    }
                default:
                    return m_Properties.GetValueByName(AttrName);
            }
        }
        private MapEntityPublicUnit MapEntityPublicUnit;

        private string m_ObjectID;
        private TALDANEX.Entities.BaseEntityClass.EntiretyTypeEnum m_IsEntirety;

        private string m_MetaClassName;

        private string m_Title;

        private ToolTipEntries m_ToolTipEntries;

        public override EntiretyTypeEnum IsEntirety
        {
            get
            {
                return this.m_IsEntirety;
            }
            set
            {
                this.m_IsEntirety = value;
            }
        }

        public override string MetaClassName
        {
            get
            {
                return this.m_MetaClassName;
            }
            set
            {
                this.m_MetaClassName = value;
            }
        }

        public override string ObjectID
        {
            get
            {
                return this.m_ObjectID;
            }
            set
            {
                this.m_ObjectID = value;
            }
        }

        /// <summary>
        /// 表示注记对象的标题值。
        /// </summary>
        public string Title
        {
            get
            {
                return this.m_Title;
            }
            set
            {
                this.m_Title = value;
            }
        }


        /// <summary>
        /// 表示注记对象的注记元素。
        /// </summary>
        public ToolTipEntries ToolTipEntries
        {
            get
            {
                return this.m_ToolTipEntries;
            }
        }
        /// <summary>
        /// 获取类名
        /// </summary>
        /// <returns>类名</returns>
        public override string GetTypeName()
        {
            return "ToolTip";
        }
        /// <summary>
        /// 获取对象类型
        /// </summary>
        public override ObjectTypeEnum ObjectType
        {
            get { return ObjectTypeEnum.otToolTip; }
        }

        /// <summary>
        /// Produces nothing in any mode: Names and Values come back as passed.
        /// </summary>
        public override void GetValues(GetValuesModeEnum aMode, ref object[] Names, ref object[] Values)
        {

        }
        public override void SetValues(GetValuesModeEnum aMode, object[] Names, object[] Values)
        {

        }
    }
}

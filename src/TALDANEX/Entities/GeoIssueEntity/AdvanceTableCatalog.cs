/*
 * Represents one catalog entry with a name, owner ID, display order, an optional SJJInfos object
 * and an optional AdvanceTableCatalogs collection. Each attribute can be reached through a typed
 * property or by name through GetAttrByName and SetAttrByName, which match names
 * case-insensitively and send any unknown name to the custom property bag. SaveToStream and
 * LoadFromStream write and read the fields in one fixed order, with a boolean flag before each
 * optional child. The two stream methods must stay in step field for field.
 */
using System;
using TALDANEX.Entities.Geometries;

namespace TALDANEX.Entities.GeoIssueEntity //专题表分类对象
{
    [Serializable]
    public class AdvanceTableCatalog : BaseEntityClass.GeneralObject
    {
        /// <summary>
        /// Attribute names whose upper-cased forms are exactly the cases in GetAttrByName and
        /// SetAttrByName, including the spelling IsEntierty.
        /// </summary>
        private string[] AdvCatalogAttrNames = {"ObjectType",
                                                "ObjectID",
                                                "IsEntierty",
                                                "MetaClassName",
                                                "CustomProperties",
                                                "Name",
                                                "SJJInfos",
                                                "AdvanceTableCatalogs",
                                                "OwnerID",
                                                "DisplayOrder"};//专题表分类的属性数组
        private string m_Name;
        private string m_ObjectID;
        private string m_MetaClassName;
        private BaseEntityClass.EntiretyTypeEnum m_IsEntirety;
        private SJJInfos m_SJJInfos;
        private AdvanceTableCatalogs m_AdvCatas;
        private string m_OwnerID;
        private int m_DisplayOrder;
        /// <summary>
        /// Helper whose SJJInfosToVariant and AdvCatasToVariant are called by SetAttrByName before
        /// the matching child is stored; each catalog creates its own instance.
        /// </summary>
        private ICF m_Icf = new ICF();

        //构造方法，new对应对象
        public AdvanceTableCatalog()
        {
            // The custom property bag must exist before either stream method runs, and before a
            // custom or unknown attribute is read or set, because all of these go through
            // m_Properties.
            m_Properties = new BaseEntityClass.CustomProperties();
        }

        //属性
        public SJJInfos sJJInfos
        {
            get { return m_SJJInfos; }
            set { m_SJJInfos = value; }
        }

        public AdvanceTableCatalogs AdvanceTableCatalogs
        {
            set { m_AdvCatas = value; }
            get { return m_AdvCatas; }
        }

        public string Name
        {
            set { m_Name = value; }
            get { return m_Name; }
        }

        public string OwnerID
        {
            set { m_OwnerID = value; }
            get { return m_OwnerID; }
        }

        public int DisplayOrder
        {
            set { m_DisplayOrder = value; }
            get { return m_DisplayOrder; }
        }

        //属性，方法(接口)重载

        public override object GetAttrByName(string AttrName)
        {
            // Matching on the upper-cased name makes lookups case-insensitive, so "name" and
            // "NAME" both reach the Name case; a null name throws from ToUpper.
            switch (AttrName.ToUpper())
            {
                case "OBJECTTYPE":
                    return this.ObjectType;
                case "OBJECTID":
                    return ObjectID;
                case "ISENTIERTY":
                    return IsEntirety;
                case "METACLASSNAME":
                    return MetaClassName;
                case "CUSTOMPROPERTIES":       //用于读取objectEdit中的Properties
                    // The cast requires GetProperties to return an object array; any other result
                    // throws InvalidCastException.
                    return (object[])m_Properties.GetProperties();
                case "NAME":
                    return Name;
                case "SJJINFOS":
                    return sJJInfos;
                case "ADVANCETABLECATALOGS":
                    return AdvanceTableCatalogs;
                case "OWNERID":
                    return OwnerID;
                case "DISPLAYORDER":
                    return DisplayOrder;
                default:
                    // A name with no case above is looked up in the custom property bag, so a
                    // misspelled built-in name goes there instead of failing here.
                    return m_Properties.GetValueByName(AttrName);
            }
        }

        public override BaseEntityClass.EntiretyTypeEnum IsEntirety
        {
            get
            {
                return m_IsEntirety;
            }
            set
            {
                m_IsEntirety = value;
            }
        }

        public override string MetaClassName
        {
            get
            {
                return m_MetaClassName;
            }
            set
            {
                m_MetaClassName = value;
            }
        }

        public override string ObjectID
        {
            get
            {
                return m_ObjectID;
            }
            set
            {
                m_ObjectID = value;
            }
        }

        public override void SetAttrByName(string AttrName, object AttrValue)
        {
            // Each case casts directly, so the value must already have the field's exact type:
            // DisplayOrder needs a boxed int, and a boxed long or null throws, while the string
            // and object cases accept null.
            switch (AttrName.ToUpper())
            {
                case "OBJECTTYPE":
                    // ObjectType is fixed by the class and has no setter, so a value given for it
                    // is dropped.
                    break;
                case "OBJECTID":
                    ObjectID = (string)AttrValue;
                    break;
                case "ISENTIERTY":
                    IsEntirety = (BaseEntityClass.EntiretyTypeEnum)AttrValue;
                    break;
                case "METACLASSNAME":
                    MetaClassName = (string)AttrValue;
                    break;
                case "CUSTOMPROPERTIES":
                    m_Properties.SetProperties(AttrValue);
                    break;
                case "NAME":
                    Name = (string)AttrValue;
                    break;
                case "SJJINFOS":
                    // The value is passed to m_Icf first, so the field is stored only if that call
                    // returns without throwing.
                    m_Icf.SJJInfosToVariant((SJJInfos)AttrValue);
                    m_SJJInfos = (SJJInfos)AttrValue;
                    break;
                case "ADVANCETABLECATALOGS":
                    m_Icf.AdvCatasToVariant((AdvanceTableCatalogs)AttrValue);
                    m_AdvCatas = (AdvanceTableCatalogs)AttrValue;
                    break;
                case "OWNERID":
                    OwnerID = (string)AttrValue;
                    break;
                case "DISPLAYORDER":
                    DisplayOrder = (int)AttrValue;
                    break;
                default:
                    m_Properties.SetValueByName(AttrName, AttrValue);
                    break;
            }
        }

        /// <summary>
        /// Reads the layout SaveToStream writes and overwrites every field: entirety as Int32,
        /// ObjectID, MetaClassName, the custom properties, Name, flag and SJJInfos, flag and
        /// AdvanceTableCatalogs, OwnerID, then DisplayOrder.
        /// </summary>
        public override void LoadFromStream(System.IO.Stream AStream)
        {
            bool aHasObj;
            BaseEntityClass.TALDANEXEncodingReader ar = new BaseEntityClass.TALDANEXEncodingReader(AStream);
            m_IsEntirety = (BaseEntityClass.EntiretyTypeEnum)ar.ReadInt32();
            m_ObjectID = ar.ReadAnsiString();
            m_MetaClassName = ar.ReadAnsiString();
            // The property bag reads its own bytes from the shared stream, so it must sit between
            // MetaClassName and Name here and in SaveToStream.
            m_Properties.LoadFromStream(AStream);
            m_Name = ar.ReadAnsiString();
            aHasObj = ar.ReadAnsiBoolean();
            if (aHasObj == false)
            {
                m_SJJInfos = new SJJInfos();
                m_SJJInfos.LoadFromStream(AStream);
            }
            else
            {
                m_SJJInfos = null;
            }
            aHasObj = ar.ReadAnsiBoolean();
            if (aHasObj == false)
            {
                m_AdvCatas = new AdvanceTableCatalogs();
                m_AdvCatas.LoadFromStream(AStream);
            }
            else
            {
                m_AdvCatas = null;
            }
            m_OwnerID = ar.ReadAnsiString();
            m_DisplayOrder = ar.ReadInt32();
        }

        public override BaseEntityClass.ObjectTypeEnum ObjectType
        {
            get { return BaseEntityClass.ObjectTypeEnum.soElement1; }
        }

        /// <summary>
        /// Writes the fields in the order LoadFromStream reads them. Adding, removing or moving a
        /// field on one side only shifts every later read on the other.
        /// </summary>
        public override void SaveToStream(System.IO.Stream AStream)
        {
            bool aHasObj;
            TALDANEX.Entities.BaseEntityClass.TALDANEXEncodingWriter ar = new BaseEntityClass.TALDANEXEncodingWriter(AStream);
            ar.Write((int)m_IsEntirety);
            ar.WriteAnsiString(m_ObjectID);
            ar.WriteAnsiString(m_MetaClassName);
            m_Properties.SaveToStream(AStream);
            ar.WriteAnsiString(m_Name);
            // A present child is written as a false flag followed by its own bytes, and a null
            // child as a true flag alone. For example, with both children null the stream holds
            // true, true between Name and OwnerID.
            if (m_SJJInfos!=null)
            {
                aHasObj = false;
                ar.WriteAnsiBoolean(aHasObj);
                m_SJJInfos.SaveToStream(AStream);
            }
            else
            {
                aHasObj = true;
                ar.WriteAnsiBoolean(aHasObj);
            }
            if(m_AdvCatas!=null)
            {
                aHasObj = false;
                ar.WriteAnsiBoolean(aHasObj);
                m_AdvCatas.SaveToStream(AStream);
            }
            else
            {
                aHasObj = true;
                ar.WriteAnsiBoolean(aHasObj);
            }
            ar.WriteAnsiString(m_OwnerID);
            ar.Write(m_DisplayOrder);
        }

        public override string GetTypeName()
        {
            return null;
        }

        public override void GetValues(BaseEntityClass.GetValuesModeEnum aMode, ref object[] Names, ref object[] Values)
        {
        }

        public override void SetValues(BaseEntityClass.GetValuesModeEnum aMode, object[] Names, object[] Values)
        {
        }
    }
}

using System;
using TALDANEX.Entities.BaseEntityClass;

namespace TALDANEX.Entities.GeoIssueEntity
{
    /// <summary>
    /// 地理课题—[课题][图层]--信息获取信息获取
    /// </summary>
    [Serializable]
    public class InfoGain : GeneralObject
    {
        #region 变量定义
        /// <summary>
        /// 获取实体的对象ID
        /// </summary>
        private string m_ObjectID;
        /// <summary>
        /// 实体化状态，可以保持实体化，也可以保持关联化状态
        /// </summary>
        private EntiretyTypeEnum m_IsEntirety;
        /// <summary>
        /// 元类型的名字
        /// </summary>
        private string m_MetaClassName;
        /// <summary>
        /// 课题图层生成取得信息获取当前要素
        /// </summary> 
        private string m_CurFeature;
        /// <summary>
        /// 信息获取的信息获取起始记录集
        /// </summary>
        private DSKey m_InfoDocket;
        /// <summary>
        /// 信息获取的信息获取结果记录集
        /// </summary>
        private DSKey m_InfoConverge;
        private TALDANEX.Entities.ConditionEntity.Condition m_FilterCondition;
        #endregion
        #region 重写方法
        /// <summary>
        /// Attribute names match case-insensitively because the switch runs on the upper-cased
        /// name; a null AttrName throws before any lookup. Names matching no case fall through to
        /// the custom property bag.
        /// </summary>
        public override object GetAttrByName(string AttrName)
        {
            switch (AttrName.ToUpper())
            {
                case "OBJECTTYPE":
                    return ObjectType;
                case "OBJECTID":
                    return ObjectID;
                case "ISENTIRETY":
                    return IsEntirety;
                case "METACLASSNAME":
                    return MetaClassName;
                case "CUSTOMPROPERTIES":
                    return this.CustomProperties;
                case "CURFEATURE":
                    return CurFeature;
                case "INFODOCKET":
                    // The two record-set keys and the filter condition come back converted by ICF
                    // rather than as the held objects, and SetAttrByName converts them back from
                    // byte arrays.
                    return m_Icf.DSKeyToVariant(InfoDocket);
                case "INFOCONVERGE":
                    return m_Icf.DSKeyToVariant(InfoConverge);
                case "FILTERCONDITION":
                    return m_Icf.ConditionToVariant(m_FilterCondition);
                default:
                    return m_Properties.GetValueByName(AttrName);
            }
        }

        #region 新增属性
        /// <summary>
        /// 实体化状态，可以保持实体化，也可以保持关联化状态
        /// </summary>
        public override EntiretyTypeEnum IsEntirety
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
        /// <summary>
        /// 元类型的名字
        /// </summary>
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
        /// <summary>
        /// 获取实体的对象ID
        /// </summary>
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
        #endregion

        public override void SetAttrByName(string AttrName, object AttrValue)
        {
            // ObjectType is read-only here, so setting it is silently ignored. Each branch casts
            // AttrValue directly, so a value of the wrong type throws InvalidCastException.
            switch (AttrName.ToUpper())
            {
                case "OBJECTTYPE":
                    break;
                case "OBJECTID":
                    ObjectID = (string)AttrValue;
                    break;
                case "ISENTIRETY":
                    IsEntirety = (EntiretyTypeEnum)AttrValue;
                    break;
                case "METACLASSNAME":
                    MetaClassName = (string)AttrValue;
                    break;
                case "CUSTOMPROPERTIES":
                    m_Properties.SetProperties(AttrValue);
                    break;
                case "CURFEATURE":
                    CurFeature = (string)AttrValue;
                    break;
                case "INFODOCKET":
                    // The key-bearing attributes must arrive as byte arrays; anything else fails
                    // the cast before ICF is called.
                    InfoDocket = m_Icf.VariantToDSKey((Byte[])AttrValue);
                    break;
                case "INFOCONVERGE":
                    InfoConverge = m_Icf.VariantToDSKey((Byte[])AttrValue);
                    break;
                case "FILTERCONDITION":
                    FilterCondition = m_Icf.VariantToCondition((Byte[])AttrValue);
                    break;
                default:
                    m_Properties.SetValueByName(AttrName, AttrValue);
                    break;
            }
        }
        /// <summary>
        /// 返回对象类型名称
        /// </summary>
        /// <returns></returns>
        public override string GetTypeName()
        {
            return null;
        }
        /// <summary>
        /// The name list spells one entry "IsEntierty", unlike the "ISENTIRETY" case in the
        /// switches, so looking that entry up by this list reaches the custom property bag instead.
        /// </summary>
        private string[] InfoGainAttrNames = new string[] { "ObjectType", "ObjectID", "IsEntierty", "MetaClassName", "CustomProperties", "CurFeature", "InfoDocket", "InfoConverge", "FilterCondition" };
        private ICF m_Icf = new ICF();
        /// <summary>
        /// 从数据流中读数据记录
        /// </summary>
        /// <param name="AStream">数据流</param>
        public override void LoadFromStream(System.IO.Stream AStream)
        {
            bool ReadNull;
            TALDANEXEncodingReader reader = new TALDANEXEncodingReader(AStream);
            // The read order must match SaveToStream field for field: entirety state, object ID,
            // meta class name, custom properties, current feature, then the three optional
            // objects.
            m_IsEntirety = (EntiretyTypeEnum)reader.ReadInt32();  
            m_ObjectID = reader.ReadAnsiString();
            m_MetaClassName = reader.ReadAnsiString();
            // The custom properties read straight from the underlying stream between reader calls,
            // so the reader must not buffer ahead of what it has returned.
            m_Properties.LoadFromStream(AStream);
            m_CurFeature = reader.ReadAnsiString();
            // Each optional object is preceded by a flag that is true when the object was absent;
            // on true nothing more is read for it and the field becomes null.
            ReadNull = reader.ReadAnsiBoolean();
            if (ReadNull)
            {
                m_InfoDocket = null;
            }
            else
            {
                DSFactory factory = new DSFactory();
                m_InfoDocket = factory.LoadDS(AStream);
                factory = null;
            }
            ReadNull = reader.ReadAnsiBoolean();
            if (ReadNull)
            {
                m_InfoConverge = null;
            }
            else
            {
                DSFactory factory = new DSFactory();
                m_InfoConverge = factory.LoadDS(AStream);
                factory = null;
            }
            ReadNull = reader.ReadAnsiBoolean();
            if (ReadNull)
            {
                m_FilterCondition = null;
            }
            else
            {
                m_FilterCondition = TALDANEX.Entities.ConditionEntity.ConditionFactory.LoadCondition(AStream);
            }
        }
        /// <summary>
        /// 获取对象类型。返回信息获取信息获取类型
        /// </summary>
        public override ObjectTypeEnum ObjectType
        {
            get
            {
                return ObjectTypeEnum.ENTIRETY;
            }
        }
        /// <summary>
        /// 为数据流保存数据记录
        /// </summary>
        /// <param name="AStream">数据流</param>
        public override void SaveToStream(System.IO.Stream AStream)
        {
            bool TheNUll;
            TALDANEXEncodingWriter writer = new TALDANEXEncodingWriter(AStream);
            // Field order here fixes the stream layout that LoadFromStream reads back; any added
            // field must go into both methods at the same position.
            writer.Write((int)m_IsEntirety);
            writer.WriteAnsiString(m_ObjectID);
            writer.WriteAnsiString(m_MetaClassName);
            m_Properties.SaveToStream(AStream);
            writer.WriteAnsiString(m_CurFeature);
            // Null record sets and a null condition are written as a single true flag with no
            // body, which is how LoadFromStream tells them apart.
            if (m_InfoDocket == null)
            {
                TheNUll = true;
                // This flag goes through Write(bool), while LoadFromStream reads it with
                // ReadAnsiBoolean, so both sides depend on those two calls producing the same
                // encoding.
                writer.Write(TheNUll);
            }
            else
            {
                TheNUll = false;
                writer.Write(TheNUll);
                DSFactory factory = new DSFactory();
                factory.SaveDS(AStream, m_InfoDocket);
                factory = null;
            }
            if (m_InfoConverge == null)
            {
                TheNUll = true;
                writer.Write(TheNUll);
            }
            else
            {
                TheNUll = false;
                writer.Write(TheNUll);
                DSFactory factory = new DSFactory();
                factory.SaveDS(AStream, m_InfoConverge);
                factory = null;
            }
            if (m_FilterCondition == null)
            {
                TheNUll = true;
                writer.Write(TheNUll);
            }
            else
            {
                TheNUll = false;
                writer.Write(TheNUll);
                TALDANEX.Entities.ConditionEntity.ConditionFactory.SaveCondition(AStream, m_FilterCondition);
            }
        }
        #endregion
        #region 属性定义
        /// <summary>
        /// 课题图层生成取得信息获取当前要素
        /// </summary> 
        public string CurFeature
        {
            get
            {
                return m_CurFeature;
            }
            set
            {
                m_CurFeature = value;
            }
        }
        /// <summary>
        /// 信息获取的信息获取结果记录集
        /// </summary>
        public DSKey InfoConverge
        {
            get
            {
                return m_InfoConverge;
            }
            set
            {
                m_InfoConverge = value;
            }
        }
        /// <summary>
        /// 信息获取的信息获取起始记录集
        /// </summary>
        public DSKey InfoDocket
        {
            get
            {
                return m_InfoDocket;
            }
            set
            {
                m_InfoDocket = value;
            }
        }
        public TALDANEX.Entities.ConditionEntity.Condition FilterCondition
        {
            get
            {
                return m_FilterCondition;
            }
            set
            {
                m_FilterCondition = value;
            }
        }
        #endregion

        #region 方法定义
        /// <summary>
        /// Both bulk value methods throw for every mode, so callers must go through GetAttrByName
        /// and SetAttrByName instead.
        /// </summary>
        public override void GetValues(GetValuesModeEnum aMode, ref object[] Names, ref object[] Values)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public override void SetValues(GetValuesModeEnum aMode, object[] Names, object[] Values)
        {
            throw new Exception("The method or operation is not implemented.");
        }
        #endregion
    }
}

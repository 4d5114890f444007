using System;
using TALDANEX.Entities.BaseEntityClass;

namespace TALDANEX.Entities.GeoIssueEntity
{
    /// <summary>
    /// 描述性类，描述某一属性信息。如：医院、商店、销售记录等
    /// </summary>
    [Serializable]
    public class SJJInfo : GeneralObject
    {
        #region 变量定义
        /// <summary>
        /// 属性描述类的本地名字
        /// </summary>
        private string m_SJJName;
        /// <summary>
        /// 一个友好的名称，用于展示给终端用户
        /// </summary>
        private string m_SJJTitle;
        /// <summary>
        /// 获取实体的对象ID
        /// </summary>
        private string m_ObjectID = null;
        /// <summary>
        /// 元类型的名字
        /// </summary>
        private string m_MetaClassName;
        /// <summary>
        /// 实体化状态，可以保持实体化，也可以保持关联化状态
        /// </summary>
        private EntiretyTypeEnum m_IsEntirety;
        /// <summary>
        /// 获取对象关联的数据结构单元
        /// </summary>
        private DBKey m_DBKey = null;
        /// <summary>
        /// 获取字段名定义
        /// </summary>
        private SJJFieldDefs m_SJJFieldDefs = null;
        /// <summary>
        /// 是否激活后生效
        /// </summary>
        private bool m_IsUse;
        /// <summary>
        /// 属性描述项在客户端显示的顺序
        /// </summary>
        private int m_DisplayOrder;
        /// <summary>
        /// 关联的数据结构单元ID
        /// </summary>
        private string m_DBKeyID;
        /// <summary>
        /// 字段属性定义拥有表名
        /// </summary>
        private string m_OwnerTableID;
        #endregion
        #region 构造函数
        /// <summary>
        /// 构造函数/SJJInfo
        /// </summary>
        public SJJInfo()
        {
            // The field definitions start as an empty set, so a new instance serializes a
            // field-definition body rather than a null flag.
            if (m_SJJFieldDefs == null)
            {
                m_SJJFieldDefs = new SJJFieldDefs();
            }
        }
        #endregion
        #region 其它对象属性
        private string[] SJJInfoAttrNames = new string[] { "ObjectType", "ObjectID", "IsEntirety", "MetaClassName", "CustomProperties", "SJJName", "SJJTitle", "ISUse", "DBKey", "FieldDefs", "OwnerTableID", "DBKeyID", "DisplayOrder" };
        #endregion
        #region 重写方法
        /// <summary>
        /// 返回对象的属性值
        /// </summary>
        /// <param name="AttrName">属性名称</param>
        /// <returns>属性值</returns>
        public override object GetAttrByName(string AttrName)
        {
            // A new ICF is created on every call, unlike the other entities, which keep one per
            // instance.
            ICF m_Icf = new ICF();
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
                    // Custom properties come back through GetProperties here, where the other
                    // entities return CustomProperties.
                    return m_Properties.GetProperties();
                case "SJJNAME":
                    return SJJName;
                case "SJJTITLE":
                    return SJJTitle;
                case "ISUSE":
                    return ISUse;
                case "DBKEY":
                    //将一个DBKey转化为V变体
                    return m_Icf.DBKeyToVariant(m_DBKey);
                case "FIELDDEFS":
                    //将一个SJJFieldDefs转化为变量数组
                    return m_Icf.FieldDefsToVariant(m_SJJFieldDefs);
                case "OWNERTABLEID":
                    return OwnerTableID;
                case "DBKEYID":
                    return DBKeyID;
                case "DISPLAYORDER":
                    return DisplayOrder;
                default:
                    return m_Properties.GetValueByName(AttrName);
            }
        }
        /// <summary>
        /// 将AttrName设置为AttrValue
        /// </summary>
        /// <param name="AttrName">属性名称</param>
        /// <param name="AttrValue">属性值</param>
        public override void SetAttrByName(string AttrName, object AttrValue)
        {
            ICF m_Icf = new ICF();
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
                case "SJJNAME":
                    SJJName = (string)AttrValue;
                    break;
                case "SJJTITLE":
                    SJJTitle = (string)AttrValue;
                    break;
                case "ISUSE":
                    ISUse = (bool)AttrValue;
                    break;
                case "DBKEY":
                    //将一个V变体转化为DBKey
                    m_DBKey = m_Icf.VariantToDBKey((Byte[])AttrValue);
                    break;
                case "FIELDDEFS":
                    //将一个V变体转化为SJJFieldDefs
                    m_SJJFieldDefs = m_Icf.VariantToFieldDefs((Byte[])AttrValue);
                    break;
                case "OWNERTABLEID":
                    OwnerTableID = (string)AttrValue;
                    break;
                case "DBKEYID":
                    DBKeyID = (string)AttrValue;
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
        /// 为数据流保存数据记录
        /// </summary>
        /// <param name="AStream">数据流</param>
        public override void SaveToStream(System.IO.Stream AStream)
        {
            bool ISNull;
            TALDANEXEncodingWriter writer = new TALDANEXEncodingWriter(AStream);
            // The layout is entirety state, ID, meta class name, properties, name, title, active
            // flag, optional DBKey, optional field definitions, owner table ID, DBKey ID and
            // display order, matching LoadFromStream exactly.
            writer.Write((int)m_IsEntirety);
            writer.WriteAnsiString(m_ObjectID);
            writer.WriteAnsiString(m_MetaClassName);
            m_Properties.SaveToStream(AStream);
            writer.WriteAnsiString(m_SJJName);
            writer.WriteAnsiString(m_SJJTitle);
            writer.WriteAnsiBoolean(m_IsUse);
            //如果  m_DBKey=NULL，降低网络的开销,不传送实体
            if (m_DBKey == null)
            {
                ISNull = true;
                // This null flag uses Write(bool) while the non-null branch and the loader use the
                // Ansi boolean form, so the two must encode identically for a null DBKey to load.
                writer.Write(ISNull);
            }
            else
            {
                ISNull = false;
                writer.WriteAnsiBoolean(ISNull);
                m_DBKey.SaveToStream(AStream);
            }
            //如果  m_SJJFieldDefs=NULL，降低网络的开销,不传送实体
            if (m_SJJFieldDefs == null)
            {
                ISNull = true;
                writer.WriteAnsiBoolean(ISNull);
            }
            else
            {
                ISNull = false;
                writer.WriteAnsiBoolean(ISNull);
                m_SJJFieldDefs.SaveToStream(AStream);
            }
            writer.WriteAnsiString(m_OwnerTableID);
            writer.WriteAnsiString(m_DBKeyID);
            // The display order is written as an Int32 and read back with ReadInt32.
            writer.Write(m_DisplayOrder);
        }
        /// <summary>
        /// 从数据流中读数据记录
        /// </summary>
        /// <param name="AStream">数据流</param>
        public override void LoadFromStream(System.IO.Stream AStream)
        {
            bool ISNull;
            TALDANEXEncodingReader reader = new TALDANEXEncodingReader(AStream);
            m_IsEntirety = (EntiretyTypeEnum)reader.ReadInt32();
            m_ObjectID = reader.ReadAnsiString();
            m_MetaClassName = reader.ReadAnsiString();
            m_Properties.LoadFromStream(AStream);
            m_SJJName = reader.ReadAnsiString();
            m_SJJTitle = reader.ReadAnsiString();
            m_IsUse = reader.ReadAnsiBoolean();
            // A true flag means the object was absent when saved; the field is then set to null,
            // overriding the empty field definitions created by the constructor.
            ISNull = reader.ReadAnsiBoolean();
            if (ISNull)
            {
                m_DBKey = null;
            }
            else
            {
                m_DBKey = new DBKey();
                m_DBKey.LoadFromStream(AStream);
            }
            ISNull = reader.ReadAnsiBoolean();
            if (ISNull)
            {
                m_SJJFieldDefs = null;
            }
            else
            {
                // A fresh instance is loaded for each non-null body instead of reusing the old
                // one.
                m_SJJFieldDefs = new SJJFieldDefs();
                m_SJJFieldDefs.LoadFromStream(AStream);
            }
            m_OwnerTableID = reader.ReadAnsiString();
            m_DBKeyID = reader.ReadAnsiString();
            m_DisplayOrder = reader.ReadInt32();
        }
        /// <summary>
        /// 获取实体状态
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
        /// 获取或设置对象类型名称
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
        /// 获取或设置对象ID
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
        /// <summary>
        /// 返回对象类型名称
        /// </summary>
        /// <returns></returns>
        public override string GetTypeName()
        {
            return null;
        }
        /// <summary>
        /// 获取对象类型
        /// </summary>
        public override ObjectTypeEnum ObjectType
        {
            get
            {
                return ObjectTypeEnum.ORDINARY;
            }
        }
        #endregion
        #region 属性定义
        /// <summary>
        /// 属性描述类的本地名字
        /// </summary>
        public string SJJName
        {
            get
            {
                return m_SJJName;
            }
            set
            {
                m_SJJName = value;
            }
        }
        /// <summary>
        /// 一个友好的名称，用于展示给终端用户
        /// </summary>
        public string SJJTitle
        {
            get
            {
                return m_SJJTitle;
            }
            set
            {
                m_SJJTitle = value;
            }
        }
        /// <summary>
        /// 是否激活后生效
        /// </summary> 
        public bool ISUse
        {
            get
            {
                return m_IsUse;
            }
            set
            {
                m_IsUse = value;
            }
        }
        /// <summary>
        /// 获取对象关联的数据集结构单元
        /// </summary>
        public DBKey mDBKey
        {
            get
            {
                return m_DBKey;
            }
            set
            {
                m_DBKey = value;
            }
        }
        /// <summary>
        /// 获取字段名定义
        /// </summary>
        public SJJFieldDefs mFieldDefs
        {
            get
            {
                return m_SJJFieldDefs;
            }
            set
            {
                m_SJJFieldDefs = value;
            }
        }
        /// <summary>
        /// 字段属性定义拥有表名
        /// </summary>
        public string OwnerTableID
        {
            get
            {
                return m_OwnerTableID;
            }
            set
            {
                m_OwnerTableID = value;
            }
        }
        /// <summary>
        /// 获取关联的数据集结构单元ID
        /// </summary>
        public string DBKeyID
        {
            get
            {
                return m_DBKeyID;
            }
            set
            {
                m_DBKeyID = value;
            }
        }
        /// <summary>
        /// 属性描述项在客户端显示的顺序
        /// </summary>
        public int DisplayOrder
        {
            get
            {
                return m_DisplayOrder;
            }
            set
            {
                m_DisplayOrder = value;
            }
        }


        /// <summary>
        /// Both bulk value methods do nothing, so Names and Values come back exactly as passed in.
        /// </summary>
        public override void GetValues(GetValuesModeEnum aMode, ref object[] Names, ref object[] Values)
        {
        }

        public override void SetValues(GetValuesModeEnum aMode, object[] Names, object[] Values)
        {
        }
        #endregion
    }
}

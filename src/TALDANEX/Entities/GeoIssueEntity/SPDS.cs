using System;
using TALDANEX.Entities.BaseEntityClass;

namespace TALDANEX.Entities.GeoIssueEntity
{
    /// <summary>
    /// 表示存储过程数据集
    /// </summary>
    [Serializable]
    public class SPDS : DSKey
    {
        #region 变量定义
        /// <summary>
        /// 记录实体的对象ID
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
        //空间数据属性
        /// <summary>
        /// 数据集的本地名称（本地数据集的名字应该是从网格上获得的，并在大对象仓库中注册）
        /// </summary>
        private string m_DSName;
        /// <summary>
        /// 数据介质ID
        /// </summary>
        private string m_DBID;
        /// <summary>
        /// 数据格式
        /// </summary>
        private DSFormat m_DSFormat;
        /// <summary>
        /// 数据介质拥有的对象
        /// </summary>
        private DBKey m_DBKey;


        /// <summary>
        /// 存储过程名称
        /// </summary>
        private string m_SPName;
        /// <summary>
        /// 存储过程返回值类型
        /// </summary>
        private string m_ResultType;
        /// <summary>
        /// 存储过程参数集
        /// </summary>
        private SPParas m_SPParas;
        #endregion

        #region 重写方法
        /// <summary>
        /// 该类中内部的方法，为数据流保存数据记录
        /// </summary>
        /// <param name="AStream">数据流</param>
        public void DoSaveToStream(System.IO.Stream AStream)
        {
            bool Value;
            TALDANEXEncodingWriter Writer = new TALDANEXEncodingWriter(AStream);
            // Unlike the other entities, this layout starts with the object ID and then the
            // entirety state; readers elsewhere must not assume the shared order.
            Writer.WriteAnsiString(m_ObjectID);
            Writer.Write((int)m_IsEntirety);
            Writer.WriteAnsiString(m_MetaClassName);
            m_Properties.SaveToStream(AStream);
            Writer.WriteAnsiString(m_DSName);
            // The format is forced to SPSentence before writing, so the stored value of the field
            // never reaches the stream.
            m_DSFormat = DSFormat.SPSentence;
            Writer.Write((int)m_DSFormat);
            if (m_DBKey == null)
            {
                Value = true;
                Writer.WriteAnsiBoolean(Value);
            }
            else
            {
                Value = false;
                Writer.WriteAnsiBoolean(Value);
                m_DBKey.SaveToStream(AStream);
            }
            Writer.WriteAnsiString(m_SPName);
            Writer.WriteAnsiString(m_ResultType);
            if (m_SPParas == null)
            {
                Value = true;
                Writer.WriteAnsiBoolean(Value);
            }
            else
            {
                Value = false;
                Writer.WriteAnsiBoolean(Value);
                m_SPParas.SaveToStream(AStream);
            }
            Writer.WriteAnsiString(m_DBID);
        }
        /// <summary>
        /// 该类中内部的方法，[从数据]中读数据记录
        /// </summary>
        /// <param name="AStream">数据流</param>
        public void DoLoadFromStream(System.IO.Stream AStream)
        {
            bool Value;
            TALDANEXEncodingReader Reader = new TALDANEXEncodingReader(AStream);
            m_ObjectID = Reader.ReadAnsiString();
            m_IsEntirety = (EntiretyTypeEnum)Reader.ReadInt32();
            m_MetaClassName = Reader.ReadAnsiString();
            m_Properties.LoadFromStream(AStream);
            m_DSName = Reader.ReadAnsiString();
            m_DSFormat = DSFormat.SPSentence;
            // The value read from the stream replaces the SPSentence set just above, so after
            // loading DSFormat holds whatever was saved.
            m_DSFormat = (DSFormat)Reader.ReadInt32();
            Value = Reader.ReadAnsiBoolean();
            if (Value)
            {
                m_DBKey = null;
            }
            else
            {
                m_DBKey = new DBKey();
                // A non-null flag means a DBKey record follows immediately and must be consumed
                // before DBID is read.
                m_DBKey.LoadFromStream(AStream);
            }
            m_SPName = Reader.ReadAnsiString();
            m_ResultType = Reader.ReadAnsiString();
            m_SPParas = Reader.ReadAnsiBoolean() ? null : new SPParas();
            if (m_SPParas != null)
                m_SPParas.LoadFromStream(AStream);
            m_DBID = Reader.ReadAnsiString();
        }
        /// <summary>
        /// 该类中内部的方法，[能获得]数据格式
        /// </summary>
        /// <returns>数据格式</returns>
        public override DSFormat DoGet_DSFormat()
        {
            // This always returns SPSentence, regardless of the DSFormat property.
            return DSFormat.SPSentence;
        }
        /// <summary>
        /// 存储过程名称
        /// </summary>
        public string SPName
        {
            get
            {
                return m_SPName;
            }
            set
            {
                m_SPName = value;
            }
        }
        /// <summary>
        /// 数据介质拥有的对象
        /// </summary>
        public DBKey SDBKey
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
        /// 数据格式
        /// </summary>
        public DSFormat DSFormat
        {
            get
            {
                return m_DSFormat;
            }
            set
            {
                m_DSFormat = value;
            }
        }
        /// <summary>
        /// 数据集的本地名称（本地数据集的名字应该是从网格上获得的，并在大对象仓库中注册）
        /// </summary>
        public string DSName
        {
            get
            {
                return m_DSName;
            }
            set
            {
                m_DSName = value;
            }
        }
        /// <summary>
        /// 存储过程参数集
        /// </summary>
        public SPParas SSPParas
        {
            get
            {
                return m_SPParas;
            }
            set
            {
                m_SPParas = value;
            }
        }
        /// <summary>
        /// 存储过程返回值类型
        /// </summary>
        public string ResultType
        {
            get
            {
                return m_ResultType;
            }
            set
            {
                m_ResultType = value;
            }
        }
        /// <summary>
        /// 数据介质ID
        /// </summary>
        public string DBID
        {
            get
            {
                return m_DBID;
            }
            set
            {
                m_DBID = value;
            }
        }
        #region 新增方法
        /// <summary>
        /// "IsEntierty" here also differs from the "ISENTIRETY" case label.
        /// </summary>
        private string[] SPDSAttrNames = new string[] { "ObjectType", "ObjectID", "IsEntierty", "MetaClassName", "CustomProperties", "DSName", "DSFormat", "DBKey", "SPName", "ResultType", "SPParas", "DBID" };
        private ICF m_Icf = new ICF();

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
                case "DSNAME":
                    return DSName;
                case "DSFORMAT":
                    // Reading DSFormat by name always yields SPSentence, even when the property
                    // holds another value after loading.
                    return DSFormat.SPSentence;
                case "DBKEY":
                    //将一个DBKey转化成Variant数组
                    return m_Icf.DBKeyToVariant(m_DBKey);
                case "SPNAME":
                    return SPName;
                case "RESULTTYPE":
                    return ResultType;
                case "SPPARAS":
                    //将一个SPParas转化为Variant数组
                    return m_Icf.SProcParamsToVariant(m_SPParas);
                case "DBID":
                    return DBID;
                default:
                    return m_Properties.GetValueByName(AttrName);
            }
        }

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
                case "DSNAME":
                    DSName = (string)AttrValue;
                    break;
                case "DSFORMAT":
                    // Setting DSFormat by name ignores AttrValue and resets the field to
                    // SPSentence.
                    m_DSFormat = DSFormat.SPSentence;
                    break;
                case "DBKEY":
                    //将Variant数组转化成一个DBKey
                    m_DBKey = m_Icf.VariantToDBKey((Byte[])AttrValue);
                    break;
                case "SPNAME":
                    SPName = (string)AttrValue;
                    break;
                case "RESULTTYPE":
                    ResultType = (string)AttrValue;
                    break;
                case "SPPARAS":
                    //将Variant数组转化为一个SPParas
                    m_SPParas = m_Icf.VariantToSProcParams((Byte[])AttrValue);
                    break;
                case "DBID":
                    DBID = (string)AttrValue;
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
        /// 从数据流中读数据记录
        /// </summary>
        /// <param name="AStream">数据流</param>
        public override void LoadFromStream(System.IO.Stream AStream)
        {
            DoLoadFromStream(AStream);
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
        /// <summary>
        /// 为数据流保存数据记录
        /// </summary>
        /// <param name="AStream">数据流</param>
        public override void SaveToStream(System.IO.Stream AStream)
        {
            DoSaveToStream(AStream);
        }
        #endregion
        #endregion
    }
}

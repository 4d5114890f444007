/*
 * Holds the settings for one thematic statistic: its name, the current and statistic symbol names,
 * a random-symbol flag, two optional DSKey data-space references, alias and storage names with
 * auxiliary variants, and a filter flag. It also carries the common ID, meta class name, entirety
 * flag and a custom-property store. SetAttrByName and GetAttrByName map upper-cased names to these
 * fields, and the two DSKey fields cross that boundary through an ICF instance that converts them
 * to and from byte arrays. SaveToStream and LoadFromStream share one binary layout in which each
 * DSKey is preceded by a boolean null flag and, when present, is written and read by DSFactory on
 * the same stream. Any change to the field order must be made in both stream methods.
 */
using System;
using System.IO;
using TALDANEX.Entities.BaseEntityClass;
using TALDANEX.Entities.ConditionEntity;

namespace TALDANEX.Entities.GeoIssueEntity
{
	/// <summary>
	/// 地块专题统计
	/// </summary>
    [Serializable]
    public class SpecialtyStat : GeneralObject
    {
        #region 属性变量定义
        private string m_ObjectID;  //对象ID是元数据文件夹ID   
        private EntiretyTypeEnum m_IsEntirety;//是否为实体对象
        private string m_MetaClassName;//元类名
        private string m_StatName;//专题统计名称
        private string m_CurFeature;//当前地图符号名称
        private bool m_IsRandom;//是否随机生成符号 
        /// <summary>
        /// Either key may be null. The stream stores a flag for each one, so a null key comes back
        /// as null after a save and load.
        /// </summary>
        private DSKey m_DSKey;//数据空间
        private DSKey m_ExtDSKey;//数据空间

        //属性统计
        private string m_AliasName;//属性别名
        private string m_StorageName;//属性关联表
        private string m_StatFeature;//统计符号名
        private string m_AliasNameEx;//属性辅助别名
        private string m_StorageNameEx;//属性辅助关联表
        private bool m_IsFilterStat;//是否按参数统计
        #endregion

        /// <summary>
        /// Used only by the DSKEY and EXTDSKEY cases of the two attribute accessors, to convert
        /// between DSKey and byte arrays.
        /// </summary>
        private ICF m_ICF = new ICF();

        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        public SpecialtyStat()
            : base()
        {
            // Creates the custom-property store, so the accessors and stream methods have an
            // object to call from the start.
            m_Properties = new CustomProperties();  
        }
        #endregion

        #region 重载导入导出函数
        /// <summary>
        /// 保存对象
        /// </summary>
        /// <param name="AStream"></param>
        public override void SaveToStream(System.IO.Stream AStream)
        {            
            //写字符串时，用WriteAnsiString()保证单字节字符串的传送
            TALDANEXEncodingWriter Write = new TALDANEXEncodingWriter(AStream); 

            //公共属性的存储
            Write.Write((int)m_IsEntirety);
            // Common fields come first: entirety as int, object ID and meta class name, followed
            // by the custom-property block.
            Write.WriteAnsiString(m_ObjectID);
            Write.WriteAnsiString(m_MetaClassName);
            // The custom-property block is written directly to AStream, between the common fields
            // and the statistic fields.
            this.m_Properties.SaveToStream(AStream);

            // Statistic name, current symbol name and random flag follow in that order, matching
            // the reads in LoadFromStream.
            Write.WriteAnsiString(m_StatName);
            Write.WriteAnsiString(m_CurFeature); 
            Write.WriteAnsiBoolean(m_IsRandom);
            bool bIsDSNull;
            // A true flag on its own marks a missing key. A false flag is followed by the
            // DSFactory record, and LoadFromStream reads the flag first to decide which case
            // applies.
            if (m_DSKey == null)
            {
                bIsDSNull = true;
                Write.WriteAnsiBoolean(bIsDSNull);

            }
            else
            {
                bIsDSNull = false;
                Write.Write(bIsDSNull);
                DSFactory nFactory = new DSFactory();
                // DSFactory writes the key straight to AStream after the flag, so its record must
                // be exactly what LoadDS consumes for the next flag to line up.
                nFactory.SaveDS(AStream, m_DSKey);
            }

            // Same flag-then-record scheme for the extension key, placed after the main key's
            // record.
            if (m_ExtDSKey == null)
            {
                bIsDSNull = true;
                Write.Write(bIsDSNull);
            }
            else
            {
                bIsDSNull = false;
                Write.Write(bIsDSNull);
                DSFactory nFactory = new DSFactory();
                nFactory.SaveDS(AStream, m_ExtDSKey);
            }


            // The six attribute-statistic fields come last. LoadFromStream reads them in this
            // order, ending with the filter flag.
            Write.Write(m_AliasName);
            Write.Write(m_StorageName);
            Write.Write(m_StatFeature);  
            Write.Write(m_AliasNameEx);
            Write.Write(m_StorageNameEx);
            Write.Write(m_IsFilterStat); 
        }
        /// <summary>
        /// 加载对象
        /// </summary>
        /// <param name="AStream"></param>
        public override void LoadFromStream(System.IO.Stream AStream)
        {
            //读字符串时，用ReadAnsiString()保证单字节字符串的传送                  
            TALDANEXEncodingReader Reader = new TALDANEXEncodingReader(AStream);

            //公共属性读取
            m_IsEntirety = (EntiretyTypeEnum)Reader.ReadInt32();
            // Reads mirror SaveToStream: entirety, ID, meta class name, then the custom-property
            // block.
            m_ObjectID = Reader.ReadAnsiString();
            m_MetaClassName = Reader.ReadAnsiString();
            // Consumes the custom-property block from the shared stream, so the statistic name is
            // read from the position right after it.
            m_Properties.LoadFromStream(AStream);

            m_StatName = Reader.ReadAnsiString(); 
            m_CurFeature = Reader.ReadAnsiString();
            m_IsRandom = Reader.ReadAnsiBoolean();

            bool bIsDSNull;
            // True means the key was null when saved and nothing follows. False means a DSFactory
            // record comes next.
            bIsDSNull = Reader.ReadAnsiBoolean();
            if (bIsDSNull == true)
            { 
                m_DSKey = null;
            }
            else
            { 
                DSFactory nFactory = new DSFactory(); 
                // LoadDS reads the key's record from AStream, which leaves the position at the
                // extension key's flag.
                m_DSKey = nFactory.LoadDS(AStream);
            }
           
            // Second flag, which decides whether an extension-key record follows.
            bIsDSNull = Reader.ReadAnsiBoolean();
            if (bIsDSNull == true)
            {
                m_ExtDSKey = null;
            }
            else
            {
                DSFactory nFactory = new DSFactory();
                m_ExtDSKey = nFactory.LoadDS(AStream);
            }


            // Remaining fields in the saved order: alias, storage, statistic symbol, auxiliary
            // alias, auxiliary storage, then the filter flag.
            m_AliasName = Reader.ReadAnsiString();
            m_StorageName = Reader.ReadAnsiString();
            m_StatFeature = Reader.ReadAnsiString();
            m_AliasNameEx = Reader.ReadAnsiString();
            m_StorageNameEx = Reader.ReadAnsiString();
            m_IsFilterStat = Reader.ReadAnsiBoolean();
        }
        /// <summary> 
        /// 根据属性名设置属性值 
        /// </summary>
        /// <param name="AttrName">属性名</param> 
        /// <param name="AttrValue">属性值</param> 
        public override void SetAttrByName(string AttrName, object AttrValue)
        {
            // Matching is case-insensitive through ToUpper. A null AttrName throws before any case
            // is tried.
            switch (AttrName.ToUpper())
            {
                // ObjectType is fixed at DBObject and has no setter, so this key is dropped.
                case "OBJECTTYPE":
                    break;
                case "OBJECTID":
                    this.ObjectID = (string)AttrValue;
                    break;
                // Only a name that upper-cases to exactly ISENTIERTY reaches this case. Other
                // spellings become custom properties.
                case "ISENTIERTY":
                    this.IsEntirety = (EntiretyTypeEnum)AttrValue;
                    break;
                case "METACLASSNAME":
                    this.MetaClassName = (string)AttrValue;
                    break;
                case "CUSTOMPROPERTIES":
                    m_Properties.SetProperties(AttrValue);
                    break;
                case "STATNAME":
                    this.StatName = (string)AttrValue;
                    break;
                case "CURFEATURE":
                    this.CurFeature = (string)AttrValue;
                    break;
                case "ISRANDOM":
                    // Unboxing cast: AttrValue must be a boxed bool, and a null throws.
                    this.IsRandom = (bool)AttrValue;
                    break;
                case "DSKEY":
                    // The value must be a byte array, which ICF turns into a DSKey. A non-null
                    // value of any other type throws on the cast.
                    m_DSKey = m_ICF.VariantToDSKey((byte[])AttrValue);
                    break;
                case "EXTDSKEY":
                    // Same byte-array conversion as DSKEY, applied to the extension key.
                    m_ExtDSKey = m_ICF.VariantToDSKey((byte[])AttrValue);
                    break;
                case "ALIASNAME":
                    this.AliasName = (string)AttrValue;
                    break;
                case "STORAGENAME":
                    this.StorageName = (string)AttrValue;
                    break;
                case "STATFEATURE":
                    this.StatFeature = (string)AttrValue;
                    break;
                case "ALIASNAMEEX":
                    this.AliasNameEx = (string)AttrValue;
                    break;
                case "STORAGENAMEEX":
                    this.StorageNameEx = (string)AttrValue;
                    break;
                case "ISFILTERSTAT":
                    this.IsFilterStat = (bool)AttrValue;
                    break;
                default:
                    // Every name without a case above creates or updates a named custom property.
                    m_Properties.SetValueByName(AttrName, AttrValue);
                    break;
            }
        }
        /// <summary> 
        /// 根据属性名获取属性值
        /// </summary> 
        /// <param name="AttrName">属性名</param> 
        /// <returns>属性值</returns> 
        public override object GetAttrByName(string AttrName)
        {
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
                case "CUSTOMPROPERTIES":
                    // The explicit cast throws if GetProperties returns something other than an
                    // object array.
                    return (object[])m_Properties.GetProperties();
                case "STATNAME":
                    return StatName;
                case "CURFEATURE":
                    return CurFeature;
                case "ISRANDOM":
                    return IsRandom;
                case "DSKEY":
                    // Returns ICF's conversion of m_DSKey rather than the DSKey object, mirroring
                    // the conversion that SetAttrByName applies on the way in.
                    return m_ICF.DSKeyToVariant(m_DSKey);
                case "EXTDSKEY":
                    // Same conversion for the extension key.
                    return m_ICF.DSKeyToVariant(m_ExtDSKey);
                case "ALIASNAME":
                    return AliasName;
                case "STORAGENAME":
                    return StorageName;
                case "STATFEATURE":
                    return StatFeature;
                case "ALIASNAMEEX":
                    return AliasNameEx;
                case "STORAGENAMEEX":
                    return StorageNameEx;
                case "ISFILTERSTAT":
                    return IsFilterStat;
                default:
                    // Unmatched names are looked up in the custom-property store.
                    return m_Properties.GetValueByName(AttrName);
            }
        }
        #endregion

        #region 属性定义
        //是否为实体对象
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

        //元类名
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

        //ID，对象ID是元数据文件夹ID   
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

        //专题统计名称
        public string StatName
        {
            get
            {
                return m_StatName;
            }
            set 
            { 
                m_StatName = value; 
            }
        }

        //当前地图符号名称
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

        //是否随机生成符号
        public bool IsRandom
        {
            get
            { 
                return m_IsRandom; 
            }
            set 
            { 
                m_IsRandom = value; 
            }
        } 

        //属性别名
        public string AliasName
        {
            get
            { 
                return m_AliasName; 
            }
            set 
            { 
                m_AliasName = value; 
            }
        } 

        //统计符号名
        public string StatFeature
        {
            get
            { 
                return m_StatFeature; 
            }
            set 
            { 
                m_StatFeature = value; 
            } 
        }

        //属性关联表
        public string StorageName
        {
            get
            { 
                return m_StorageName; 
            }
            set 
            { 
                m_StorageName = value; 
            }
        } 

        //属性辅助别名
        public string AliasNameEx
        {
            get
            { 
                return m_AliasNameEx; 
            }
            set 
            { 
                m_AliasNameEx = value; 
            }
        }

        //属性辅助关联表
        public string StorageNameEx
        {
            get
            { 
                return m_StorageNameEx; 
            }
            set 
            { 
                m_StorageNameEx = value;
            }
        }

        //是否按参数统计
        public bool IsFilterStat
        {
            get
            {   
                return m_IsFilterStat; 
            }
            set 
            { 
                m_IsFilterStat = value; 
            }
        }

        #endregion

        #region Gbject接口实现 
        public override string GetTypeName()
        {
            return null;
        }

        //类型
        public override ObjectTypeEnum ObjectType
        {
            get
            {
                // Constant, which is why SetAttrByName ignores OBJECTTYPE.
                return ObjectTypeEnum.DBObject;
            }
        }


        public override void GetValues(GetValuesModeEnum aMode, ref object[] Names, ref object[] Values)
        {

        }


        public override void SetValues(GetValuesModeEnum aMode, object[] Names, object[] Values)
        {

        }

        #endregion

    }
}

/*
 * Describes one parameter of a query function: the function it belongs to (FunQueryID), the
 * parameter name and the attribute name it binds to. It also carries the common object ID,
 * entirety flag, meta class name and an inherited custom-property store. GetAttrByName and
 * SetAttrByName compare upper-cased names against fixed keys and pass unmatched names to
 * m_Properties. SaveToStream and LoadFromStream share one binary layout in which ParamAttrName
 * comes before ParamName, the reverse of the order used elsewhere in the class, so both methods
 * must keep that order.
 */
using System;
using System.IO; 
using TALDANEX.Entities.BaseEntityClass;
using TALDANEX.Entities.ConditionEntity;
using TALDANEX.Entities.MapEntities ;
using TALDANEX.Entities.Geometries; 

namespace TALDANEX.Entities.GeoIssueEntity
{
	/// <summary>
	/// 查询参数
	/// </summary>
    [Serializable]
    public class FunQueryParam : GeneralObject
    {
        #region 属性变量定义
        private string m_FObjectID;
        private string m_FParamName;//参数名称
        private string m_FParamAttrName; //参数属性名
        private string m_FFunQueryID;//功能ID
        private string m_FMetaClassName;
        /// <summary>
        /// Backs IsEntirety and is the first value in the stream, written as an int.
        /// </summary>
        private EntiretyTypeEnum m_IsEntirty;
        #endregion

        #region 构造方法
        //构造函数
        public FunQueryParam()
            : base()
        { 
        }
        #endregion

        /// <summary> 
        /// 根据属性名获取属性值
        /// </summary> 
        /// <param name="AttrName">属性名</param> 
        /// <returns>属性值</returns> 
        public override object GetAttrByName(string AttrName)
        {
            // Names are compared after ToUpper, so casing does not matter. A null name throws
            // before any case is tried.
            switch (AttrName.ToUpper())
            {
                case "OBJECTTYPE":
                    return this.ObjectType;
                case "OBJECTID":
                    return this.ObjectID;
                // A name must upper-case to exactly ISENTIERTY to reach this case. Other spellings
                // fall to the custom-property lookup in the default branch.
                case "ISENTIERTY":
                    return this.IsEntirety;
                case "METACLASSNAME":
                    return this.MetaClassName;
                case "CUSTOMPROPERTIES":
                    // Goes through the CustomProperties member rather than calling
                    // m_Properties.GetProperties() directly as the other fields' cases do.
                    return this.CustomProperties;
                case "PARAMNAME":
                    return this.ParamName;
                case "PARAMATTRNAME":
                    return this.ParamAttrName;
                case "FUNQUERYID":
                    return this.FunQueryID;
                default:
                    // Every name not listed above is looked up in the custom-property store.
                    return m_Properties.GetValueByName(AttrName);
            }
            
        }

        /// <summary> 
        /// 根据属性名设置属性值
        /// </summary> 
        /// <param name="AttrName">属性名</param> 
        /// <param name="AttrValue">属性值</param> 
        public override void SetAttrByName(string AttrName, object AttrValue)
        {           
            switch (AttrName.ToUpper())
            {
                // ObjectType is read-only and fixed at DBObject, so setting it does nothing.
                case "OBJECTTYPE":
                    break;
                case "OBJECTID":
                    this.ObjectID = (string)AttrValue;
                    break;
                case "ISENTIERTY":
                    // Unboxing cast: a null AttrValue throws here.
                    this.IsEntirety = (EntiretyTypeEnum)AttrValue;
                    break;
                case "METACLASSNAME":
                    this.MetaClassName = (string)AttrValue;
                    break;
                case "CUSTOMPROPERTIES":
                    // The value goes to SetProperties as a whole, unlike the default branch, which
                    // sets one named entry.
                    m_Properties.SetProperties(AttrValue);
                    break;
                case "PARAMNAME":
                    this.ParamName = (string)AttrValue;
                    break;
                case "PARAMATTRNAME":
                    this.ParamAttrName = (string)AttrValue;
                    break;
                case "FUNQUERYID":
                    this.FunQueryID = (string)AttrValue;
                    break;
                default:
                    // Unmatched names create or update a named custom property, so a fixed-field
                    // name spelled differently is stored here rather than on its field.
                    m_Properties.SetValueByName(AttrName, AttrValue);
                    break;
            }
          
        }

        #region 属性定义
        //功能ID
        public string FunQueryID
        {
            get 
            { 
                return m_FFunQueryID; 
            }
            set 
            { 
                m_FFunQueryID = value; 
            }
        }

        //是否为实体对象
        public override EntiretyTypeEnum IsEntirety
        {
            get 
            { 
                return m_IsEntirty; 
            }
            set 
            { 
                m_IsEntirty = value;
            }
        }

        //元类名
        public override string MetaClassName
        {
            get 
            { 
                return m_FMetaClassName; 
            }
            set 
            { 
                m_FMetaClassName = value; 
            }
        }

        //ID
        public override string ObjectID
        {
            get 
            {
                return m_FObjectID;
            }
            set 
            {
                m_FObjectID = value;
            }
        }

        //类型
        public override ObjectTypeEnum ObjectType
        {
            // Constant, which is why the OBJECTTYPE case in SetAttrByName is a no-op.
            get { return ObjectTypeEnum.DBObject; }
        }

        //参数属性名
        public string ParamAttrName
        {
            get 
            { 
                return m_FParamAttrName; 
            }
            set
            {
                m_FParamAttrName = value;
            }
        }
        //参数名
        public string ParamName
        {
            get 
            { 
                return m_FParamName; 
            }
            set 
            { 
                m_FParamName = value; 
            }
        }

        #endregion 

        //查询类型属性数组
        private string[] QueryParamAttrNames = { "ObjectType", "ObjectID", "IsEntierty", "MetaClassName", 
                                               "CustomProperties", "ParamName","ParamAttrName",
                                               "FunQueryID"
                                             };

        /// <summary>
        /// 保存对象
        /// </summary>
        /// <param name="Value"></param>
        public override void SaveToStream(System.IO.Stream Value)
        {
            //写文件
            BinaryWriter BW = new AnsiEncodingWriter(Value);
            // Layout: entirety as int, object ID, meta class name, the custom-property block, then
            // ParamAttrName, ParamName and FunQueryID.
            BW.Write((int)m_IsEntirty); 
            BW.Write(m_FObjectID);
            BW.Write(m_FMetaClassName); 
            // Custom properties are written directly to Value between the two runs of BinaryWriter
            // writes. LoadFromStream reads them at the same point.
            m_Properties.SaveToStream(Value); 
            // ParamAttrName is written before ParamName, and LoadFromStream reads in the same
            // order. Swapping the order on one side alone would exchange the two values on load.
            BW.Write(m_FParamAttrName);
            BW.Write(m_FParamName);
            BW.Write(m_FFunQueryID); 
        }

        /// <summary>
        /// 加载对象
        /// </summary>
        /// <param name="Value"></param>
        public override void LoadFromStream(System.IO.Stream Value)
        {
            //读文件
            BinaryReader BR = new AnsiEncodingReader(Value);
            // Reads mirror SaveToStream field by field. The int is cast to EntiretyTypeEnum
            // without a range check.
            m_IsEntirty = (EntiretyTypeEnum)BR.ReadInt32(); 
            m_FObjectID = BR.ReadString();
            m_FMetaClassName = BR.ReadString(); 
            // Consumes the custom-property block, so the following ReadString starts at
            // ParamAttrName.
            m_Properties.LoadFromStream(Value); 
            m_FParamAttrName = BR.ReadString();
            m_FParamName = BR.ReadString();
            m_FFunQueryID = BR.ReadString(); 
        }

        #region Gbject接口实现 
        /// <summary>
        /// 返回类型名
        /// </summary>
        /// <returns></returns>
        public override string GetTypeName()
        {
            return null;
        }
        /// <summary>
        /// 获取一个对象的指定属性
        /// </summary>
        /// <param name="aMode">参见<see cref="GetValuesModeEnum"/></param>
        /// <param name="Names"></param>
        /// <param name="Values"></param>
        public override void GetValues(GetValuesModeEnum aMode, ref object[] Names, ref object[] Values)
        {
            
        }
        /// <summary>
        /// 设置一个对象的属性
        /// </summary>
        /// <param name="aMode"></param>
        /// <param name="Names"></param>
        /// <param name="Values"></param>
        public override void SetValues(GetValuesModeEnum aMode, object[] Names, object[] Values)
        {

        }
        #endregion


    }
}

/*
 * Holds one action record tied to an element: an object ID, an entirety flag, a meta class name, a
 * feature class ID, an element ID, an action string and an open type, plus the inherited
 * custom-property store m_Properties. SetAttrByName and GetAttrByName map upper-cased attribute
 * names onto these fields and send any name they do not recognise to m_Properties, so fixed and
 * custom values are addressed the same way. SaveToStream and LoadFromStream write and read the
 * fields in one fixed binary order, with the custom-property block between the common fields and
 * the action fields, so the two methods must change together.
 */
using System;
using System.IO;
using TALDANEX.Entities.BaseEntityClass;

namespace TALDANEX.Entities.GeoIssueEntity
{
    [Serializable]
    public class ElementAction : GeneralObject
    {
        #region 属性变量定义
        private string m_ObjectID;
        private EntiretyTypeEnum m_IsEntirety;//是否为实体对象
        private string m_MetaClassName;//元类名
        private string m_FeatureClassID;//要素类ID
        private string m_ElementID;//要素ID
        private string m_Action;//动作
        private OpenType m_OpenType;//开放类型
        #endregion

        #region 属性变量定义
        //属性变量名称
        private string[] ElementActionAttrNames = { "ObjectType","ObjectID","IsEntirety","MetaClassName",
                                                  "CustomProperties", "FeatureClassID", "ElementID",
                                                   "Action", "OpenType"};
        #endregion

        #region 构造方法
        public ElementAction()
        {
        }
        #endregion  

        /// <summary> 
        /// 根据属性名设置属性值 
        /// </summary>
        /// <param name="AttrName">属性名</param> 
        /// <param name="AttrValue">属性值</param> 
        public override void SetAttrByName(string AttrName, object AttrValue)
        {
            
            // Names are upper-cased before matching, so "objectid" and "ObjectID" both reach the
            // OBJECTID case. A null AttrName throws before any case is tried.
            switch (AttrName.ToUpper())
            {
                // ObjectType has no setter and is fixed at DBObject, so this key is accepted and
                // dropped instead of falling through to the custom-property store.
                case "OBJECTTYPE":
                    break;
                case "OBJECTID":
                    this.ObjectID = (string)AttrValue;
                    break;
                // Only a name that upper-cases to exactly ISENTIERTY reaches this case. Any other
                // spelling is stored as a custom property by the default branch.
                case "ISENTIERTY":
                    // This is an unboxing cast, so a null AttrValue throws here.
                    this.IsEntirety = (EntiretyTypeEnum)AttrValue;
                    break;
                case "METACLASSNAME":
                    this.MetaClassName = (string)AttrValue;
                    break;
                case "CUSTOMPROPERTIES":
                    // The value is handed to SetProperties as a whole, unlike the default branch,
                    // which sets one named entry.
                    m_Properties.SetProperties(AttrValue);
                    break;
                case "FEATURECLASSID":
                    this.FeatureClassID = (string)AttrValue;
                    break;
                case "ELEMENTID":
                    this.ElementID = (string)AttrValue;
                    break;
                case "ACTION":
                    this.Action = (string)AttrValue;
                    break;
                case "OPENTYPE":
                    this.mOpenType = (OpenType)AttrValue;
                    break;
                default:
                    // Any name not matched above becomes, or updates, a named custom property. A
                    // fixed-field name spelled differently therefore lands here rather than on its
                    // field.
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
                    return this.ObjectID;
                case "ISENTIERTY":
                    return this.IsEntirety;
                case "METACLASSNAME":
                    return this.MetaClassName;
                case "CUSTOMPROPERTIES":
                    return (object[])m_Properties.GetProperties();
                // FEATURECLASS is read as a second name for the feature class ID. SetAttrByName
                // has no such alias, so setting "FeatureClass" goes to the custom properties
                // instead.
                case "FEATURECLASS":
                case "FEATURECLASSID":
                    return this.FeatureClassID;
                case "ELEMENTID":
                    return this.ElementID;
                case "ACTION":
                    return this.Action;
                case "OPENTYPE":
                    return this.mOpenType;
            }
            // Reached by every name without a case above.
            return m_Properties.GetValueByName(AttrName);
        }
       

        /// <summary>
        /// 保存对象
        /// </summary>
        /// <param name="AStream"></param>
        public override void SaveToStream(System.IO.Stream AStream)
        {
            // The writer is not disposed, so AStream stays open for m_Properties and for the
            // caller, who keeps ownership of the stream.
            BinaryWriter BW = new AnsiEncodingWriter(AStream);

            //公共属性的存储
            BW.Write((int)m_IsEntirety);
            BW.Write(m_ObjectID);
            BW.Write(m_MetaClassName);
            // Custom properties are written straight to AStream in the middle of the record.
            // LoadFromStream relies on that block ending exactly where FeatureClassID begins.
            m_Properties.SaveToStream(AStream);

            //特有属性的存储
            BW.Write(m_FeatureClassID);
            BW.Write(m_ElementID);
            BW.Write(m_Action);
            // The enum goes out as its int value. LoadFromStream reads it back with ReadInt32 at
            // the same position and casts it.
            BW.Write((int)m_OpenType);
        }
        /// <summary>
        /// 加载对象
        /// </summary>
        /// <param name="AStream"></param>
        public override void LoadFromStream(System.IO.Stream AStream)
        {
            BinaryReader BR = new AnsiEncodingReader(AStream);
            // Reads must follow SaveToStream's order exactly: entirety, ID, meta class name,
            // custom properties, then feature class ID, element ID, action and open type.
            m_IsEntirety = (EntiretyTypeEnum)BR.ReadInt32();
            m_ObjectID = BR.ReadString();
            m_MetaClassName = BR.ReadString();
            // m_Properties consumes its block from the same stream the reader wraps, so the next
            // ReadString continues right after it.
            m_Properties.LoadFromStream(AStream);
            m_FeatureClassID = BR.ReadString();
            m_ElementID = BR.ReadString();
            m_Action = BR.ReadString();
            // An int with no matching OpenType member is cast without a check and kept as read.
            m_OpenType = (OpenType)BR.ReadInt32();
        }

        #region Gbject接口实现 
        public override string GetTypeName()
        {
            return null;
        }

        //属性定义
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

        //ID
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

        //类型
        public override ObjectTypeEnum ObjectType
        {
            get
            {
                // Constant value, which is why SetAttrByName ignores OBJECTTYPE.
                return ObjectTypeEnum.DBObject;
            }
        }
        //动作
        public string Action
        {
            get
            {
                return m_Action;
            }
            set
            {
                m_Action = value;
            }
        }
        //要素ID
        public string ElementID
        {
            get
            {
                return m_ElementID;
            }
            set
            {
                m_ElementID = value;
            }
        }
        //开放类型
        public OpenType mOpenType
        {
            get
            {
                return m_OpenType;
            }
            set
            {
                m_OpenType = value;
            }
        }
        //要素类ID
        public string FeatureClassID
        {
            get
            {
                return m_FeatureClassID;
            }
            set
            {
                m_FeatureClassID = value;
            }
        }
        #endregion

        
        public override void GetValues(GetValuesModeEnum aMode, ref object[] Names, ref object[] Values)
        {

        }


        public override void SetValues(GetValuesModeEnum aMode, object[] Names, object[] Values)
        {

        }

        #endregion
    }
}

/*
 * Models a help hyperlink: a URL, whether it opens in a new page and whether it is enabled. It
 * also carries the common object ID, meta class name, entirety flag and a custom-property store
 * that the constructor creates. SetAttrByName and GetAttrByName route upper-cased names to these
 * fields and hand every other name to the custom properties. SaveToStream writes through
 * AnsiEncodingWriter, while LoadFromStream reads through TALDANEXEncodingReader's ANSI methods.
 * Both walk the same field order, with the custom-property block between the common fields and the
 * hyperlink fields.
 */
using System;
using System.IO;
using TALDANEX.Entities.BaseEntityClass;

namespace TALDANEX.Entities.GeoIssueEntity
{
    /// <summary>
    /// 帮助超链接类
    /// </summary>
    [Serializable]
    public class HelpHyperLink : GeneralObject
    {
        #region 属性变量定义
        private string m_MetaClassName;//元类名
        private string m_ObjectID;//唯一标识 
        //超链接属性
        private string m_URL; //超链接地址 
        private bool m_IsOpenNewPage; //是否在新窗口打开 
        private bool m_IsUse; //是否启用      
        private EntiretyTypeEnum m_IsEntirety;//是否为实体对象
        #endregion

        #region 构造函数
        /// <summary>
        /// Creates the custom-property store, so that SetAttrByName, GetAttrByName and both stream
        /// methods have an object to call as soon as the instance exists.
        /// </summary>
        public HelpHyperLink()
        {
            //自定义属性存储对象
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
            // Field order: entirety as int, object ID, meta class name, custom properties, then
            // URL, new-page flag and enabled flag. LoadFromStream reads in this same order.
            BinaryWriter BW = new AnsiEncodingWriter(AStream);

            //公共属性的存储
            BW.Write((int)m_IsEntirety);
            BW.Write(m_ObjectID);
            BW.Write(m_MetaClassName);
            // The custom-property block is written straight to AStream, between the common fields
            // and the hyperlink fields.
            m_Properties.SaveToStream(AStream);

            //特有属性的存储
            BW.Write(m_URL);
            BW.Write(m_IsOpenNewPage);
            BW.Write(m_IsUse);
        }
        /// <summary>
        /// 加载对象
        /// </summary>
        /// <param name="AStream"></param>
        public override void LoadFromStream(System.IO.Stream AStream)
        {
            //读字符串时，用ReadAnsiString()保证单字节字符串的传送
            TALDANEXEncodingReader BR = new TALDANEXEncodingReader(AStream);

            // Reads follow SaveToStream's order, using the reader's ANSI methods for every string
            // and boolean.
            m_IsEntirety = (EntiretyTypeEnum)BR.ReadInt32();
            m_ObjectID = BR.ReadAnsiString();
            m_MetaClassName = BR.ReadAnsiString();
            // Consumes the custom-property block, so the URL read that follows starts right after
            // it.
            m_Properties.LoadFromStream(AStream);

            //特有属性的读取
            m_URL = BR.ReadAnsiString();
            m_IsOpenNewPage = BR.ReadAnsiBoolean();
            m_IsUse = BR.ReadAnsiBoolean();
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
                // ObjectType is fixed at DBObject and has no setter, so this key is ignored.
                case "OBJECTTYPE":
                    break;
                case "OBJECTID":
                    this.ObjectID = (string)AttrValue;
                    break;
                // Only a name that upper-cases to exactly ISENTIERTY reaches this case. Other
                // spellings go to the custom properties.
                case "ISENTIERTY":
                    this.IsEntirety = (EntiretyTypeEnum)AttrValue;
                    break;
                case "METACLASSNAME":
                    this.MetaClassName = (string)AttrValue;
                    break;
                case "CUSTOMPROPERTIES":
                    m_Properties.SetProperties(AttrValue);
                    break;
                case "URL":
                    this.URL = (string)AttrValue;
                    break;
                case "ISOPENNEWPAGE":
                    // Unboxing cast: AttrValue must be a boxed bool, and a null throws.
                    this.IsOpenNewPage = (bool)AttrValue;
                    break;
                case "ISUSE":
                    this.IsUse = (bool)AttrValue;
                    break;
                default:
                    // Unmatched names become named custom properties.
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
                    // The explicit cast throws if GetProperties returns something other than an
                    // object array.
                    return (object[])m_Properties.GetProperties();
                case "URL":
                    return this.URL;
                case "ISOPENNEWPAGE":
                    return this.IsOpenNewPage;
                case "ISUSE":
                    return this.IsUse;

                default:
                    // Names without a case above are looked up in the custom-property store.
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
        //唯一标识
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
        //超链接地址
        public string URL
        {
            get
            {
                return m_URL;
            }
            set
            {
                m_URL = value;
            }
        }
        //是否在新窗口打开
        public bool IsOpenNewPage
        {
            get
            {
                return m_IsOpenNewPage;
            }
            set
            {
                m_IsOpenNewPage = value;
            }
        }
        //是否启用
        public bool IsUse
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
                // Constant, which is why SetAttrByName drops OBJECTTYPE.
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

/*
 * Abstract base for map sheets. It stores the identity, visibility and template fields shared by
 * all sheets, and defines their binary layout and name-based attribute access. SaveToStream and
 * LoadFromStream call the virtual DoSaveToStream and DoLoadFromStream, so subclasses override
 * those, call the base first, then add their own fields. The sheet kind is not stored in a field;
 * subclasses supply it through DoGet_SheetType, which is written at the head of the stream and
 * returned by SheetType. Names that match no built-in field are stored in or read from the
 * inherited custom-properties object.
 */
using System;
using TALDANEX.Entities.GeometryEntities;
using TALDANEX.Entities.BaseEntityClass;
using TALDANEX.Entities.StyleEntities;
using System.IO;

namespace TALDANEX.Entities.MapEntities
{
    //图幅基类
    /// <summary>
    /// Map sheet base class
    /// </summary>
    [Serializable]
    abstract public class Sheet : GeneralObject
    {

		#region 字段定义部分
        private string m_ObjectID;
        private EntiretyTypeEnum m_IsEntirety;
        private string m_MetaClassName;
        private bool m_Visible;
        private bool m_Locatable;
        private Boolean m_IsTemplate; 
		#endregion
        #region 方法定义部分
        /// <summary>
        /// Each concrete sheet returns its fixed kind. It is called on every save and every read of
        /// SheetType.
        /// </summary>
        abstract public SheetTypeEnum DoGet_SheetType();

        /// <summary>
        /// Visible and Locatable start true, and IsTemplate starts false. IsEntirety keeps the
        /// default value of its enum.
        /// </summary>
        public Sheet()
        {
            m_Visible = true;
            m_Locatable = true;
        }

        /// <summary>
        /// Layout: sheet type as Int32, IsEntirety as Int32, ObjectID and MetaClassName as ANSI
        /// strings, the custom-properties block, then Locatable, Visible and IsTemplate as ANSI
        /// booleans. Subclass fields follow after this.
        /// </summary>
        virtual public void DoSaveToStream(System.IO.Stream AStream)
        {
            SheetTypeEnum ASheetType = this.DoGet_SheetType();
            TALDANEXEncodingWriter SWriter = new TALDANEXEncodingWriter(AStream);
            SWriter.Write((int)(ASheetType));
            SWriter.Write((int)m_IsEntirety);
            SWriter.WriteAnsiString(m_ObjectID);
            SWriter.WriteAnsiString(m_MetaClassName);
            m_Properties.SaveToStream(AStream);
            SWriter.WriteAnsiBoolean(m_Locatable);
            SWriter.WriteAnsiBoolean(m_Visible);
            SWriter.WriteAnsiBoolean(m_IsTemplate);

        }

        /// <summary>
        /// Reads fields in exactly the order DoSaveToStream wrote them. The sheet type read first
        /// only moves the stream forward; the object's kind still comes from DoGet_SheetType.
        /// </summary>
        virtual public void DoLoadFromStream(System.IO.Stream AStream)
        {
            SheetTypeEnum ASheetType;
            TALDANEXEncodingReader SSReads = new TALDANEXEncodingReader(AStream);
            ASheetType = (SheetTypeEnum)(SSReads.ReadInt32());
            m_IsEntirety = (EntiretyTypeEnum)SSReads.ReadInt32();
            m_ObjectID = SSReads.ReadAnsiString();
            m_MetaClassName = SSReads.ReadAnsiString();
            m_Properties.LoadFromStream(AStream);
            m_Locatable = SSReads.ReadAnsiBoolean();
            m_Visible = SSReads.ReadAnsiBoolean();
            m_IsTemplate = SSReads.ReadAnsiBoolean();
        }
        #endregion
        #region 实现Iobject接口
        override public void SaveToStream(System.IO.Stream AStream)
        {
            DoSaveToStream(AStream);
        }

        override public void LoadFromStream(System.IO.Stream AStream)
        {
            DoLoadFromStream(AStream);
        }

        /// <summary>
        /// Names are matched after ToUpper. OBJECTTYPE is accepted and ignored because ObjectType
        /// has no setter.
        /// </summary>
        override public void SetAttrByName(string AttrName, Object AttrValue)
        {
            switch (AttrName.ToUpper())
            {
                case "OBJECTTYPE":
                    break;
                case "ISENTIRETY":
                    // The value's text is parsed, so a boxed 2 and the string "2" both give
                    // (EntiretyTypeEnum)2. Non-numeric text throws FormatException.
                    this.IsEntirety = (EntiretyTypeEnum)(Int32.Parse(AttrValue.ToString()));
                    break;
                case "OBJECTID":
                    this.ObjectID = (String)(AttrValue);
                    break;
                case "METACLASSNAME":
                    this.MetaClassName = (String)(AttrValue);
                    break;
                case "CUSTOMPROPERTIES":
                    m_Properties.SetProperties(AttrValue);
                    break;
                case "LOCATABLE":
                    // A real Boolean is used as is. Anything else is judged by its text, and only
                    // "0" means false, so 1, -1 and "1" all give true.
                    if (AttrValue.GetType() == typeof(Boolean))
                        this.Locatable = (Boolean)AttrValue;
                    else
                        this.Locatable = (AttrValue.ToString() == "0" ? false : true);
                    break;
                case "VISIBLE":
                    if (AttrValue.GetType() == typeof(Boolean))
                        this.Visible = (Boolean)AttrValue;
                    else
                        this.Visible = (AttrValue.ToString() == "0" ? false : true);
                    break;
                case "ISTEMPLATE":
                    if (AttrValue.GetType() == typeof(Boolean))
                        this.IsTemplate = (Boolean)AttrValue;
                    else
                        this.IsTemplate = (AttrValue.ToString() == "0" ? false : true);
                    break;
                default:
                    // Unknown names become custom properties rather than errors, which matches the
                    // default branch of GetAttrByName.
                    m_Properties.SetValueByName(AttrName, AttrValue);
                    break;
            }
        }

        /// <summary>
        /// Mirrors SetAttrByName. OBJECTTYPE returns the ObjectType property, and unknown names are
        /// looked up in the custom properties.
        /// </summary>
        override public Object GetAttrByName(string AttrName)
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
                        return (Object[])m_Properties.GetProperties();
                    case "LOCATABLE":
                        return this.Locatable;
                    case "VISIBLE":
                        return this.Visible;
                    case "ISTEMPLATE":
                        return this.IsTemplate;
                    default:
                        return m_Properties.GetValueByName(AttrName);
            }
        }
        #endregion

        #region 属性访问方法
        public override EntiretyTypeEnum IsEntirety
        {
            get { return m_IsEntirety; }
            set { m_IsEntirety = value; }
        }

        override public string MetaClassName
        {
            get { return m_MetaClassName; }
            set { m_MetaClassName = value; }
        }
        override public string ObjectID
        {
            get { return m_ObjectID; }
            set { m_ObjectID = value; }
        }
        public virtual bool IsTemplate
        {
            get { return m_IsTemplate; }
            set { m_IsTemplate = value; }
        }
        public virtual bool Locatable
        {
            get { return m_Locatable; }
            set { m_Locatable = value; }
        }
        /// <summary>
        /// Computed from DoGet_SheetType on each call and never stored.
        /// </summary>
        public virtual SheetTypeEnum SheetType
        {
            get { return DoGet_SheetType(); }
        }
        public virtual bool Visible
        {
            get { return m_Visible; }
            set { m_Visible = value; }
        }

        override public String GetTypeName()
        {
            return  null;
        }

        /// <summary>
        /// Fixed at otUnknown. Subclasses that forward to this property inherit that value.
        /// </summary>
        override public ObjectTypeEnum ObjectType
        {
            get { return ObjectTypeEnum.otUnknown; }
        }
        #endregion
    }
}

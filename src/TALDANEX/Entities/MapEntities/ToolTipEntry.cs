/*
 * Describes one tooltip item: an attribute name, a prefix text and an owner ID, next to the usual
 * identity fields and custom properties. It writes and reads these fields with the ANSI encoding
 * writer and reader in a fixed order. It exposes them by name through SetAttrByName and
 * GetAttrByName, which send unknown names to the custom properties. Unlike a sheet, it writes no
 * type tag ahead of its fields, so whoever reads the stream must already expect a tooltip entry at
 * that point.
 */
using System;
using TALDANEX.Entities.BaseEntityClass;

namespace TALDANEX.Entities.MapEntities
{
    [Serializable]
    public class ToolTipEntry : GeneralObject
    {
	
	#region 字段定义部分
		private String m_ObjectID;
        private EntiretyTypeEnum m_IsEntirety;
        private String m_MetaClassName;
		private String m_AttrName;
		private String m_Prefix;
        private String m_OwnerID;
		#endregion
        /// <summary>
        /// The custom-properties object is created here, so the stream methods and attribute access
        /// can use m_Properties right after construction.
        /// </summary>
        public ToolTipEntry()
        {
            m_Properties = new CustomProperties();
        }

        #region 实现Iobject接口
		/// <summary>
		/// Layout: IsEntirety as Int32, then ObjectID and MetaClassName, the custom-properties
		/// block, then AttrName, Prefix and OwnerID. LoadFromStream must read in this same order.
		/// </summary>
		override public void SaveToStream(System.IO.Stream AStream)
		{
            System.IO.BinaryWriter sWriter = new AnsiEncodingWriter(AStream);
            sWriter.Write((int)(m_IsEntirety));
            sWriter.Write(m_ObjectID);
            sWriter.Write(m_MetaClassName);
            m_Properties.SaveToStream(AStream);
            sWriter.Write(m_AttrName);
            sWriter.Write(m_Prefix);
            sWriter.Write(m_OwnerID);
		}

        /// <summary>
        /// Mirrors SaveToStream field by field. Reading any field out of order would shift every
        /// later value.
        /// </summary>
        override public  void LoadFromStream(System.IO.Stream AStream)
        {
            System.IO.BinaryReader sReader = new AnsiEncodingReader(AStream);
            m_IsEntirety = (EntiretyTypeEnum)(sReader.ReadInt32());
            m_ObjectID = sReader.ReadString();
            m_MetaClassName = sReader.ReadString();
            m_Properties.LoadFromStream(AStream);
            m_AttrName = sReader.ReadString();
            m_Prefix = sReader.ReadString();
            m_OwnerID = sReader.ReadString();
        }

        /// <summary>
        /// Names are matched after ToUpper. ISENTIRETY unboxes the value directly, so it needs a
        /// boxed EntiretyTypeEnum; a string such as "1" throws InvalidCastException, unlike Sheet,
        /// which parses text.
        /// </summary>
        override public void SetAttrByName(string AttrName, Object AttrValue)
        {
            switch (AttrName.ToUpper())
            {
                // Ignored because ObjectType has no setter.
                case "OBJECTTYPE":
                    break;
                case "ISENTIRETY":
                    this.IsEntirety = (EntiretyTypeEnum)(AttrValue);
                    break;
                case "OBJECTID":
                    this.ObjectID = (String)(AttrValue);
                    break;
                case "METACLASSNAME":
                    this.m_MetaClassName = (String)(AttrValue);
                    break;
                case "CUSTOMPROPERTIES":
                    m_Properties .SetProperties(AttrValue);
                    break;
                case "ATTRNAME":
                    this.m_AttrName = (String)(AttrValue);
                    break;             
                case "PREFIX":
                    this.m_Prefix = (String)(AttrValue);
                    break;
                case "OWNERID":
                    this.OwnerID = (String)(AttrValue);
                    break;
                // Any name not listed above is stored as a custom property.
                default:
                    m_Properties.SetValueByName(AttrName, AttrValue);
                    break;
            }
        }
		/// <summary>
		/// Mirrors SetAttrByName. CUSTOMPROPERTIES returns the properties as an object array, and
		/// unknown names are looked up among the custom properties.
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
                    return m_MetaClassName;
                case "CUSTOMPROPERTIES":
                    return (Object[])m_Properties.GetProperties();
                case "ATTRNAME":
                    return m_AttrName;
                
                case "PREFIX":
                    return m_Prefix;
                case "OWNERID":
                    return this.OwnerID;
				default:
                    return m_Properties.GetValueByName(AttrName);
			}
		}
		#endregion

        #region 属性访问方法
        public override EntiretyTypeEnum IsEntirety
        {
            get{return m_IsEntirety;}
            set{m_IsEntirety=value;}
        }

        override public string MetaClassName
        {
            get{return m_MetaClassName;}
            set{m_MetaClassName=value;}
        }
        override public string  ObjectID
        {
            get{return m_ObjectID;}
            set{m_ObjectID=value;}
        }
        public String    OwnerID
        {
            get{return m_OwnerID;}
            set{m_OwnerID=value;}
        }

		
        override public String GetTypeName()
        {
            return  null;
        }

        /// <summary>
        /// Fixed at otUnknown and not written to the stream.
        /// </summary>
        override public ObjectTypeEnum ObjectType
        {
            get { return ObjectTypeEnum.otUnknown; }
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

/*
 * Represents one node of the help system's directory tree and moves it between three forms: live
 * fields, a positional binary stream, and access by attribute name. SaveToStream and
 * LoadFromStream walk one fixed sequence: entirety type, object ID, meta class name, custom
 * properties, an optional hyperlink, an optional child-node collection, display order and title.
 * Each value is found only by its position, so the two methods must change together. SetAttrByName
 * and GetAttrByName map upper-cased names onto the same fields. They pass the hyperlink and child
 * nodes through the ICF converter as byte arrays and send any unknown name to the custom property
 * bag.
 */
using System;
using System.IO;
using TALDANEX.Entities.BaseEntityClass;

namespace TALDANEX.Entities.GeoIssueEntity
{
    /// <summary>
    /// 帮助系统目录树节点对象
    /// </summary>
    [Serializable]
    public class HelpTreeNode : GeneralObject
    {
        /// <summary>
        /// Converter used by the attribute accessors to turn the hyperlink and child nodes into
        /// byte arrays and back; it is created once per node in the constructor.
        /// </summary>
        private ICF m_ICF;
        private string m_MetaClassName ;
        private string m_ObjectID;
        private string m_Title; 
        private int m_DispOrder;
        private EntiretyTypeEnum m_IsEntirety;
        private HelpHyperLink m_HyperLink;
        /// <summary>
        /// Child nodes of this node. This starts as an empty collection, but LoadFromStream or
        /// SetAttrByName can replace it with null, so readers must check it.
        /// </summary>
        private HelpTreeNodes m_MenuTreeNodes;

        /// <summary>
        /// 显示顺序
        /// </summary>
        public int DisplayOrder
        {
            get { return m_DispOrder; }
            set { m_DispOrder = value; }
        }

        public string Title
        {
            get { return m_Title; }
            set { m_Title = value; }
        }

        public HelpHyperLink HelpHyperLink
        {
            get { return m_HyperLink; }
            set { m_HyperLink = value; }
        }

        #region 构造函数
        /// <summary>
        /// Gives every new node a converter, an empty child collection and an empty property bag,
        /// so a freshly built node can be saved straight away and the default attribute branches
        /// have a bag to use.
        /// </summary>
        public HelpTreeNode()
        {
            m_ICF = new ICF();
            if (m_MenuTreeNodes == null)
            {
                m_MenuTreeNodes = new HelpTreeNodes();
            }
            m_Properties = new CustomProperties();
        }
        #endregion

        /// <summary>
        /// Writes the fields in the order LoadFromStream reads them. Each optional member is
        /// preceded by a boolean that is true when the member is absent, and its own bytes follow
        /// only when it is present. A node with a hyperlink and children writes: entirety int, two
        /// strings, properties, false, hyperlink bytes, false, child bytes, order int, title.
        /// </summary>
        public override void SaveToStream(Stream AStream)
        {
            bool IsNull;
            // Nested members are handed the same stream, so their bytes land between this writer's
            // own values in call order.
            TALDANEXEncodingWriter m_PositionSaver = new TALDANEXEncodingWriter(AStream);
            m_PositionSaver.Write((int)this.m_IsEntirety);
            m_PositionSaver.WriteAnsiString (this.m_ObjectID);
            m_PositionSaver.WriteAnsiString(this.m_MetaClassName);
            m_Properties.SaveToStream(AStream);

            if(m_HyperLink!= null)
            {
                IsNull = false;
                m_PositionSaver.WriteAnsiBoolean(IsNull);
                m_HyperLink.SaveToStream (AStream);
            }
            else
            {
                IsNull = true;
                m_PositionSaver.Write(IsNull);
            }

            if(m_MenuTreeNodes!= null)
            {
                IsNull = false;
                m_PositionSaver.Write(IsNull);
                m_MenuTreeNodes.SaveToStream(AStream);
            }
            else
            {
                IsNull = true;
                m_PositionSaver.Write(IsNull);
            }
            m_PositionSaver.Write(m_DispOrder);
            m_PositionSaver.Write(m_Title);
          
        }         

        /// <summary>
        /// Reads back the SaveToStream layout. A true flag sets the hyperlink or child collection
        /// to null; otherwise a new object is created and fills itself from the current stream
        /// position.
        /// </summary>
        public override void LoadFromStream(Stream AStream)
        {
            bool IsNull;
            TALDANEXEncodingReader m_PositionLoader = new TALDANEXEncodingReader(AStream);
            this.m_IsEntirety = (EntiretyTypeEnum)m_PositionLoader.ReadInt32();
            this.m_ObjectID = m_PositionLoader.ReadAnsiString();
            this.m_MetaClassName = m_PositionLoader.ReadAnsiString();
            m_Properties.LoadFromStream(AStream);

            IsNull = m_PositionLoader.ReadAnsiBoolean();
            if (IsNull)
            {
                m_HyperLink = null;
            }
            else
            {
                m_HyperLink = new HelpHyperLink();
                m_HyperLink.LoadFromStream(AStream);
            }

            IsNull = m_PositionLoader.ReadAnsiBoolean();
            if (IsNull)
            {
                m_MenuTreeNodes = null;
            }
            else
            {
                m_MenuTreeNodes = new HelpTreeNodes();
                m_MenuTreeNodes.LoadFromStream(AStream);
            }
            m_DispOrder = m_PositionLoader.ReadInt32();
            m_Title = m_PositionLoader.ReadAnsiString();
        }

        /// <summary>
        /// Sets a field by case-insensitive name. Casts are direct, so the value must already have
        /// the expected type: string, EntiretyTypeEnum, int, or byte[] for the hyperlink and child
        /// nodes. OBJECTTYPE is accepted and ignored, since ObjectType is a constant.
        /// </summary>
        public override void SetAttrByName(string AttrName, object AttrValue)
        {
            switch (AttrName.ToUpper())
            {
                case "OBJECTTYPE":

                    break;
                case "OBJECTID":
                     ObjectID = (string)AttrValue;
                    break;
                case "ISENTIERTY":
                     IsEntirety = (EntiretyTypeEnum)AttrValue;
                    break;
                case "METACLASSNAME":
                     MetaClassName = (string)AttrValue;
                    break;
                case "CUSTOMPROPERTIES":
                    m_Properties.SetProperties(AttrValue);
                    break;

                case "HYPERLINKINFO":
                    this.m_HyperLink= m_ICF.VariantToHyperLink((byte[])AttrValue);
                    break;
                case "HELPTREENODES":
                    this.m_MenuTreeNodes = m_ICF.VariantToHelpNodes((byte[])AttrValue);
                    break;
                
                 case "DISPLAYORDER":
                    this.DisplayOrder = (int) AttrValue;
                    break;
                 case "TITLE":
                   this.Title = (string)AttrValue;
                    break;
                // Any other name is stored in the custom property bag rather than rejected.
                default:
                    m_Properties.SetValueByName(AttrName, AttrValue);
                    break;
            }
        }

        /// <summary>
        /// Mirrors SetAttrByName. The hyperlink and child nodes come back in the converter's
        /// byte-array form, and the other fields come back as their plain values.
        /// </summary>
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
                    return this.m_Properties.GetProperties();

                case "HYPERLINKINFO":
                    return m_ICF.HyperLinkToVariant(this.m_HyperLink);
                case "HELPTREENODES":
                    return m_ICF.HelpNodesToVariant(this.m_MenuTreeNodes);
               
                case "DISPLAYORDER":
                    return this.DisplayOrder;
                case "TITLE":
                    return this.Title;
                default:
                    return m_Properties.GetValueByName(AttrName);
            }
        }

        #region EntityObject 成员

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

        /// <summary>
        /// Every node gives a null type name and reports ObjectTypeEnum.UNKNOWN.
        /// </summary>
        public override string GetTypeName()
        {
            return null;
        }

        public override ObjectTypeEnum ObjectType
        {
            get { return ObjectTypeEnum.UNKNOWN; }
        }

        #endregion

        #region GeneralObject 成员

        /// <summary>
        /// These bulk accessors leave Names, Values and the node unchanged; data moves only through
        /// the by-name accessors or the stream methods.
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

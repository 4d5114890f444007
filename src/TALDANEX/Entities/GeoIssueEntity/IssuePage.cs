using System;
using System.IO;
using TALDANEX.Entities.BaseEntityClass;


namespace TALDANEX.Entities.GeoIssueEntity
{
    /// <summary>
    /// 问题类
    /// </summary>
    [Serializable]
    public class IssuePage : GeneralObject
    {
        private string m_ObjectID;
        private EntiretyTypeEnum m_IsEntirety;
        private string m_MetaClassName ;
        private string m_PageTitle;
        private int m_RankOrder;
        private bool m_CanUse;
        private DSKey m_DSKey;
        private string m_PageName;
        private IssueElements m_IssueElements;
        /// <summary>
        /// "Elements" is listed here, while the by-name switches use "ISSUEELEMENTS".
        /// </summary>
        private string[] IssueElementAttrNames = { "ObjectType", "ObjectID", "IsEntierty", 
                                                     "MetaClassName", "CustomProperties", 
                                                     "PageTitle", "RankOrder", "CanUse", 
                                                     "DSKey", "PageName", "Elements" };

        #region 构造函数

        /// <summary>
        /// Starts with an empty element collection, so Elements is not null on a new page.
        /// </summary>
        public IssuePage()
        {
            if (m_IssueElements == null)
            {
                m_IssueElements = new IssueElements();
            }
        }
        #endregion

        #region EntityObject 成员

        public override EntiretyTypeEnum IsEntirety
        {
            get { return m_IsEntirety; }
            set
            {
                m_IsEntirety = value;
            }
        }

        public override string MetaClassName
        {
            get { return m_MetaClassName; }
            set { m_MetaClassName = value; }
        }

        public override string ObjectID
        {
            get { return m_ObjectID; }
            set { m_ObjectID = value; }
        }

        public override string GetTypeName()
        {
            return null;

        }

        public override ObjectTypeEnum ObjectType
        {
            get { return ObjectTypeEnum.UNKNOWN; }
        }
        #endregion

        #region Public Properties
        public string PageTitle
        {
            get { return m_PageTitle; }
            set { m_PageTitle = value; }
        }

        public int RankOrder
        {
            get { return m_RankOrder; }
            set { m_RankOrder = value; }
        }

        public bool CanUse
        {
            get { return m_CanUse; }
            set { m_CanUse = value; }
        }

        public DSKey mDSKey
        {
            get { return m_DSKey; }
            set { m_DSKey = value; }
        }

        public string PageName
        {
            get { return m_PageName; }
            set { m_PageName = value; }
        }

        public IssueElements Elements
        {
            get { return m_IssueElements; }
            set { m_IssueElements = value; }
        }
        #endregion

        #region Public Functions
        public override object GetAttrByName(string AttrName)
        {
            ICF icf = new ICF();
            switch (AttrName.ToUpper())
            {
                case "OBJECTTYPE":
                    return ObjectType;
                case "OBJECTID":
                    return ObjectID;
                case "ISENTIERTY":
                    return IsEntirety;
                case "METACLASSNAME":
                    return MetaClassName;
                case "CUSTOMPROPERTIES":
                    // Returns GetProperties() where SpecialtySplice returns base.CustomProperties.
                    return m_Properties.GetProperties();
                case "PAGETITLE":
                    return PageTitle;                
                case "RANKORDER":
                    return RankOrder;
                case "CANUSE":
                    return CanUse;
                case "DSKEY":
                    return icf.DSKeyToVariant(m_DSKey);
                case "PAGENAME":
                    return PageName;
                case "ISSUEELEMENTS":
                    return icf.PageElemsToVariant(m_IssueElements);                    
                default:
                    return m_Properties.GetValueByName(AttrName);
            }
        }

        public override void SetAttrByName(string AttrName, object AttrValue)
        {
            ICF icf = new ICF();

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

                case  "PAGETITLE":
                     PageTitle = (string)AttrValue;
                    break;
                case "RANKORDER":
                     // Unboxing cast: it needs a boxed int. A long or a string throws, unlike the
                     // Convert call in SpecialtySplice.
                     RankOrder = (int)AttrValue;
                    break;
                case "CANUSE":
                     // Unboxing cast: it needs a boxed bool, and DBNull throws.
                     CanUse = (bool)AttrValue;
                    break;
                case "DSKEY":
                    // Needs a byte array, so DBNull throws.
                    mDSKey=icf.VariantToDSKey((byte[])AttrValue);
                    break;
                
                case "PAGENAME":
                     PageName= (string)AttrValue;
                    break;
                case "ISSUEELEMENTS":
                    m_IssueElements = icf.VariantToPageElems((byte[])AttrValue);
                    break;
                default:
                    m_Properties.SetValueByName(AttrName, AttrValue);
                    break;
            }
        }
                
        /// <summary>
        /// Writes the entirety type, ObjectID, MetaClassName and the custom properties, then the
        /// title, rank, use flag, DSKey (through DSFactory), page name and the elements (a flag
        /// that is true when they are absent, then their block). The strings use the ANSI
        /// length-prefixed format.
        /// </summary>
        public override void SaveToStream(Stream AStream)
        {
            BinaryWriter m_PositionSaver = new AnsiEncodingWriter(AStream);
            m_PositionSaver.Write((int)this.m_IsEntirety);
            // BinaryWriter.Write(string) throws on null, so ObjectID must be set before saving.
            m_PositionSaver.Write(this.m_ObjectID);
            m_PositionSaver.Write(this.m_MetaClassName);
            m_Properties.SaveToStream(AStream);
            m_PositionSaver.Write(this.m_PageTitle);
            m_PositionSaver.Write(this.m_RankOrder);
            m_PositionSaver.Write(this.m_CanUse);
            new DSFactory().SaveDS(AStream, this.m_DSKey);
            m_PositionSaver.Write(this.m_PageName);
            m_PositionSaver.Write(this.m_IssueElements == null);
            if (this.m_IssueElements != null)
                this.m_IssueElements.SaveToStream(AStream);
        }         

        /// <summary>
        /// Reads back the items SaveToStream writes, in the same order.
        /// </summary>
        public override void LoadFromStream(Stream AStream)
        {
            BinaryReader m_PositionLoader = new AnsiEncodingReader(AStream);
            this.m_IsEntirety = (EntiretyTypeEnum)m_PositionLoader.ReadInt32();
            this.m_ObjectID = m_PositionLoader.ReadString();
            this.m_MetaClassName = m_PositionLoader.ReadString();
            m_Properties.LoadFromStream(AStream);
            this.m_PageTitle = m_PositionLoader.ReadString();
            this.m_RankOrder = m_PositionLoader.ReadInt32();
            this.m_CanUse = m_PositionLoader.ReadBoolean();
            this.m_DSKey = new DSFactory().LoadDS(AStream);
            this.m_PageName = m_PositionLoader.ReadString();
            if (m_PositionLoader.ReadBoolean())
                this.m_IssueElements = null;
            else
            {
                this.m_IssueElements = new IssueElements();
                this.m_IssueElements.LoadFromStream(AStream);
            }
        }
        #endregion

        #region GeneralObject 成员

        public override void GetValues(GetValuesModeEnum aMode, ref object[] Names, ref object[] Values)
        {
        }

        public override void SetValues(GetValuesModeEnum aMode, object[] Names, object[] Values)
        {
        }

        #endregion
    }
}

/*
 * Describes one specialty overlay, a titled entry that links map layers, object IDs, attribute
 * names, a data set key, a query condition and a filter condition, a style and an entry label. It
 * also carries a rank order and a nested list of further overlays. SaveToStream and LoadFromStream
 * move it through a positional binary stream and must keep an identical field order. SetAttrByName
 * takes loosely typed, database-style values such as DBNull, varied numbers and strings.
 * GetAttrByName hands back the complex members through the ICF converter. Conditions, data set
 * keys and styles are written and read by their own factories, while the entry label and nested
 * overlays serialize themselves.
 */
using System;
using System.IO;
using TALDANEX.Entities.BaseEntityClass;
using TALDANEX.Entities.Geometries;
using TALDANEX.Entities.ConditionEntity;
using TALDANEX.Entities.Styles;
using TALDANEX.Entities.MapEntities;

namespace TALDANEX.Entities.GeoIssueEntity
{
    /// <summary>
    /// 专业叠加
    /// </summary>
    [Serializable]
    public class SpecialtySplice:GeneralObject
    {
        /// <summary>
        /// Starts as the Chinese label for a specialty overlay; LoadFromStream and SetAttrByName
        /// overwrite it.
        /// </summary>
        private string m_MetaClassName = "专业叠加";
        private string m_ObjectID;
        private EntiretyTypeEnum m_IsEntirety;
        /// <summary>
        /// This backing field is shared by both MAPID and MapIDs, so setting either property
        /// changes the value read through the other.
        /// </summary>
        private string m_MapID;  //图层ID
        private string m_SplicelTitle;
        private string m_EntryLabelID;
        private Condition m_Condition;
        private Condition m_FilterCondition;
        private int m_RankOrder;
        private string m_OwnerID;
        private string m_DSID;
        private SpecialtySplices m_SpecialtySplices;
        private DSKey m_DSKey;
        private bool m_IsUse;
        private string m_ObjIDs;
        private string m_AttrNames;
        /// <summary>
        /// There is no public setter, so this changes only through SetAttrByName or LoadFromStream
        /// and otherwise keeps the enum's zero value.
        /// </summary>
        private SpliceType m_SpliceType;
        private bool m_UseDSKey;
        private Style m_Style;
        private EntryLabel m_EntryLabel;
        private string m_Descript;
        private bool m_CanComPare;
        /// <summary>
        /// Each of these names, once upper-cased, matches a case in both GetAttrByName and
        /// SetAttrByName. DESCRIPT and CANCOMPARE are handled by the switches but are not listed
        /// here.
        /// </summary>
        private string[] SpecialtySpliceAttrNames = {"ObjectType","ObjectID","IsEntierty",
                                                    "MetaClassName","CustomProperties",
                                                    "SpliceTitle","Condition","RankOrder","SpecialtySplices",
                                                    "DSKey","IsUse","SpliceType",
                                                    "AttrNames","ObjIDs","UseDSKey","OwnerID","DSID",
                                                    "MapIDs","Style","EntryLabel","EntryLabelID","FilterCondition"
                                                  };

        #region 构造函数
        /// <summary>
        /// Leaves every reference member null and MetaClassName at its default label; m_Properties
        /// is not assigned here.
        /// </summary>
        public SpecialtySplice()
        {
        }
        #endregion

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
        /// Every overlay gives a null type name and reports ObjectTypeEnum.UNKNOWN.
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

        #region Public Propertise
        public string AttrNames
        {
            get { return m_AttrNames; }
            set { m_AttrNames = value; }
        }

        public Condition Condition
        {
            get { return m_Condition; }
            set { m_Condition = value; }
        }

        public bool CanComPare
        {
            get { return m_CanComPare; }
            set { m_CanComPare = value; }
        }

        /// <summary>
        /// 数据集ID
        /// </summary>
        public string DSID
        {
            get { return m_DSID; }
            set { m_DSID = value; }
        }

        /// <summary>
        /// 数据集
        /// </summary>
        public DSKey DSKey
        {
            get { return m_DSKey; }
            set { m_DSKey = value; }
        }

        /// <summary>
        /// 专业叠加注记
        /// </summary>
        public EntryLabel EntryLabel
        {
            get { return m_EntryLabel; }
            set { m_EntryLabel = value; }
        }

        public string EntryLabelID
        {
            get { return m_EntryLabelID; }
            set { m_EntryLabelID = value; }
        }

        public Condition FilterCondition
        {
            get { return m_FilterCondition; }
            set { m_FilterCondition = value; }
        }

        /// <summary>
        /// 图层ID
        /// </summary>
        public string MAPID
        {
            get { return m_MapID; }
            set { m_MapID = value; }
        }

        public bool IsUse
        {
            get { return m_IsUse; }
            set { m_IsUse = value; }
        }


        /// <summary>
        /// Reads and writes the same m_MapID as MAPID; this is the name used by the attribute
        /// switch.
        /// </summary>
        public string MapIDs
        {
            get { return m_MapID; }
            set { m_MapID = value; }
        }

        public string ObjIDs
        {
            get { return m_ObjIDs; }
            set { m_ObjIDs = value; }
        }

        public string OwnerID
        {
            get { return m_OwnerID; }
            set { m_OwnerID = value; }
        }

        public int RankOrder
        {
            get { return m_RankOrder; }
            set { m_RankOrder = value; }
        }

        /// <summary>
        /// 专业叠加列表
        /// </summary>
        public SpecialtySplices SpecialtySplices
        {
            get { return m_SpecialtySplices; }
            set { m_SpecialtySplices = value; }
        }


        /// <summary>
        /// 标题
        /// </summary>
        public string SpliceTitle
        {
            get { return m_SplicelTitle; }
            set { m_SplicelTitle = value; }
        }

        /// <summary>
        /// 专业叠加类型
        /// </summary>
        public SpliceType SpliceType
        {
            get { return m_SpliceType; }
        }

        /// <summary>
        /// 风格
        /// </summary>
        public Style Style
        {
            get { return m_Style; }
            set { m_Style = value; }
        }

        public bool UseDSKey
        {
            get { return m_UseDSKey; }
            set { m_UseDSKey = value; }
        }
        public string Descript
        {
            get { return m_Descript; }
            set { m_Descript = value; }
        }
        #endregion

        #region public Function
        /// <summary>
        /// Returns a member by case-insensitive name. Both conditions, the data set key and the
        /// entry label come back in the ICF byte-array form. SpecialtySplices and Style come back
        /// as the objects themselves, although SetAttrByName expects byte arrays for them, so a
        /// caller copying values across must convert those two itself.
        /// </summary>
        public override object GetAttrByName(string AttrName)
        {
            // A new converter is made on each call and is used only by this lookup.
            ICF m_ICF = new ICF();
            switch (AttrName.ToUpper())
            {
                case "OBJECTTYPE":
                    return ObjectType;
                case "OBJECTID":
                    return ObjectID;
                case "DESCRIPT":
                    return Descript;
                case "ISENTIERTY":
                    return IsEntirety;
                case "METACLASSNAME":
                    return this.MetaClassName;
                case "CUSTOMPROPERTIES":
                    // This returns the base class's CustomProperties, while SetAttrByName passes
                    // values to m_Properties.SetProperties.
                    return base.CustomProperties;
                case "SPLICETITLE":
                    return SpliceTitle;
                case "CONDITION":
                    return m_ICF.ConditionToVariant(m_Condition);
                case "RANKORDER":
                    return RankOrder;
                case "SPECIALTYSPLICES":
                    return SpecialtySplices;
                case "DSKEY":
                    return m_ICF.DSKeyToVariant(m_DSKey);
                case "ISUSE":
                    return IsUse;
                case "SPLICETYPE":
                    return SpliceType;
                case "ATTRNAMES":
                    return AttrNames;
                case "OBJIDS":
                    return ObjIDs;
                case "USEDSKEY":
                    return UseDSKey;
                case "OWNERID":
                    return OwnerID;
                case "DSID":
                    return m_DSID;
                case "MAPIDS":
                    return MapIDs;
                case "STYLE":
                    return Style;
                case "ENTRYLABEL":
                    return m_ICF.EntryLableToVariant(m_EntryLabel);
                case "ENTRYLABELID":
                    return EntryLabelID;
                case "FILTERCONDITION":
                    return m_ICF.ConditionToVariant(m_FilterCondition);
                // Any other name is looked up in the custom property bag.
                default:
                    return m_Properties.GetValueByName(AttrName);
            }
        }

        /// <summary>
        /// Assigns a member from a loosely typed value such as a database column. DBNull is treated
        /// differently by different fields. DESCRIPT, ATTRNAMES, OBJIDS, DSID and ENTRYLABELID
        /// become empty strings, and CONDITION and STYLE become null. SPLICETYPE, USEDSKEY,
        /// FILTERCONDITION and CANCOMPARE keep their previous value. Branches with a direct cast
        /// (OBJECTID, ISENTIERTY, METACLASSNAME, SPLICETITLE, OWNERID and the byte-array members)
        /// do no DBNull check, so the value must already have the cast type.
        /// </summary>
        public override void SetAttrByName(string AttrName, object AttrValue)
        {
            // Fresh converter for the byte-array members, used only during this assignment.
            ICF m_ICF = new ICF();
            switch (AttrName.ToUpper())
            {
                case "OBJECTTYPE":

                    break;
                case "OBJECTID":
                    ObjectID = (string)AttrValue;                
                    break;
                case "DESCRIPT":
                    if (AttrValue == DBNull.Value)
                    {
                        Descript = "";
                        break;
                    }
                    Descript = Convert.ToString(AttrValue);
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

                case "SPLICETITLE":
                    SpliceTitle = (string)AttrValue;
                    break;
                case "CONDITION":
                    if( AttrValue==DBNull.Value)
                    {
                        m_Condition = null;
                        break;
                    }
                    // Any value that is not DBNull must be the byte array produced by
                    // ConditionToVariant.
                    m_Condition = m_ICF.VariantToCondition((byte[])AttrValue);
                    break;
                case "RANKORDER":
                    // Convert.ToInt32 accepts any convertible number or numeric text, so a long 3
                    // and the string "3" both give RankOrder 3.
                    RankOrder = Convert.ToInt32(AttrValue);
                    break;
                case "SPECIALTYSPLICES":
                    // Decodes the nested overlay list from its byte-array form and replaces any
                    // existing list.
                    m_SpecialtySplices = m_ICF.VariantToSpecialtySplices((byte[])AttrValue);
                
                    break;
                case "DSKEY":
                    m_DSKey = m_ICF.VariantToDSKey((byte[])AttrValue);
                  
                    break;
                case "ISUSE":
                   // Convert.ToBoolean gives false for a null reference but throws on DBNull,
                   // because this case has no DBNull guard.
                   m_IsUse = Convert.ToBoolean (AttrValue);
                    break;
                case "SPLICETYPE":
                    if (AttrValue == DBNull.Value)
                        break;
                    // The integer is cast to SpliceType without a range check, so an unknown
                    // number such as 99 is kept as that raw enum value.
                    m_SpliceType = (SpliceType)Convert.ToInt32 (AttrValue);
                    break;
                case "ATTRNAMES":
                    if (AttrValue == DBNull.Value)
                    {
                        m_AttrNames = "";
                        break;
                    }
                    m_AttrNames = Convert.ToString (AttrValue);
                    break;
                case "OBJIDS":
                    if (AttrValue == DBNull.Value)
                    {
                        m_ObjIDs = "";
                        break;
                    }
                    m_ObjIDs = Convert.ToString (AttrValue);
                    break;
                case "USEDSKEY":
                    if (AttrValue == DBNull.Value)
                        break;

                    UseDSKey = Convert.ToBoolean (AttrValue);
                    break;
                case "OWNERID":
                    m_OwnerID = (string)AttrValue;
                   
                     
                    break;
                case "DSID":
                    if (AttrValue == DBNull.Value)
                    {
                        m_DSID = "";
                        break;
                    }
                    m_DSID = Convert.ToString(AttrValue);
                    break;
                case "MAPIDS":
                    // AttrValue must not be a null reference, since ToString is called on it.
                    // DBNull.Value gives an empty string through ToString, so it leaves MAPID and
                    // MapIDs empty.
                    if( AttrValue.ToString()!="")
                        MAPID = AttrValue.ToString ();
                    else
                        MAPID = "";
                    break;
                case "STYLE":
                    if (AttrValue == DBNull.Value)
                    {
                        m_Style = null;
                        break;
                    }
                    // The style is decoded from the byte array by the converter; DBNull was
                    // handled just above.
                    m_Style = m_ICF.VariantToStyle((byte[])AttrValue);
                    break;
                case "ENTRYLABEL":

                    // There is no DBNull guard here, so the value must be the byte array made by
                    // EntryLableToVariant.
                    m_EntryLabel = m_ICF.VariantToEntryLable((byte[])AttrValue);
                   
                    break;
                case "ENTRYLABELID":
                    if (AttrValue == DBNull.Value)
                    {
                        m_EntryLabelID = "";
                        break;
                    }
                    m_EntryLabelID = Convert.ToString(AttrValue);
                    break;
                case "FILTERCONDITION":
                    if (AttrValue == DBNull.Value)
                        break;
                    m_FilterCondition = m_ICF.VariantToCondition((byte[])AttrValue);
                    break;
                case "CANCOMPARE":
                    if (AttrValue == DBNull.Value)
                        break;
                    CanComPare = Convert.ToBoolean(AttrValue);
                    break;
                // Any other name is stored in the custom property bag.
                default:
                    m_Properties.SetValueByName(AttrName, AttrValue);
                  
                    break;
            }
        }

        /// <summary>
        /// Writes the layout LoadFromStream reads back field for field. First come the entirety
        /// int, ID, meta class name, custom properties and title. Next come the condition and the
        /// filter condition, then the RankOrder int. After that come the nested overlays, the entry
        /// label, the data set key and the style. Each optional member is led by a boolean that is
        /// true when it is absent. The method ends with IsUse, SpliceType as an int, AttrNames,
        /// ObjIDs, the UseDSKey flag and four more strings. Descript and CanComPare are not
        /// written. A new field must go into both methods at the same position.
        /// </summary>
        public override void SaveToStream(Stream AStream)
        {
            bool IsNull;
            TALDANEXEncodingWriter m_PositionSaver = new TALDANEXEncodingWriter(AStream);
            m_PositionSaver.Write((int)this.m_IsEntirety);  
            m_PositionSaver.WriteAnsiString(this.m_ObjectID);           
            m_PositionSaver.WriteAnsiString (this.m_MetaClassName);
            // Uses the overlay-specific property format, which LoadFromStream_SpectialSplice must
            // match byte for byte.
            m_Properties.SaveToStream_SpectialSplice (AStream);
            m_PositionSaver.WriteAnsiString(this.m_SplicelTitle);
            // The presence flags use the Unicode boolean form, while UseDSKey near the end uses
            // the Ansi form. Each read must use the same form as its write, or every later value
            // is read from the wrong offset.
            if (m_Condition == null)
            {
                IsNull = true;
                m_PositionSaver.WriteUnicodeBoolean(IsNull);
            }
            else
            {
                IsNull = false;
                m_PositionSaver.WriteUnicodeBoolean ( IsNull);
                ConditionFactory.SaveCondition(AStream, m_Condition);
            }

            if (m_FilterCondition == null)
            {
                IsNull = true;
                m_PositionSaver.WriteUnicodeBoolean(IsNull);
            }
            else
            {
                IsNull = false;
                m_PositionSaver.WriteUnicodeBoolean(IsNull);
                ConditionFactory.SaveCondition(AStream, m_FilterCondition);
            }
            // RankOrder sits between the filter condition and the nested overlays, so its position
            // is fixed relative to both.
            m_PositionSaver.Write(this.m_RankOrder);
            if (SpecialtySplices == null)
            {
                IsNull = true;
                m_PositionSaver.WriteUnicodeBoolean(IsNull);
            }
            else
            {
                IsNull = false;
                m_PositionSaver.WriteUnicodeBoolean(IsNull);
                SpecialtySplices.SaveToStream(AStream);
            }

            if (m_EntryLabel == null)
            {
                IsNull = true;
                m_PositionSaver.WriteUnicodeBoolean(IsNull);
            }
            else
            {
                IsNull = false;
                m_PositionSaver.WriteUnicodeBoolean(IsNull);
                m_EntryLabel.SaveToStream(AStream);
            }

            if (m_DSKey == null)
            {
                IsNull = true;
                m_PositionSaver.WriteUnicodeBoolean(IsNull);
            }
            else
            {
                IsNull = false;
                m_PositionSaver.WriteUnicodeBoolean(IsNull);
                // The data set key is written through a DSFactory instance made for this single
                // write, not through a static call like the condition and style factories.
                DSFactory m_DSFactory= new DSFactory();
                m_DSFactory.SaveDS(AStream,m_DSKey);
                m_DSFactory = null;
            }

            if (Style == null)
            {
                IsNull = true;
                m_PositionSaver.WriteUnicodeBoolean(IsNull);
            }
            else
            {
                IsNull = false;
                m_PositionSaver.WriteUnicodeBoolean(IsNull);
                StyleFactory.SaveStyle(AStream,m_Style);
            }
            // The remaining values are plain scalars with no presence flag, so the string members
            // are written even when empty.
            m_PositionSaver.WriteUnicodeBoolean(this.m_IsUse);
            m_PositionSaver.Write((Int32)this.SpliceType);
            m_PositionSaver.WriteAnsiString(this.m_AttrNames);
            m_PositionSaver.WriteAnsiString(this.m_ObjIDs);
            m_PositionSaver.WriteAnsiBoolean(this.m_UseDSKey);
            m_PositionSaver.WriteAnsiString(this.m_OwnerID);
            m_PositionSaver.WriteAnsiString(this.m_DSID);
            m_PositionSaver.WriteAnsiString(this.m_MapID);
            m_PositionSaver.WriteAnsiString(this.m_EntryLabelID);
        }

        /// <summary>
        /// Reads the members back in exactly the order SaveToStream wrote them. A true flag sets
        /// that optional member to null. A false flag makes the matching factory or a new object
        /// read it from the current stream position. Descript and CanComPare keep whatever value
        /// they held before, since the stream has nothing for them.
        /// </summary>
        public override void LoadFromStream(Stream AStream)
        {
            bool IsNull;
            TALDANEXEncodingReader m_PositionLoader = new TALDANEXEncodingReader(AStream);
            this.m_IsEntirety = (EntiretyTypeEnum)m_PositionLoader.ReadInt32();
            this.m_ObjectID = m_PositionLoader.ReadAnsiString();
            this.m_MetaClassName = m_PositionLoader.ReadAnsiString();
            // Must stay paired with SaveToStream_SpectialSplice rather than the general property
            // loader.
            m_Properties.LoadFromStream_SpectialSplice(AStream);
            this.m_SplicelTitle=m_PositionLoader.ReadAnsiString();
            IsNull = m_PositionLoader.ReadUnicodeBoolean();
            if(IsNull)
                m_Condition =null;
            else
                m_Condition = ConditionFactory.LoadCondition(AStream);

            IsNull = m_PositionLoader.ReadUnicodeBoolean();
            if (IsNull)
                m_FilterCondition = null;
            else
                m_FilterCondition = ConditionFactory.LoadCondition(AStream);
            this.m_RankOrder=m_PositionLoader.ReadInt32();
            IsNull = m_PositionLoader.ReadUnicodeBoolean();
            if (IsNull)
                m_SpecialtySplices = null;
            else
            {
                m_SpecialtySplices = new SpecialtySplices();
                m_SpecialtySplices.LoadFromStream(AStream);
            }

            IsNull = m_PositionLoader.ReadUnicodeBoolean();
            if (IsNull)
                m_EntryLabel = null;
            else
            {
                m_EntryLabel = new EntryLabel();
                m_EntryLabel.LoadFromStream(AStream);
            }
            IsNull = m_PositionLoader.ReadUnicodeBoolean();
            if (IsNull)
                m_DSKey = null;
            else
            {
                DSFactory m_DSFactory = new DSFactory();
                m_DSKey = m_DSFactory.LoadDS(AStream);
                m_DSFactory = null;
            }
            IsNull = m_PositionLoader.ReadUnicodeBoolean();
            if (IsNull)
                Style = null;
            else
                Style = StyleFactory.LoadStyle(AStream);
            this.m_IsUse = m_PositionLoader.ReadUnicodeBoolean();
            // The raw integer is cast to SpliceType unchecked, the same as in SetAttrByName.
            this.m_SpliceType = (SpliceType)m_PositionLoader.ReadInt32();
            this.m_AttrNames=m_PositionLoader.ReadAnsiString();
            this.m_ObjIDs = m_PositionLoader.ReadAnsiString();
            // Read in the Ansi boolean form to match WriteAnsiBoolean in SaveToStream, unlike the
            // Unicode flags above.
            this.m_UseDSKey = m_PositionLoader.ReadAnsiBoolean();
            this.m_OwnerID=m_PositionLoader.ReadAnsiString();
            this.m_DSID=m_PositionLoader.ReadAnsiString();
            this.m_MapID = m_PositionLoader.ReadAnsiString();
            this.m_EntryLabelID = m_PositionLoader.ReadAnsiString();
        }

        /// <summary>
        /// These bulk accessors leave Names, Values and the overlay unchanged; data moves only
        /// through the by-name accessors or the stream methods.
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

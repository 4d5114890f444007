/*
 * Holds one map rule: identity fields, custom properties, an optional Condition, a Style and a
 * HighLightStyle. Callers reach these either by attribute name or as a whole through SaveToStream
 * and LoadFromStream, which write and read the same sequence of fields. Under the attribute
 * interface the Condition and both styles travel as byte arrays through MapEntityPublicUnit. Any
 * attribute name the switch does not handle goes to the custom property set.
 */
using System;
using System.IO;
using TALDANEX.Entities.BaseEntityClass;
using TALDANEX.Entities.ConditionEntity;
using TALDANEX.Entities.Styles;

namespace TALDANEX.Entities.MapEntities
{
    [Serializable]
    public class MapRule : GeneralObject
    {
        /// <summary>
        /// The field has the same name as its type, so the MapEntityPublicUnit.VarToObject and
        /// ObjectToVar calls below bind to the static methods of the class and use no instance.
        /// </summary>
        MapEntityPublicUnit MapEntityPublicUnit = null;

        #region === internal variables ===

        string m_ObjectID = null;
        EntiretyTypeEnum m_IsEntirety;
        string m_MetaClassName = null;
        Condition m_Condition = null;
        Style m_Style = null;
        Style m_HighLightStyle = null;
        #endregion

        #region === methods ===

        /// <summary>
        /// Creates the custom property set that the attribute fallback and both stream methods rely
        /// on; the Condition and both styles start out null.
        /// </summary>
        public MapRule()
        {
            m_Properties = new CustomProperties();
            MapEntityPublicUnit = new MapEntityPublicUnit();
        }

        #endregion

        #region === overrides ===

        /// <summary>
        /// Names are matched case-insensitively by upper-casing them first, so a null AttrName
        /// throws. CONDITION, STYLE and HIGHLIGHTSTYLE expect a byte[] and replace the current
        /// value with the decoded object. OBJECTTYPE, INDIRECTSTYLE and INDIRECTHSTYLE are accepted
        /// and dropped, which keeps them out of the custom properties.
        /// </summary>
        public override void SetAttrByName(string AttrName, object AttrValue)
        {
            switch (AttrName.ToUpper())
            {
                case "OBJECTTYPE":
                    break;
                case "ISENTIRETY":
                    this.IsEntirety = (EntiretyTypeEnum)AttrValue;
                    break;
                case "OBJECTID":
                    this.ObjectID = (string)AttrValue;
                    break;
                case "METACLASSNAME":
                    this.MetaClassName = (string)AttrValue;
                    break;
                case "CUSTOMPROPERTIES":
                    m_Properties.SetProperties(AttrValue);
                    break;
                case "CONDITION":
                    ConditionFactory aFactory = new ConditionFactory();
                    Condition aCondition = (Condition)MapEntityPublicUnit.VarToObject((byte[])AttrValue, aFactory, Factory.faCondition);
                    this.Condition = aCondition;
                    break;
                case "STYLE":
                    StyleFactory sFactory = new StyleFactory();
                    Style aStyle =
                        (Style)MapEntityPublicUnit.VarToObject((byte[])AttrValue, sFactory, Factory.faStyle);
                    this.Style = aStyle;
                    break;
                case "HIGHLIGHTSTYLE":
                    sFactory = new StyleFactory();
                    aStyle =
                        (Style)MapEntityPublicUnit.VarToObject((byte[])AttrValue, sFactory, Factory.faStyle);
                    this.HighLightStyle = aStyle;
                    break;
                case "INDIRECTSTYLE":
                    break;
                case "INDIRECTHSTYLE":
                    break;
                default:
                    m_Properties.SetValueByName(AttrName, AttrValue);
                    break;
            }
        }

        /// <summary>
        /// Mirrors SetAttrByName. CONDITION, STYLE and HIGHLIGHTSTYLE return freshly serialized
        /// bytes, or null when the object is null, so a value read here can be passed back to
        /// SetAttrByName under the same name. OBJECTTYPE and both indirect style names return null.
        /// </summary>
        public override object GetAttrByName(string AttrName)
        {
            byte[] vObject;
            switch (AttrName.ToUpper())
            {
                case "OBJECTTYPE":
                    return null;
                case "ISENTIRETY":
                    return this.IsEntirety;
                case "OBJECTID":
                    return this.ObjectID;
                case "METACLASSNAME":
                    return this.MetaClassName;
                case "CUSTOMPROPERTIES":
                    return m_Properties.GetProperties();
                case "CONDITION":
                    vObject = null;
                    ConditionFactory aFactory = new ConditionFactory();
                    MapEntityPublicUnit.ObjectToVar(ref vObject, this.Condition, aFactory, Factory.faCondition);
                    return vObject;
                case "STYLE":
                    vObject = null;
                    StyleFactory sFactory = new StyleFactory();
                    MapEntityPublicUnit.ObjectToVar(ref vObject, this.Style, sFactory, Factory.faStyle);
                    return vObject;
                case "HIGHLIGHTSTYLE":
                    vObject = null;
                    sFactory = new StyleFactory();
                    MapEntityPublicUnit.ObjectToVar(ref vObject, this.HighLightStyle, sFactory, Factory.faStyle);
                    return vObject;
                case "INDIRECTSTYLE":
                    return null;
                case "INDIRECTHSTYLE":
                    return null;
                default:
                    return m_Properties.GetValueByName(AttrName);
            }
        }

        /// <summary>
        /// Layout: entirety as int, ObjectID, MetaClassName, custom properties, then Condition,
        /// Style and HighLightStyle in that order. Each of the last three is a boolean that is true
        /// when the object is absent, followed by its data only when it is present. LoadFromStream
        /// reads in exactly this order, so any change here must be made there too.
        /// </summary>
        public override void SaveToStream(Stream AStream)
        {
            bool booltemp;
            // The writer is not disposed, so AStream stays open for the caller. The nested savers
            // write straight to AStream between writer calls, which keeps every section in call
            // order.
            BinaryWriter aWriter = new AnsiEncodingWriter(AStream);

            aWriter.Write((int)m_IsEntirety);
            aWriter.Write(this.ObjectID);
            aWriter.Write(this.MetaClassName);
            this.m_Properties.SaveToStream(AStream);

            booltemp = (this.Condition == null);
            aWriter.Write(booltemp);

            if (!booltemp)
            {
                ConditionFactory.SaveCondition(AStream, this.m_Condition);
            }
            booltemp = (this.m_Style == null);
            aWriter.Write(booltemp);
            StyleFactory aFactory = new StyleFactory();
            if (!booltemp)
            {
                StyleFactory.SaveStyle(AStream, this.m_Style);
            }

            booltemp = (this.m_HighLightStyle == null);
            aWriter.Write(booltemp);
            if (!booltemp)
            {
                StyleFactory.SaveStyle(AStream, this.m_HighLightStyle);
            }
            aFactory = null;
        }

        public override void LoadFromStream(Stream AStream)
        {
            bool booltemp;
            BinaryReader aReader = new AnsiEncodingReader(AStream);

            this.m_IsEntirety = (EntiretyTypeEnum)aReader.ReadInt32();
            this.m_ObjectID = aReader.ReadString();
            this.m_MetaClassName = aReader.ReadString();
            this.m_Properties.LoadFromStream(AStream);

            // True means the Condition was absent when saved. In that case the current Condition
            // is left as it is and is not cleared.
            booltemp = aReader.ReadBoolean();
            if (!booltemp)
            {
                this.Condition = ConditionFactory.LoadCondition(AStream);
            }
            StyleFactory aFactory = new StyleFactory();

            // Same absent-flag rule as for the Condition: the style is replaced only when data
            // follows, and otherwise the current value stays.
            booltemp = aReader.ReadBoolean();
            if (!booltemp)
            {
                this.Style = null;
                this.Style = (TALDANEX.Entities.Styles.Style)StyleFactory.LoadStyle(AStream);
            }

            booltemp = aReader.ReadBoolean();
            if (!booltemp)
            {
                this.HighLightStyle = null;
                this.HighLightStyle = (TALDANEX.Entities.Styles.Style)StyleFactory.LoadStyle(AStream);
            }

            aFactory = null;
        }
        #endregion

        #region === Properties ==

        public override EntiretyTypeEnum IsEntirety
        {
            get { return m_IsEntirety; }
            set { m_IsEntirety = value; }
        }

        public override string MetaClassName
        {
            get { return this.m_MetaClassName; }
            set { this.m_MetaClassName = value; }
        }

        public override string ObjectID
        {
            get { return this.m_ObjectID; }
            set { m_ObjectID = value; }
        }

        public Condition Condition
        {
            get { return this.m_Condition; }
            set { this.m_Condition = value; }
        }

        public Style Style
        {
            get { return m_Style; }
            set { m_Style = value; }
        }

        public Style HighLightStyle
        {
            get { return m_HighLightStyle; }
            set { m_HighLightStyle = value; }
        }

        #endregion

        #region === unused methods ===

        public override string GetTypeName()
        {
            return null;
        }

        public override ObjectTypeEnum ObjectType
        {
            get { return (ObjectTypeEnum)0; }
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

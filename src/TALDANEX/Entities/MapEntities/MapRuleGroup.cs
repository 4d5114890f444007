/*
 * Holds a group of map rules together with a default style, a highlight style and two indirect
 * styles. Through the attribute interface, the rule collection travels under the name CONDITION
 * and is serialized as a whole by its own stream methods. The two plain styles travel as byte
 * arrays through MapEntityPublicUnit. SaveToStream and LoadFromStream handle, in one fixed
 * sequence, the identity fields, custom properties, the rule collection, the styles and then the
 * two indirect styles.
 */
using System;
using System.IO;
using TALDANEX.Entities.BaseEntityClass;
using TALDANEX.Entities.Styles;
using TALDANEX.Entities.IndirectStyles;

namespace TALDANEX.Entities.MapEntities
{
    /// <summary>
    /// A set of rules, and therefore a set of styles.
    /// </summary>
    [Serializable]
    public class MapRuleGroup : GeneralObject
    {
        #region === internal variables ===

        private string m_ObjectID;
        private EntiretyTypeEnum m_IsEntirety;
        private string m_MetaClassName;

        private MapRules m_MapRules;
        private Style m_Style;
        private Style m_HighLightStyle;
        //Not stored in db
        private IndirectStyle m_IndirectStyle;
        /// <summary>
        /// SetAttrByName ignores both indirect styles and GetAttrByName returns null for them. They
        /// move only through the stream methods, each behind a flag that is true when the style is
        /// present.
        /// </summary>
        private IndirectStyle IndirectHStyle;

        MapEntityPublicUnit MapEntityPublicUnit = null;

        #endregion

        #region === methods ===

        /// <summary>
        /// Starts with an empty rule collection and null styles, so the stream methods and the
        /// CONDITION attribute have a collection to work on from the start.
        /// </summary>
        public MapRuleGroup()
        {
            m_MapRules = new MapRules();
            m_Style = null;
            m_HighLightStyle = null;
            m_Properties = new CustomProperties();
        }

        #endregion

        #region === overrides ===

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
                    // The bytes are loaded in place into the existing MapRules through its own
                    // LoadFromStream. The collection object is not replaced, and the null that
                    // VarToObject returns for faNotFactory is discarded.
                    MapEntityPublicUnit.VarToObject((byte[])AttrValue, this.MapRules, Factory.faNotFactory);
                    break;
                case "STYLE":
                    StyleFactory aFactory = new StyleFactory();
                    this.Style = (Style)MapEntityPublicUnit.VarToObject((byte[])AttrValue, aFactory, Factory.faStyle);
                    break;
                case "HIGHLIGHTSTYLE":
                    aFactory = new StyleFactory();
                    this.HighLightStyle = (Style)MapEntityPublicUnit.VarToObject((byte[])AttrValue, aFactory, Factory.faStyle);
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

        public override object GetAttrByName(string AttrName)
        {
            byte[] vObject;
            switch (AttrName.ToUpper())
            {
                // Returns the ObjectType property, which here is the zero value of ObjectTypeEnum;
                // MapRule returns null for the same name.
                case "OBJECTTYPE":
                    return this.ObjectType;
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
                    // Serializes the whole MapRules collection with no factory. A null collection
                    // gives null bytes.
                    MapEntityPublicUnit.ObjectToVar(ref vObject, this.MapRules, null, Factory.faNotFactory);
                    return vObject;
                case "STYLE":
                    vObject = null;
                    StyleFactory aFactory = new StyleFactory();
                    MapEntityPublicUnit.ObjectToVar(ref vObject, this.Style, aFactory, Factory.faStyle);
                    return vObject;
                case "HIGHLIGHTSTYLE":
                    vObject = null;
                    aFactory = new StyleFactory();
                    MapEntityPublicUnit.ObjectToVar(ref vObject, this.HighLightStyle, aFactory, Factory.faStyle);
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
        /// Layout: entirety as int, ObjectID, MetaClassName, custom properties, the rule
        /// collection, then Style and HighLightStyle, each as a boolean true when absent followed
        /// by the style when present. Last come the two indirect styles, each as a boolean true
        /// when present. The two flag meanings are opposite, so code that reads this layout must
        /// use the right one per section. LoadFromStream follows this order exactly.
        /// </summary>
        public override void SaveToStream(Stream AStream)
        {
            bool booltemp;
            BinaryWriter aWriter = new AnsiEncodingWriter(AStream);

            aWriter.Write((int)m_IsEntirety);
            aWriter.Write(m_ObjectID);
            aWriter.Write(m_MetaClassName);
            this.m_Properties.SaveToStream(AStream);
            // The rule collection is written with no presence flag, so LoadFromStream always
            // expects its data at this point.
            this.m_MapRules.SaveToStream(AStream);

            booltemp = this.m_Style == null;
            aWriter.Write(booltemp);

            if (!booltemp)
            {
                StyleFactory aFactory = new StyleFactory();
                StyleFactory.SaveStyle(AStream, this.m_Style);
                aFactory = null;
            }

            booltemp = this.m_HighLightStyle == null;
            aWriter.Write(booltemp);
            if (!booltemp)
            {
                StyleFactory aFactory = new StyleFactory();
                StyleFactory.SaveStyle(AStream, this.m_HighLightStyle);
                aFactory = null;
            }
            this.SaveIndirectStyle(this.m_IndirectStyle, AStream);
            this.SaveIndirectStyle(this.IndirectHStyle, AStream);
        }

        /// <summary>
        /// Reads the sections in the order SaveToStream writes them. A style flagged absent leaves
        /// the current style in place, while both indirect styles are always overwritten and become
        /// null when their flag is false.
        /// </summary>
        public override void LoadFromStream(Stream AStream)
        {
            bool booltemp;
            BinaryReader aReader = new AnsiEncodingReader(AStream);

            this.m_IsEntirety = (EntiretyTypeEnum)aReader.ReadInt32();
            this.m_ObjectID = aReader.ReadString();
            this.m_MetaClassName = aReader.ReadString();
            this.m_Properties.LoadFromStream(AStream);
            this.m_MapRules.LoadFromStream(AStream);
            StyleFactory aFactory = new StyleFactory();

            booltemp = aReader.ReadBoolean();
            if (!booltemp)
            {
                Style = StyleFactory.LoadStyle(AStream);
            }
            booltemp = aReader.ReadBoolean();
            if (!booltemp)
            {
                this.HighLightStyle = StyleFactory.LoadStyle(AStream);
            }
            m_IndirectStyle = this.LoadIndirectStyle(AStream);
            IndirectHStyle = this.LoadIndirectStyle(AStream);
        }

        /// <summary>
        /// Reads a boolean that is true when a style follows, then builds the style with a new
        /// IndirectStyleFactory. False yields null. The reader works on the shared stream,
        /// continuing from where the previous section ended.
        /// </summary>
        public IndirectStyle LoadIndirectStyle(Stream AStream)
        {
            BinaryReader aReader = new AnsiEncodingReader(AStream);
            bool booltemp = aReader.ReadBoolean();
            IndirectStyle result;
            if (booltemp)
            {
                IndirectStyleFactory aFactory = new IndirectStyleFactory();
                result = aFactory.LoadStyle(AStream);
            }
            else
            {
                result = null;
            }
            return result;
        }

        /// <summary>
        /// Writes true followed by the style when one is given, or just false for null;
        /// LoadIndirectStyle reads this back. SaveToStream calls it twice, for m_IndirectStyle and
        /// then for IndirectHStyle.
        /// </summary>
        public void SaveIndirectStyle(IndirectStyle indirectStyle, Stream AStream)
        {
            bool booltemp = !(indirectStyle == null);

            BinaryWriter aWriter = new AnsiEncodingWriter(AStream);
            aWriter.Write(booltemp);

            if (booltemp)
            {
                IndirectStyleFactory aFactory = new IndirectStyleFactory();
                aFactory.SaveStyle(AStream, indirectStyle);
            }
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

        public Style HighLightStyle
        {
            get { return m_HighLightStyle; }
            set { m_HighLightStyle = value; }
        }

        public MapRules MapRules
        {
            get { return m_MapRules; }
            set { m_MapRules = value; }
        }

        public Style Style
        {
            get { return this.m_Style; }
            set { this.m_Style = value; }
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

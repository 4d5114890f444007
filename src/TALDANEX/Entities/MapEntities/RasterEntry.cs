/*
 * Describes one raster entry: identity fields, custom properties, grid and block dimensions, a
 * scale range, a locatable flag, an owner id, a name, a position and a list of raster model names.
 * Values come in through SetAttrByName, which converts loosely typed inputs with VarDataReader,
 * and go out through GetAttrByName or the stream methods. SaveToStream and LoadFromStream use the
 * TALDANEX encoding writer and reader and must keep the same field order. Name, Position and
 * RasterModels are not part of that stream.
 */
using System;
using System.IO;
using TALDANEX.Entities.BaseEntityClass;

namespace TALDANEX.Entities.MapEntities
{
    [Serializable]
    public class RasterEntry : GeneralObject
    {
        #region === internal variables ===

        string m_ObjectID = null;
        EntiretyTypeEnum m_IsEntirety;
        string m_MetaClassName = null;
        /// <summary>
        /// Held only as an opaque object. SetAttrByName ignores POSITION, so this value changes
        /// only through the Position property.
        /// </summary>
        Object m_Position = null;
        /// <summary>
        /// Both scales start at 0 and are stored as given; this class does not enforce any order
        /// between MinScale and MaxScale.
        /// </summary>
        double m_MinScale = 0;
        double m_MaxScale = 0;
        /// <summary>
        /// Grid and block sizes start at 0 and take any integer that is set. No relation between
        /// them is computed or checked in this class.
        /// </summary>
        int m_LineNumber = 0;
        int m_ColNumber = 0;
        int m_TotalWidth = 0;
        int m_TotalHeight = 0;
        int m_BlockWidth = 0;
        int m_BlockHeight = 0;
        /// <summary>
        /// Defaults to true both here and in the constructor, so a fresh entry is locatable until
        /// told otherwise.
        /// </summary>
        bool m_Locatable = true;
        string m_OwnerID = null;
        string m_Name;

        /// <summary>
        /// Filled only through RASTERDGMODELS in SetAttrByName or through the RasterModels
        /// property. GetAttrByName has no case for that name, so reading it looks in the custom
        /// properties instead.
        /// </summary>
        string[] m_RasterModels;

        #endregion

        #region === methods ===

        public RasterEntry()
        {
            m_Properties = new CustomProperties();
            m_Locatable = true;
        }

        #endregion

        #region === overrides ===

        /// <summary>
        /// Layout: entirety as int, ObjectID, MetaClassName, custom properties, then six ints
        /// (LineNumber, ColNumber, TotalWidth, TotalHeight, BlockWidth, BlockHeight), two doubles
        /// (MinScale, MaxScale), then Locatable and OwnerID. Strings and the flag go through the
        /// writer's Ansi methods, so LoadFromStream must read them with the matching Ansi methods
        /// in this exact order.
        /// </summary>
        public override void SaveToStream(Stream AStream)
        {
            TALDANEXEncodingWriter aWriter = new TALDANEXEncodingWriter(AStream);
            aWriter.Write((int)m_IsEntirety);
            aWriter.WriteAnsiString(m_ObjectID);
            aWriter.WriteAnsiString(m_MetaClassName);
            // Custom properties are written straight to AStream between writer calls, so in the
            // stream they sit between MetaClassName and LineNumber.
            this.m_Properties.SaveToStream(AStream);
            aWriter.Write(this.m_LineNumber);
            aWriter.Write(this.m_ColNumber);
            aWriter.Write(this.m_TotalWidth);
            aWriter.Write(this.m_TotalHeight);
            aWriter.Write(this.m_BlockWidth);
            aWriter.Write(this.m_BlockHeight);
            aWriter.Write(this.m_MinScale);
            aWriter.Write(this.m_MaxScale);
            aWriter.WriteAnsiBoolean(this.m_Locatable);
            aWriter.WriteAnsiString(this.m_OwnerID);
        }

        /// <summary>
        /// Reads back the SaveToStream layout field by field. Name, Position and RasterModels keep
        /// whatever values they had before the call.
        /// </summary>
        public override void LoadFromStream(Stream AStream)
        {
            TALDANEXEncodingReader aReader = new TALDANEXEncodingReader(AStream);
            m_IsEntirety = (EntiretyTypeEnum)aReader.ReadInt32();
            this.m_ObjectID = aReader.ReadAnsiString();
            this.m_MetaClassName = aReader.ReadAnsiString();
            this.m_Properties.LoadFromStream(AStream);
            this.m_LineNumber = aReader.ReadInt32();
            this.m_ColNumber = aReader.ReadInt32();
            this.m_TotalWidth = aReader.ReadInt32();
            this.m_TotalHeight = aReader.ReadInt32();
            this.m_BlockWidth = aReader.ReadInt32();
            this.m_BlockHeight = aReader.ReadInt32();
            this.m_MinScale = aReader.ReadDouble();
            this.m_MaxScale = aReader.ReadDouble();
            this.m_Locatable = aReader.ReadAnsiBoolean();
            this.m_OwnerID = aReader.ReadAnsiString();
        }

        /// <summary>
        /// Numeric and boolean values pass through VarDataReader before assignment, so inputs need
        /// not already have the exact type; the string fields are plain casts. RASTERENTRYDATAS and
        /// POSITION are accepted and dropped, and unknown names go to the custom properties.
        /// </summary>
        public override void SetAttrByName(string AttrName, object AttrValue)
        {
            switch (AttrName.ToUpper())
            {
                case "OBJECTTYPE":
                    break;
                case "ISENTIRETY":
                    this.IsEntirety = (EntiretyTypeEnum)VarDataReader.ToInt(AttrValue);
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
                case "RASTERENTRYDATAS":
                    break;
                case "LINENUMBER":
                    this.LineNumber = VarDataReader.ToInt(AttrValue);
                    break;
                case "COLNUMBER":
                    this.ColNumber = VarDataReader.ToInt(AttrValue);
                    break;
                case "TOTALWIDTH":
                    this.TotalWidth = VarDataReader.ToInt(AttrValue);
                    break;
                case "TOTALHEIGHT":
                    this.TotalHeight = VarDataReader.ToInt(AttrValue);
                    break;
                case "BLOCKWIDTH":
                    this.BlockWidth = VarDataReader.ToInt(AttrValue);
                    break;
                case "BLOCKHEIGHT":
                    this.BlockHeight = VarDataReader.ToInt(AttrValue);
                    break;
                case "POSITION":
                    break;
                case "MINSCALE":
                    this.MinScale = VarDataReader.ToDouble(AttrValue);
                    break;
                case "MAXSCALE":
                    this.MaxScale = VarDataReader.ToDouble(AttrValue);
                    break;
                case "LOCATABLE":
                    this.Locatable = VarDataReader.ToBool(AttrValue);
                    break;
                case "OWNERID":
                    this.OwnerID = (string)AttrValue;
                    break;
                case "NAME":
                    this.Name = (string)AttrValue;
                    break;
                case "RASTERDGMODELS":
                    // A DBNull value leaves the current array unchanged. Any other value must be a
                    // string[]; a null value clears the field.
                    if (AttrValue != System.DBNull.Value)
                    {
                        m_RasterModels = (string[])AttrValue;
                    }
                    break;

                default:
                    m_Properties.SetValueByName(AttrName, AttrValue);
                    break;
            }
        }

        /// <summary>
        /// ISENTIRETY is returned as an int, not as the enum. NAME has no case here, so reading it
        /// looks in the custom properties and does not return the Name field.
        /// </summary>
        public override object GetAttrByName(string AttrName)
        {
            switch (AttrName.ToUpper())
            {
                case "OBJECTTYPE":
                    return this.ObjectType;
                case "ISENTIRETY":
                    return (int)this.IsEntirety;
                case "OBJECTID":
                    return this.ObjectID;
                case "METACLASSNAME":
                    return this.MetaClassName;
                case "CUSTOMPROPERTIES":
                    return m_Properties.GetProperties();
                // RASTERENTRYDATAS shares the LINENUMBER branch, so reading it returns LineNumber.
                case "RASTERENTRYDATAS":
                case "LINENUMBER":
                    return this.LineNumber;
                case "COLNUMBER":
                    return this.ColNumber;
                case "TOTALWIDTH":
                    return this.TotalWidth;
                case "TOTALHEIGHT":
                    return this.TotalHeight;
                case "BLOCKWIDTH":
                    return this.BlockWidth;
                case "BLOCKHEIGHT":
                    return this.BlockHeight;
                // Returns the stored object as it is; only the Position property ever sets it.
                case "POSITION":
                    return this.Position;
                case "MINSCALE":
                    return this.MinScale;
                case "MAXSCALE":
                    return this.MaxScale;
                case "LOCATABLE":
                    return this.Locatable;
                case "OWNERID":
                    return this.OwnerID;

                default:
                    return m_Properties.GetValueByName(AttrName);
            }
        }

        #endregion

        #region === Properties ==

        public String[] RasterModels
        {
            get { return m_RasterModels; }
            set { m_RasterModels = value; }
        }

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

        public string Name
        { 
            get { return m_Name; }
            set { m_Name = value; }
        }

        public int BlockHeight
        {
            get { return m_BlockHeight; }
            set { m_BlockHeight = value; }
        }

        public int ColNumber
        {
            get { return m_ColNumber; }
            set { m_ColNumber = value; }
        }

        public int LineNumber
        {
            get { return m_LineNumber; }
            set { m_LineNumber = value; }
        }

        public bool Locatable
        {
            get { return m_Locatable; }
            set { m_Locatable = value; }
        }

        public double MaxScale
        {
            get { return m_MaxScale; }
            set { m_MaxScale = value; }
        }

        public double MinScale
        {
            get { return m_MinScale; }
            set { m_MinScale = value; }
        }

        public string OwnerID
        {
            get { return this.m_OwnerID; }
            set { m_OwnerID = value; }
        }

        public object Position
        {
            get { return this.m_Position; }
            set { m_Position = value; }
        }

        public int TotalHeight
        {
            get { return m_TotalHeight; }
            set { m_TotalHeight = value; }
        }

        public int TotalWidth
        {
            get { return m_TotalWidth; }
            set { m_TotalWidth = value; }
        }

        public int BlockWidth
        {
            get { return m_BlockWidth; }
            set { m_BlockWidth = value; }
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

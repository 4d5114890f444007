/*
 * SpatialSheet is a Sheet that also carries a feature class ID and a SheetEntries collection. Its
 * DoSaveToStream and DoLoadFromStream first run the Sheet versions and then write or read these
 * two fields, so the base data always comes first in the stream. GetAttrByName and SetAttrByName
 * handle the two new names and pass every other name to Sheet. Most property overrides simply
 * forward to the base.
 */
using System;
using System.IO;
using TALDANEX.Entities.BaseEntityClass;
namespace TALDANEX.Entities.MapEntities
{
    [Serializable]
    public class SpatialSheet : Sheet
    {
        /// <summary>
        /// Reports stSpatialSheet as this subclass's sheet kind.
        /// </summary>
        public override SheetTypeEnum DoGet_SheetType()
        {
            return SheetTypeEnum.stSpatialSheet;
        }
        /// <summary>
        /// The entries collection and the conversion helper are created per instance, before any
        /// load or attribute call needs them.
        /// </summary>
        public SpatialSheet()
        {
            m_SheetEntries = new SheetEntries();
            MapEntityPublicUnit = new MapEntityPublicUnit();
        }

        /// <summary>
        /// Order is base sheet data, then the feature class ID, then the entries; DoLoadFromStream
        /// reads them back in the same order.
        /// </summary>
        public override void DoSaveToStream(Stream stream)
        {
            base.DoSaveToStream(stream);
            BinaryWriter TempWriter = new AnsiEncodingWriter(stream);
            TempWriter.Write(this.m_FeatureClassID);
            this.SheetEntries.SaveToStream(stream);
        }

        /// <summary>
        /// Must mirror DoSaveToStream exactly; the base part is consumed first, so this reader
        /// starts at the feature class ID.
        /// </summary>
        public override void DoLoadFromStream(Stream stream)
        {
            base.DoLoadFromStream(stream);
            BinaryReader TempReader = new AnsiEncodingReader(stream);
            m_FeatureClassID = TempReader.ReadString();
            this.SheetEntries.LoadFromStream(stream);
        }

        public override object GetAttrByName(string AttrName)
        {
            switch (AttrName.ToUpper())
            {
                case "SHEETENTRIES":
                    {
                        byte[] temp_Variant;
                        temp_Variant = null;
                        // The entries are returned as a byte array produced by ObjectToVar, not as
                        // the live collection.
                        MapEntityPublicUnit.ObjectToVar(ref temp_Variant, this.SheetEntries, null, Factory.faNotFactory);
                        return temp_Variant;
                    }
                case "FEATURECLASSID":
                    return this.FeatureClassID;
                default:
                    return base.GetAttrByName(AttrName);
            }
        }

        public override void SetAttrByName(string AttrName, object AttrValue)
        {
            switch (AttrName.ToUpper())
            {
                case "SHEETENTRIES":
                    // Decodes the bytes into the existing SheetEntries object, so the collection
                    // instance itself is never replaced.
                    MapEntityPublicUnit.VarToObject((byte[])AttrValue, this.SheetEntries, Factory.faNotFactory);
                    break;
                case "FEATURECLASSID":
                    // VarDataReader.ToString converts the value to text rather than casting it,
                    // unlike the string attributes in Map and ToolTip.
                    this.FeatureClassID = VarDataReader.ToString(AttrValue);
                    break;
                default:
                    base.SetAttrByName(AttrName, AttrValue);
                    break;
            }

        }

        /// <summary>
        /// Forwards to Sheet unchanged; this class adds its own fields in DoSaveToStream.
        /// </summary>
        public override void SaveToStream(Stream stream)
        {
            base.SaveToStream(stream);
        }

        public override void LoadFromStream(Stream stream)
        {
            base.LoadFromStream(stream);
        }

        private string m_FeatureClassID;

        private SheetEntries m_SheetEntries;

        private MapEntityPublicUnit MapEntityPublicUnit;

        /// <summary>
        /// 表示分幅地图图幅的要素类唯一标识 ID。
        /// </summary>
        public string FeatureClassID
        {
            get
            {
                return this.m_FeatureClassID;
            }
            set
            {
                this.m_FeatureClassID = value;
            }
        }

        /// <summary>
        /// 表示图幅包含的实体对象集合。
        /// </summary>
        public SheetEntries SheetEntries
        {
            get
            {
                return this.m_SheetEntries;
            }
        }
        public override bool Locatable
        {
            get
            {
                return base.Locatable;
            }
            set
            {
                base.Locatable = value;
            }
        }

        public override string MetaClassName
        {
            get
            {
                return base.MetaClassName;
            }
            set
            {
                base.MetaClassName = value;
            }
        }

        public override ObjectTypeEnum ObjectType
        {
            get { return base.ObjectType; }
        }

        public override string ObjectID
        {
            get
            {
                return base.ObjectID;
            }
            set
            {
                base.ObjectID = value;
            }
        }

        public override bool Visible
        {
            get
            {
                return base.Visible;
            }
            set
            {
                base.Visible = value;
            }
        }

        public override SheetTypeEnum SheetType
        {
            get { return base.SheetType; }
        }

        public override bool IsTemplate
        {
            get
            {
                return base.IsTemplate;
            }
            set
            {
                base.IsTemplate = value;
            }
        }

        public override EntiretyTypeEnum IsEntirety
        {
            get
            {
                return base.IsEntirety;
            }
            set
            {
                base.IsEntirety = value;
            }
        }
        /// <summary>
        /// Produces nothing in any mode: Names and Values come back as passed.
        /// </summary>
        public override void GetValues(GetValuesModeEnum aMode, ref object[] Names, ref object[] Values)
        {

        }

        public override void SetValues(GetValuesModeEnum aMode, object[] Names, object[] Values)
        {

        }

    }
}

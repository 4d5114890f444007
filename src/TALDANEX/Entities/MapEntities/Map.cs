/*
 * Map holds a map's extent, scale, coordinate system, outline geometry, an opaque SimpleMap value
 * and two child collections, Sheets and SheetGroups. GetAttrByName and SetAttrByName give
 * case-insensitive, name-keyed access to this state. They convert the collections and the outline
 * to byte arrays and back, and send unknown names to the custom property store. SaveToStream and
 * LoadFromStream write and read one fixed field sequence, so the two must stay in step field for
 * field. The Sheets and SheetGroups instances are created once and afterwards only filled or read,
 * since neither property has a setter.
 */
using System;
using TALDANEX.Entities.Styles;
using TALDANEX.Entities.Geometries;
using TALDANEX.Entities.ConditionEntity;
using TALDANEX.Entities.IndirectStyles;
using TALDANEX.Entities.BaseEntityClass;
using System.IO;
using TALDANEX.Entities.Styles.SymbolLibUnit;
namespace TALDANEX.Entities.MapEntities
{
    [Serializable]
    public class Map : GeneralObject
    {
        /// <summary>
        /// Creates empty Sheets and SheetGroups so the getters, the byte-array conversions and
        /// LoadFromStream always have a collection to work on.
        /// </summary>
        public Map()
        {
            m_Sheets = new Sheets();
            m_SheetGroups = new SheetGroups();
        }

        /// <summary>
        /// AttrName is upper-cased before matching, so "scale", "Scale" and "SCALE" all reach the
        /// same branch.
        /// </summary>
        public override object GetAttrByName(string AttrName)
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
                    // Hands back the custom property list as an object array; the explicit cast
                    // throws if GetProperties returns anything that is not an object array.
                    return (object[])this.m_Properties.GetProperties();
                case "NAME":
                    return this.Name;
                case "XHIGH":
                    return this.XHigh;
                case "XLOW":
                    return this.XLow;
                case "YHIGH":
                    return this.YHigh;
                case "YLOW":
                    return this.YLow;
                case "SHEETS":
                    {
                        byte[] temp_Variant;
                        temp_Variant = null;
                        // ObjectToVar fills temp_Variant with a byte form of the whole Sheets
                        // collection, and the caller receives that array rather than the live
                        // collection.
                        MapEntityPublicUnit.ObjectToVar(ref temp_Variant, this.Sheets, null, Factory.faNotFactory);
                        return temp_Variant;
                    }
                case "COORDINATESYSID":
                    return this.CoordinateSysID;
                case "COORDINATESYSTYPE":
                    return this.CoordinateSysType;
                case "SCALE":
                    return this.Scale;
                // The outline is written through GeometryFactory into a memory stream and that
                // stream's buffer is returned; a map with no outline gives null rather than an
                // empty array.
                case "GROOM":
                    if (this.m_Groom != null)
                    {
                        MemoryStream TempStream = new MemoryStream();
                        TALDANEX.Entities.Geometries.GeometryFactory GeometryFactory = new TALDANEX.Entities.Geometries.GeometryFactory();
                        GeometryFactory.SaveGeometry(TempStream, this.m_Groom);
                        return TempStream.GetBuffer();
                    }
                    else
                        return null;
                case "SIMPLEMAP":
                    return this.SimpleMap;
                case "SHEETGROUPS":
                    {
                        byte[] temp_Variant;                                             
                        temp_Variant = null;
                        MapEntityPublicUnit.ObjectToVar(ref temp_Variant, this.SheetGroups, null, Factory.faNotFactory);
                        return temp_Variant;
                    }
                // Any name not listed above is looked up among the custom properties, so a custom
                // key with the same name as a built-in one such as NAME is never reached here.
                default:
                    return m_Properties.GetValueByName(AttrName);
            }
        }

        /// <summary>
        /// Uses the same names and the same case-insensitive match as GetAttrByName, converting
        /// each value to the field's type before assigning it.
        /// </summary>
        public override void SetAttrByName(string AttrName, object AttrValue)
        {
            switch (AttrName.ToUpper())
            {
                // ObjectType always reports otMap, so a write to it is accepted and ignored rather
                // than rejected.
                case "OBJECTTYPE":
                    break;
                case "ISENTIRETY":
                    // Enum and numeric values go through ToString and int.Parse, so both a boxed
                    // number and its text form, e.g. 2 or "2", are accepted; a null value throws.
                    this.IsEntirety = (EntiretyTypeEnum)(int.Parse(AttrValue.ToString()));
                    break;
                case "OBJECTID":
                    this.ObjectID = (string)AttrValue;
                    break;
                case "METACLASSNAME":
                    this.MetaClassName = (string)AttrValue;
                    break;
                case "CUSTOMPROPERTIES":
                    this.m_Properties.SetProperties(AttrValue);
                    break;
                case "NAME":
                    this.Name = (string)AttrValue;
                    break;
                case "XHIGH":
                    // double.Parse on the text form uses the current culture, so whether "1.5" or
                    // "1,5" is read as one and a half depends on the locale settings.
                    this.XHigh = double.Parse(AttrValue.ToString());
                    break;
                case "XLOW":
                    this.XLow = double.Parse(AttrValue.ToString());
                    break;
                case "YHIGH":
                    this.YHigh = double.Parse(AttrValue.ToString());
                    break;
                case "YLOW":
                    this.YLow = double.Parse(AttrValue.ToString());
                    break;
                case "SHEETS":
                    // VarToObject loads the byte array into the existing Sheets object instead of
                    // replacing it; this is the inverse of the SHEETS branch in GetAttrByName.
                    MapEntityPublicUnit.VarToObject((byte[])AttrValue, this.Sheets, Factory.faNotFactory);
                    break;
                case "COORDINATESYSID":
                    this.CoordinateSysID = AttrValue.ToString();
                    break;
                case "COORDINATESYSTYPE":
                    this.CoordinateSysType = (TALDANEX.Entities.Geometries.CSPointConstants)(int.Parse(AttrValue.ToString()));
                    break;
                case "SCALE":
                    this.Scale = double.Parse(AttrValue.ToString());
                    break;
                // A byte array is decoded by GeometryFactory.LoadGeometry; null clears the
                // outline, matching the null that GetAttrByName returns when there is none.
                case "GROOM":
                    if (AttrValue != null)
                    {
                        byte[] geo = (byte[])AttrValue;

                        MemoryStream TempStream = new MemoryStream(geo);
                        TALDANEX.Entities.Geometries.GeometryFactory arrGeometryFactory = new TALDANEX.Entities.Geometries.GeometryFactory();
                        this.m_Groom = arrGeometryFactory.LoadGeometry(TempStream);
                    }
                    else
                        this.m_Groom = null;
                    break;
                case "SIMPLEMAP":
                    // Stored as given with no conversion; SaveToStream later persists it through
                    // OleVariantAdapter.
                    this.SimpleMap = AttrValue;
                    break;
                case "SHEETGROUPS":
                    MapEntityPublicUnit.VarToObject((byte[])AttrValue, this.SheetGroups, Factory.faNotFactory);
                    break;
                default:
                    // Names not matched above are passed to the custom properties instead of
                    // failing here.
                    m_Properties.SetValueByName(AttrName, AttrValue);
                    break;
            }
        }

        /// <summary>
        /// Writes the map in a fixed order: entirety flag, ObjectID, MetaClassName, custom
        /// properties, name, XHigh, XLow, YHigh, YLow, scale, coordinate system ID and type,
        /// sheets, outline flag and outline, SimpleMap, and sheet groups. LoadFromStream reads
        /// exactly this order, so any field added here must be added there at the same position.
        /// </summary>
        public override void SaveToStream(System.IO.Stream AStream)
        {
            BinaryWriter TempWriter = new AnsiEncodingWriter(AStream);
            TempWriter.Write((int)this.m_IsEntirety);
            TempWriter.Write(m_ObjectID);
            TempWriter.Write(m_MetaClassName);
            // Custom properties use the SpectialSplice form, which LoadFromStream pairs with
            // LoadFromStream_SpectialSplice; ToolTip uses the plain pair instead.
            m_Properties.SaveToStream_SpectialSplice(AStream);
            TempWriter.Write(m_Name);
            TempWriter.Write(m_XHigh);
            TempWriter.Write(m_XLow);
            TempWriter.Write(m_YHigh);
            TempWriter.Write(m_YLow);
            TempWriter.Write(m_Scale);
            TempWriter.Write(m_CoordinateSysID);
            TempWriter.Write((int)m_CoordinateSysType);

            m_Sheets.SaveToStream(AStream);
            int tempExist;
            // Presence flag for the outline: -1 when there is one and 0 when there is none; the
            // geometry bytes follow only when the flag is non-zero.
            if (this.m_Groom != null)
                tempExist = -1;
            else
                tempExist = 0;

            TempWriter.Write(tempExist);
            if (tempExist != 0)
            {
                TALDANEX.Entities.Geometries.GeometryFactory arrGeometryFactory = new TALDANEX.Entities.Geometries.GeometryFactory();
                arrGeometryFactory.SaveGeometry(AStream, this.m_Groom);
            }

            // SimpleMap is written as a variant after the outline, so the loader reads it back
            // with ReadVariantFromStream_Condition at the same point.
            TALDANEX.Entities.BaseEntityClass.OleVariantAdapter.SaveVariantToStream_Condition(AStream, this.m_SimpleMap);

            m_SheetGroups.SaveToStream(AStream);
        }

        /// <summary>
        /// Reads the layout written by SaveToStream field for field; a stream in any other layout
        /// shifts every later read.
        /// </summary>
        public override void LoadFromStream(System.IO.Stream AStream)
        {
            BinaryReader TempReader = new AnsiEncodingReader(AStream);
            this.m_IsEntirety = (EntiretyTypeEnum)TempReader.ReadInt32();
            this.m_ObjectID = TempReader.ReadString();
            this.m_MetaClassName = TempReader.ReadString();
            // Uses the SpectialSplice reader to match how SaveToStream wrote the custom
            // properties.
            m_Properties.LoadFromStream_SpectialSplice(AStream);
            this.m_Name = TempReader.ReadString();
            this.m_XHigh = TempReader.ReadDouble();
            this.m_XLow = TempReader.ReadDouble();
            this.m_YHigh = TempReader.ReadDouble();
            this.m_YLow = TempReader.ReadDouble();
            this.m_Scale = TempReader.ReadDouble();
            this.m_CoordinateSysID = TempReader.ReadString();
            this.m_CoordinateSysType = (TALDANEX.Entities.Geometries.CSPointConstants)TempReader.ReadInt32();
            m_Sheets.LoadFromStream(AStream);
            int tempExist = 0;
            tempExist = TempReader.ReadInt32();
            // Any non-zero flag counts as present, so both -1 and 1 lead to loading a geometry;
            // with 0, m_Groom keeps whatever value it held before the load.
            if (tempExist != 0)
            {
                this.m_Groom = null;
                TALDANEX.Entities.Geometries.GeometryFactory arrGeometryFactory = new TALDANEX.Entities.Geometries.GeometryFactory();
                this.m_Groom = arrGeometryFactory.LoadGeometry(AStream);
                arrGeometryFactory = null;
            }

            // Read back at the same position it was written in SaveToStream, between the outline
            // and the sheet groups.
            this.m_SimpleMap = Entities.BaseEntityClass.OleVariantAdapter.ReadVariantFromStream_Condition(AStream);
            // SheetGroups.LoadFromStream appends what it reads to the groups already present
            // without clearing them first.
            this.m_SheetGroups.LoadFromStream(AStream);
        }

        private string m_ObjectID;
        private TALDANEX.Entities.BaseEntityClass.EntiretyTypeEnum m_IsEntirety;

        private string m_MetaClassName;

        private string m_Name;

        private double m_XHigh;

        private double m_XLow;

        private double m_YHigh;

        private double m_YLow;

        private double m_Scale;

        private Sheets m_Sheets = new Sheets();

        private string m_CoordinateSysID;

        private TALDANEX.Entities.Geometries.CSPointConstants m_CoordinateSysType;

        /// <summary>
        /// Outline geometry; may be null, which SaveToStream records as flag 0.
        /// </summary>
        private TALDANEX.Entities.Geometries.Geometry m_Groom;

        /// <summary>
        /// Opaque value of any type; it is read and written only through the attribute methods and
        /// the variant stream helpers.
        /// </summary>
        private object m_SimpleMap;

        private SheetGroups m_SheetGroups = new SheetGroups();

        public override EntiretyTypeEnum IsEntirety
        {
            get
            {
                return this.m_IsEntirety;
            }
            set
            {
                this.m_IsEntirety = value;
            }
        }

        public override string MetaClassName
        {
            get
            {
                return this.m_MetaClassName;
            }
            set
            {
                this.m_MetaClassName = value;
            }
        }

        public override string ObjectID
        {
            get
            {
                return this.m_ObjectID;
            }
            set
            {
                this.m_ObjectID = value;
            }
        }

        /// <summary>
        /// 用于获取该类的类型名。
        /// </summary>
        public override string GetTypeName()
        {
            return "Map";
        }

        /// <summary>
        /// 用于获取对象类型。
        /// </summary>
        public override ObjectTypeEnum ObjectType
        {
            get
            {
                return ObjectTypeEnum.otMap;
            }

        }

        /// <summary>
        /// 表示获取或设置地图的名称。
        /// </summary>
        public string Name
        {
            get
            {
                return this.m_Name;
            }
            set
            {
                this.m_Name = value;
            }
        }

        /// <summary>
        /// 表示获取或设置地图 X坐标的最大值。
        /// </summary>
        public double XHigh
        {
            get
            {
                return this.m_XHigh;
            }
            set
            {
                this.m_XHigh = value;
            }
        }

        /// <summary>
        /// 表示获取或设置地图 X 坐标的最小值。
        /// </summary>
        public double XLow
        {
            get
            {
                return this.m_XLow;
            }
            set
            {
                this.m_XLow = value;
            }
        }

        /// <summary>
        /// 表示获取或设置地图 Y 坐标的最大值。
        /// </summary>
        public double YHigh
        {
            get
            {
                return this.m_YHigh;
            }
            set
            {
                this.m_YHigh = value;
            }
        }

        /// <summary>
        /// 表示获取或设置地图 Y 坐标的最小值。
        /// </summary>
        public double YLow
        {
            get
            {
                return this.m_YLow;
            }
            set
            {
                this.m_YLow = value;
            }
        }

        /// <summary>
        /// 表示获取地图包含的标准分幅子图集合。
        /// </summary>
        public Sheets Sheets
        {
            get
            {
                return this.m_Sheets;
            }
        }


        /// <summary>
        /// 表示获取或设置地图所在的参考坐标系唯一标识 ID。
        /// </summary>
        public string CoordinateSysID
        {
            get
            {
                return this.m_CoordinateSysID;
            }
            set
            {
                this.m_CoordinateSysID = value;
            }
        }

        /// <summary>
        /// 表示获取或设置地图所在的参考坐标系的类型。
        /// </summary>
        public TALDANEX.Entities.Geometries.CSPointConstants CoordinateSysType
        {
            get
            {
                return this.m_CoordinateSysType;
            }
            set
            {
                this.m_CoordinateSysType = value;
            }
        }

      
        /// <summary>
        /// 表示获取或设置地图的比例尺。
        /// </summary>
        public double Scale
        {
            get
            {
                return this.m_Scale;
            }
            set
            {
                this.m_Scale = value;
            }
        }


        /// <summary>
        /// 表示获取或设置地图的轮廓图形。
        /// </summary>
        public TALDANEX.Entities.Geometries.Geometry Groom
        {
            get
            {
                return this.m_Groom;
            }
            set
            {
                this.m_Groom = value;
            }
        }

        public object SimpleMap
        {
            get
            {
                return this.m_SimpleMap;
            }
            set
            {
                this.m_SimpleMap = value;
            }
        }

        /// <summary>
        /// 表示获取地图包含的标准分幅图幅组集合。
        /// </summary>
        public SheetGroups SheetGroups
        {
            get
            {
                return this.m_SheetGroups;
            }
        }
        /// <summary>
        /// Produces nothing in any mode: Names and Values come back exactly as passed.
        /// </summary>
        public override void GetValues(GetValuesModeEnum aMode, ref object[] Names, ref object[] Values)
        {

        }

        /// <summary>
        /// Ignores its arguments for every mode.
        /// </summary>
        public override void SetValues(GetValuesModeEnum aMode, object[] Names, object[] Values)
        {

        }

    }
}

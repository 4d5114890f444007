/*
 * Defines map-catalog entities: sheet groups, map catalogs, and the collections of sheets, maps,
 * catalogs and rules they hold. Each entity writes its fields to a binary stream in a fixed order
 * and reads them back in the same order. Containers hand the shared stream to their elements one
 * after another, so a MapCatalog writes its Maps and then its nested MapCatalogs, whose catalogs
 * write their own children in turn. SheetGroup and MapCatalog also expose their fields through
 * GetAttrByName and SetAttrByName, which match names case-insensitively and fall back to custom
 * properties. The collections resolve an index given either as an integer or as a string that is
 * matched against their elements.
 */
using System;
using System.Collections.Generic;
using System.IO;
using TALDANEX.Entities.BaseEntityClass;

namespace TALDANEX.Entities.MapEntities
{
    #region   实现GeneralObject接口
    /// <summary>
    /// A group of sheets with an identifier, a meta class name, custom properties, a name and a
    /// visibility flag; the sheets themselves live in the Sheets collection.
    /// </summary>
    [Serializable]
    public class SheetGroup : BaseEntityClass.GeneralObject
    {
        private string m_ObjectID;
        private BaseEntityClass.EntiretyTypeEnum m_IsEntirety;
        private string m_MetaClassName;
        private string m_Name;
        private bool m_Visible;
        /// <summary>
        /// Untyped value that is set and read only through the SheetOrder property and the
        /// SHEETORDER attribute; SaveToStream and LoadFromStream skip it, so it does not survive a
        /// round trip through a stream.
        /// </summary>
        private object m_SheetOrder;
        private Sheets m_Sheets;
        private MapEntityPublicUnit MapEntityPublicUnit = null;
        /// <summary>
        /// Creates an empty sheet collection and the inherited m_Properties set, so that
        /// LoadFromStream and attribute access can fill them in place rather than meeting null.
        /// </summary>
        public SheetGroup()
        {
            m_Sheets = new Sheets();
            m_Properties = new BaseEntityClass.CustomProperties();
        }

        /// <summary>
        /// Layout: entirety flag as a 32-bit integer, ObjectID, MetaClassName, custom properties,
        /// Name, Visible, then the sheet collection. LoadFromStream reads exactly this order, so a
        /// field added here must be added at the same position there. A null Name is written as an
        /// empty string.
        /// </summary>
        public override void SaveToStream(System.IO.Stream AStream)
        {
            // The writer, the property set and the sheet collection all write to the same AStream,
            // so their output is interleaved in the order of the calls below.
            BaseEntityClass.TALDANEXEncodingWriter tw = new BaseEntityClass.TALDANEXEncodingWriter(AStream);
            tw.Write((int)m_IsEntirety);
            tw.WriteAnsiString(m_ObjectID);
            tw.WriteAnsiString(m_MetaClassName);
            m_Properties.SaveToStream(AStream);
            tw.WriteAnsiString(m_Name ?? string.Empty);
            tw.Write(m_Visible);
            m_Sheets.SaveToStream(AStream);
        }

        /// <summary>
        /// Mirrors SaveToStream field for field. Sheets.LoadFromStream clears its list first, so
        /// loading replaces any sheets already held instead of adding to them.
        /// </summary>
        public override void LoadFromStream(System.IO.Stream AStream)
        {
            BaseEntityClass.TALDANEXEncodingReader tr = new BaseEntityClass.TALDANEXEncodingReader(AStream);
            m_IsEntirety = (BaseEntityClass.EntiretyTypeEnum)tr.ReadInt32();
            m_ObjectID = tr.ReadAnsiString();
            m_MetaClassName = tr.ReadAnsiString();
            m_Properties.LoadFromStream(AStream);
            m_Name = (string)tr.ReadAnsiString();
            m_Visible = (bool)tr.ReadAnsiBoolean();
            m_Sheets.LoadFromStream(AStream);
        }

        /// <summary>
        /// Names are upper-cased before matching, so "name", "Name" and "NAME" all set Name.
        /// OBJECTTYPE is ignored because ObjectType has a fixed value. Any name not listed is
        /// stored as a custom property. Values are cast directly, so a value of the wrong type
        /// throws InvalidCastException, and a null name throws on ToUpper.
        /// </summary>
        public override void SetAttrByName(string AttrName, object AttrValue)
        {
            switch (AttrName.ToUpper())
            {
                case "OBJECTTYPE":
                    break;
                case "ISENTIRETY":
                    this.IsEntirety = (BaseEntityClass.EntiretyTypeEnum)AttrValue;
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
                case "NAME":
                    this.Name = (string)AttrValue;
                    break;
                case "VISIBLE":
                    this.Visible = (bool)AttrValue;
                    break;
                case "SHEETORDER":
                    this.SheetOrder = AttrValue;
                    break;
                case "SHEETS":
                    MapEntityPublicUnit.VarToObject((byte[])AttrValue, this.Sheets, Factory.faNotFactory);
                    break;
                default:
                    m_Properties.SetValueByName(AttrName, AttrValue);
                    break;
            }
        }

        /// <summary>
        /// Uses the same case-insensitive names as SetAttrByName. OBJECTTYPE can be read here,
        /// although setting it is ignored.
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
                    return m_Properties.GetProperties();
                case "NAME":
                    return this.Name;
                case "VISIBLE":
                    return this.Visible;
                case "SHEETORDER":
                    return this.SheetOrder;
                case "SHEETS":
                    byte[] btys = null;
                    MapEntityPublicUnit.ObjectToVar(ref btys, this.Sheets, null, Factory.faNotFactory);
                    return btys;
                default:
                    // Unknown names return the value of the matching custom property, as in
                    // MapCatalog.
                    return m_Properties.GetValueByName(AttrName);
            }
        }

        public override BaseEntityClass.EntiretyTypeEnum IsEntirety
        {
            get { return this.m_IsEntirety; }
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
            set { this.m_ObjectID = value; }
        }
        public string Name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }
        public bool Visible
        {
            get { return m_Visible; }
            set { m_Visible = value; }
        }
        public object SheetOrder
        {
            get { return this.m_SheetOrder; }
            set { this.m_SheetOrder = value; }
        }
        public Sheets Sheets
        {
            get { return this.m_Sheets; }
            set { this.m_Sheets = value; }
        }


        public override string GetTypeName()
        {
            return null;
        }

        public override ObjectTypeEnum ObjectType
        {
            get { return ObjectTypeEnum.otUnknow; }
        }

        public override void GetValues(GetValuesModeEnum aMode, ref object[] Names, ref object[] Values)
        {

        }

        public override void SetValues(GetValuesModeEnum aMode, object[] Names, object[] Values)
        {

        }
        #endregion
    }

    /// <summary>
    /// Ordered collection of catalog entries. In the stream it is the meta class name, an element
    /// count, and then the data of each element; on load, every entry is rebuilt as a MapCatalog.
    /// </summary>
    [Serializable]
    public class MapCatalogs : CollectionObject
    {
        private string m_MetaClassName;
        private List<GeneralObject> m_MapCatalogObjects;
        public MapCatalogs()
        {
            m_MapCatalogObjects = new List<GeneralObject>();
        }
        /// <summary>
        /// Converts an index of type Int16, Int32, Int64, Byte, UInt16 or UInt32 straight to int
        /// with no range check, so an out-of-range integer goes on unchanged to the list. An Int64
        /// or UInt32 beyond the int range makes Convert.ToInt32 throw OverflowException. Any other
        /// type, such as SByte, UInt64 or double, throws, and a null Index throws on GetType.
        /// </summary>
        public int GetIntIndex(object Index)
        {
            int count;
            int IndexInt;
            if (Index.GetType() == typeof(Int16) || Index.GetType() == typeof(Int32) || Index.GetType() == typeof(Int64) ||
               Index.GetType() == typeof(Byte) || Index.GetType() == typeof(UInt16) || Index.GetType() == typeof(UInt32))
            {
                IndexInt = Convert.ToInt32(Index);
            }
            else if (Index.GetType() == typeof(String))
            {
                // Strings are looked up by a linear scan. Each this[i] call passes an int back
                // through GetIntIndex, which returns i unchanged.
                count = this.Count;
                string MapName = (string)Index;
                IndexInt = -1;
                for (int i = 0; i < count; i++)
                {
                    // Name (for Map elements) and ObjectID are both checked on every element and the loop does not
                    // stop at a match, so the last element whose name or identifier matches wins.
                    // With no match the result is -1.
                    if (this[i] is Map && string.Compare(MapName, ((Map)this[i]).Name) == 0)
                    {
                        IndexInt = i;
                    }
                    if (string.Compare(MapName, this[i].ObjectID) == 0)
                    {
                        IndexInt = i;
                    }
                }
            }
            else
            {
                throw new Exception("E_ERRORINDEXTYPE_MSG, E_ERRORINDEXTYPE, 0");
            }
            return IndexInt;
        }
        /// <summary>
        /// Format: meta class name, element count as Int32, then the SaveToStream output of every
        /// element in list order. LoadFromStream expects the name first and the count second.
        /// </summary>
        public override void SaveToStream(System.IO.Stream AStream)
        {
            int count;
            BinaryWriter tw = new AnsiEncodingWriter(AStream);

            tw.Write(m_MetaClassName);
            count = m_MapCatalogObjects.Count;
            tw.Write(count);
            for (int iLoop = 0; iLoop < count; iLoop++)
            {
                this[iLoop].SaveToStream(AStream);
            }
        }
        /// <summary>
        /// Reads the layout written by SaveToStream. The list is not cleared, so loading into a
        /// non-empty collection appends the loaded catalogs after the existing ones. Every entry is
        /// read with MapCatalog's layout.
        /// </summary>
        public override void LoadFromStream(System.IO.Stream AStream)
        {
            int count;
            MapCatalog tempsrg;

            BinaryReader tr = new AnsiEncodingReader(AStream);
            m_MetaClassName = tr.ReadString();

            count = tr.ReadInt32();
            for (int iLoop = 0; iLoop < count; iLoop++)
            {
                tempsrg = new MapCatalog();
                tempsrg.LoadFromStream(AStream);
                this.Append(tempsrg);
            }
        }
        /// <summary>
        /// IsValidElement accepts every value, so anything passed here, null included, is added to
        /// the end of the list.
        /// </summary>
        public override void Append(GeneralObject Value)
        {
            if (this.IsValidElement(Value))
            {
                m_MapCatalogObjects.Add(Value);
            }
        }
        public override void Clear()
        {
            m_MapCatalogObjects.Clear();
        }
        public override int Count
        {
            get { return m_MapCatalogObjects.Count; }
        }
        /// <summary>
        /// A string that matches nothing, or the integer -1, resolves to -1 and nothing is removed;
        /// any other out-of-range integer makes RemoveAt throw ArgumentOutOfRangeException.
        /// </summary>
        public override void Delete(object Index)
        {
            int idx = GetIntIndex(Index);
            if (idx != -1)
            {
                m_MapCatalogObjects.RemoveAt(idx);
            }
        }
        /// <summary>
        /// Places Value before the element that the index resolves to, and an integer equal to
        /// Count appends. With -1, or with a string that matches nothing, nothing is inserted.
        /// IsValidElement is not consulted here.
        /// </summary>
        public override void Insert(object Index, GeneralObject Value)
        {
            int idx = GetIntIndex(Index);

            if (idx != -1)
            {

                m_MapCatalogObjects.Insert(idx, Value);

            }
        }
        public override bool IsValidElement(GeneralObject Value)
        {
            return true;
        }
        public override string MetaClassName
        {
            get { return m_MetaClassName; }
            set { m_MetaClassName = value; }
        }
        /// <summary>
        /// Read-only. An index that resolves to -1 throws an Exception, where the Sheets indexer
        /// returns null instead.
        /// </summary>
        public override GeneralObject this[object Index]
        {
            get
            {
                int idx = GetIntIndex(Index);
                if (idx != -1)
                {
                    return m_MapCatalogObjects[idx];
                }
                else
                {
                    throw new Exception("索引值不可用");
                }
            }
        }

        public override string GetTypeName()
        {
            return null;
        }

        public override ObjectTypeEnum ObjectType
        {
            get { return ObjectTypeEnum.otUnknow; }
        }

    }

    /// <summary>
    /// A catalog node holding an identifier, a meta class name, custom properties, a collection of
    /// maps and a collection of child catalogs, so catalogs nest to any depth both in memory and in
    /// the stream.
    /// </summary>
    [Serializable]
    public class MapCatalog : BaseEntityClass.GeneralObject
    {
        /// <summary>
        /// Converts the child collections to and from byte arrays for the MAPS and MAPCATALOGS
        /// attributes; the constructor creates it.
        /// </summary>
        private MapEntityPublicUnit MapEntityPublicUnit;
        private string m_ObjectID;
        private BaseEntityClass.EntiretyTypeEnum m_IsEntirety;
        private string m_MetaClassName;
        private Maps m_Maps;
        private MapCatalogs m_MapCatalogs;
        /// <summary>
        /// Creates all four members up front so that LoadFromStream and SetAttrByName can fill the
        /// existing objects in place.
        /// </summary>
        public MapCatalog()
        {
            m_Maps = new Maps();
            m_MapCatalogs = new MapCatalogs();
            m_Properties = new CustomProperties();
            MapEntityPublicUnit = new MapEntityPublicUnit();
        }

        #region   实现GeneralObject接口

        /// <summary>
        /// MAPS and MAPCATALOGS take a byte array and pass it, together with the existing
        /// collection object, to VarToObject, because the Maps and MapCatalogs properties have no
        /// setters. Other names follow the same rules as SheetGroup: they are upper-cased,
        /// OBJECTTYPE is ignored, and unknown names become custom properties.
        /// </summary>
        public override void SetAttrByName(string AttrName, object AttrValue)
        {
            switch (AttrName.ToUpper())
            {
                case "OBJECTTYPE":
                    break;
                case "ISENTIRETY":
                    this.IsEntirety = (BaseEntityClass.EntiretyTypeEnum)AttrValue;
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
                case "MAPS":
                    MapEntityPublicUnit.VarToObject((byte[])AttrValue, this.Maps, Factory.faNotFactory);
                    break;
                case "MAPCATALOGS":
                    MapEntityPublicUnit.VarToObject((byte[])AttrValue, this.MapCatalogs, Factory.faNotFactory);
                    break;
                default:
                    m_Properties.SetValueByName(AttrName, AttrValue);
                    break;
            }
        }

        /// <summary>
        /// MAPS and MAPCATALOGS return byte arrays that ObjectToVar builds from the current
        /// collections, not the collection objects themselves. A caller that changes such an array
        /// does not change this catalog.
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
                    return m_Properties.GetProperties();
                case "MAPS":
                    // btys is declared in this case. A switch statement shares one scope across
                    // its cases, so the MAPCATALOGS case below reuses the variable and only
                    // assigns to it; declaring it again there would not compile.
                    byte[] btys = null;
                    MapEntityPublicUnit.ObjectToVar(ref btys, this.Maps, null, Factory.faNotFactory);
                    return btys;
                case "MAPCATALOGS":
                    btys = null;
                    MapEntityPublicUnit.ObjectToVar(ref btys, this.MapCatalogs, null, Factory.faNotFactory);
                    return btys;
                default:
                    return m_Properties.GetValueByName(AttrName);
            }
        }

        /// <summary>
        /// Layout: entirety flag as Int32, ObjectID, MetaClassName, custom properties in their
        /// OLE-valued form, the Maps collection, and then the child catalogs. Each child catalog
        /// writes its own children before the next sibling starts, so the stream is a depth-first
        /// walk of the catalog tree.
        /// </summary>
        public override void SaveToStream(System.IO.Stream AStream)
        {
            BinaryWriter tw = new BaseEntityClass.AnsiEncodingWriter(AStream);
            tw.Write((int)m_IsEntirety);
            tw.Write(m_ObjectID);
            tw.Write(m_MetaClassName);
            m_Properties.SaveToStreamByOleValued(AStream);
            m_Maps.SaveToStream(AStream);
            m_MapCatalogs.SaveToStream(AStream);

        }

        /// <summary>
        /// Reads the fields in the order SaveToStream writes them. Maps.LoadFromStream and
        /// MapCatalogs.LoadFromStream do not clear their lists, so loading into a catalog that
        /// already holds entries keeps those entries and appends the loaded ones after them.
        /// </summary>
        public override void LoadFromStream(System.IO.Stream AStream)
        {
            BinaryReader tr = new BaseEntityClass.AnsiEncodingReader(AStream);
            this.m_IsEntirety = (BaseEntityClass.EntiretyTypeEnum)tr.ReadInt32();
            this.m_ObjectID = (string)tr.ReadString();
            this.m_MetaClassName = (string)tr.ReadString();
            m_Properties.LoadFromStreamByOleValued(AStream);
            this.m_Maps.LoadFromStream(AStream);
            this.m_MapCatalogs.LoadFromStream(AStream);
        }

        public override BaseEntityClass.EntiretyTypeEnum IsEntirety
        {
            get { return this.m_IsEntirety; }
            set { this.m_IsEntirety = value; }
        }


        public override string MetaClassName
        {
            get { return this.m_MetaClassName; }
            set { this.m_MetaClassName = value; }
        }


        public override string ObjectID
        {
            get { return this.m_ObjectID; }
            set { this.m_ObjectID = value; }
        }

        public override string GetTypeName()
        {
            return null;
        }

        public override ObjectTypeEnum ObjectType
        {
            get { return ObjectTypeEnum.otUnknow; }
        }

        /// <summary>
        /// Read-only: the collection is created once in the constructor and is filled in place,
        /// either by LoadFromStream or through the MAPS attribute.
        /// </summary>
        public Maps Maps
        {
            get { return m_Maps; }
        }

        public MapCatalogs MapCatalogs
        {
            get { return m_MapCatalogs; }
        }

        public override void GetValues(GetValuesModeEnum aMode, ref object[] Names, ref object[] Values)
        {

        }

        public override void SetValues(GetValuesModeEnum aMode, object[] Names, object[] Values)
        {

        }

        #endregion
    }

    /// <summary>
    /// Collection of sheets that may mix raster and spatial kinds. The stream form has no meta
    /// class name, only a count followed by each sheet, and LoadFromStream expects each sheet's
    /// data to begin with its Int32 type tag.
    /// </summary>
    [Serializable]
    public class Sheets : CollectionObject
    {
        string m_MetaClassName;
        List<GeneralObject> m_ObjectList;
        public Sheets()
        {
            m_ObjectList = new List<GeneralObject>();
        }

        /// <summary>
        /// 将一个对象保存到流中
        /// </summary>
        /// <param name="AStream">要保存到的流对象</param>
        public override void SaveToStream(System.IO.Stream AStream)
        {
            // Writes the count and then each sheet's own data. No meta class name is written,
            // unlike Maps and MapCatalogs, so these formats cannot be read by one another's
            // loaders.
            int count = m_ObjectList.Count;
            BinaryWriter tw = new AnsiEncodingWriter(AStream);
            tw.Write(count);

            for (int iLoop = 0; iLoop <= count - 1; iLoop++)
            {
                ((GeneralObject)this[iLoop]).SaveToStream(AStream);
            }
        }
        /// <summary>
        /// 从流中装载一个对象
        /// </summary>
        /// <param name="AStream">要从其中装载的流对象</param>
        public override void LoadFromStream(System.IO.Stream AStream)
        {
            RasterSheet rastersheet;
            SpatialSheet spatialsheet;
            int count;
            SheetTypeEnum sheettype;

            BinaryReader tr = new AnsiEncodingReader(AStream);
            // Clearing first means a load replaces any sheets already held.
            m_ObjectList.Clear();
            count = tr.ReadInt32();
            for (int iLoop = 0; iLoop <= count - 1; iLoop++)
            {
                //判断对象类型，stRasterSheet,stSpatialSheet
                sheettype = (SheetTypeEnum)tr.ReadInt32();
                // The sheet's own LoadFromStream reads the type tag again, so the position has to
                // move back to the tag. This requires a seekable stream; a stream that cannot seek
                // throws NotSupportedException here.
                AStream.Seek(-4, SeekOrigin.Current); //回退4字节到对象首地址
                // Only stRasterSheet and stSpatialSheet create an element; any other tag appends
                // nothing.
                switch (sheettype)
                {
                    case SheetTypeEnum.stRasterSheet:
                        rastersheet = new RasterSheet();
                        rastersheet.LoadFromStream(AStream);
                        this.Append(rastersheet);
                        break;
                    case SheetTypeEnum.stSpatialSheet:
                        spatialsheet = new SpatialSheet();
                        spatialsheet.LoadFromStream(AStream);
                        this.Append(spatialsheet);
                        break;

                }
            }
        }

        /// <summary>
        /// 由索引值转换为整数索引
        /// </summary>
        /// <param name="Index">要转换的类型</param>
        /// <returns>内部转出的索引值</returns>
        private int GetIntIndex(object Index)
        {
            int count;
            int IndexInt = -1;
            if (Index.GetType() == typeof(Int16) || Index.GetType() == typeof(Int32) || Index.GetType() == typeof(Int64) ||
               Index.GetType() == typeof(Byte) || Index.GetType() == typeof(UInt16) || Index.GetType() == typeof(UInt32))
            {
                IndexInt = Convert.ToInt32(Index);
            }
            else if (Index.GetType() == typeof(String))
            {
                // Strings are matched against ObjectID only, never against a sheet name. The scan
                // always runs to the end, so the last match wins, and with no match the result
                // stays -1.
                count = this.Count;
                string MapName = (string)Index;
                IndexInt = -1;
                for (int i = 0; i < count; i++)
                {
                    if (string.Compare(MapName, this[i].ObjectID) == 0)
                    {
                        IndexInt = i;
                    }
                }
            }
            else
            {
                throw new Exception("E_ERRORINDEXTYPE_MSG, E_ERRORINDEXTYPE, 0");
            }
            return IndexInt;
        }

        #region   实现CollectionObject接口
        public override void Append(GeneralObject Value)
        {
            if (this.IsValidElement(Value))
            {
                m_ObjectList.Add(Value);
            }
        }

        public override void Clear()
        {
            m_ObjectList.Clear();
        }

        public override int Count
        {
            get { return m_ObjectList.Count; }
        }

        public override void Delete(object Index)
        {
            int idx = GetIntIndex(Index);
            if (idx != -1)
            {
                m_ObjectList.RemoveAt(idx);
            }
        }

        /// <summary>
        /// An integer index equal to Count appends. With -1, or with a string that matches no
        /// ObjectID, nothing is inserted.
        /// </summary>
        public override void Insert(object Index, GeneralObject Value)
        {
            if (this.IsValidElement(Value))
            {
                int idx = GetIntIndex(Index);
                if (idx != -1)
                {
                    m_ObjectList.Insert(idx, Value);
                }
            }
        }

        public override bool IsValidElement(GeneralObject Value)
        {
            return true;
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

        /// <summary>
        /// Returns null when the index resolves to -1, including an unmatched ObjectID, where the
        /// other collections throw; callers must check the result for null.
        /// </summary>
        public override GeneralObject this[object Index]
        {
            get
            {
                int idx = GetIntIndex(Index);
                if (idx != -1)
                {
                    return m_ObjectList[idx];
                }
                else
                {
                    return null;
                }
            }
        }

        public override string GetTypeName()
        {
            return null;
        }

        /// <summary>
        /// Reports otRasterSheet for the whole collection, whatever kinds of sheet it contains.
        /// </summary>
        public override ObjectTypeEnum ObjectType
        {
            get { return ObjectTypeEnum.otRasterSheet; }
        }
        #endregion
    }

    /// <summary>
    /// Collection of maps. Lookups by string and Append cast the elements to Map, so the list must
    /// hold only Map objects.
    /// </summary>
    [Serializable]
    public class Maps : CollectionObject
    {
        private string m_MetaClassName;
        private List<GeneralObject> m_MapObjects;
        public Maps()
        {
            m_MapObjects = new List<GeneralObject>();
        }
        /// <summary>
        /// Integers are handled as in MapCatalogs.GetIntIndex. A string is compared with each map's
        /// Name and then with its ObjectID, and the scan does not stop at a match, so the last map
        /// matching either field wins. Example: with maps named A and B, where B's ObjectID is "A",
        /// looking up "A" gives 1.
        /// </summary>
        public int GetIntIndex(object Index)
        {
            int count;
            int IndexInt;
            if (Index.GetType() == typeof(Int16) || Index.GetType() == typeof(Int32) || Index.GetType() == typeof(Int64) ||
               Index.GetType() == typeof(Byte) || Index.GetType() == typeof(UInt16) || Index.GetType() == typeof(UInt32))
            {
                IndexInt = Convert.ToInt32(Index);
            }
            else if (Index.GetType() == typeof(String))
            {
                count = this.Count;
                string MapName = (string)Index;
                IndexInt = -1;
                for (int i = 0; i < count; i++)
                {
                    if (string.Compare(MapName, ((Map)this[i]).Name) == 0)
                    {
                        IndexInt = i;
                    }
                    if (string.Compare(MapName, ((Map)this[i]).ObjectID) == 0)
                    {
                        IndexInt = i;
                    }
                }
            }
            else
            {
                throw new Exception("E_ERRORINDEXTYPE_MSG, E_ERRORINDEXTYPE, 0");
            }
            return IndexInt;
        }

        /// <summary>
        /// Format: meta class name (a null name is written as an empty string), count, then the
        /// data of each Map in list order.
        /// </summary>
        public override void SaveToStream(System.IO.Stream AStream)
        {
            int count;
            BinaryWriter tw = new AnsiEncodingWriter(AStream);

            tw.Write(m_MetaClassName ?? string.Empty);
            count = m_MapObjects.Count;
            tw.Write(count);
            for (int iLoop = 0; iLoop < count; iLoop++)
            {
                ((Map)this[iLoop]).SaveToStream(AStream);
            }
        }

        /// <summary>
        /// Each entry becomes a new Map that is appended after whatever the list already holds; the
        /// list is not cleared first.
        /// </summary>
        public override void LoadFromStream(System.IO.Stream AStream)
        {
            int count;
            Map tempsrg;

            BinaryReader tr = new AnsiEncodingReader(AStream);
            m_MetaClassName = tr.ReadString();

            count = tr.ReadInt32();
            for (int iLoop = 0; iLoop < count; iLoop++)
            {
                tempsrg = new Map();
                tempsrg.LoadFromStream(AStream);
                this.Append(tempsrg);
            }
        }

        /// <summary>
        /// The cast throws InvalidCastException for a value that is not a Map, so only Map objects
        /// or null enter the list through Append.
        /// </summary>
        public override void Append(GeneralObject Value)
        {
            if (this.IsValidElement(Value))
            {
                m_MapObjects.Add((Map)Value);
            }
        }
        public override void Clear()
        {
            m_MapObjects.Clear();
        }
        public override int Count
        {
            get { return m_MapObjects.Count; }
        }
        public override void Delete(object Index)
        {
            int idx = GetIntIndex(Index);
            if (idx != -1)
            {
                m_MapObjects.RemoveAt(idx);
            }
        }
        /// <summary>
        /// No cast to Map is made here. A value of another type that is inserted this way later
        /// fails the casts in GetIntIndex and SaveToStream.
        /// </summary>
        public override void Insert(object Index, GeneralObject Value)
        {
            if (this.IsValidElement(Value))
            {
                int idx = GetIntIndex(Index);
                if (idx != -1)
                {
                    m_MapObjects.Insert(idx, Value);
                }
            }
        }

        public override bool IsValidElement(GeneralObject Value)
        {
            return true;
        }

        public override string MetaClassName
        {
            get { return m_MetaClassName; }
            set { m_MetaClassName = value; }
        }

        /// <summary>
        /// Read-only. An index that resolves to -1, such as a string matching no name or ObjectID,
        /// throws an Exception.
        /// </summary>
        public override GeneralObject this[object Index]
        {
            get
            {
                int idx = GetIntIndex(Index);
                if (idx != -1)
                {
                    return m_MapObjects[idx];
                }
                else
                {
                    throw new Exception("该索引值不能被转换");
                }
            }
        }

        public override string GetTypeName()
        {
            return null;
        }

        public override ObjectTypeEnum ObjectType
        {
            get { return ObjectTypeEnum.otRasterSheet; }
        }
    }

    /// <summary>
    /// Collection of map rules, saved as a meta class name, a count and then each rule; lookups by
    /// string match ObjectID only.
    /// </summary>
    [Serializable]
    public class MapRules : CollectionObject
    {
        private string m_MetaClassName;
        private List<GeneralObject> m_ObjectList;
        public MapRules()
        {
            m_ObjectList = new List<GeneralObject>();
        }

        /// <summary>
        /// Each element is fetched through GetIntIndex(iLoop), which returns iLoop unchanged for an
        /// int, and is then cast to MapRule, so any element that is not a MapRule throws
        /// InvalidCastException while saving.
        /// </summary>
        public override void SaveToStream(System.IO.Stream AStream)
        {
            int count;
            BinaryWriter tw = new AnsiEncodingWriter(AStream);

            tw.Write(m_MetaClassName);
            count = this.Count;
            tw.Write(count);
            for (int iLoop = 0; iLoop < count; iLoop++)
            {
                ((MapRule)m_ObjectList[this.GetIntIndex(iLoop)]).SaveToStream(AStream);
            }
        }

        /// <summary>
        /// Clears the list after reading the header, unlike Maps and MapCatalogs, so a load
        /// replaces the existing rules instead of appending to them.
        /// </summary>
        public override void LoadFromStream(System.IO.Stream AStream)
        {
            int count;
            MapRule mapRule;

            BinaryReader tr = new AnsiEncodingReader(AStream);
            m_MetaClassName = tr.ReadString();

            count = tr.ReadInt32();
            m_ObjectList.Clear();
            for (int iLoop = 0; iLoop < count; iLoop++)
            {
                mapRule = new MapRule();
                mapRule.LoadFromStream(AStream);
                this.Append(mapRule);
            }
        }

        /// <summary>
        /// Integers are handled as in the other collections. Strings are matched against ObjectID
        /// only, the last match wins, and no match gives -1.
        /// </summary>
        public int GetIntIndex(object Index)
        {
            int count;
            int IndexInt;
            if (Index.GetType() == typeof(Int16) || Index.GetType() == typeof(Int32) || Index.GetType() == typeof(Int64) ||
               Index.GetType() == typeof(Byte) || Index.GetType() == typeof(UInt16) || Index.GetType() == typeof(UInt32))
            {
                IndexInt = Convert.ToInt32(Index);
            }
            else if (Index.GetType() == typeof(String))
            {
                count = this.Count;
                string MapName = (string)Index;
                IndexInt = -1;
                for (int i = 0; i < count; i++)
                {
                    if (string.Compare(MapName, this[i].ObjectID) == 0)
                    {
                        IndexInt = i;
                    }
                }
            }
            else
            {
                throw new Exception("E_ERRORINDEXTYPE_MSG, E_ERRORINDEXTYPE, 0");
            }
            return IndexInt;
        }

        public override void Append(GeneralObject Value)
        {
            if (this.IsValidElement(Value))
            {
                m_ObjectList.Add(Value);
            }
        }

        public override void Clear()
        {
            m_ObjectList.Clear();
        }

        public override int Count
        {
            get { return m_ObjectList.Count; }
        }
        /// <summary>
        /// -1, or a string that matches no ObjectID, removes nothing; another out-of-range integer
        /// makes RemoveAt throw.
        /// </summary>
        public override void Delete(object Index)
        {
            int idx = GetIntIndex(Index);
            if (idx != -1)
            {
                m_ObjectList.RemoveAt(idx);
            }
        }

        /// <summary>
        /// An integer index equal to Count appends; an index that resolves to -1 inserts nothing.
        /// </summary>
        public override void Insert(object Index, GeneralObject Value)
        {
            if (this.IsValidElement(Value))
            {
                int idx = GetIntIndex(Index);
                if (idx != -1)
                {
                    m_ObjectList.Insert(idx, Value);
                }
            }
        }

        public override bool IsValidElement(GeneralObject Value)
        {
            return true;
        }

        public override string MetaClassName
        {
            get { return m_MetaClassName; }
            set { m_MetaClassName = value; }
        }


        /// <summary>
        /// Read-only. An index that resolves to -1 throws an Exception rather than returning null.
        /// </summary>
        public override GeneralObject this[object Index]
        {
            get
            {
                int idx = GetIntIndex(Index);
                if (idx != -1)
                {
                    return m_ObjectList[idx];
                }
                else
                {
                    throw new Exception("该索引值不能被转换");
                }
            }
        }

        public override string GetTypeName()
        {
            return null;
        }

        public override ObjectTypeEnum ObjectType
        {
            get { return ObjectTypeEnum.otRasterSheet; }
        }
    }
}

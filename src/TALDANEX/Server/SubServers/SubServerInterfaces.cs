/*
 * Declares the remote service contracts of the server, one interface per area: application
 * functions, coordinate systems, login, DEM and DOM raster models, storage spaces, features and
 * feature classes, line styles, maps, meta classes, networks, rasterizing, spatial loading,
 * analysis and storage, symbols, the extension service, network data and 3D. Only signatures are
 * given, so implementations and callers must agree on parameter order, on out and ref use and on
 * overloads. Many methods take a system ID string, named SystemID or SysID. Binary results often
 * travel as byte arrays, tables as DataTable, and loose results as two-dimensional object arrays.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using TALDANEX.Types;
using TALDANEX.Entities.BaseEntityClass;
using TALDANEX.Entities.ConditionEntity;
using TALDANEX.Entities.DataClass;
using TALDANEX.Entities.DataModel;
using TALDANEX.Entities.FeatureClass;
using TALDANEX.Entities.FeatureEntity;
using TALDANEX.Entities.GeoIssueEntity;
using TALDANEX.Entities.Geometries;
using TALDANEX.Entities.LineStyleEntity;
using TALDANEX.Entities.MapEntities;
using TALDANEX.Entities.RasterizeEntity;
using TALDANEX.Entities.Styles;
using TALDANEX.Entities.SymbolEntity;
using TALDANEX.Data.Spatial;

namespace TALDANEX.Server.SubServers
{
    // TALDANEX.Map (the map view namespaces) hides the entity Map from TALDANEX.* code
    using Map = TALDANEX.Entities.MapEntities.Map;
    /// <summary>
    /// 应用功能服务接口
    /// </summary>
    public interface IAppFunServer
    {
        /// <summary>
        /// Key and TempConnString are passed by ref, so callers must initialize them and then read
        /// back whatever values the implementation leaves in them.
        /// </summary>
        void AddTab(object[,] objects, ref string Key, ref string TempConnString, string SystemID);
        /// <summary>
        /// Besides the ref Key and connection string, m_objects is a ref array, so on return the
        /// caller's variable may point at a different array.
        /// </summary>
        void FilterNetworkTrace(object[,] objects, string[] Condition, string FeasureClassName, ref string Key, ref object[,] m_objects, ref string TempConnString);
        /// <summary>
        /// AppID is an int here, while several sibling methods take application IDs as strings, so
        /// callers must convert accordingly.
        /// </summary>
        DataTable GetAppByAppID(int AppID, int Depth, string UserName, string SystemID);
        string GetConditionByAppID(string AppID, string SysID);
        DataTable GetCoordDataMap(string AppID, string SystemID);
        /// <summary>
        /// Every implementation must assign map before returning, as C# requires for out
        /// parameters. Map is the entity type named by the alias above.
        /// </summary>
        void GetDynamicMap(string AppID, string Param, string SystemID, out Map map);
        /// <summary>
        /// Differs from the previous overload only by the extra out ThemeMaps, which selects this
        /// version at the call site.
        /// </summary>
        void GetDynamicMap(string AppID, string Param, string SystemID, out Map map, out ThemeMaps ThemeMaps);
        void GetStyleAndEntryLabelByMetaClassNameAndStyleName(string MetaClassName, string StyleName, string SystemID, out Style m_Style, out EntryLabel m_EntryLabel);
        DataTable GetFunctionByAppid(int Appid, string SystemID);
        DataTable GetNetWorkTrace(string APPID, string SystemID);
        void GetNetWorkTraceObject(string Parms, string SystemID, out string FeatucreClass, out string objectID);
        DataTable GetNodeAppid(string Appid, string SystemID);
        DataTable GetOverLap(string AppID, string SystemID);
        SheetEntry[] GetSheetEntriesByAppID(string AppID, string SysID);
        /// <summary>
        /// There are three GetStaticMap overloads: a single map ID and its system, the same plus
        /// theme maps, or string arrays of map and system IDs with a two-dimensional string info
        /// table. The out argument types choose among them.
        /// </summary>
        void GetStaticMap(string AppID, string Param, string SystemID, out string MapID, out string MapSystemID);
        void GetStaticMap(string AppID, string Param, string SystemID, out string MapID, out string MapSystemID, out ThemeMaps ThemeMaps);
        void GetStaticMap(string AppID, string Param, string SystemID, out string[] MapID, out string[] MapSystemID, out string[,] MapInfo);
        /// <summary>
        /// Styles can be fetched by ID or by name, and both return a single Style.
        /// </summary>
        Style GetStyleByStyleID(string StyleID, string SystemID);
        Style GetStyleByStyleName(string StyleName, string SystemID);
        DataTable GetTopApp(string userName, string SystemID);
    }

    /// <summary>
    /// 坐标系统服务接口
    /// </summary>
    public interface ICoordSystemServer
    {
        /// <summary>
        /// Coordinate systems are created from a data string and are afterwards addressed by a
        /// string ID.
        /// </summary>
        CoordSystem.CoordSystem CreateCoordSystem(string coordSystemData);
        DataTable GetSpatialCoordSystemID(string CSGUID);
        string QueryCoordSysData(string CoordSysID);
        string QueryCoordSystemIdByFeatureClassName(string FeatureClassName, string SystemID);
        string QueryCoordSystemByFeatureClassName(string FeatureClassName, string SystemID);
        CoordSystem.CoordSystem[] ReadAllCoordSystem();
        /// <summary>
        /// Removal and the updates report success through a bool return.
        /// </summary>
        bool RemoveCoordSystem(string id);
        bool UpdateCoordSystem(CoordSystem.CoordSystem coordSystem);
        bool UpdateCoordSystemData(string SystemID, string coordSystemData);
    }

    /// <summary>
    /// 登录服务接口
    /// </summary>
    public interface IConnectionServer
    {
        /// <summary>
        /// Connect returns its result as a string, and the MAC and IP addresses are passed as plain
        /// strings supplied by the caller.
        /// </summary>
        string Connect(string UserName, string Password, string MACAddress, string IpAddress, string SystemID);
        string UpdatePELVENIXUserPassword(string PELVENIXUserName, string NewPassword, string SystemID);
    }

    /// <summary>
    /// DEM数据服务接口
    /// </summary>
    public interface IDEMDataServer
    {
        /// <summary>
        /// CreatModel takes a DEMModel object and returns a string. Cells are addressed by model
        /// ID, level, row and column.
        /// </summary>
        string CreatModel(DEMModel demModel);
        bool DeleteCells(DEMCell[] cells, string model);
        bool DeleteModel(string ID);
        /// <summary>
        /// GetCellData returns raw bytes while QueryCell returns a DEMCell for the same address.
        /// The argument order differs: the model ID comes last here and first in QueryCell.
        /// </summary>
        byte[] GetCellData(int Level, int Row, int Col, string ModelID);
        bool IsExistID(string id);
        bool IsLeafNode(string id);
        DEMCell QueryCell(string modelID, int level, int row, int col);
        /// <summary>
        /// Returns an array of cells for the rectangle between the begin and end row and column at
        /// one level.
        /// </summary>
        DEMCell[] QueryCellByRange(string modelID, int level, int beginRow, int beginCol, int endRow, int endCol);
        DEMModel QueryModel(string modelID);
        DEMModel[] QueryModelByOwnerID(string ownerID);
        bool UpdateCells(string modelID, DEMCell[] cell);
        /// <summary>
        /// UpdateModel takes a string named DEMModelXml, unlike CreatModel, which takes a DEMModel
        /// object.
        /// </summary>
        bool UpdateModel(string DEMModelXml);
        string GetRasterModelInfo(string ModelID);
    }

    /// <summary>
    /// 存储空间服务接口
    /// </summary>
    public interface IDGStorageSpaceServer
    {
        /// <summary>
        /// CreateStorageSpace needs only a name and returns the created space, and removal is by
        /// string ID.
        /// </summary>
        DGStorageSpace CreateStorageSpace(string name);
        DGGlobalRange[] GetGlobalRange();
        DGStorageSpace[] ReadAllStorageSpace();
        bool RemoveStorageSpace(string id);
        bool UpdateStorageSpace(DGStorageSpace dgStorageSpace);
        /// <summary>
        /// Returns the coordinate system for a global range ID as a string.
        /// </summary>
        string GetCoordSystem(string GlobalRangeID);
    }

    /// <summary>
    /// DOM数据服务接口
    /// </summary>
    public interface IDOMDataServer
    {
        int Count(string ModelId);
        string CreatModel(DOMModel domModel);
        bool DeleteCells(DOMCell[] cells, string modelID);
        bool DeleteModel(string ModelID);
        DOMCell GetCellData(int Level, int Row, int Col, string ModelID);
        string GetRasterModelInfo(string ModelID);
        bool IsExistID(string id);
        bool IsLeafNode(string id);
        /// <summary>
        /// This QueryCell overload differs from the four-argument one only by the isAddGridData
        /// flag.
        /// </summary>
        DOMCell QueryCell(string modelID, int level, int row, int col, bool isAddGridData);
        DOMCell QueryCell(string modelID, int level, int row, int col);
        DOMCell[] QueryCellByRange(string modelID, int level, int beginRow, int beginCol, int endRow, int endCol);
        /// <summary>
        /// QueryCellDDS returns a cell as bytes, unlike QueryCell, which returns a DOMCell.
        /// </summary>
        byte[] QueryCellDDS(string modelID, int level, int row, int col);
        /// <summary>
        /// QueryModel without arguments returns a string array, and with a model ID it returns a
        /// single DOMModel. The argument list picks the overload.
        /// </summary>
        string[] QueryModel();
        DOMModel QueryModel(string modelID);
        DOMModel[] QueryModelByOwnerID(string ownerID);
        /// <summary>
        /// UpdateCell takes raw bytes with a width, a height and float row and column offsets,
        /// alongside the level, row and column address.
        /// </summary>
        bool UpdateCell(string modelID, byte[] idata, int Level, int Row, int Col, int width, int height, float rowoffset, float coloffset);
        bool UpdateCells(string modelID, DOMCell[] cells);
        bool UpdateModel(string model);
    }

    /// <summary>
    /// 特征类服务接口
    /// </summary>
    public interface IFeatureClassServer
    {
        /// <summary>
        /// Returns the feature classes of one system.
        /// </summary>
        FeatureClasses GetFeatureClasses(string SysID);
    }

    /// <summary>
    /// 特征服务接口
    /// </summary>
    public interface IFeatureServer
    {
        /// <summary>
        /// Delete and update name the meta class as a string and pass the object itself. The list
        /// variant takes a generic List of GeneralObject.
        /// </summary>
        void DeleteGeneralObject(string MetaClassName, GeneralObject generalObject, string SystemID);
        void DeleteGeneralObjectList(string MetaClassName, List<GeneralObject> GeneralObjectList, string SystemID);
        void InsertMapFull(object maps, string SystemID);
        /// <summary>
        /// Results come back through two out parameters: the field names and a two-dimensional
        /// table of field contents.
        /// </summary>
        void SearchAttributeValue(object sourceID, string systemID, string selectClause, out string[] fieldName, out object[,] fieldContent);
        byte[] SearchCarFeaturByCondition(string metaClassName, string columnName, string columnValue, string systemID);
        byte[] SearchFeatureByDsKey(string DSKeyID, object[,] Params, string MataClassName, string SystemID, string GeometryStyle, string FieldName);
        /// <summary>
        /// Takes a where clause together with a spatial filter given as geometry bytes and a
        /// SpatialOperatorEnum. The matches return as bytes and the count comes back through out.
        /// </summary>
        byte[] SearchFeaturesDate(string tableName, string fields, string whereClause, string csID, string geometryField, byte[] filterGeometry, SpatialOperatorEnum filterType, object sourceID, string systemID, out int count);
        void UpdateGeneralObject(string MetaClassName, GeneralObject generalObject, string SystemID);
    }

    /// <summary>
    /// 线型服务接口
    /// </summary>
    public interface ILineStyleServer
    {
        /// <summary>
        /// Add, update and delete take the entity or its ID with no system ID, while every query
        /// below takes SysID.
        /// </summary>
        void AddLineStyle(LineStyle lineStyle);
        void AddStroke(Stroke stroke);
        void DeleteLineStyle(string LineStyleID);
        void DeleteStroke(string strokeID);
        string[] GetLineStyleNames(string SysID);
        LineStyles GetLineStyles(string SysID);
        LineStyles GetLineStylesByName(string Name, string SysID);
        string[] GetStokeNames(string SysID);
        Strokes GetStrokes(string SysID);
        Strokes GetStrokesByName(string Name, string SysID);
        void UpdateLineStyle(LineStyle lineStyle);
        void UpdateStroke(Stroke stroke);
    }

    /// <summary>
    /// 地图服务接口
    /// </summary>
    public interface IMapServer
    {
        /// <summary>
        /// AddMap and UpdateMap take the map alone, but the relation methods and one DeleteMap
        /// overload also take a system ID.
        /// </summary>
        void AddMap(Map map);
        void AddRasterSheet(RasterSheet rasterSheet);
        void AddVectorSheet(SpatialSheet spatialSheet);
        /// <summary>
        /// DeleteMap is overloaded: by map ID string, or by map entity together with a system ID.
        /// </summary>
        void DeleteMap(string MapID);
        void DeleteMap(Map map, string SystemID);
        void DeleteMapAndRasterSheetRelation(Map map, RasterSheet rasterSheet, string SystemID);
        void DeleteMapAndSpatialSheetRelation(Map map, SpatialSheet spatialSheet, string SystemID);
        void DeleteRasterSheet(string rasterSheetID);
        void DeleteSheetEntryAndEntryLabelRelation(SheetEntry sheetEntry, EntryLabel entryLabel, string SystemID);
        void DeleteSheetEntryAndMapRuleGroupRelation(SheetEntry sheetEntry, MapRuleGroup mapRuleGroup, string SystemID);
        void DeleteVectorSheet(string Name);
        string[] GetAllMapIDBySystemID(string SystemID);
        Range GetCatalogRange(string CatalogID, string SysID);
        string GetCoordSystemIDByEntryID(string EntryID, string SystemID);
        EntryLabel GetEntryLabelByEntryID(string EntryID, string SysID);
        Map GetMapByMapID(string MapID, string SysID);
        MapCatalog GetMapCatalog(string SysID);
        /// <summary>
        /// GetMapCatalogs reports IsOnlyRead through out as an int rather than a bool, alongside
        /// the returned catalogs.
        /// </summary>
        MapCatalogs GetMapCatalogs(string UserID, string SysID, bool DifferentRight, out int IsOnlyRead);
        MapCatalogs GetMapCatalogsByOwnerID(string MapCataLogID, string SysID);
        /// <summary>
        /// There are two GetMapFullByMapID overloads: without Version it returns a Map, and with
        /// Version it returns a DataTable. The extra parameter is what allows the different return
        /// type.
        /// </summary>
        Map GetMapFullByMapID(string MapID, string MapSystemID);
        DataTable GetMapFullByMapID(string MapID, string MapSystemID, string Version);
        Maps GetMapsByMapCatalogID(string MapCatalogID, string SysID);
        RasterEntries GetRasterEntriesBySheetID(string SheetID, string SysID);
        Sheets GetRasterSheetsByMapID(string MapID, string SysID);
        MapRuleGroup GetSheetGroupBySheetEntry(string SheetEntryID, string SysID);
        /// <summary>
        /// entryLabel is passed by ref, so the implementation can fill or replace the caller's
        /// EntryLabel reference.
        /// </summary>
        void GetStaticLabelByEntryLabel(ref EntryLabel entryLabel, string SysID);
        SheetEntries GetVectorEntriesBySheetID(string SheetID, string SysID);
        Sheets GetVectorSheetsByMapID(string MapID, string SysID);
        SheetEntry GetSheetEntryBySheetEntryID(string SheetEntryID, string SysID);
        Sheet GetSheetBySheetID(string SheetID, string SysID);
        void UpdateMap(Map map);
        void UpdateMapAndRasterSheetRelation(Map map, RasterSheet rasterSheet, string SystemID);
        void UpdateMapAndSpatialSheetRelation(Map map, SpatialSheet sheet, string SystemID);
        void UpdateRasterSheet(RasterSheet rasterSheet);
        void UpdateSheetEntryAndEntryLabelRelation(SheetEntry sheetEntry, EntryLabel entryLabel, string SystemID);
        void UpdateSheetEntryAndMapRuleGroupRelation(SheetEntry sheetEntry, MapRuleGroup mapRuleGroup, string SystemID);
        void UpdateVectorSheet(SpatialSheet spatialSheet);
    }

    /// <summary>
    /// 元数据服务接口
    /// </summary>
    public interface MetaClassServerInterface
    {
        string GetConnectionString(string SysID);
        MetaClasses GetMetaClasses();
        MetaClasses GetMetaClassesBySysID(string SysID);
        string GetMetaClassNameByTablename(string tablename, string sysID);
    }

    /// <summary>
    /// 网络分析服务接口
    /// </summary>
    public interface INetworkServer
    {
        /// <summary>
        /// Results are two-dimensional object arrays. FindAllFromOne and FindAllToOne take a
        /// feature by meta class name and ID, plus the names of the features to return.
        /// </summary>
        object[,] FindAllFromOne(string FrommetaClassName, string FromfeatureID, string[] ReturnFeature, string SystemID);
        object[,] FindAllToOne(string metaClassName, string featureID, string[] ReturnFeature, string SystemID);
        object[,] GetAllRelation(string SystemID);
        object[,] NearestPathFinderFindOneToOne(string FromMetaClassName, string FromFeatureID, string ToMetaClassName, string ToFeatureID, string SystemID);
        /// <summary>
        /// Adds a WeightID before SystemID and is otherwise identical to the previous overload.
        /// </summary>
        object[,] NearestPathFinderFindOneToOne(string FromMetaClassName, string FromFeatureID, string ToMetaClassName, string ToFeatureID, string WeightID, string SystemID);
    }

    /// <summary>
    /// 栅格化服务接口
    /// </summary>
    public interface IRasterizeClassServer
    {
        /// <summary>
        /// Tasks and logs are addressed by string IDs. CreateRasterizeTask returns nothing, so the
        /// new task's ID is not handed back to the caller.
        /// </summary>
        void RemoveRasterizeTask(string taskID);
        void ClearRasterizeAllLogs();
        void ClearRasterizeLog(string modelID);
        void CreateRasterizeLog(RasterizeLog log);
        void CreateRasterizeTask(EntityObject entityobj, DOMModel dommodel, Range range, string sysID);
        void PauseRasterizeTask(string TaskID);
        RasterizeLog[] QueryRasterizeAllLogs();
        RasterizeTask[] QueryRasterizeAllTasks();
        /// <summary>
        /// QueryRasterizeLog passes NewTime as a string, together with a model ID and an int Count.
        /// </summary>
        RasterizeLog[] QueryRasterizeLog(string NewTime, string ModelID, int Count);
        RasterizeTask QueryRasterizeTask(string taskID);
        void StartUpRasterizeTask(string taskID);
        /// <summary>
        /// Updates a task with a level, row and column, a double percent, a DateTime start, and two
        /// strings for run time and spare time.
        /// </summary>
        void UpdateRasterizeTaskPara(string TaskID, int Level, int Row, int Col, double Percent, DateTime StartTime, string Runtime, string SpareTime);
    }

    /// <summary>
    /// 空间数据库装载服务接口
    /// </summary>
    public interface ISDBLoadDataServer
    {
        /// <summary>
        /// The view range is given as low and high x and y doubles, alongside a meta class name and
        /// a where clause.
        /// </summary>
        Features GetFeaturesByViewRange(string SysID, string MetaClassName, string WhereClause, double xLow, double yLow, double xHigh, double yHigh);
        /// <summary>
        /// Level, row and column arrive as three separate int arrays, and extra results return
        /// through an out Hashtable.
        /// </summary>
        byte[] GetSheetEntryData(string SysID, string entryID, int[] level, int[] row, int[] col, out Hashtable hashTable);
        object GetGridByEntrySysID(string SysID, string entryID);
        /// <summary>
        /// The bounds come back through out parameters placed first in the list, before SysID,
        /// EntryID and an int version.
        /// </summary>
        object[,] GetGridByEntrySysID(out double XLow, out double YLow, out double XHigh, out double YHigh, string SysID, string EntryID, int version);
        object[,] GetGridDataBySheetEntry(out double XLow, out double YLow, out double XHigh, out double YHigh, string SysID, string EntryID);
        /// <summary>
        /// The methods ending in Sever take a coordinate ID and an entry ID, and the two cell-data
        /// overloads differ only by an int version.
        /// </summary>
        object[,] GetCellsByRangeSever(string CoordID, string EntryID, double XLow, double YLow, double XHigh, double YHigh);
        byte[] GetCellDataSever(string CoordID, string EntryID, int level, int Row, int Col);
        byte[] GetCellDataSever(string CoordID, string EntryID, int level, int Row, int Col, int version);
    }

    /// <summary>
    /// 空间分析服务接口
    /// </summary>
    public interface ISpatialAnalyse
    {
        /// <summary>
        /// Both analysis results return as byte arrays rather than Geometry objects.
        /// </summary>
        byte[] SpatialBuffer(Geometry geometry, BufferOptionEnum bufferOptionEnum, BufferTypeEnum bufferTypeEnum, double distance);
        byte[] SpatialCalculate(Geometry g1, Geometry g2, SpatialOperatorEnum2 spetialOperatorEnum);
    }

    /// <summary>
    /// 空间数据查询服务接口
    /// </summary>
    public interface ISpatialDataServer
    {
        byte[] SearchFeaturByCondition(string MetaClassName, Condition condition, string systemID);
        Geometry GettingRangetByCondition(string systemID, Condition condition, string ObjectID);
        /// <summary>
        /// The buffer distance here is an int, unlike the double distance of
        /// ISpatialAnalyse.SpatialBuffer.
        /// </summary>
        Geometry SearchGeometryByBuffer(Geometry geom, int dist);
        Geometry SearchGeometryByGeometricFunction(Geometry geom1, Geometry geom2, GeometricFunction geometricFunction);
    }

    /// <summary>
    /// 空间数据存储服务接口
    /// </summary>
    public interface ISpatialDataStorage
    {
        /// <summary>
        /// AddFeature takes a whole Feature and AddFeatures names the class. RemoveFeature
        /// identifies the feature by meta class name and object ID.
        /// </summary>
        void AddFeature(Feature feature, string SystemID);
        void AddFeatures(string FeatureClassName, Features features, string SystemID);
        void RemoveFeature(string MetaClassName, string ObjectID, string SystemID);
    }

    /// <summary>
    /// 符号服务接口
    /// </summary>
    public interface ISymbolServer
    {
        /// <summary>
        /// GetSymbolByName returns one Symbol while GetSymbolsByName returns a collection. They
        /// name their system parameter SystemID and SysID respectively.
        /// </summary>
        void AddSymbol(Symbol symbol, string SystemID);
        void DeleteSymbol(string SymbolID, string SystemID);
        Symbol GetSymbolByName(string Name, string SystemID);
        string[] GetSymbolNames(string SysID);
        Symbols GetSymbols(string SysID);
        Symbols GetSymbolsByName(string Name, string SysID);
        void UpdateSymbol(Symbol symbol, string SystemID);
    }

    /// <summary>
    /// 扩展服务接口
    /// </summary>
    public interface IWebExServer
    {
        /// <summary>
        /// AddFeature, DeleteFeature and UpdateFeature take no system ID, and UpdateFeature
        /// receives only an ID, not the changed feature.
        /// </summary>
        void AddFeature(Feature Value);
        void DeleteFeature(string FeatureID);
        void UpdateFeature(string FeatureID);
        DataTable ExecuteDSKey(string DSKeyID, string SystemID);
        DataTable ExcuteSQL(string sql, string SystemID);
        SpecialtySplices GetAllSpecialtySplice(string SystemID);
        ElementActions GetElementAction(Feature Value, string SysID);
        string GetFeatureInfo(Feature feature, string SysID);
        /// <summary>
        /// This GetFeatureInfo overload differs from the previous one by the extra string empt.
        /// Since C# cannot overload on return type alone, that parameter is what lets it return a
        /// DataTable.
        /// </summary>
        DataTable GetFeatureInfo(Feature feature, string SysID, string empt);
        /// <summary>
        /// Takes the same parameters as MakeURL below plus picOPtype, and returns an untyped
        /// object.
        /// </summary>
        object GetAutiomaticRealatedContextMenu(Feature Value, string FunID, string SessionID, string UserName, string Password, string WLDZ, string SystemID, string csid, int cstype, string picOPtype);
        string PickInfoTooltip(Feature Value, string SystemID);
        string GetFeatureToolTip(Feature feature, string sysid);
        string[] GetFunctionID(string Username, string SystemID);
        string GetFunQuery(Feature Value, string SystemID);
        FunQuery GetFunQueryByID(string ID, string SystemID);
        FunQueries GetFunQueriesBySysID(string SysID);
        /// <summary>
        /// AddFunObjToSys and UpdateFunObjAtSys take the same parameter list, including raw bytes
        /// in CFDZ, and both return bool.
        /// </summary>
        bool AddFunObjToSys(FunQuery funQuery, string SystemID, string TYMC, string WJBH, string GXDWMC, string CFLJ, byte[] CFDZ, string CFBM, string CFSJ, string YHM, string LRYY);
        bool UpdateFunObjAtSys(FunQuery funQuery, string SystemID, string TYMC, string WJBH, string GXDWMC, string CFLJ, byte[] CFDZ, string CFBM, string CFSJ, string YHM, string LRYY);
        bool DelectFunObjAtSys(string SystemID, string FunQueryID, string FeatureClassID, bool IsDeletePicAndSoc, string TYMC);
        InfoGains GetInfoGain(Feature feature, string SystemID);
        SpecialtySplice GetOverlapsByID(string OverlapID, string SysID);
        SpecialtySplices GetOverlapsByOwnerID(string OverlapID, string SysID);
        string GetSpecialtyStat();
        SpecialtyStats GetSpecialtyStatByFeatureClass(Feature feature, string SystemID);
        object[] SpecialtyStat(Feature feature, SpecialtyStat SpecialtyStat, string CoordSystemData, string SystemID);
        ToolTip GetToolTipInfo(string ToolTipID, string SysID);
        /// <summary>
        /// Environment info is loaded and saved per user name as a single string.
        /// </summary>
        string LoadEnvironmentInfo(string UserName);
        void SaveEnvironmentInfo(string UserName, string EnvironmentInfo);
        string MakeURL(Feature Value, string FunID, string SessionID, string UserName, string Password, string WLDZ, string SystemID, string csid, int cstype);
        DataSet OpenDS(string DSID, Feature value, string SystemID);
        DataTable OpenDSKeyParam(string DSID, GeneralObject value, string SystemID);
        DataTable ReadWellTrack(Feature WellFeature, string SysID, string sdkid);
        void SaveAreaAndContainsInfo(string ProjectName, string AreaName, PointD[] AreaGeometry, DataTable ContionsFeatures, string sjkID, string SystemID);
    }

    /// <summary>
    /// YCPJ服务接口
    /// </summary>
    public interface IYCPJServer
    {
        /// <summary>
        /// The only member accepts raw bytes and returns nothing.
        /// </summary>
        void CreatYCPJ(byte[] Value);
    }

    /// <summary>
    /// 网络数据服务接口
    /// </summary>
    public interface INetworkDataServer
    {
        /// <summary>
        /// Passes SQL text through for a system. The feature methods below are addressed either by
        /// class name and system ID or by table name alone.
        /// </summary>
        DataTable QueryDataBySQL(string ExecuteSql, string systemID);
        bool DeleteTempTables(string username, string networksysname, string featuretablename);
        void CreateTempTable(string FeatureName, string NetworkSystemname, string Username);
        object[] GetData(string FeatureName, string condition);
        void InsertIntoTempTable(object[] Data, string TempTable);
        byte[] QueryTempTable(string TempTableName);
        string[,] QueryTableNetworksystem();
        bool EditTableXjytgszgs(string zgsname, string zgszyqlist);
        string[,] QueryTableXjytgszgs();
        bool InsertIntoUsermanage(string[,] UserInfo);
        bool UpdateUsermanage(string[,] UserInfo);
        string[,] QuerySecondInfo();
        string[,] QueryThirdInfo(string FactoryName);
        string[] QueryUser(string username);
        /// <summary>
        /// InitializeDatabase takes no arguments and reports success as a bool.
        /// </summary>
        bool InitializeDatabase();
        string[,] QueryTemTableFields(string TemTableName);
        bool AddFeatures(Features features, string FeatureClassName, string SystemID);
        bool AddFeatures(Features Features, string TableName);
        bool UpdateFeatures(Features feature, string FeatureClassName, string SystemID);
        bool UpdateFeatures(Features Features, string TableName);
        bool DeleteFeatures(Features feature, string FeatureClassName, string SystemID);
        /// <summary>
        /// DeleteFeatures has four overloads, by Features or by a string ID array, each taking
        /// either a class name and system ID or a table name. The argument types select among them.
        /// </summary>
        bool DeleteFeatures(string[] featureIDs, string FeatureClassName, string SystemID);
        bool DeleteFeatures(Features Features, string TableName);
        bool DeleteFeatures(string[] ObjectIDS, string TableName);
        string QueryTemDBGeometryPropertiesCoordSystem(string TableName);
    }

    /// <summary>
    /// 三维服务接口
    /// </summary>
    public interface ID3DServer
    {
        /// <summary>
        /// Returns a table and fills five out parameters, all of which any implementation must
        /// assign before it returns.
        /// </summary>
        DataTable GetObjectsByAppID(int AppID, string SystemID, string Parameters, out int styleID, out string metaClass, out string coordsystemID, out string Rating, out string DataSourceID);
        DataTable GetStyleData(int styleID, string SystemID);
        DataTable SelectTools(string SystemID, string userName);
        DataTable GetAppItem(string SystemID, string Username);
        DataTable GetAppDepthItem(string SystemID, int NodeID, int DepthID, string UserName);
        /// <summary>
        /// Matches ISpatialDataServer.SearchFeaturByCondition with an added DataSourceID argument.
        /// </summary>
        byte[] SearchFeaturByCondition(string MetaClassName, Condition condition, string systemID, string DataSourceID);
    }
}

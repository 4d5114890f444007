/*
 * Gives client code one object through which it calls many separate server-side services, such as
 * coordinate systems, DEM and DOM raster models, storage spaces, features, maps, symbols, line
 * styles, GPS vehicles, networks and rasterize tasks. The only state is the Connection passed to
 * the constructor. Each service group has a private getter that asks that connection for the
 * service by interface type and casts the result, and it does this again on every call, so no
 * service object is cached. Most public methods pass their arguments, including ref and out
 * parameters, straight through and return the service's result unchanged. Some catch exceptions
 * and return a default such as null, false, an empty string or an empty collection, a few turn
 * returned bytes into Features or Geometry, and the two SearchFeaturByCondition overloads also
 * reproject feature geometry into a requested view coordinate system.
 */
using System;
using System.Collections.Generic;
using TALDANEX.Server.SubServers;
using System.IO;
using System.Collections;
using System.Data;
using TALDANEX.Types;
using TALDANEX.CoordSystem;
using TALDANEX.Entities.ConditionEntity;
using TALDANEX.Entities.DataClass;
using TALDANEX.Entities.RasterizeEntity;
using TALDANEX.Entities.BaseEntityClass;
using TALDANEX.Entities.FeatureClass;
using TALDANEX.Entities.SymbolEntity;
using TALDANEX.Entities.MapEntities;
using TALDANEX.Entities.LineStyleEntity;
using TALDANEX.Entities.GeoIssueEntity;
using TALDANEX.Entities.Styles;
using TALDANEX.Entities.FeatureEntity;
using TALDANEX.Entities.Geometries;
using TALDANEX.Data.Spatial;
using TALDANEX.Entities.DataModel;
using TALDANEX.Entities.GPSAutos;
using TALDANEX.Server.Agent.GPSTracking;

namespace TALDANEX.Server.Agent
{
    // TALDANEX.Map (the map view namespaces) hides the entity Map from TALDANEX.* code
    using Map = TALDANEX.Entities.MapEntities.Map;
    /// <summary>
    /// Facade to all the services.
    /// </summary>
    [Serializable]
    public class ServerCallAgent
    {
        /// <summary>
        /// The agent's only state. The private getters read this field at call time and do not
        /// cache it, so whichever connection it holds when a method runs is the one that call uses.
        /// </summary>
        Connection m_Connection;
        /// <summary>
        /// Exposes the connection so it can be swapped after construction, and later calls will
        /// then go through the new connection.
        /// </summary>
        public Connection Connection
        {
            get { return m_Connection; }
            // No null check. If null is assigned, any later forwarding call throws
            // NullReferenceException when its getter calls GetServer.
            set { m_Connection = value; }
        }
        /// <summary>
        /// Stores the connection as given and contacts nothing. The first remote lookup happens
        /// when a public method first resolves a service.
        /// </summary>
        public ServerCallAgent(Connection Connection)
        {
            m_Connection = Connection;
        }


        /// <summary>
        /// Create Connection Server
        /// </summary>
        /// <returns></returns>
        private TALDANEX.Server.SubServers.IAppFunServer GetAppFunServer()
        {

            // Resolves the application-function service from the connection on each call. The
            // explicit cast throws InvalidCastException if the object returned does not implement
            // IAppFunServer, and a null result passes through the cast as null.
            return (TALDANEX.Server.SubServers.IAppFunServer)m_Connection.GetServer(typeof(TALDANEX.Server.SubServers.IAppFunServer));
        }




        /// <summary>
        /// 
        /// </summary>
        /// <param name="objects"></param>
        /// <param name="Key"></param>
        /// <param name="TempConnString"></param>
        public void AddTab(object[,] objects, ref string Key, ref string TempConnString, string SystemID)
        {
            // Key and TempConnString are passed by ref, so whatever the server writes into them
            // reaches the caller's variables. The objects table and SystemID are only sent.
            GetAppFunServer().AddTab(objects, ref Key, ref TempConnString, SystemID);
        }

        /// <summary>
        /// Three values round-trip through ref: Key, m_objects and TempConnString go out holding
        /// the caller's values and come back holding the server's. Condition and FeasureClassName
        /// are only sent.
        /// </summary>
        public void FilterNetworkTrace(object[,] objects, string[] Condition, string FeasureClassName, ref string Key, ref object[,] m_objects, ref string TempConnString)
        {
            GetAppFunServer().FilterNetworkTrace(objects, Condition, FeasureClassName, ref Key, ref m_objects, ref TempConnString);
        }

        /// <summary>
        /// 根据应用功能ID返回应用功能的元数据
        /// </summary>
        /// <param name="AppID">应用功能ID</param>
        /// <param name="Depth">层次</param>
        /// <param name="UserName">应用功能</param>
        /// <returns>应用功能的元数据</returns>
        public DataTable GetAppByAppID(int AppID, int Depth, string UserName, string SystemID)
        {
            // The table is returned with no post-processing. This facade applies no filtering of
            // its own by Depth or UserName; both are forwarded as given.
            DataTable dt = GetAppFunServer().GetAppByAppID(AppID, Depth, UserName, SystemID);
            return dt;
        }

        /// <summary>
        /// 获取动态配置的Where
        /// </summary>
        /// <param name="AppID"></param>
        /// <returns></returns>
        public string GetConditionByAppID(string AppID, string SysID)
        {
            // Returns the server's condition string unchanged. It is not checked or converted
            // here, unlike the condition that the four-argument SearchFeaturByCondition renders
            // with ConditionConvert.
            string Condition = GetAppFunServer().GetConditionByAppID(AppID, SysID);
            return Condition;
        }


        /// <summary>
        /// 查询指定应用叠加数据
        /// </summary>
        /// <param name="AppID">应用编号</param>
        /// <returns>用于叠加的数据</returns>
        public DataTable GetCoordDataMap(string AppID, string SystemID)
        {
            DataTable dt = new DataTable();
            dt = GetAppFunServer().GetCoordDataMap(AppID, SystemID);
            // Whatever the server returned, null included, goes back to the caller unchanged.
            return dt;
        }

        /// <summary>
        /// 根据服务端接口获取相应的动态地图
        /// </summary>
        /// <param name="AppID">应用ID</param>
        /// <param name="Param">动态传入参数</param>
        /// <param name="map">要返回的动态地图对象</param>
        public void GetDynamicMap(string AppID, string Param, string SystemID, out Map map)
        {
            // The map arrives only through the out parameter that the server assigns; the facade
            // adds nothing and does not inspect it.
            GetAppFunServer().GetDynamicMap(AppID, Param, SystemID, out map);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="AppID"></param>
        /// <param name="Param"></param>
        /// <param name="map"></param>
        /// <param name="ThemeMaps"></param>
        public void GetDynamicMap(string AppID, string Param, string SystemID, out Map map, out ThemeMaps ThemeMaps)
        {
            map = null;
            ThemeMaps = null;
            // The extra out ThemeMaps argument selects the server's two-output GetDynamicMap
            // overload; both outputs come back exactly as the server assigns them.
            GetAppFunServer().GetDynamicMap(AppID, Param, SystemID, out map, out ThemeMaps);
        }

        /// <summary>
        /// 通过矢量实体对象名字查询样式与样式名字
        /// </summary>
        /// <param name="MetaClassName"></param>
        /// <param name="StyleName"></param>
        public void GetStyleAndEntryLabelByMetaClassNameAndStyleName(string MetaClassName, string StyleName, string SystemID, out Style m_Style, out EntryLabel m_EntryLabel)
        {
            // One server call yields both the style and its entry label through out parameters, so
            // a caller that needs both does not make two lookups.
            GetAppFunServer().GetStyleAndEntryLabelByMetaClassNameAndStyleName(MetaClassName, StyleName, SystemID, out m_Style, out m_EntryLabel);
        }

        /// <summary>
        /// 根据应用功能ID查询该节点下的所有应用
        /// </summary>
        /// <param name="Appid">应用功能ID</param>
        /// <returns>应用功能列表</returns>
        public DataTable GetFunctionByAppid(int Appid, string SystemID)
        {
            // Appid is an int here but a string in GetNodeAppid; each is forwarded without
            // conversion.
            return GetAppFunServer().GetFunctionByAppid(Appid, SystemID);
        }
        /// <summary>
        /// 查询网络追踪内容
        /// </summary>
        /// <returns></returns>

        public DataTable GetNetWorkTrace(string APPID, string SystemID)
        {
            // Each call is a fresh remote request; the returned table is not cached on the agent.
            return GetAppFunServer().GetNetWorkTrace(APPID, SystemID);
        }
        /// <summary>
        /// 通过网络追踪查询某个要素
        /// </summary>
        /// <param name="Parms"></param>
        /// <param name="FeatucreClass"></param>
        /// <param name="objectID"></param>
        public void GetNetWorkTraceObject(string Parms, string SystemID, out string FeatucreClass, out string objectID)
        {
            // The server turns Parms into a feature class name and an object id through the two
            // out parameters; the facade does not parse Parms itself.
            GetAppFunServer().GetNetWorkTraceObject(Parms, SystemID, out FeatucreClass, out objectID);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="Appid"></param>
        /// <returns></returns>
        public DataTable GetNodeAppid(string Appid, string SystemID)
        {
            // Forwards the string Appid and SystemID unchanged and returns the server's table.
            return GetAppFunServer().GetNodeAppid(Appid, SystemID);
        }


        /// <summary>
        /// 获取叠加数据
        /// </summary>
        /// <returns></returns>
        public DataTable GetOverLapData(string AppID, string SystemID)
        {
            // The public and server names differ: GetOverLapData forwards to GetOverLap with the
            // same two arguments.
            return GetAppFunServer().GetOverLap(AppID, SystemID);
        }



        /// <summary>
        /// 通过查询应用获取实体数据
        /// </summary>
        /// <param name="AppID">应用ID</param> 
        /// <returns>TALDANEX.Entities.MapEntities.SheetEntry[]实体图层对象</returns>
        public SheetEntry[] GetSheetEntriesByAppID(string AppID, string SysID)
        {
            // The array is the server's own; an empty array and null are neither told apart nor
            // replaced here.
            return GetAppFunServer().GetSheetEntriesByAppID(AppID, SysID);
        }

        /// <summary>
        /// 获取静态地图
        /// </summary>
        /// <param name="AppID">应用ID</param>
        /// <param name="Param">动态传入参数</param>
        /// <param name="SystemID">地图系统ID</param>
        /// <param name="MapID">要返回的静态地图对象</param>
        public void GetStaticMap(string AppID, string Param, string SystemID, out string MapID, out string MapSystemID)
        {
            // Identifies the static map rather than returning it. The server fills MapID and
            // MapSystemID, the same pair of string parameters that GetMapFullByMapID takes.
            GetAppFunServer().GetStaticMap(AppID, Param, SystemID, out MapID, out MapSystemID);
        }


        /// <summary>
        /// 
        /// </summary>
        /// <param name="AppID"></param>
        /// <param name="Param"></param>
        /// <param name="SystemID"></param>
        /// <param name="MapID"></param>
        /// <param name="MapSystemID"></param>
        /// <param name="ThemeMaps"></param>
        public void GetStaticMap(string AppID, string Param, string SystemID, out string MapID, out string MapSystemID, out ThemeMaps ThemeMaps)
        {
            // Same lookup as the five-argument overload, plus the ThemeMaps the server supplies
            // through the extra out parameter.
            GetAppFunServer().GetStaticMap(AppID, Param, SystemID, out MapID, out MapSystemID, out ThemeMaps);
        }


        /// <summary>
        /// 
        /// </summary>
        /// <param name="AppID"></param>
        /// <param name="Param"></param>
        /// <param name="SystemID"></param>
        /// <param name="MapID"></param>
        /// <param name="MapSystemID"></param>
        /// <param name="MapInfo"></param>
        public void GetStaticMap(string AppID, string Param, string SystemID, out string[] MapID, out string[] MapSystemID, out string[,] MapInfo)
        {
            // Array form of the static-map lookup. MapID and MapSystemID come back as string
            // arrays alongside a two-dimensional MapInfo table, so one call can report several
            // entries.
            GetAppFunServer().GetStaticMap(AppID, Param, SystemID, out MapID, out MapSystemID, out MapInfo);
        }


        /// <summary>
        /// Calls the same server overload as the five-argument GetStaticMap, so the two public
        /// methods give the same result for the same arguments.
        /// </summary>
        public void GetStaticMap_IAppFunServer(string AppID, string ParamStr, string SysID, out string MapID, out string MapSysID)
        {
            GetAppFunServer().GetStaticMap(AppID, ParamStr, SysID, out MapID, out MapSysID);
        }


        /// <summary>
        /// 根据样式ID获取样式对象
        /// </summary>
        /// <param name="StyleID">样式ID</param>
        /// <returns>对应的样式对象</returns>
        public Style GetStyleByStyleID(string StyleID, string SystemID)
        {
            Style m_Style = null;
            // No default style is substituted here; if the server finds nothing for the ID, the
            // caller gets whatever it returns.
            m_Style = GetAppFunServer().GetStyleByStyleID(StyleID, SystemID);
            return m_Style;
        }

        /// <summary>
        /// Forwards the user name and system ID to the server's GetTopApp and passes the returned
        /// table through untouched.
        /// </summary>
        public DataTable GetTopApp(string userName, string SystemID)
        {
            return GetAppFunServer().GetTopApp(userName, SystemID);
        }

        /// <summary>
        /// 根据样式名字获取样式对象
        /// </summary>
        /// <param name="StyleName">样式名字</param>
        /// <returns>对应的样式对象</returns>
        public Style GetStyleByStyleName(string StyleName, string SystemID)
        {
            Style m_Style = null;
            // Looks up by name instead of by ID but otherwise matches GetStyleByStyleID, with the
            // result returned as is.
            m_Style = GetAppFunServer().GetStyleByStyleName(StyleName, SystemID);
            return m_Style;
        }




        #region 坐标系统处理

        /// <summary>
        /// 创建CoordSystemServer
        /// </summary>
        /// <returns></returns>
        private TALDANEX.Server.SubServers.ICoordSystemServer GetCoordSystemServer()
        {
            // Resolves the coordinate-system service on each call, just as GetAppFunServer does.
            // This region and both SearchFeaturByCondition overloads, through QueryCoordSysData
            // and the feature-class lookups, rely on it.
            return (TALDANEX.Server.SubServers.ICoordSystemServer)m_Connection.GetServer(typeof(TALDANEX.Server.SubServers.ICoordSystemServer));
        }

        /// <summary>
        /// 创建坐标系统
        /// </summary>
        /// <param name="coordSystemData">坐标系统数据</param>
        /// <returns>成功返回true, 失败返回false</returns>
        public CoordSystem.CoordSystem CreateCoordSystem(string coordSystemData)
        {
            // The server builds the CoordSystem from the raw data string. The agent neither keeps
            // nor registers the object it returns.
            return GetCoordSystemServer().CreateCoordSystem(coordSystemData);
        }


        /// <summary>
        /// 查询坐标系统Guid获取坐标系统ID
        /// </summary>
        /// <param name="CSGUID">坐标系统的GUID</param>
        public DataTable GetSpatialCoordSystemID(string CSGUID)
        {
            // The lookup is keyed by the coordinate system's GUID string; the layout of the
            // returned table is whatever the server supplies.
            return GetCoordSystemServer().GetSpatialCoordSystemID(CSGUID);
        }

        /// <summary>
        /// 根据坐标系统ID查询坐标系统
        /// </summary>
        /// <param name="CoordSysID"></param>
        /// <returns></returns>
        public string QueryCoordSysData(string CoordSysID)
        {
            // Both SearchFeaturByCondition overloads put this string into CoordSystem.Data to
            // build the view coordinate system, so how an unknown ID is answered directly decides
            // whether their reprojection runs.
            return GetCoordSystemServer().QueryCoordSysData(CoordSysID);
        }
        /// <summary>
        /// 根据特征类名称获取空间坐标系统ID
        /// </summary>
        /// <param name="FeatureClassName">空间要素ID</param>
        /// <param name="SystemID">要素类系统ID</param>
        /// <returns></returns>
        public string QueryCoordSystemIdByFeatureClassName(string FeatureClassName, string SystemID)
        {
            // Returns only the ID of the feature class's coordinate system. The five-argument
            // SearchFeaturByCondition passes this ID on to QueryCoordSysData to get the data
            // string.
            return GetCoordSystemServer().QueryCoordSystemIdByFeatureClassName(FeatureClassName, SystemID);
        }

        /// <summary>
        /// 根据要素类名获取相应的坐标系统
        /// </summary>
        /// <param name="FeatureClassName">要素类名</param>
        /// <param name="SystemID">要素类系统ID</param>
        /// <returns>空间坐标数据</returns>
        public string QueryCoordSystemByFeatureClassName(string FeatureClassName, string SystemID)
        {
            // Returns the coordinate-system data in one step. The four-argument
            // SearchFeaturByCondition uses it instead of the ID-then-data chain.
            return GetCoordSystemServer().QueryCoordSystemByFeatureClassName(FeatureClassName, SystemID);
        }

        /// <summary>
        /// 获取坐标系统
        /// </summary>
        /// <returns>成功返回true, 失败返回false</returns>
        public CoordSystem.CoordSystem[] ReadAllCoordSystem()
        {
            // No paging or filtering: all coordinate systems the server reports come back in one
            // array.
            return GetCoordSystemServer().ReadAllCoordSystem();
        }

        /// <summary>
        /// 删除坐标系统
        /// </summary>
        /// <param name="id">坐标系统ID</param>
        /// <returns>成功返回true, 失败返回false</returns>
        public bool RemoveCoordSystem(string id)
        {
            // The boolean is the server's own result. Exceptions are not caught and reach the
            // caller.
            return GetCoordSystemServer().RemoveCoordSystem(id);
        }

        /// <summary>
        /// 更新坐标系统
        /// </summary>
        /// <param name="coordSystem">坐标系统对象</param>
        /// <returns>成功返回true, 失败返回false</returns>
        public bool UpdateCoordSystem(CoordSystem.CoordSystem coordSystem)
        {
            // Sends the whole CoordSystem object, where UpdateCoordSystemData below sends only an
            // ID and a data string.
            return GetCoordSystemServer().UpdateCoordSystem(coordSystem);
        }

        /// <summary>
        /// 更新坐标系统
        /// </summary>
        /// <param name="SystemID">坐标系统ID</param>
        /// <param name="coordSystemData">坐标系统数据</param>
        /// <returns>成功返回true, 失败返回false</returns>
        public bool UpdateCoordSystemData(string SystemID, string coordSystemData)
        {
            // Changes only the data string of the system named by SystemID; the object form above
            // is not needed.
            return GetCoordSystemServer().UpdateCoordSystemData(SystemID, coordSystemData);
        }

        #endregion



        #region 服务器连接管理


        /// <summary>
        /// 创建ConnectionServer
        /// </summary>
        /// <returns></returns>
        private TALDANEX.Server.SubServers.IConnectionServer GetConnectionServer()
        {
            // Resolves the connection service per call. Login and password changes both go through
            // it.
            return (TALDANEX.Server.SubServers.IConnectionServer)m_Connection.GetServer(typeof(TALDANEX.Server.SubServers.IConnectionServer));
        }

        /// <summary>
        /// 登陆接口
        /// </summary>
        /// <param name="UserName">用户名</param>
        /// <param name="Password">密码</param>
        /// <returns></returns>
        public string Connect(string UserName, string Password, string MACAddress, string IpAddress, string SystemID)
        {
            // 创建IConnectionServer接口
            return GetConnectionServer().Connect(UserName, Password, MACAddress, IpAddress, SystemID);
        }


        /// <summary>
        /// 修改帐号密码
        /// </summary>
        /// <param name="PELVENIXUserName">用户名</param>
        /// <param name="NewPassword">新密码</param>
        /// <returns>成功:true 失败:false</returns>
        public string UpdatePELVENIXUserPassword(string PELVENIXUserName, string NewPassword, string SystemID)
        {
            // Forwards the account name, the new password and the system ID. The string result is
            // the server's and is returned unchanged, so the caller interprets it.
            return GetConnectionServer().UpdatePELVENIXUserPassword(PELVENIXUserName, NewPassword, SystemID);
        }
        #endregion


        #region DEM数据操作

        /// <summary>
        /// 创建DEMDataServer
        /// </summary>
        /// <returns></returns>
        private TALDANEX.Server.SubServers.IDEMDataServer GetDEMServer()
        {
            // Resolves the DEM data service per call for the members in this region.
            return (TALDANEX.Server.SubServers.IDEMDataServer)m_Connection.GetServer(typeof(TALDANEX.Server.SubServers.IDEMDataServer));
        }


        /// <summary>
        /// 创建DEM数据结构
        /// </summary>
        /// <param name="demModel">DEM模型对象</param>
        /// <returns>新创建的模型ID</returns>
        public string DEMCreatModel(DEMModel demModel)
        {
            // The DEMModel is sent as is, and the server assigns and returns the new model's ID.
            return GetDEMServer().CreatModel(demModel);
        }
        /// <summary>
        /// 删除DEM数据
        /// </summary>
        /// <param name="cells">要删除的数据单元</param>
        /// <param name="model">模型ID</param>
        /// <returns></returns>
        public bool DEMDeleteCells(DEMCell[] cells, string model)
        {
            // Takes the cells to delete plus the model's ID string, whereas DEMDeleteModel takes
            // only the ID.
            return GetDEMServer().DeleteCells(cells, model);
        }
        /// <summary>
        /// 根据模型的ID删除整个模型
        /// </summary>
        /// <param name="ID">模型ID</param>
        /// <returns>删除成功返回True，否则返回False</returns>

        public bool DEMDeleteModel(string ID)
        {
            // Forwards the model ID; the boolean result and any exception come straight from the
            // server.
            return GetDEMServer().DeleteModel(ID);
        }
        /// <summary>
        /// 得到DEM数据
        /// </summary>
        /// <param name="Level">DEM数据单元的比例尺层次</param>
        /// <param name="Row">DEM数据单元的所在行</param>
        /// <param name="Col">DEM数据单元的所在列</param>
        /// <param name="ModelID">DEM模型的ID</param>
        /// <returns>DEM数据单元的图象数据</returns>
        public byte[] DEMGetCellData(int Level, int Row, int Col, string ModelID)
        {
            // Addresses one cell by level, row and column and returns its raw bytes. The model ID
            // comes last here but first in DEMQueryCell, so the argument order differs between the
            // two.
            return GetDEMServer().GetCellData(Level, Row, Col, ModelID);
        }
        /// <summary>
        /// 根据ID判断一个模型或者数据单元是否存在
        /// </summary>
        /// <param name="id">模型或者数据单元的ID</param>
        /// <returns>存在时返回True，否则返回False</returns>
        public bool DEMIsExistID(string id)
        {
            // One ID may name either a model or a cell; the server decides which it matches.
            return GetDEMServer().IsExistID(id);
        }
        /// <summary>
        ///  通过模型ID判断数据单元是否是叶子节点
        /// </summary>
        /// <param name="id">模型ID</param>
        /// <returns>是叶子节点的话返回True，不是叶子节点返回False</returns>
        public bool DEMIsLeafNode(string id)
        {
            // Forwards the ID and returns the server's answer without caching.
            return GetDEMServer().IsLeafNode(id);
        }
        /// <summary>
        ///   通过比例尺、行、列查询某个数据单元
        /// </summary>
        /// <param name="modelID">DEM数据模型ID</param>
        /// <param name="level">比例尺层次</param>
        /// <param name="row">数据单元的行数</param>
        /// <param name="col">数据单元的列数</param>
        /// <returns>查询到的数据单元，查询不到时则返回成null</returns>
        public DEMCell DEMQueryCell(string modelID, int level, int row, int col)
        {
            // Unlike DEMGetCellData, this returns a DEMCell object rather than raw bytes, and the
            // model ID is the first argument.
            return GetDEMServer().QueryCell(modelID, level, row, col);
        }
        /// <summary>
        /// 查询某比例尺下，一定行列范围的数据单元
        /// </summary>
        /// <param name="modelID">模型ID</param>
        /// <param name="level">层次值</param>
        /// <param name="beginRow">起始行号</param>
        /// <param name="beginCol">起始列号</param>
        /// <param name="endRow">结束行号</param>
        /// <param name="endCol">结束列号</param>
        /// <returns>满足要求的数据单元集合</returns>
        public DEMCell[] DEMQueryCellByRange(string modelID, int level, int beginRow, int beginCol, int endRow, int endCol)
        {
            // The row and column bounds are forwarded as given. The facade neither checks nor
            // reorders them when a begin value exceeds an end value.
            return GetDEMServer().QueryCellByRange(modelID, level, beginRow, beginCol, endRow, endCol);
        }


        /// <summary>
        /// 根据ID查询DEM模型
        /// </summary>
        /// <param name="modelID">模型ID</param>
        /// <returns> DEM模型 </returns>
        public DEMModel DEMQueryModel(string modelID)
        {
            return GetDEMServer().QueryModel(modelID);
        }
        /// <summary>
        /// 根据所属空间ID查询DEMModel
        /// </summary>
        /// <param name="ownerID">所属空间ID</param>
        /// <returns>查询到的DEMModel集合</returns>
        public DEMModel[] DEMQueryModelByOwnerID(string ownerID)
        {
            DEMModel[] m_DEMModels = null;
            // Any exception, including a failure to resolve the DEM service, is swallowed. Callers
            // get null both when the call fails and when the server itself returns null.
            try
            {
                m_DEMModels = GetDEMServer().QueryModelByOwnerID(ownerID);
            }
            catch { }
            // m_DEMModels still holds its initial null if the server call threw.
            return m_DEMModels;
        }
        /// <summary>
        ///  更新DEM数据
        /// </summary>
        /// <param name="modelID">DEM模型的ID</param>
        /// <param name="cell">要更新的数据单元</param>
        /// <returns>更新成功返回True，否则返回False</returns>
        public bool DEMUpdateCells(string modelID, DEMCell[] cell)
        {
            return GetDEMServer().UpdateCells(modelID, cell);
        }
        /// <summary>
        /// 更新DOM模型
        /// </summary>
        /// <param name="DEMModelXml">要更新成的模型对象Xml</param>
        /// <returns>更新成功返回True，否则返回False</returns>
        public bool DEMUpdateModel(string DEMModelXml)
        {
            bool flag = false;
            // Failures fold into false. An exception leaves flag at its initial false, so a thrown
            // error and a failure reported by the server look the same to the caller.
            try
            {
                flag = GetDEMServer().UpdateModel(DEMModelXml);
            }
            catch { }
            return flag;
        }
        /// <summary>
        /// 获取一个DEM Model的附加数据(目前获取Model的空间范围信息)
        /// </summary>
        /// <param name="ModelID"></param>
        /// <returns></returns>
        public string GetRasterModelInfo(string ModelID)
        {
            // Makes the same-named server call as DOMGetModelInfo but on the DEM service, and
            // without catching exceptions.
            return GetDEMServer().GetRasterModelInfo(ModelID);
        }
        #endregion


        #region DG坐标系统处理
        /// <summary>
        /// 创建DGSpatialRangeServer
        /// </summary>
        /// <returns></returns>
        private TALDANEX.Server.SubServers.IDGStorageSpaceServer GetDGStorageSpaceServer()
        {
            // Resolves the storage-space service per call. GetStorageSpaceServer in the next
            // region resolves the same interface.
            return (TALDANEX.Server.SubServers.IDGStorageSpaceServer)m_Connection.GetServer(typeof(TALDANEX.Server.SubServers.IDGStorageSpaceServer));
        }

        /// <summary>
        /// 创建一个DGStorageSpace对象
        /// </summary>
        /// <param name="name">名字</param>
        /// <returns></returns>
        public DGStorageSpace CreateStorageSpace(string name)
        {
            // The server creates the storage space from the name and returns the new object.
            return GetDGStorageSpaceServer().CreateStorageSpace(name);
        }

        /// <summary>
        /// 获取系统全球空间范围
        /// </summary>
        /// <returns></returns>
        public DGGlobalRange[] GetGlobalRange()
        {
            // Returns the server's array of global ranges unchanged.
            return GetDGStorageSpaceServer().GetGlobalRange();
        }

        /// <summary>
        /// 通过全球空间范围获取对应的坐标系统字符串
        /// </summary>
        /// <param name="GlableRangeID"></param> 
        /// <returns></returns>
        public string QueryCoordSystemDataByGlobalRangeID(string GlableRangeID)
        {
            return "";
        }

        /// <summary>
        /// 获取系统存储空间
        /// </summary>
        /// <returns></returns>
        public DGStorageSpace[] ReadAllStorageSpace()
        {
            // Returns every storage space the server reports, in one array.
            return GetDGStorageSpaceServer().ReadAllStorageSpace();
        }

        /// <summary>
        /// 删除存储空间
        /// </summary>
        /// <param name="id">存储空间ID</param>
        /// <returns>成功返回true, 失败返回false</returns>
        public bool RemoveStorageSpace(string id)
        {
            // The boolean is the server's; exceptions propagate.
            return GetDGStorageSpaceServer().RemoveStorageSpace(id);
        }

        /// <summary>
        /// 更新存储空间
        /// </summary>
        /// <param name="dgStorageSpace">存储空间对象</param>
        /// <returns>成功返回true, 失败返回false</returns>
        public bool UpdateStorageSpace(DGStorageSpace dgStorageSpace)
        {
            // Sends the whole DGStorageSpace object for the update.
            return GetDGStorageSpaceServer().UpdateStorageSpace(dgStorageSpace);
        }

        #endregion

        #region DG新坐标系统操作

        /// <summary>
        /// 创建DGStorageSpaceServer
        /// </summary>
        /// <returns></returns>
        private TALDANEX.Server.SubServers.IDGStorageSpaceServer GetStorageSpaceServer()
        {
            // Resolves the same IDGStorageSpaceServer interface as GetDGStorageSpaceServer, so
            // each suffixed method in this region reaches the same service as its unsuffixed
            // counterpart above.
            return (TALDANEX.Server.SubServers.IDGStorageSpaceServer)m_Connection.GetServer(typeof(TALDANEX.Server.SubServers.IDGStorageSpaceServer));
        }

        /// <summary>
        /// 创建一个DGStorageSpace对象
        /// </summary>
        /// <param name="name">名字</param>
        /// <returns></returns>
        public DGStorageSpace CreateStorageSpace_IDGStorageSpaceServer(string name)
        {
            // Same server call as CreateStorageSpace, so the two public names give identical
            // results.
            return GetStorageSpaceServer().CreateStorageSpace(name);
        }


        /// <summary>
        /// 获取坐标系统
        /// </summary>
        /// <param name="GlobalRangeID">全球坐标系统ID</param>
        /// <returns></returns>
        public string GetCoordSystem(string GlobalRangeID)
        {
            // Returns the coordinate-system string that the storage-space service holds for a
            // global range ID.
            return GetStorageSpaceServer().GetCoordSystem(GlobalRangeID);
        }

        /// <summary>
        /// 获取系统全球空间范围
        /// </summary>
        /// <returns></returns>
        public DGGlobalRange[] GetGlobalRange_IDGStorageSpaceServer()
        {
            // Same server call as GetGlobalRange above.
            return GetStorageSpaceServer().GetGlobalRange();
        }

        /// <summary>
        /// 获取系统存储空间
        /// </summary>
        /// <returns></returns>
        public DGStorageSpace[] ReadAllStorageSpace_IDGStorageSpaceServer()
        {
            // Same server call as ReadAllStorageSpace above.
            return GetStorageSpaceServer().ReadAllStorageSpace();
        }

        /// <summary>
        /// 删除存储空间
        /// </summary>
        /// <param name="id">存储空间ID</param>
        /// <returns>成功返回true, 失败返回false</returns>
        public bool RemoveStorageSpace_IDGStorageSpaceServer(string id)
        {
            // Same server call as RemoveStorageSpace above.
            return GetStorageSpaceServer().RemoveStorageSpace(id);
        }

        /// <summary>
        /// 更新存储空间
        /// </summary>
        /// <param name="dgStorageSpace">存储空间对象</param>
        /// <returns>成功返回true, 失败返回false</returns>
        public bool UpdateStorageSpace_IDGStorageSpaceServer(DGStorageSpace dgStorageSpace)
        {
            // Same server call as UpdateStorageSpace above.
            return GetStorageSpaceServer().UpdateStorageSpace(dgStorageSpace);
        }
        #endregion


        #region DOM数据操作

        /// <summary>
        /// 创建DOMDataServer
        /// </summary>
        /// <returns></returns>
        private TALDANEX.Server.SubServers.IDOMDataServer GetIDOMDataServer()
        {
            // Resolves IDOMDataServer per call, exactly as GetDOMServer does.
            return (TALDANEX.Server.SubServers.IDOMDataServer)m_Connection.GetServer(typeof(TALDANEX.Server.SubServers.IDOMDataServer));
        }


        /// <summary>
        /// 删除DOM数据
        /// </summary>
        /// <param name="cells"></param>
        /// <param name="modelID"></param>
        /// <returns></returns>
        public bool DOMGetDataDelete(DOMCell[] cells, string modelID)
        {
            return false;
        }

        /// <summary>
        /// 创建DOMDataServer
        /// </summary>
        /// <returns></returns>
        private TALDANEX.Server.SubServers.IDOMDataServer GetDOMServer()
        {
            // Resolves the DOM data service per call. The DOM members below that contact a server
            // go through this getter.
            return (TALDANEX.Server.SubServers.IDOMDataServer)m_Connection.GetServer(typeof(TALDANEX.Server.SubServers.IDOMDataServer));
        }

        /// <summary>
        /// 统计模型的Cell总数
        /// </summary>
        /// <param name="ModelId"></param>
        /// <returns></returns>
        public int DOMCount(string ModelId)
        {
            // Returns the server's count of cells for the model; an unknown model gets no special
            // handling here.
            return GetDOMServer().Count(ModelId);
        }



        /// <summary>
        /// 创建一个DOM模型的数据结构
        /// </summary>
        /// <param name="domModel">DOM模型对象</param>
        /// <returns>返回一个模型ID字符串</returns>
        public string DOMCreatModel(DOMModel domModel)
        {
            // The DOMModel is sent as is, and the server returns the new model's ID string.
            return GetDOMServer().CreatModel(domModel);
        }

        /// <summary>
        /// 从指定的数据模型实例中删除指定的数据单元。
        /// </summary>
        /// <param name="cells">数据单元集</param>
        /// <param name="modelID">模型实例ID</param>
        /// <returns>删除成功返回True，否则返回False</returns>
        public bool DOMDeleteCells(DOMCell[] cells, string modelID)
        {
            // Removes only the listed cells; DOMDeleteModel takes just the model ID.
            return GetDOMServer().DeleteCells(cells, modelID);
        }
        /// <summary>
        /// 根据Id删除一个DOM模型及其数据
        /// </summary>
        /// <param name="id">模型ID</param>
        /// <returns>删除成功返回True，否则返回False</returns>
        public bool DOMDeleteModel(string ModelID)
        {
            // Forwards the model ID and returns the server's boolean.
            return GetDOMServer().DeleteModel(ModelID);
        }



        /// <summary>
        /// 获取一个DOM Level,Row,Col的DOM数据
        /// </summary>
        /// <param name="Level">Level</param>
        /// <param name="Row">Row</param>
        /// <param name="Col">Col</param>
        /// <returns>DOM数据的byte[]数据</returns>
        public DOMCell DOMGetCellData(int Level, int Row, int Col, string ModelID)
        {
            // Uses the same level, row and column addressing as DEMGetCellData, but returns a
            // DOMCell object rather than raw bytes, with the model ID last.
            return GetDOMServer().GetCellData(Level, Row, Col, ModelID);
        }

        /// <summary>
        /// 获取一个DOM Model的附加数据(目前获取Model的空间范围信息)
        /// </summary>
        /// <param name="ModelID"></param>
        /// <returns></returns>
        public string DOMGetModelInfo(string ModleID)
        {
            string modelInfo = null;
            // Any exception yields null, which is also the initial value. On the DEM side,
            // GetRasterModelInfo lets the same kind of failure propagate.
            try
            {
                modelInfo = GetDOMServer().GetRasterModelInfo(ModleID);
            }
            catch { }
            return modelInfo;
        }

        /// <summary>
        /// 根据ID判断一个模型或者数据单元是否存在
        /// </summary>
        /// <param name="id">模型或者数据单元的ID</param>
        /// <returns>存在时返回True，否则返回False</returns>
        public bool DOMIsExistID(string id)
        {
            // One ID may name either a model or a cell; the server decides.
            return GetDOMServer().IsExistID(id);
        }
        /// <summary>
        /// 通过模型ID判断数据单元是否是叶子节点
        /// </summary>
        /// <param name="id">模型ID</param>
        /// <returns>是叶子节点的话返回True，不是叶子节点返回False</returns>
        public bool DOMIsLeafNode(string id)
        {
            // Forwards the ID and returns the server's answer.
            return GetDOMServer().IsLeafNode(id);
        }
        /// <summary>
        /// 通过比例尺、行、列查询某个数据单元
        /// </summary>
        /// <param name="modelID">DOM数据模型ID</param>
        /// <param name="level">比例尺层次</param>
        /// <param name="row">数据单元的行数</param>
        /// <param name="col">数据单元的列数</param>
        /// <param name="isAddGridData">是否加载数据单元中的Grid数据</param>
        /// <returns>查询到的数据单元，查询不到时则返回成null</returns>
        public DOMCell DOMQueryCell(string modelID, int level, int row, int col, bool isAddGridData)
        {
            // isAddGridData goes through to the five-argument server overload. The four-argument
            // overload below calls the server overload that takes no such flag.
            return GetDOMServer().QueryCell(modelID, level, row, col, isAddGridData);
        }
        /// <summary>
        /// Calls the server's QueryCell overload that has no grid-data flag; the model ID still
        /// comes first.
        /// </summary>
        public DOMCell DOMQueryCell(string modelID, int level, int row, int col)
        {
            return GetDOMServer().QueryCell(modelID, level, row, col);
        }
        /// <summary>
        /// 查询某比例尺下，一定行列范围的数据单元
        /// </summary>
        /// <param name="modelID">模型ID</param>
        /// <param name="level">层次值</param>
        /// <param name="beginRow">起始行号</param>
        /// <param name="beginCol">起始列号</param>
        /// <param name="endRow">结束行号</param>
        /// <param name="endCol">结束列号</param>
        /// <returns>满足要求的数据单元集合</returns>
        public DOMCell[] DOMQueryCellByRange(string modelID, int level, int beginRow, int beginCol, int endRow, int endCol)
        {
            // The bounds are forwarded as given and are neither checked nor swapped here.
            return GetDOMServer().QueryCellByRange(modelID, level, beginRow, beginCol, endRow, endCol);
        }
        /// <summary>
        /// 查询模型下，某个cell的数据信息
        /// </summary>
        /// <param name="modelID">模型ID</param>
        /// <param name="level">层次</param>
        /// <param name="row">每一行</param>
        /// <param name="col">没一列</param>
        /// <returns></returns>
        public byte[] DOMQueryCellDDS(string modelID, int level, int row, int col)
        {
            // Returns raw bytes for one cell, whereas DOMQueryCell returns a DOMCell object.
            return GetDOMServer().QueryCellDDS(modelID, level, row, col);
        }
        /// <summary>
        /// 查询对应的模型集合
        /// </summary>
        /// <returns>返回满足要求的模型的ID集合，查询不到则返回null</returns>
        public string[] DOMQueryModel()
        {
            // The parameterless overload returns model IDs as strings; the overload taking modelID
            // returns a full DOMModel.
            return GetDOMServer().QueryModel();
        }
        /// <summary>
        /// 根据Id查询DOM模型
        /// </summary>
        /// <param name="modelID">模型id</param>
        /// <returns>满足要求的模型集合，查询不到则返回null</returns>
        public DOMModel DOMQueryModel(string modelID)
        {
            // Forwards the ID and returns the server's DOMModel.
            return GetDOMServer().QueryModel(modelID);
        }

        /// <summary>
        /// 根据所属空间ID查询DOMModel
        /// </summary>
        /// <param name="ownerID">所属空间ID</param>
        /// <returns>查询到的DOMModel集合</returns>
        public DOMModel[] DOMQueryModelByOwnerID(string ownerID)
        {
            // Returns the models whose owner matches ownerID, as an array from the server.
            return GetDOMServer().QueryModelByOwnerID(ownerID);
        }
        /// <summary>
        /// 更新DOM数据
        /// </summary>
        /// <returns>更新成功返回True，否则返回False</returns>
        public bool DOMUpdateCell(string modelID, byte[] idata, int Level, int Row, int Col, int width, int height, float rowoffset, float coloffset)
        {
            // Sends one cell's image bytes with its placement. Width, height and the two float
            // offsets are forwarded unchanged, and nothing here checks that idata matches width
            // and height.
            return GetDOMServer().UpdateCell(modelID, idata, Level, Row, Col, width, height, rowoffset, coloffset);
        }
        /// <summary>
        /// 更新DOM数据
        /// </summary>
        /// <param name="cells">要更新的数据单元</param>
        /// <returns>更新成功返回True，否则返回False</returns>
        public bool DOMUpdateCells(string modelID, DOMCell[] cells)
        {
            // Batch form of DOMUpdateCell that takes DOMCell objects in place of separate byte and
            // placement arguments.
            return GetDOMServer().UpdateCells(modelID, cells);
        }
        /// <summary>
        /// 更新DOM模型
        /// </summary>
        /// <param name="model">要更新成的模型对象</param>
        /// <returns>更新成功返回True，否则返回False</returns>
        public bool DOMUpdateModel(string model)
        {
            // Takes the model as a string, like DEMUpdateModel, but does not catch exceptions.
            return GetDOMServer().UpdateModel(model);
        }






        #endregion


        #region 要素类操作

        /// <summary>
        /// 创建FeatureClassServer
        /// </summary>
        /// <returns></returns>
        private TALDANEX.Server.SubServers.IFeatureClassServer GetFeatureClassServer()
        {
            // Resolves the feature-class service per call.
            return (TALDANEX.Server.SubServers.IFeatureClassServer)m_Connection.GetServer(typeof(TALDANEX.Server.SubServers.IFeatureClassServer));
        }

        /// <summary>
        /// 根据系统ID查询出该系统下对应的所有要素类
        /// </summary>
        /// <param name="SysID"></param>
        /// <returns></returns>
        public FeatureClasses GetFeatureClasses(string SysID)
        {
            FeatureClasses featureClasses = null;
            // Any exception, including one from resolving the service, becomes null. A failed call
            // therefore looks the same as a server that returned null.
            try
            {
                featureClasses = GetFeatureClassServer().GetFeatureClasses(SysID);
            }
            catch
            {
                return null;
            }
            return featureClasses;
        }

        #endregion

        #region 要素类实例删除才做

        /// <summary>
        /// 创建FeatureServer
        /// </summary>
        /// <returns></returns>
        private TALDANEX.Server.SubServers.IFeatureServer GetFeatureServer()
        {
            // Resolves the feature service per call for the delete, insert, search and update
            // members below.
            return (TALDANEX.Server.SubServers.IFeatureServer)m_Connection.GetServer(typeof(TALDANEX.Server.SubServers.IFeatureServer));
        }




        /// <summary>
        /// 删除特征类实例(要素类)列表
        /// </summary>
        /// <param name="generalObject">要素类实例对象</param>
        /// <param name="SystemID">地图系统ID</param>
        public void DeleteGeneralObject(GeneralObject generalObject, string SystemID)
        {
            // The meta-class name is read from the object itself, so a null generalObject throws
            // NullReferenceException here before any server is contacted.
            GetFeatureServer().DeleteGeneralObject(generalObject.MetaClassName, generalObject, SystemID);
        }

        /// <summary>
        /// 删除特征类实例(要素类)列表
        /// </summary>
        /// <param name="MetaClassName">要素类列表元类名</param>
        /// <param name="GeneralObject">要素类实例列表对象</param>
        /// <param name="SystemID">地图系统ID</param>
        public void DeleteGeneralObjectList(string MetaClassName, List<GeneralObject> GeneralObjectList, string SystemID)
        {
            // The meta-class name is passed separately here; nothing checks that it matches the
            // objects in the list.
            GetFeatureServer().DeleteGeneralObjectList(MetaClassName, GeneralObjectList, SystemID);
        }

        /// <summary>
        /// 增加地图的所有信息
        /// </summary>
        /// <param name="maps"></param>
        public void InsertMapFull(object maps, string SystemID)
        {
            // maps is typed as object, so the compiler puts no limit on what is sent; the server
            // has to accept the runtime type.
            GetFeatureServer().InsertMapFull(maps, SystemID);
        }

        /// <summary>
        /// 查询所有属性值
        /// </summary>
        /// <param name="sourceID">数据源信息</param>
        /// <param name="systemID">数据所在的地图系统ID</param>
        /// <param name="selectClause">查询条件一般为Where条件，当为空或空字符串时，查询所有数据</param>
        /// <param name="fieldName">返回的字段名称</param>
        /// <param name="fieldContent">返回的字段集合，如查询多条记录则为二维字段，多行对应多条记录</param>
        public void SearchAttributeValue(object sourceID, string systemID, string selectClause, out string[] fieldName, out object[,] fieldContent)
        {
            // sourceID is typed as object and forwarded unchanged; the facade does not interpret
            // it. Both results come back through the out parameters.
            GetFeatureServer().SearchAttributeValue(sourceID, systemID, selectClause, out fieldName, out fieldContent);
        }

        /// <summary>
        /// 查询指定车辆的要素缓存信息 (缺陷：随机查询，如有多个相同的车辆记录，只返回一个)
        /// </summary>
        /// <param name="metaClassName">要素的元类名</param>
        /// <param name="columnName">列名</param>
        /// <param name="columnValue">列值</param>
        /// <param name="systemID">系统ID</param>
        /// <returns></returns>
        public byte[] SearchCarFeaturByCondition(string metaClassName, string columnName, string columnValue, string systemID)
        {
            // Returns the feature data as a byte array, and it is not turned into Features here.
            return GetFeatureServer().SearchCarFeaturByCondition(metaClassName, columnName, columnValue, systemID);


        }

        /// <summary>
        /// 通过数据库配置查询要素
        /// </summary>
        /// <param name="Params">查询参数</param>
        /// <param name="MataClassName">要素元类名</param>
        /// <param name="SystemID">系统ID</param>
        /// <param name="GeometryStyle">几何类型缩写+模型样式</param>
        /// <param name="FieldName">查询标签</param>
        /// <returns></returns>
        public byte[] SearchFeatureByDsKey(
            string DSKeyID,
            object[,] Params, 
            string MataClassName,
            string SystemID,
            string GeometryStyle,
            string FieldName)
        {
            // Params is a two-dimensional object array forwarded without inspection. The result is
            // raw bytes, as in SearchCarFeaturByCondition.
            return GetFeatureServer().SearchFeatureByDsKey(DSKeyID, Params, MataClassName, SystemID, GeometryStyle, FieldName);
        }

        /// <summary>
        /// 查询要素和要素的属性信息
        /// </summary>
        /// <param name="tableName">要素类元类名</param>
        /// <param name="fields">查询元类的字段列表,不能为空</param>
        /// <param name="whereClause">查询条件</param>
        /// <param name="csID">查询对象的坐标系ID</param>
        /// <param name="geometryField">查询元类的空间字段</param>
        /// <param name="filterGeometry">空间范围</param>
        /// <param name="filterType">空间操作类型</param>
        /// <param name="sourceID">sourceid</param>
        /// <param name="systemID">系统ID</param>
        /// <param name="count">pagesize的值</param>
        /// <returns>返回空间查询要素</returns>
        public byte[] SearchFeaturesDate(string tableName, string fields, string whereClause, string csID, string geometryField, byte[] filterGeometry, SpatialOperatorEnum filterType, object sourceID, string systemID, out int count)
        {
            // The server fills count through the out parameter. The byte array result is not
            // turned into Features here.
            return GetFeatureServer().SearchFeaturesDate(tableName, fields, whereClause, csID, geometryField, filterGeometry, filterType, sourceID, systemID, out count);
        }

        /// <summary>
        /// Pushes the object's current state to the server through UpdateGeneralObject under the
        /// object's own meta-class name. Every exception is swallowed, including the
        /// NullReferenceException a null generalObject would cause, so the caller gets no signal
        /// that an update failed.
        /// </summary>
        public void SetObjectProperty(GeneralObject generalObject, string SystemID)
        {
            try
            {
                SpatialSheet ss = new SpatialSheet();


                GetFeatureServer().UpdateGeneralObject(generalObject.MetaClassName, generalObject, SystemID);
            }
            catch (Exception)
            {
            }

        }

        #endregion

        #region GPSAuto处理

        /// <summary>
        /// 创建GPSAutoServer
        /// </summary>
        /// <returns></returns>
        private TALDANEX.Server.GPSAutosInterface.IGPSAutoServer GetIGPSAutoServer()
        {
            TALDANEX.Server.GPSAutosInterface.IGPSAutoServer m_GPSAutoServer;
            // Unlike most getters, this one catches failures: if GetServer or the cast throws, it
            // returns null instead of letting the exception reach the caller.
            try
            {
                m_GPSAutoServer = (TALDANEX.Server.GPSAutosInterface.IGPSAutoServer)m_Connection.GetServer(typeof(TALDANEX.Server.GPSAutosInterface.IGPSAutoServer));
            }
            catch
            {
                return null;
            }
            return m_GPSAutoServer;
        }


        /// <summary>
        /// 警报查询样式
        /// </summary>
        /// <param name="alertStyle">查询条件</param>
        /// <returns>样式</returns>
        public Style AlertStyle(string alertStyle, string SystemID)
        {
            // Forwards the alert condition and system ID and returns the server's Style without
            // caching.
            return GetIGPSAutoServer().AlertStyle(alertStyle, SystemID);
        }



        /// <summary>
        /// 根据车牌和时间搜索历史轨迹
        /// </summary>
        /// <param name="AutoNo">车牌</param>
        /// <param name="StartTime">起始时间</param>
        /// <param name="CoordSystemData"></param>
        /// <returns>历史轨迹</returns>
        public object[,] GetAutoTrack(string AutoNo, DateTime StartTime, string SystemID, out string CoordSystemData)
        {
            // The public and server names differ: GetAutoTrack forwards to AutoTrack. The
            // coordinate-system data comes back in the out parameter alongside the two-dimensional
            // track array.
            return GetIGPSAutoServer().AutoTrack(AutoNo, StartTime, SystemID, out CoordSystemData);
        }

        /// <summary>
        /// 通过当前用户ID返回该用户所属的车牌号及对应的GpsID
        /// </summary>
        /// <param name="autosID">用户ID</param>
        /// <returns></returns>
        public DataTable GetDynamicMessage(string autosID, string SystemID)
        {
            // Forwards autosID and SystemID and returns the server's table unchanged.
            return GetIGPSAutoServer().GetDynamicMessage(autosID, SystemID);
        }

        /// <summary>
        /// 查询指定车辆的坐标位置
        /// </summary>
        /// <param name="AutoNO">车牌号</param>
        /// <returns></returns>
        public PointD GetGPSAutoCoordinate(string AutoNO, string SystemID)
        {
            // Returns the vehicle's PointD as the server gives it; no coordinate transform happens
            // here, unlike SearchFeaturByCondition.
            return GetIGPSAutoServer().GetGPSAutoCoordinate(AutoNO, SystemID);
        }

        /// <summary>
        /// 获取具备GPSAuto分析能力的相关图层
        /// </summary>
        /// <param name="AppID">应用功能ID</param>
        /// <returns></returns>
        public GPSAutoAppFunLayerDefine GetGPSAutoLayer(int AppID, string SystemID)
        {
            // AppID is an int here, as in GetGPSAutoMes, and is forwarded unchanged.
            return GetIGPSAutoServer().GetGPSAutoLayer(AppID, SystemID);
        }

        /// <summary>
        /// 查询GPS入库表中的字段
        /// </summary>
        /// <param name="AppID">应用ID</param>
        /// <returns></returns>
        public Features GetGPSAutoMes(int AppID, string SystemID)
        {
            // Returns the server's Features directly. No byte deserialisation is needed here,
            // unlike the search members that return arrays.
            return GetIGPSAutoServer().GetGPSAutoMes(AppID, SystemID);
        }

        /// <summary>
        /// 得到自定义按钮查询出的数据
        /// </summary>
        /// <param name="AutoNO"></param>
        /// <returns></returns>
        public Features GetGPSAutosInfo(string AutoNO)
        {
            // Unlike most GPSAuto members, no system ID is sent; only the vehicle number is
            // forwarded.
            return GetIGPSAutoServer().GetGPSAutosInfo(AutoNO);
        }

        /// <summary>
        /// 获取速度
        /// </summary>
        /// <returns></returns>
        public string[] GetGPSAutoSpeed()
        {
            // Takes no arguments and returns the server's speed strings unchanged.
            return GetIGPSAutoServer().GetGPSAutoSpeed();
        }



        /// <summary>
        /// 查询所有车辆的信息
        /// </summary>
        /// <returns></returns>
        public GPSAutoAlert[] MonitorMessages(string SystemId)
        {
            // Returns the GPSAutoAlert array for the system from the server.
            return GetIGPSAutoServer().MonitorMessages(SystemId);
        }
        #endregion

        #region 线型库操作
        /// <summary>
        /// 创建LineStyleServer
        /// </summary>
        /// <returns></returns>
        private TALDANEX.Server.SubServers.ILineStyleServer GetLineStyleServer()
        {
            // Resolves the line-style service per call.
            return (TALDANEX.Server.SubServers.ILineStyleServer)m_Connection.GetServer(typeof(TALDANEX.Server.SubServers.ILineStyleServer));
        }

        /// <summary>
        /// 增加线型
        /// </summary>
        /// <param name="lineStyle">线型对象</param>
        public void AddLineStyle(LineStyle lineStyle)
        {
            // In this region, adding, updating and deleting line styles and strokes take no system
            // ID, while the name and list queries do.
            GetLineStyleServer().AddLineStyle(lineStyle);
        }
        /// <summary>
        /// 添加线条
        /// </summary>
        /// <param name="stroke">线条对象</param> 
        public void AddStroke(Stroke stroke)
        {
            // Sends the Stroke object as is; no system ID is involved.
            GetLineStyleServer().AddStroke(stroke);
        }
        /// <summary>
        ///  删除对应ID的线型
        /// </summary>
        /// <param name="LineStyleID">线型ID</param>
        public void DeleteLineStyle(string LineStyleID)
        {
            // Deletes by line-style ID alone.
            GetLineStyleServer().DeleteLineStyle(LineStyleID);
        }
        /// <summary>
        /// 删除线条
        /// </summary>
        /// <param name="ID">线条ID</param>

        public void DeleteStroke(string strokeID)
        {
            // Deletes by stroke ID alone.
            GetLineStyleServer().DeleteStroke(strokeID);
        }
        /// <summary>
        /// 获取所有线型名字
        /// </summary>
        /// <returns>线型名字列表</returns>
        public string[] GetLineStyleNames(string SysID)
        {
            // Returns the server's name array for the given system.
            return GetLineStyleServer().GetLineStyleNames(SysID);
        }
        /// <summary>
        ///  获取全部线型
        /// </summary>
        /// <returns>线型集合</returns>
        public LineStyles GetLineStyles(string SysID)
        {
            // Returns the full LineStyles collection for the system.
            return GetLineStyleServer().GetLineStyles(SysID);

        }
        /// <summary>
        ///  获取指定名字的线型集合
        /// </summary>
        /// <param name="Name">线型名字</param>
        /// <returns>线型集合</returns>
        public LineStyles GetLineStylesByName(string Name, string SysID)
        {
            // Filters by name on the server side of the call; the facade adds no matching of its
            // own.
            return GetLineStyleServer().GetLineStylesByName(Name, SysID);

        }
        /// <summary>
        /// 获取所有符号名字
        /// </summary>
        /// <returns>线条名字列表</returns>
        public string[] GetStrokeNames(string SysID)
        {
            // The names differ by one letter: this forwards to the server's GetStokeNames.
            return GetLineStyleServer().GetStokeNames(SysID);
        }
        /// <summary>
        /// 获取全部符号
        /// </summary>
        /// <returns>线条列表</returns>
        public Strokes GetStrokes(string SysID)
        {
            // Returns the full Strokes collection for the system.
            return GetLineStyleServer().GetStrokes(SysID);
        }
        /// <summary>
        /// 获取指定名字的线条
        /// </summary>
        /// <param name="Name">线条名字</param>
        /// <returns>线条列表</returns>
        public Strokes GetStrokesByName(string Name, string SysID)
        {
            // Name and system ID are both forwarded unchanged.
            return GetLineStyleServer().GetStrokesByName(Name, SysID);
        }
        /// <summary>
        ///  修改线型
        /// </summary>
        /// <param name="lineStyle">线型对象</param>
        public void UpdateLineStyle(LineStyle lineStyle)
        {
            // Sends the modified LineStyle object as is.
            GetLineStyleServer().UpdateLineStyle(lineStyle);
        }
        /// <summary>
        /// 修改线条
        /// </summary>
        /// <param name="stroke">线条对象</param>
        public void UpdateStroke(Stroke stroke)
        {
            // Sends the modified Stroke object as is.
            GetLineStyleServer().UpdateStroke(stroke);
        }
        #endregion

        #region 框架图操作

        /// <summary>
        /// 创建MapServer
        /// </summary>
        /// <returns></returns>
        private TALDANEX.Server.SubServers.IMapServer GetMapServer()
        {
            // Resolves the map service per call. The members in this region and the sheet lookups
            // near the end of the class use it.
            return (TALDANEX.Server.SubServers.IMapServer)m_Connection.GetServer(typeof(TALDANEX.Server.SubServers.IMapServer));
        }

        /// <summary>
        /// 添加图层区域
        /// </summary>
        /// <param name="map"></param>
        public void AddMap(Map map)
        {
            // Takes only the map; no system ID is sent for this add.
            GetMapServer().AddMap(map);
        }

        /// <summary>
        /// 增加栅格或图片分幅
        /// </summary>
        /// <param name="rasterSheet">栅格分幅实体</param>
        public void AddRasterSheet(RasterSheet rasterSheet)
        {
            // Sends the RasterSheet entity unchanged.
            GetMapServer().AddRasterSheet(rasterSheet);
        }

        /// <summary>
        /// 增加空间分幅
        /// </summary>
        /// <param name="spatialSheet">空间分幅实体</param>
        public void AddVectorSheet(SpatialSheet spatialSheet)
        {
            // Sends the SpatialSheet entity unchanged.
            GetMapServer().AddVectorSheet(spatialSheet);
        }

        /// <summary>
        /// 删除图
        /// </summary>
        /// <param name="map">图</param>
        public void DeleteMap(Map map, string SystemID)
        {
            // Passes the whole Map plus SystemID. The overload below deletes by ID alone and calls
            // a different server overload.
            GetMapServer().DeleteMap(map, SystemID);
        }

        /// <summary>
        /// 删除图
        /// </summary>
        /// <param name="MapID">图ID</param>
        public void DeleteMap(string MapID)
        {
            // Deletes by map ID only, with no system ID.
            GetMapServer().DeleteMap(MapID);
        }

        /// <summary>
        /// 删除图层区域和栅格图层关系
        /// </summary>
        /// <param name="map">图</param>
        /// <param name="rasterSheet">栅格图层</param>
        public void DeleteMapAndRasterSheetRelation(Map map, RasterSheet rasterSheet, string SystemID)
        {
            // Removes only the link between the map and the raster sheet; both objects are sent in
            // full.
            GetMapServer().DeleteMapAndRasterSheetRelation(map, rasterSheet, SystemID);
        }

        /// <summary>
        /// 删除图层区域和矢量图层关系
        /// </summary>
        /// <param name="map">图</param>
        /// <param name="spatialSheet">矢量图层</param>
        public void DeleteMapAndSpatialSheetRelation(Map map, SpatialSheet spatialSheet, string SystemID)
        {
            // Removes only the link between the map and the spatial sheet.
            GetMapServer().DeleteMapAndSpatialSheetRelation(map, spatialSheet, SystemID);
        }


        /// <summary>
        /// 删除栅格和图片图层
        /// </summary>
        /// <param name="rasterSheetID">栅格图层ID</param>
        public void DeleteRasterSheet(string rasterSheetID)
        {
            // Deletes a raster sheet by its ID alone.
            GetMapServer().DeleteRasterSheet(rasterSheetID);
        }

        /// <summary>
        /// 删除分幅表中的实体
        /// </summary>
        /// <param name="sheetEntry">分幅实体</param>  
        /// <param name="SystemID">系统ID</param>
        public void DeleteSheetEntryAndEntryLabelRelation(SheetEntry sheetEntry, EntryLabel entryLabel, string SystemID)
        {
            // Sends the entry, the label and the system ID for the relation removal.
            GetMapServer().DeleteSheetEntryAndEntryLabelRelation(sheetEntry, entryLabel, SystemID);
        }

        /// <summary>
        /// 删除分幅表中的实体
        /// </summary>
        /// <param name="sheetEntry">分幅实体</param>  
        /// <param name="SystemID">系统ID</param>
        public void DeleteSheetEntryAndMapRuleGroupRelation(SheetEntry sheetEntry, MapRuleGroup mapRuleGroup, string SystemID)
        {
            // Sends the entry, the rule group and the system ID for the relation removal.
            GetMapServer().DeleteSheetEntryAndMapRuleGroupRelation(sheetEntry, mapRuleGroup, SystemID);
        }



        /// <summary>
        /// 删除空间分幅
        /// </summary>
        /// <param name="Name">空间分幅ID</param>
        public void DeleteVectorSheet(string Name)
        {
            // The argument named Name is forwarded as the identifier for DeleteVectorSheet.
            GetMapServer().DeleteVectorSheet(Name);
        }

        /// <summary>
        ///得到所有的地图ID  
        /// </summary>
        /// <returns>地图ID列表</returns>
        public string[] GetAllMapID(string SystemID)
        {
            // Forwards to the server's GetAllMapIDBySystemID. Any exception becomes null, so a
            // failed call and a server null look the same.
            try
            {
                return GetMapServer().GetAllMapIDBySystemID(SystemID);
            }
            catch (System.Exception)
            {
                return null;
            }
        }


        /// <summary>
        /// 由图目录ID获取图目录范围
        /// </summary>
        /// <param name="catalogID"></param>
        /// <returns></returns>
        public Range GetCatalogRange(string CatalogID, string SysID)
        {
            // Returns the catalog's Range from the server with no conversion.
            return GetMapServer().GetCatalogRange(CatalogID, SysID);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="EntryID"></param>
        /// <returns></returns>
        public string GetCoordSystemIDByEntryID(string EntryID, string SystemID)
        {

            // Forwards the entry ID and system ID and returns the server's coordinate-system ID
            // string.
            return GetMapServer().GetCoordSystemIDByEntryID(EntryID, SystemID);
        }
        /// <summary>
        /// 根据实体ID得到关联的动态标注
        /// </summary>
        /// <param name="EntryID">实体ID</param>
        /// <returns>与指定实体相关联的动态标注</returns>
        public EntryLabel GetEntryLabelByEntryID(string EntryID, string SysID)
        {
            EntryLabel m_EntryLabel = null;
            // If the server call throws, the catch returns m_EntryLabel, which is still null
            // because the failed call never assigned it.
            try
            {
                m_EntryLabel = GetMapServer().GetEntryLabelByEntryID(EntryID, SysID);
            }
            catch
            {
                return m_EntryLabel;
            }
            return m_EntryLabel;
        }

        /// <summary>
        /// 根据地图ID查询地图
        /// </summary>
        /// <param name="MapID">地图ID</param>
        /// <returns>地图</returns>
        public Map GetMapByMapID(string MapID, string SysID)
        {
            // Calls GetMapByMapID with no exception handling. GetMapFullByMapID calls a different
            // server method and returns null on failure.
            return GetMapServer().GetMapByMapID(MapID, SysID);
        }

        /// <summary>
        /// 获取地图目录
        /// </summary>
        /// <returns>图目录集合</returns>
        public MapCatalog GetMapCatalog(string SysID)
        {
            // Returns one MapCatalog for the system; GetMapCatalogs returns a MapCatalogs
            // collection instead.
            return GetMapServer().GetMapCatalog(SysID);
        }


        /// <summary>
        /// 获取目录接口
        /// </summary>
        /// <param name="UserID">地图引擎的UserName:先获取内在的UserName,如内在的为NULL,则取用户的</param>
        /// <param name="IsOnlyRead">是否为只读</param>
        /// <returns>目录组</returns>
        public MapCatalogs GetMapCatalogs(string UserID, string SysID, bool DifferentRight, out int IsOnlyRead)
        {
            // IsOnlyRead comes back from the server as an int, not a bool, and DifferentRight is
            // forwarded as given.
            return GetMapServer().GetMapCatalogs(UserID, SysID, DifferentRight, out IsOnlyRead);
        }

        /// <summary>
        /// 获取地图目录
        /// </summary>
        /// <returns>图目录集合</returns>
        public MapCatalogs GetMapCatalogs(string UserID, string SysID, out int IsOnlyRead)
        {
            throw new Exception("需要修改和更换服务端的接口，更换后可以支持权限！");
        }

        /// <summary>
        /// 根据图目录ID查询图目录
        /// </summary>
        /// <param name="MapCataLogID">图目录ID</param>      
        /// <returns>图目录</returns>
        public MapCatalogs GetMapCataLogsByOwnerID(string MapCataLogID, string SysID)
        {
            MapCatalogs mapCatalog = null;
            // Any exception returns mapCatalog, which is still null at that point, so failure and
            // an empty server answer both reach the caller as null.
            try
            {
                mapCatalog = GetMapServer().GetMapCatalogsByOwnerID(MapCataLogID, SysID);
            }
            catch
            {
                return mapCatalog;
            }
            return mapCatalog;
        }

        /// <summary>
        ///  根据地图ID查询地图
        /// </summary>
        /// <param name="MapID">图ID</param>
        /// <param name="MapSystemID">地图系统ID</param>
        /// <returns>图</returns>
        public Map GetMapFullByMapID(string MapID, string MapSystemID)
        {
            Map map = null;
            // Exceptions are swallowed and the still-null map is returned, unlike GetMapByMapID.
            try
            {
                map = GetMapServer().GetMapFullByMapID(MapID, MapSystemID);
            }
            catch
            {
                return map;
            }
            return map;
        }

        /// <summary>
        ///  根据地图ID、版本查询地图
        /// </summary>
        /// <param name="MapID">图ID</param>
        /// <param name="MapSystemID">地图系统ID</param>
        /// <param name="Version">图版本号</param>
        /// <returns>图</returns>
        public DataTable GetMapFullByMapID(string MapID, string MapSystemID, string Version)
        {
            // The extra Version argument selects a server overload that returns a DataTable rather
            // than a Map.
            DataTable dt = null;
            // On exception dt is still null, and that null is what the caller gets.
            try
            {
                dt = GetMapServer().GetMapFullByMapID(MapID, MapSystemID, Version);
            }
            catch
            {
                return dt;
            }
            return dt;
        }

        /// <summary>
        /// 查询指定目录下的地图集合
        /// </summary>
        /// <param name="MapCatalogID">要查询图的目录ID</param>       
        /// <returns>图集合</returns>
        public Maps GetMapsByMapCatalogID(string MapCatalogID, string SysID)
        {
            Maps maps = null;
            // Exceptions are swallowed and the still-null maps value is returned.
            try
            {
                maps = GetMapServer().GetMapsByMapCatalogID(MapCatalogID, SysID);
            }
            catch
            {
                return maps;
            }
            return maps;
        }

        /// <summary>
        /// 根据分幅ID获取栅格或图像实体
        /// </summary>
        /// <param name="SheetID">分幅ID</param>
        /// <param name="SysID">系统ID</param>
        /// <returns></returns>
        public RasterEntries GetRasterEntriesBySheetID(string SheetID, string SysID)
        {
            // Forwards directly, with no exception handling, unlike GetVectorEntriesBySheetID.
            return GetMapServer().GetRasterEntriesBySheetID(SheetID, SysID);
        }


        /// <summary>
        ///  查询指定图ID对应的栅格图层
        /// </summary>
        /// <param name="MapID">图ID</param>
        /// <param name="SysID">系统ID</param>
        ///  <returns>分幅集合</returns>
        public Sheets GetRasterSheetsByMapID(string MapID, string SysID)
        {
            // Returns the raster sheets of the map as the server supplies them.
            return GetMapServer().GetRasterSheetsByMapID(MapID, SysID);
        }

        /// <summary>
        /// 根据SheetEntryID获取对应的规则组
        /// </summary>
        /// <param name="SheetEntryID">SheetEntryID</param>
        /// <param name="SysID">系统ID</param>
        /// <returns></returns>
        public MapRuleGroup GetSheetGroupBySheetEntry(string SheetEntryID, string SysID)
        {
            // Returns the rule group linked to the sheet entry; exceptions propagate.
            return GetMapServer().GetSheetGroupBySheetEntry(SheetEntryID, SysID);
        }

        /// <summary>
        /// 查询实体静态标注
        /// </summary>
        /// <param name="entryLabel">实体标注</param>
        /// <param name="SysID">系统ID</param>
        public void GetStaticLabelByEntryLabel(ref EntryLabel entryLabel, string SysID)
        {
            // entryLabel is passed by ref, so the server's assignment reaches the caller's
            // variable. Exceptions are swallowed, so the method returns normally even when the
            // label could not be loaded.
            try
            {
                GetMapServer().GetStaticLabelByEntryLabel(ref entryLabel, SysID);
            }
            catch
            {

            }
        }

        /// <summary>
        /// 根据矢量分幅ID获取分幅实体
        /// </summary>
        /// <param name="SheetID">矢量分幅ID</param>
        /// <param name="SysID">系统ID</param>
        /// <returns></returns>
        public SheetEntries GetVectorEntriesBySheetID(string SheetID, string SysID)
        {
            // Any exception becomes null; the raster counterpart above does not catch.
            try
            {
                return GetMapServer().GetVectorEntriesBySheetID(SheetID, SysID);
            }
            catch
            {
                return null;
            }
        }


        /// <summary>
        /// 查询指定图ID对应的矢量图层
        /// </summary>
        /// <param name="MapID">图ID</param>
        /// <param name="SysID">系统ID</param>
        ///  <returns>分幅集合</returns>
        public Sheets GetVectorSheetsByMapID(string MapID, string SysID)
        {
            // Vector counterpart of GetRasterSheetsByMapID, forwarded the same way.
            return GetMapServer().GetVectorSheetsByMapID(MapID, SysID);
        }

        /// <summary>
        /// 更新地图
        /// </summary>
        /// <param name="Map">地图实体</param>
        public void UpdateMap(Map map)
        {
            // Sends the map entity unchanged; no system ID is passed.
            GetMapServer().UpdateMap(map);
        }

        /// <summary>
        /// 更新图层区域和栅格图层关系
        /// </summary>
        /// <param name="map">图</param>
        /// <param name="rasterSheet">栅格图层实体</param>
        public void UpdateMapAndRasterSheetRelation(Map map, RasterSheet rasterSheet, string SystemID)
        {
            // Sends the map, the raster sheet and the system ID for the relation update.
            GetMapServer().UpdateMapAndRasterSheetRelation(map, rasterSheet, SystemID);
        }

        /// <summary>
        /// 更新图层区域和矢量图层关系
        /// </summary>
        /// <param name="map">图</param>
        /// <param name="sheet">矢量图层实体</param>
        public void UpdateMapAndSpatialSheetRelation(Map map, SpatialSheet sheet, string SystemID)
        {
            // Sends the map, the spatial sheet and the system ID for the relation update.
            GetMapServer().UpdateMapAndSpatialSheetRelation(map, sheet, SystemID);
        }

        /// <summary>
        /// 更新栅格图层
        /// </summary>
        /// <param name="rasterSheet">栅格图层实体</param>
        public void UpdateRasterSheet(RasterSheet rasterSheet)
        {
            // Sends the RasterSheet entity unchanged.
            GetMapServer().UpdateRasterSheet(rasterSheet);
        }

        /// <summary>
        /// 更新分幅表中的实体
        /// </summary>
        /// <param name="sheetEntry">分幅实体</param>
        public void UpdateSheetEntryAndEntryLabelRelation(SheetEntry sheetEntry,
            EntryLabel entryLabel, string SystemID)
        {
            // Sends the entry, the label and the system ID unchanged.
            GetMapServer().UpdateSheetEntryAndEntryLabelRelation(sheetEntry, entryLabel, SystemID);
        }

        /// <summary>
        /// 更新分幅表中的实体
        /// </summary>
        /// <param name="sheetEntry">分幅实体</param>
        public void UpdateSheetEntryAndMapRuleGroupRelation(SheetEntry sheetEntry,

            MapRuleGroup mapRuleGroup,
            string SystemID)
        {
            // Sends the entry, the rule group and the system ID unchanged.
            GetMapServer().UpdateSheetEntryAndMapRuleGroupRelation(sheetEntry, mapRuleGroup, SystemID);
        }

        /// <summary>
        /// 更新空间分幅
        /// </summary>
        /// <param name="spatialSheet">空间分幅实体</param>
        public void UpdateVectorSheet(SpatialSheet spatialSheet)
        {
            // Sends the SpatialSheet entity unchanged.
            GetMapServer().UpdateVectorSheet(spatialSheet);
        }

        #endregion

        #region 元类服务端接口处理

        /// <summary>
        /// 创建MetaClassServerInterface
        /// </summary>
        /// <returns></returns>
        private TALDANEX.Server.SubServers.MetaClassServerInterface GetMetaClassServerInterface()
        {
            // Resolves the meta-class service per call by its interface type.
            return (TALDANEX.Server.SubServers.MetaClassServerInterface)m_Connection.GetServer(typeof(TALDANEX.Server.SubServers.MetaClassServerInterface));
        }

        /// <summary>
        /// 根据系统ID获取连接字符串
        /// </summary>
        /// <param name="SysID"></param>
        /// <returns></returns>
        public string GetConnectionString(string SysID)
        {
            // Returns the server's connection string for SysID to the caller unchanged.
            return GetMetaClassServerInterface().GetConnectionString(SysID);

        }

        /// <summary>
        /// 查询元类
        /// </summary>
        /// <returns>A meta class.</returns>
        public MetaClasses GetMetaClasses()
        {
            // The parameterless form; GetMetaClassesBySysID below narrows the result to one
            // system.
            return GetMetaClassServerInterface().GetMetaClasses();
        }

        /// <summary>
        /// 查询元类
        /// </summary>
        /// <returns>A meta class.</returns>
        public MetaClasses GetMetaClassesBySysID(string SysID)
        {
            // Forwards the system ID and returns the server's MetaClasses.
            return GetMetaClassServerInterface().GetMetaClassesBySysID(SysID);
        }

        /// <summary>
        /// 通过表名得到特征类名称
        /// </summary>
        /// <param name="tablename">表名</param>
        /// <returns></returns>
        public string GetMetaClassNameByTablename(string tablename,string sysID)
        {
            // Maps a table name within a system to its meta-class name, with both strings
            // forwarded unchanged.
            return GetMetaClassServerInterface().GetMetaClassNameByTablename(tablename,sysID);
        }
        #endregion
        #region 网络相关查询

        /// <summary>
        /// 创建NetworkServer
        /// </summary>
        /// <returns></returns>
        private TALDANEX.Server.SubServers.INetworkServer GetINetworkServer()
        {
            // Resolves the network analysis service per call.
            return (TALDANEX.Server.SubServers.INetworkServer)m_Connection.GetServer(typeof(TALDANEX.Server.SubServers.INetworkServer));
        }

        /// <summary>
        /// 查找相关上游，显示相关下游
        /// </summary>
        /// <param name="FrommetaClassName">元类名</param>
        /// <param name="FromfeatureID">要素ID</param>
        /// <param name="ReturnFeature">要返回元类列表（如果为null或者空时则返回全部）</param>
        /// <returns></returns>
        public object[,] FindAllFromOne(string FrommetaClassName, string FromfeatureID, string[] ReturnFeature, string SystemID)
        {
            // Starts from one feature named by its meta-class name and feature ID. ReturnFeature
            // is forwarded as given, null included, and the result is the server's two-dimensional
            // array.
            return GetINetworkServer().FindAllFromOne(FrommetaClassName, FromfeatureID, ReturnFeature, SystemID);
        }

        /// <summary>
        /// 查找相关下游，显示相关上游
        /// </summary>
        /// <param name="metaClassName">元类名</param>
        /// <param name="featureID">要素ID</param>
        /// <param name="ReturnFeature">要返回元类列表（如果为null或者空时则返回全部）</param>
        /// <returns></returns>
        public object[,] FindAllToOne(string metaClassName, string featureID, string[] ReturnFeature, string SystemID)
        {
            // Takes the same arguments as FindAllFromOne but calls the server's FindAllToOne.
            return GetINetworkServer().FindAllToOne(metaClassName, featureID, ReturnFeature, SystemID);
        }

        /// <summary>
        /// 获取系统网络元类拓扑关系描述表
        /// </summary>
        /// <returns></returns>
        public object[,] GetAllRelation(string SystemID)
        {
            // Returns the server's relation table as a two-dimensional array.
            return GetINetworkServer().GetAllRelation(SystemID);
        }

        /// <summary>
        /// 寻找最近最短路经（一对一）
        /// </summary>
        /// <param name="FromMetaClassName">从头节点要素元类名</param>
        /// <param name="FromFeatureID">要素ID</param>
        /// <param name="ToMetaClassName">目标要素元类名</param>
        /// <param name="ToFeatureID">目标ID</param>
        /// <returns>从头节点到目标节点的线元类数据</returns>
        public object[,] NearestPathFinderFindOneToOne(string FromMetaClassName, string FromFeatureID, string ToMetaClassName, string ToFeatureID, string SystemID)
        {
            // The overload without a weight. Both endpoints are given as a meta-class name and a
            // feature ID.
            return GetINetworkServer().NearestPathFinderFindOneToOne(FromMetaClassName, FromFeatureID, ToMetaClassName, ToFeatureID, SystemID);

        }

        /// <summary>
        /// 寻找最近最短路经（一对一）
        /// </summary>
        /// <param name="FromMetaClassName">从头节点要素元类名</param>
        /// <param name="FromFeatureID">开始节点的要素ID</param>
        /// <param name="ToMetaClassName">目标要素元类名</param>
        /// <param name="ToFeatureID">结束节点的要素ID</param>
        /// <param name="WeightID">权重ID，即对于权重计算的公式定义ID</param>
        /// <returns>从头节点到目标节点的线元类数据</returns>
        public object[,] NearestPathFinderFindOneToOne(string FromMetaClassName, string FromFeatureID, string ToMetaClassName, string ToFeatureID, string WeightID, string SystemID)
        {
            // Adds WeightID, which the server receives to pick a weight definition; otherwise it
            // matches the overload above.
            return GetINetworkServer().NearestPathFinderFindOneToOne(FromMetaClassName, FromFeatureID, ToMetaClassName, ToFeatureID, WeightID, SystemID);

        }
        #endregion

        #region 配置信息数据

        /// <summary>
        /// 创建RasterizeClassServer
        /// </summary>
        /// <returns></returns>
        private TALDANEX.Server.SubServers.IRasterizeClassServer GetRasterizeClassServer()
        {
            // Resolves the rasterize service per call.
            return (TALDANEX.Server.SubServers.IRasterizeClassServer)m_Connection.GetServer(typeof(TALDANEX.Server.SubServers.IRasterizeClassServer));
        }

        /// <summary>
        /// 取消任务
        /// </summary>
        /// <param name="taskID">任务ID</param>
        public void CancelTask(string taskID)
        {
            // Cancelling is forwarded as RemoveRasterizeTask; there is no separate cancel call on
            // the server.
            GetRasterizeClassServer().RemoveRasterizeTask(taskID);
        }

        /// <summary>
        /// 清空所有的配图任务日志
        /// </summary>
        public void ClearRasterizeAllLogs()
        {
            // Takes no arguments and forwards the clear request as is.
            GetRasterizeClassServer().ClearRasterizeAllLogs();
        }

        /// <summary>
        /// 根据数据模型ID,清除该数据模型下的所有日志
        /// </summary>
        /// <param name="modelID">数据模型ID</param>
        public void ClearRasterizeLog(string modelID)
        {
            // Clears only the logs of one data model.
            GetRasterizeClassServer().ClearRasterizeLog(modelID);
        }

        /// <summary>
        /// 创建一个配图日志
        /// </summary>
        /// <param name="log">配图日志对象</param>
        public void CreateRasterizeLog(RasterizeLog log)
        {
            // Sends the RasterizeLog object unchanged.
            GetRasterizeClassServer().CreateRasterizeLog(log);
        }

        /// <summary>
        /// 创建一个配图任务
        /// </summary>
        /// <param name="entityobj">配图的实体对象</param>
        /// <param name="dommodel">配图的DOM模型</param>
        /// <param name="range">配图的区域范围</param>
        public void CreateRasterizeTask(TALDANEX.Entities.BaseEntityClass.EntityObject entityobj, DOMModel dommodel, Range range,string sysID)
        {
            // sysID is the only system identifier among the rasterize members. The entity, the DOM
            // model and the range are sent as given.
            GetRasterizeClassServer().CreateRasterizeTask(entityobj, dommodel, (Range)range, sysID);
        }

        /// <summary>
        /// 暂停
        /// </summary>
        /// <param name="TaskID"></param>
        public void PauseRasterizeTask(string TaskID)
        {
            // Forwards the task ID to PauseRasterizeTask; compare CancelTask, which removes the
            // task.
            GetRasterizeClassServer().PauseRasterizeTask(TaskID);
        }

        /// <summary>
        /// 查询系统所有的系统日志
        /// </summary>
        /// <returns></returns>
        public RasterizeLog[] QueryRasterizeAllLogs()
        {
            // Returns all logs from the server, without exception handling.
            return GetRasterizeClassServer().QueryRasterizeAllLogs();
        }

        /// <summary>
        /// 查询系统中所有的配图任务
        /// </summary>
        /// <returns></returns>
        public RasterizeTask[] QueryRasterizeAllTasks()
        {
            RasterizeTask[] tasks;
            // Any exception becomes null, unlike QueryRasterizeAllLogs above.
            try
            {
                tasks = GetRasterizeClassServer().QueryRasterizeAllTasks();
            }
            catch
            {
                return null;
            }
            return tasks;
        }

        /// <summary>
        /// 查询日志
        /// </summary>
        /// <param name="NewTime"></param>
        /// <param name="ModelID"></param>
        /// <param name="Count"></param>
        /// <returns></returns>
        public RasterizeLog[] QueryRasterizeLog(string NewTime, string ModelID, int Count)
        {
            // NewTime is a string, not a DateTime, and Count an int; both go through unparsed.
            return GetRasterizeClassServer().QueryRasterizeLog(NewTime, ModelID, Count);
        }

        /// <summary>
        /// 查询单个配图任务
        /// </summary>
        /// <param name="taskID">配图任务的ID</param>
        /// <returns>满足要求的配图任务对象;</returns>
        public RasterizeTask QueryRasterizeTask(string taskID)
        {
            // Returns the server's RasterizeTask for the ID.
            return GetRasterizeClassServer().QueryRasterizeTask(taskID);
        }

        /// <summary>
        /// 启动配图任务
        /// </summary>
        /// <param name="taskID"></param>
        public void StartUpRasterizeTask(string taskID)
        {
            // Forwards the task ID to StartUpRasterizeTask.
            GetRasterizeClassServer().StartUpRasterizeTask(taskID);
        }

        /// <summary>
        /// 更新配图任务参数
        /// </summary>
        /// <param name="TaskID">任务ID</param>
        /// <param name="Level">比例尺</param>
        /// <param name="Row">行号</param>
        /// <param name="Col">列号</param>
        /// <param name="Percent">百分比</param>
        /// <param name="StartTime">开始时间</param>
        /// <param name="Runtime">运行时间</param>
        /// <param name="SpareTime">结束时间</param>
        public void UpdateRasterizeTaskPara(string TaskID, int Level, int Row, int Col, double Percent, DateTime StartTime, string Runtime, string SpareTime)
        {
            // Progress values are forwarded as given: Percent as a double, StartTime as a
            // DateTime, Runtime and SpareTime as strings.
            GetRasterizeClassServer().UpdateRasterizeTaskPara(TaskID, Level, Row, Col, Percent, StartTime, Runtime, SpareTime);
        }
        #endregion

        #region 一体化SDB数据操作
        /// <summary>
        /// 创建SDBDataLoadServer
        /// </summary>
        /// <returns></returns>
        private TALDANEX.Server.SubServers.ISDBLoadDataServer GetSDBDataLoadServer()
        {
            // Resolves the SDB load service per call.
            return (TALDANEX.Server.SubServers.ISDBLoadDataServer)m_Connection.GetServer(typeof(TALDANEX.Server.SubServers.ISDBLoadDataServer));
        }

        /// <summary>
        /// 获取要素
        /// </summary>
        /// <param name="MetaClassName">元类名</param>
        /// <param name="WhereClause">查询条件</param>
        /// <param name="xLow">经度坐标</param>
        /// <param name="yLow">纬度坐标</param>
        /// <param name="xHigh">经度坐标</param>
        /// <param name="yHigh">纬度坐标</param>
        /// <returns></returns>
        public Features GetFeaturesByViewRange(string SysID, string MetaClassName, string WhereClause, double xLow, double yLow, double xHigh, double yHigh)
        {
            // The view rectangle is given by its low and high corners. Nothing here checks or
            // swaps them when a low value exceeds a high value.
            return GetSDBDataLoadServer().GetFeaturesByViewRange(SysID, MetaClassName, WhereClause, xLow, yLow, xHigh, yHigh);
        }
        /// <summary>
        /// 得到历史数据所有的ToBeDel数据
        /// </summary>
        /// <param name="SysID"></param>
        /// <param name="entryID"></param>
        /// <param name="level"></param>
        /// <param name="row"></param>
        /// <param name="col"></param>
        /// <returns></returns>
        public byte[] GetSheetEntryData(string SysID, string entryID, int[] level, int[] row, int[] col, ref System.Collections.Hashtable hashTable)
        {
            // hashTable is ref on this method but out on the server call, so the server never
            // reads the table the caller passes in and replaces it with its own.
            return GetSDBDataLoadServer().GetSheetEntryData(SysID, entryID, level, row, col, out hashTable);
        }
        /// <summary>
        /// 根据实体ID，系统ID得到一个实体格网。
        /// </summary>
        /// <param name="SysID">系统ID</param>
        /// <param name="entryID">实体ID</param>
        /// <returns>返回一个格网</returns>
        public Grid GetGridByEntrySysID(string SysID, string entryID)
        {
            // Casts the server's object result to Grid, so a result of another type throws
            // InvalidCastException here. GetGridByEntrySysID1 below returns the same result
            // without the cast.
            return (Grid)GetSDBDataLoadServer().GetGridByEntrySysID(SysID, entryID);
        }

        public object GetGridByEntrySysID1(string SysID, string entryID)
        {
           // Returns the server's result as a plain object, leaving any cast to the caller.
           return GetSDBDataLoadServer().GetGridByEntrySysID(SysID, entryID);
        }
        /// <summary>
        /// 根据矢量分幅ID获取格子数据
        /// </summary>
        /// <param name="XLow">经度小值</param>
        /// <param name="YLow">纬度小值</param>
        /// <param name="XHigh">经度大值</param>
        /// <param name="YHigh">纬度大值</param>
        /// <param name="SysID">系统ID</param>
        /// <param name="EntryID">实体ID</param>
        /// <returns>返回一个Object[,]对象</returns>
        public object[,] GetGridDataBySheetEntry(out double XLow, out double YLow, out double XHigh, out double YHigh, string SysID, string EntryID)
        {
            // The bounds of the entry's data come back through four out doubles that the server
            // fills, alongside the returned grid array.
            return GetSDBDataLoadServer().GetGridDataBySheetEntry(out XLow, out YLow, out XHigh, out YHigh, SysID, EntryID);
        }
        /// <summary>
        /// 获取指定版本的格子
        /// </summary>
        /// <param name="XLow"></param>
        /// <param name="YLow"></param>
        /// <param name="XHigh"></param>
        /// <param name="YHigh"></param>
        /// <param name="SysID"></param>
        /// <param name="EntryID"></param>
        /// <param name="version"></param>
        /// <returns></returns>
        public object[,] GetGridDataBySheetEntry(out double XLow, out double YLow, out double XHigh, out double YHigh, string SysID, string EntryID, int version)
        {
            // Despite its name, this overload forwards to the server's versioned
            // GetGridByEntrySysID; the version argument selects it.
            return GetSDBDataLoadServer().GetGridByEntrySysID(out XLow, out YLow, out XHigh, out YHigh, SysID, EntryID, version);
        }

        /// <summary>
        /// 从指定实体中取出范围查询
        /// </summary>
        /// <param name="CoordID">坐标系统ID</param>
        /// <param name="EntryID">实体ID</param>
        /// <returns>返回实体要素</returns>
        public object[,] GetSDBCellByRange(string CoordID, string EntryID, double XLow, double YLow, double XHigh, double YHigh)
        {
            // Forwards to GetCellsByRangeSever, with the rectangle passed as given.
            return GetSDBDataLoadServer().GetCellsByRangeSever(CoordID, EntryID, XLow, YLow, XHigh, YHigh);
        }



        /// <summary>
        /// 查询指定实体，比例尺，行，列的数据
        /// </summary>
        /// <param name="CoordID">坐标系统ID</param>
        /// <param name="EntryID">实体ID</param>
        /// <param name="level">比例尺的层次值</param>
        /// <param name="Row">行号</param>
        /// <param name="Col">列号</param>
        /// <returns>查询得到的实体数据</returns>
        public byte[] GetVectorCellData(string CoordID, string EntryID, int level, int Row, int Col)
        {
            // Any exception becomes null, so a missing cell and a failed call look the same.
            try
            {
                return GetSDBDataLoadServer().GetCellDataSever(CoordID, EntryID, level, Row, Col);
            }
            catch
            {
                return null;
            }
        }
        /// <summary>
        /// 查询指定实体，比例尺，行，列的数据
        /// </summary>
        /// <param name="CoordID">坐标系统ID</param>
        /// <param name="EntryID">实体ID</param>
        /// <param name="level">比例尺的层次值</param>
        /// <param name="Row">行号</param>
        /// <param name="Col">列号</param>
        /// <param name="version">版本</param>
        /// <returns>查询得到的实体数据</returns>
        public byte[] GetVectorCellData(string CoordID, string EntryID, int level, int Row, int Col, int version)
        {
            // Versioned form of the method above, with the same null result on any exception.
            try
            {
                return GetSDBDataLoadServer().GetCellDataSever(CoordID, EntryID, level, Row, Col, version);
            }
            catch
            {
                return null;
            }
        }
        #endregion

        #region 空间计算类
        /// <summary>
        /// 创建SpatialCalculate
        /// </summary>
        /// <returns></returns>
        private TALDANEX.Server.SubServers.ISpatialAnalyse GetSpatialCalculateServer()
        {
            // Resolves the spatial analysis service per call. Both geometry calculations in this
            // region use it.
            return (TALDANEX.Server.SubServers.ISpatialAnalyse)m_Connection.GetServer(typeof(TALDANEX.Server.SubServers.ISpatialAnalyse));
        }

        /// <summary>
        /// 空间缓冲计算
        /// </summary>
        /// <param name="geometry">几何对象</param>
        /// <param name="bufferOptionEnum">缓冲选项</param>
        /// <param name="bufferTypeEnum">缓冲类型</param>
        /// <param name="distance">缓冲距离</param>
        /// <returns></returns>
        public Geometry BufferAnalysis(Geometry geometry, BufferOptionEnum bufferOptionEnum, BufferTypeEnum bufferTypeEnum, double distance)
        {
            try
            {
                // The server returns the buffered shape as serialised bytes, not as a Geometry
                // object.
                byte[] b = GetSpatialCalculateServer().SpatialBuffer((Geometry)geometry, bufferOptionEnum, bufferTypeEnum, distance);
                MemoryStream ms = new MemoryStream();
                // Writing leaves the stream position at the end, so the Seek below is needed;
                // without it LoadGeometry would start reading after the data.
                ms.Write(b, 0, b.Length);
                ms.Seek(0, SeekOrigin.Begin);


                // GeometryFactory rebuilds the Geometry from the stream.
                GeometryFactory gf = new GeometryFactory();
                Geometry g = gf.LoadGeometry(ms);
                return g;
            }
            catch (Exception e)
            {
                // Rethrows as a plain Exception carrying only the original message, so the caller
                // sees neither the original exception type nor its stack trace.
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        ///  空间计算
        /// </summary>
        /// <param name="g1">几何要素1</param>
        /// <param name="g2">几何要素2</param>
        /// <param name="spetialOperatorEnum">空间计算类型</param>
        /// <returns></returns>
        public Geometry SpatialCalculate(Geometry g1, Geometry g2, SpatialOperatorEnum2 spetialOperatorEnum)
        {
            try
            {
                // Same flow as BufferAnalysis: the server computes the result from both geometries
                // and returns bytes, which are loaded back into a Geometry.
                byte[] b = GetSpatialCalculateServer().SpatialCalculate((Geometry)g1, (Geometry)g2, spetialOperatorEnum);
                MemoryStream ms = new MemoryStream();
                ms.Write(b, 0, b.Length);
                // Rewinds after the write so LoadGeometry reads from the first byte.
                ms.Seek(0, SeekOrigin.Begin);


                GeometryFactory gf = new GeometryFactory();
                Geometry g = gf.LoadGeometry(ms);
                return g;
            }
            catch (Exception e)
            {
                // As in BufferAnalysis, only the message survives into the new Exception.
                throw new Exception(e.Message);
            }
        }




        #endregion

        #region 空间数据操作

        /// <summary>
        /// 创建SpatialDataServer
        /// </summary>
        /// <returns></returns>
        private TALDANEX.Server.SubServers.ISpatialDataServer GetSpatialDataServer()
        {
            // Resolves the spatial data service per call.
            return (TALDANEX.Server.SubServers.ISpatialDataServer)m_Connection.GetServer(typeof(TALDANEX.Server.SubServers.ISpatialDataServer));
        }


        /// <summary>
        /// 根据条件搜索
        /// </summary>
        /// <param name="MetaClassName">元类文件名</param>
        /// <param name="condition">查询条件</param>
        /// <param name="systemID">系统ID</param>
        /// <param name="ViewCoordSystemID">视图的坐标系</param>
        /// <returns>请求结果</returns>
        public Features SearchFeaturByCondition(string MetaClassName, Condition condition, string systemID, string ViewCoordSystemID)
        {
            // Fetches the feature class's coordinate-system data string first. An empty string
            // means no coordinate system is known, which, as traced below, turns reprojection off.
            string myString = QueryCoordSystemByFeatureClassName(MetaClassName, systemID);// 查询要素类的坐标系统数据
            CoordSystem.CoordSystem myCoordSystem = null;
            CoordSystem.CoordSystem myShowCoordSystem = null;   // 显示坐标系统
            try
            {
                // Only a non-empty string builds myCoordSystem. With string.Empty it stays null,
                // the view system is never loaded, and features come back in their stored
                // coordinates.
                if (myString != string.Empty)
                {
                    myCoordSystem = new CoordSystem.CoordSystem();
                    myCoordSystem.Data = myString;
                }
            }
            catch (Exception e)
            {
                // Wraps the failure with the feature class name and the full exception text, and
                // stops before any search is sent.
                throw new Exception("查询特征类" + MetaClassName + "坐标系统失败，详细原因如下:" + e.ToString());
            }
            // The view system is loaded only when the source system is known, since a transform
            // needs both ends.
            if (myCoordSystem != null)
            {
                try
                {
                    myShowCoordSystem = new CoordSystem.CoordSystem();
                    myShowCoordSystem.Data = QueryCoordSysData(ViewCoordSystemID);
                }
                catch
                {
                    myShowCoordSystem = null;
                    // A failed view lookup is fatal here and throws with the view ID, whereas the
                    // five-argument overload carries on untransformed.
                    throw new Exception("查询坐标系统ID " + ViewCoordSystemID + " 失败");
                }
            }

            ConditionConvert conditionConvert = new ConditionConvert();
            // Renders the condition to where-clause text and writes it back into
            // condition.WhereClause before sending, so this call changes the caller's Condition
            // object.
            condition.WhereClause = conditionConvert.ConditionToString(condition);

            //如果接口方法没有对应的实现类则返回null
            byte[] obj = GetSpatialDataServer().SearchFeaturByCondition(MetaClassName, condition, systemID);
            // Created before the check so that a null byte array from the server gives an empty
            // Features rather than null.
            Features features = new Features();
            if (obj != null)
            {
                lock (features)
                {
                    // A MemoryStream built over an array starts at position 0, so LoadFromStream
                    // reads from the first byte without a Seek.
                    MemoryStream ms = new MemoryStream(obj);
                    features.LoadFromStream(ms);
                }

            }

            // Reprojection runs only when a view system exists, at least one feature came back and
            // Equals reports the two systems as different. myCoordSystem is non-null whenever
            // myShowCoordSystem is, because the latter is only created inside the branch that
            // needs the former.
            if (myShowCoordSystem != null && features != null && features.Count > 0 && !myShowCoordSystem.Equals(myCoordSystem))
            {
                for (int i = 0; i < features.Count; i++)
                {
                    // The value returned by Transform is not assigned, so the conversion relies on
                    // it updating each geometry it is given.
                    myCoordSystem.Transform(((Feature)features[i]).Geometry, myShowCoordSystem); // 根据要素实际的空间坐标系统对视图进行空间坐标转换
                }
            }
            return features;
        }

        /// <summary>
        ///  查询几何范围
        /// </summary>
        /// <param name="systemID">系统ID</param>
        /// <param name="condition">查询条件</param>
        /// <param name="ObjectID">要素的ID</param>
        /// <returns>请求结果</returns>
        public Geometry GettingRangetByCondition(string systemID, Condition condition, string ObjectID)
        {
            // Returns a Geometry directly from the server; no bytes are deserialised here.
            return GetSpatialDataServer().GettingRangetByCondition(systemID, condition, ObjectID);
        }


        /// <summary>
        /// 查询几何缓冲区
        /// </summary>
        /// <param name="geom">几何体</param>
        /// <param name="dist">缓冲距离</param>
        /// <returns>请求结果</returns>
        public Geometry SearchGeometryByBuffer(Geometry geom, int dist)
        {
            // dist is an int here, whereas BufferAnalysis takes a double distance and deserialises
            // bytes; this call returns a Geometry directly.
            return GetSpatialDataServer().SearchGeometryByBuffer((Geometry)geom, dist);
        }


        /// <summary>
        /// 查询几何空间计算结果
        /// </summary>
        /// <param name="geom1">几何体1</param>
        /// <param name="geom2">几何体2</param>
        /// <param name="geometricFunction">计算类型</param>
        /// <returns></returns>
        public Geometry SearchGeometryByGeometricFunction(Geometry geom1, Geometry geom2, GeometricFunction geometricFunction)
        {
            // Sends both geometries and the GeometricFunction and returns the server's Geometry
            // unchanged.
            return GetSpatialDataServer().SearchGeometryByGeometricFunction((Geometry)geom1, (Geometry)geom2, geometricFunction);
        }
        #endregion

        #region 空间数据存储类
        /// <summary>
        /// 创建SpatialDataStorage
        /// </summary>
        /// <returns></returns>
        private TALDANEX.Server.SubServers.ISpatialDataStorage GetSpatialDataStorageServer()
        {
            // Resolves the spatial storage service per call.
            return (TALDANEX.Server.SubServers.ISpatialDataStorage)m_Connection.GetServer(typeof(TALDANEX.Server.SubServers.ISpatialDataStorage));
        }
        /// <summary>
        /// 增加要素(要素类)
        /// </summary>
        /// <param name="feature">要素</param>
        /// <param name="SystemID">要素所在的系统编号</param>
        public void AddFeature(Feature feature, string SystemID)
        {
            // This two-argument AddFeature goes to spatial storage. The one-argument AddFeature in
            // the WebEx region goes to a different service.
            GetSpatialDataStorageServer().AddFeature((Feature)feature, SystemID);
        }

        /// <summary>
        /// 增加要素(要素类)列表
        /// </summary>
        /// <param name="FeatureClassName">要素类型名称</param>
        /// <param name="features">要素列表</param>
        /// <param name="SystemID">要素所在的系统编号</param>
        public void AddFeatures(string FeatureClassName, Features features, string SystemID)
        {
            // Argument order picks the service: (string, Features, string) reaches spatial
            // storage, while AddFeatures(Features, string, string) and AddFeatures(Features,
            // string) reach the network data service.
            GetSpatialDataStorageServer().AddFeatures(FeatureClassName, (Features)features, SystemID);
        }

        /// <summary>
        /// 删除要素(要素类)
        /// </summary>
        /// <param name="MetaClassName">要素类型名称</param>
        /// <param name="ObjectID">要素ID</param>
        /// <param name="SystemID">要素所在的系统编号</param>
        public void RemoveFeature(string MetaClassName, string ObjectID, string SystemID)
        {
            // Removes one feature by meta-class name and object ID within the system.
            GetSpatialDataStorageServer().RemoveFeature(MetaClassName, ObjectID, SystemID);
        }

        /// <summary>
        /// 修改要素(要素类)
        /// </summary>
        /// <param name="FeatureSource">源要素对象</param>
        /// <param name="FeatureTarget">更新后的要素对象</param>
        /// <param name="SystemID">要素所在的系统编号</param>
        public void UpdateFeature(Feature featureSource, Feature featureTarget, string SystemID)
        {
        }

        #endregion

        #region 符号库操作
        /// <summary>
        /// 创建SymbolServer
        /// </summary>
        /// <returns></returns>
        private TALDANEX.Server.SubServers.ISymbolServer GetSymbolServer()
        {
            // Resolves the symbol service per call.
            return (TALDANEX.Server.SubServers.ISymbolServer)m_Connection.GetServer(typeof(TALDANEX.Server.SubServers.ISymbolServer));
        }

        /// <summary>
        /// 增加符号
        /// </summary>
        /// <param name="symbol">符号对象</param>
        public void AddSymbol(Symbol symbol, string SystemID)
        {
            // Unlike the line-style members, adding, deleting and updating symbols all send a
            // system ID.
            GetSymbolServer().AddSymbol(symbol, SystemID);
        }
        /// <summary>
        ///  删除对应ID的符号
        /// </summary>
        /// <param name="SymbolID">符号ID</param>
        public void DeleteSymbol(string SymbolID, string SystemID)
        {
            // Deletes by symbol ID within the given system.
            GetSymbolServer().DeleteSymbol(SymbolID, SystemID);

        }
        /// <summary>
        /// 获取对应名字的符号
        /// </summary>
        /// <param name="Name">符号名字</param>
        /// <returns>符号</returns>
        public Symbol GetSymbolByName(string Name, string SystemID)
        {
            // Returns the single Symbol for the name; GetSymbolsByName below returns a collection.
            return GetSymbolServer().GetSymbolByName(Name, SystemID);
        }
        /// <summary>
        /// 获取所有符号名字
        /// </summary>
        /// <returns>符号名字列表</returns>
        public string[] GetSymbolNames(string SysID)
        {
            // Returns the server's array of symbol names.
            return GetSymbolServer().GetSymbolNames(SysID);
        }
        /// <summary>
        /// 获取全部符号
        /// </summary>
        /// <returns>符号列表</returns>
        public Symbols GetSymbols(string SysID)
        {
            // Returns the full Symbols collection for the system.
            return GetSymbolServer().GetSymbols(SysID);

        }

        /// <summary>
        /// 获取指定名字的符号
        /// </summary>
        /// <param name="Name">符号名字</param>
        /// <returns>符号列表</returns>
        public Symbols GetSymbolsByName(string Name, string SysID)
        {
            // Collection form of the name lookup, forwarded unchanged.
            return GetSymbolServer().GetSymbolsByName(Name, SysID);

        }
        /// <summary>
        /// 修改符号
        /// </summary>
        /// <param name="symbol">符号对象</param>
        public void UpdateSymbol(Symbol symbol, string SystemID)
        {
            // Sends the modified Symbol with its system ID.
            GetSymbolServer().UpdateSymbol(symbol, SystemID);
        }

        #endregion

        #region 油井管理

        /// <summary>
        /// 创建WebExServer
        /// </summary>
        /// <returns></returns>
        private TALDANEX.Server.SubServers.IWebExServer GetWebExServer()
        {
            // Resolves the WebEx service per call. This is the largest group of members.
            return (TALDANEX.Server.SubServers.IWebExServer)m_Connection.GetServer(typeof(TALDANEX.Server.SubServers.IWebExServer));
        }

        /// <summary>
        /// 根据要素对象增加油井要素
        /// </summary>
        /// <param name="Value">要素属性</param>
        public void AddFeature(Feature Value)
        {
            // Sends the feature to the WebEx service's AddFeature. AddFeature(Feature, string)
            // uses spatial storage instead.
            GetWebExServer().AddFeature((Feature)Value);
        }


        /// <summary>
        /// 根据要素ID，删除要素对象
        /// </summary>
        /// <param name="FeatureID"></param>
        public void DeleteFeature(string FeatureID)
        {
            // Deletes by feature ID alone, with no system ID.
            GetWebExServer().DeleteFeature(FeatureID);
        }
        /// <summary>
        /// 执行数据表关键字，查询返回结果集
        /// </summary>
        /// <param name="DSKeyID">数据表关键字ID</param>
        /// <param name="SystemID">系统ID</param>
        /// <returns>表的中的记录</returns>
        public DataTable ExecuteDSKey(string DSKeyID, string SystemID)
        {
            // Runs a stored data-key query on the server by its ID and returns the resulting
            // table.
            return GetWebExServer().ExecuteDSKey(DSKeyID, SystemID);
        }

        /// <summary>
        /// 执行SQL查询语句，返回记录集
        /// </summary>
        /// <param name="sql">要执行的SQL语句</param>
        /// <param name="SystemID">系统ID</param>
        /// <returns>查询到的记录集</returns>

        public DataTable ExcuteSQL(string sql, string SystemID)
        {
            // The SQL text goes verbatim to the WebEx service with the system ID; nothing here
            // builds or inspects it. QueryDataBySQL sends SQL to the network data service instead.
            return GetWebExServer().ExcuteSQL(sql, SystemID);
        }

        /// <summary>
        /// 查询所有的专题图接边
        /// </summary>
        /// <returns>专题图接边的结果集</returns>
        public SpecialtySplices GetAllSpecialtySplice(string SystemID)
        {
            // Returns all SpecialtySplices for the system.
            return GetWebExServer().GetAllSpecialtySplice(SystemID);
        }

        /// <summary>
        /// 查询要素类下所有的功能查询项
        /// </summary>
        /// <param name="Value"></param>
        /// <returns></returns>
        public ElementActions GetElementAction(Feature Value, string SysID)
        {
            // Returns the ElementActions the server reports for the feature.
            return GetWebExServer().GetElementAction((Feature)Value, SysID);
        }

        /// <summary>
        /// 获取要素的信息
        /// </summary>
        /// <param name="feature">对象</param>
        ///  <param name="SysID">系统ID</param>
        /// <returns>信息</returns>
        public string GetFeatureInfo(Feature feature, string SysID)
        {
            // The two GetFeatureInfo overloads differ only in the third string argument: this one
            // returns a string, the one below a DataTable.
            string strHtml = GetWebExServer().GetFeatureInfo((Feature)feature, SysID);
            return strHtml;
        }
        /// <summary>
        /// 获取要素的全部信息
        /// </summary>
        /// <param name="Value"></param>
        /// <param name="SysID"></param>
        /// <returns></returns>
        public System.Data.DataTable GetFeatureInfo(Feature feature, string SysID,string empt)
        {
            // The presence of empt selects the server overload that returns a table; its value is
            // forwarded as given.
            return GetWebExServer().GetFeatureInfo((Feature)feature, SysID, empt);
        }
        /// <summary>
        /// 获取要素的快捷菜单并菜单做自动关联
        /// </summary>
        /// <param name="Value">要素对象</param>
        /// <param name="FunID">功能ID</param>
        /// <param name="SessionID">SessionID</param>
        /// <param name="UserName">用户名</param>
        /// <param name="Password">密码</param>
        /// <param name="WLDZ">WLDZ</param>
        /// <param name="SystemID">系统ID</param>
        /// <param name="csid">坐标系统</param>
        /// <param name="cstype">坐标系统类型</param>
        /// <param name="picOPtype">操作类型标志位</param>
        /// <returns>自动关联的菜单</returns>
        public object GetAutiomaticRealatedContextMenu(Feature Value, string FunID, string SessionID, string UserName, string Password, string WLDZ, string SystemID, string csid, int cstype, string picOPtype)
        {
            // All ten arguments, including the user name and password, are forwarded unchanged.
            // The result is typed object, so callers must cast it.
            return GetWebExServer().GetAutiomaticRealatedContextMenu((Feature)Value, FunID, SessionID, UserName, Password, WLDZ, SystemID, csid, cstype, picOPtype);
        }

        /// <summary>
        /// 点击查询要素的TOOLTIP值
        /// </summary>
        /// <param name="Value">查询基本信息的要素</param>
        /// <returns>返回要素TOOLTIP信息 解析详见功能说明</returns>
        public string GetFeatureInfoTooltip(Feature value, string SystemID)
        {
            string result = string.Empty;
            // Calls the server's PickInfoTooltip and turns any exception into the empty string set
            // above. PickInfoTooltip further down makes the same call without catching.
            try
            {
                result = GetWebExServer().PickInfoTooltip((Feature)value, SystemID);
            }
            catch
            { }
            return result;
        }

        /// <summary>
        /// 获取要素的鼠标移到要素上出现的ToolTip
        /// </summary>
        /// <param name="feature">要素</param>
        /// <param name="sysid">系统ID</param>
        /// <returns>要素的ToolTip</returns>
        public string GetFeatureToolTip(Feature feature, string sysid)
        {
            string toolTip = string.Empty;
            // Any exception leaves the empty string in place, so callers cannot tell a failure
            // from a feature with no tooltip.
            try
            {
                toolTip = GetWebExServer().GetFeatureToolTip((Feature)feature, sysid);
            }
            catch
            { }
            return toolTip;
        }

        /// <summary>
        /// 根据用户名返回当前用户或当前用户所属的组所拥有的功能项ID(可能为NULL)
        /// </summary>
        /// <param name="Username">用户ID</param>
        /// <returns>功能ID 返回一维数组</returns>
        public string[] GetFunctionID(string Username, string SystemID)
        {
            // Any exception becomes null, the same value the server may return for a user with no
            // function IDs.
            try
            {
                return GetWebExServer().GetFunctionID(Username, SystemID);
            }
            catch (Exception)
            {
                return null;
            }


        }
        /// <summary>
        /// 查询对象要素的功能查询项记录值
        /// </summary>
        /// <param name="Value">要素</param>
        /// <returns>功能查询</returns>
        public string GetFunQuery(Feature Value, string SystemID)
        {
            string strResult = string.Empty;
            // Any exception leaves the empty string as the result.
            try
            {
                strResult = GetWebExServer().GetFunQuery((Feature)Value, SystemID);
            }
            catch
            { }

            return strResult;

        }

        /// <summary>
        /// 查询功能查询项
        /// </summary>
        /// <param name="ID">功能查询项ID</param>
        /// <returns>功能查询项信息</returns>
        public FunQuery GetFunQueryByID(string ID, string SystemID)
        {
            // Created first, so an exception leaves the caller with this empty FunQuery rather
            // than null. A successful call replaces it with the server's result, which may itself
            // be null.
            FunQuery funQuery = new FunQuery();


            try
            {
                funQuery = GetWebExServer().GetFunQueryByID(ID, SystemID);



            }
            catch
            {

            }
            return funQuery;
        }
        /// <summary>
        /// 根据系统ID获取该系统下的功能项
        /// </summary>
        /// <param name="SysID">系统ID</param>
        /// <returns>功能项</returns>
        public FunQueries GetFunQueriesBySysID(string SysID)
        {
            // Same pattern as GetFunQueryByID: on an exception the caller gets an empty
            // FunQueries, never null.
            FunQueries funQueries = new FunQueries();
            try
            {
                funQueries = GetWebExServer().GetFunQueriesBySysID(SysID);
            }
            catch
            { }
            return funQueries;
        }
        /// <summary>
        /// 保存功能项到系统数据库
        /// </summary>
        /// <param name="FunQuery"></param>
        /// <param name="SystemID"></param>
        /// <param name="TYMC"></param>
        /// <param name="WJBH"></param>
        /// <param name="GXDWMC"></param>
        /// <param name="CFLJ"></param>
        /// <param name="CFDZ"></param>
        /// <param name="CFBM"></param>
        /// <param name="CFSJ"></param>
        /// <param name="YHM"></param>
        /// <param name="LRYY"></param>
        /// <returns></returns>
        public bool AddFunObjToSys(FunQuery FunQuery, string SystemID, string TYMC, string WJBH, string GXDWMC, string CFLJ,

                   byte[] CFDZ, string CFBM, string CFSJ, string YHM, string LRYY)
        {
            bool blnResult = false;
            // Exceptions map to false, the same value the server returns on failure, so the two
            // cases look alike.
            try
            {
                blnResult = GetWebExServer().AddFunObjToSys(FunQuery, SystemID, TYMC, WJBH, GXDWMC, CFLJ,
                    CFDZ, CFBM, CFSJ, YHM, LRYY);
            }
            catch
            {
                blnResult = false;
            }

            return blnResult;
        }
        /// <summary>
        /// 更新功能项到系统数据库
        /// </summary>
        /// <param name="FunQuery"></param>
        /// <param name="SystemID"></param>
        /// <param name="TYMC"></param>
        /// <param name="WJBH"></param>
        /// <param name="GXDWMC"></param>
        /// <param name="CFLJ"></param>
        /// <param name="CFDZ"></param>
        /// <param name="CFBM"></param>
        /// <param name="CFSJ"></param>
        /// <param name="YHM"></param>
        /// <param name="LRYY"></param>
        /// <returns></returns>
        public bool UpdateFunObjAtSys(FunQuery FunQuery, string SystemID, string TYMC, string WJBH, string GXDWMC, string CFLJ,

                byte[] CFDZ, string CFBM, string CFSJ, string YHM, string LRYY)
        {
            bool blnResult = false;
            // Same false-on-exception handling as AddFunObjToSys.
            try
            {
                blnResult = GetWebExServer().UpdateFunObjAtSys(FunQuery, SystemID, TYMC, WJBH, GXDWMC, CFLJ,
                    CFDZ, CFBM, CFSJ, YHM, LRYY);
            }
            catch
            {
                blnResult = false;
            }
            return blnResult;
        }

        /// <summary>
        /// 删除功能项
        /// </summary>
        /// <param name="SystemID"></param>
        /// <param name="FunQueryID"></param>
        /// <param name="FeatureClassID"></param>
        /// <param name="IsDeletePicAndSoc"></param>
        /// <param name="TYMC"></param>
        /// <returns></returns>
        public bool DelectFunObjAtSys(string SystemID, string FunQueryID, string FeatureClassID,

                     bool IsDeletePicAndSoc, string TYMC)
        {
            bool blnResult = false;
            // Exceptions become false. IsDeletePicAndSoc and TYMC are forwarded as given.
            try
            {
                blnResult = GetWebExServer().DelectFunObjAtSys(SystemID, FunQueryID, FeatureClassID,
                     IsDeletePicAndSoc, TYMC);
            }
            catch
            {
                blnResult = false;
            }
            return blnResult;
        }


        /// <summary>
        /// 根据要素获取接边信息
        /// </summary>
        /// <param name="feature">要素实例对象</param>
        /// <returns>接边属性列表</returns>
        public InfoGains GetInfoGain(Feature feature, string SystemID)
        {
            // Returns the server's InfoGains with no exception handling.
            return GetWebExServer().GetInfoGain((Feature)feature, SystemID);
        }

        /// <summary>
        ///  根据ID查询专题图接边
        /// </summary>
        /// <param name="OverlapID">专题图接边ID</param>
        /// <returns>专题图接边</returns>
        public SpecialtySplice GetOverlapByID(string OverlapID, string SysID)
        {
            // Forwards to the server's GetOverlapsByID despite the singular public name, and
            // returns one SpecialtySplice.
            return GetWebExServer().GetOverlapsByID(OverlapID, SysID);
        }

        /// <summary>
        /// 根据所属空间查询接边集合
        /// </summary>
        /// <param name="OverlapID">所属空间ID</param>
        /// <returns>专题图接边集合</returns>
        public SpecialtySplices GetOverlapsByOwnerID(string OverlapID, string SysID)
        {
            // Returns the collection for the owner ID.
            return GetWebExServer().GetOverlapsByOwnerID(OverlapID, SysID);
        }

        /// <summary>
        /// 从系统中获取所有特征类和专题图接边的字段
        /// </summary>
        /// <returns>字段名的数组</returns>
        public string GetSpecialtyStat()
        {
            // Takes no arguments; the field information comes back as one string.
            return GetWebExServer().GetSpecialtyStat();
        }

        /// <summary>
        /// 根据地图接边查询专题图信息
        /// </summary>
        /// <param name="feature">要素信息</param>
        /// <returns>沿边信息</returns>
        public SpecialtyStats GetSpecialtyStatByFeatureClass(Feature feature, string SystemID)
        {
            try
            {
                SpecialtyStats specialtyStats = GetWebExServer().GetSpecialtyStatByFeatureClass((Feature)feature, SystemID);
                return specialtyStats;
            }
            catch (Exception)
            {
                return null;
            }
        }


        /// <summary>
        /// 根据ID查询动画到系统库
        /// </summary>
        /// <param name="ToolTipID">动画ID</param>
        /// <returns>动画</returns>
        public ToolTip GetToolTipInfo(string ToolTipID, string SysID)
        {
            // Returns the ToolTip for the ID within the system.
            return GetWebExServer().GetToolTipInfo(ToolTipID, SysID);
        }

        /// <summary>
        /// 加载环境信息
        /// </summary>
        /// <param name="UserName">用户名</param>
        /// <returns>环境信息</returns>
        public string LoadEnvironmentInfo(string UserName)
        {
            // SaveEvirInfo below makes the matching SaveEnvironmentInfo call with the same
            // user-name key.
            return GetWebExServer().LoadEnvironmentInfo(UserName);
        }

        /// <summary>
        /// 查询应用商品过程值，返回一个隐藏域连接（过程URL+传参数的隐藏域标记）
        /// </summary>
        /// <param name="Value">要素</param>
        /// <param name="WLDZ">IIS服务器的网络地址，通过数据库关键字查询系统环境参数表获取</param>
        /// <param name="SystemID">系统ID</param>
        /// <param name="csid">坐标转换所用的坐标系ID</param>
        /// <param name="cstype">坐标转换的类型，1：转换为投影坐标系统，2：转换为地理坐标系统</param>
        /// <returns>商品过程值的隐藏域连接字符串</returns>
        public string MakeURL(Feature Value, string FunID, string SessionID, string UserName, string Password, string WLDZ, string SystemID, string csid, int cstype)
        {
            // csid and cstype are forwarded for the server's coordinate conversion; no conversion
            // is done here.
            return GetWebExServer().MakeURL((Feature)Value, FunID, SessionID, UserName, Password, WLDZ, SystemID, csid, cstype);
        }

        /// <summary>
        /// 打开数据表关键字
        /// </summary>
        /// <param name="DSID"></param>
        /// <returns></returns>
        public DataSet OpenDS(string DSID, Feature value, string SystemID)
        {
            // Takes a Feature, while OpenDSKeyParam takes a GeneralObject and returns a DataTable
            // instead of a DataSet.
            return GetWebExServer().OpenDS(DSID, (Feature)value, SystemID);
        }

        /// <summary>
        /// 返回表的记录
        /// </summary>
        /// <param name="DSID">数据表关键字ID</param>
        /// <returns>数据集</returns>
        public DataTable OpenDSKeyParam(string DSID, GeneralObject value, string SystemID)
        {
            DataTable dt = null;
            // Any exception is swallowed and the still-null dt is returned.
            try
            {
                dt = GetWebExServer().OpenDSKeyParam(DSID, value, SystemID);
            }
            catch
            {

            }
            return dt;
        }

        /// <summary>
        /// 点击查询要素的TOOLTIP值
        /// </summary>
        /// <param name="Value">查询基本信息的要素</param>
        /// <returns>返回要素TOOLTIP信息 解析详见功能说明</returns>
        public string PickInfoTooltip(Feature Value, string SystemID)
        {
            // Same server call as GetFeatureInfoTooltip, but exceptions propagate.
            return GetWebExServer().PickInfoTooltip((Feature)Value, SystemID);
        }

        /// <summary>
        /// 查询油井的运行轨迹
        /// </summary>
        /// <param name="WellFeature">井要素</param>
        /// <param name="SysID">系统ID</param>
        /// <returns>查询的结果集</returns>
        public DataTable ReadWellTrack(Feature WellFeature, string SysID, string sdkid)
        {
            // Forwards the well feature, SysID and sdkid unchanged and returns the server's table.
            return GetWebExServer().ReadWellTrack((Feature)WellFeature, SysID, sdkid);
        }

        /// <summary>
        /// 保存应用状态信息
        /// </summary>
        /// <param name="UserName">用户名</param>
        /// <param name="EnviInfo">应用信息的Xml文档</param>
        public void SaveEvirInfo(string UserName, string EnviInfo)
        {
            // The public name SaveEvirInfo forwards to SaveEnvironmentInfo.
            GetWebExServer().SaveEnvironmentInfo(UserName, EnviInfo);
        }

        /// <summary>
        /// 检索各个要素类中与接边相关联的数据
        /// </summary>
        /// <param name="feature">要求的要素</param>
        /// <param name="SpecialtyStat">临街拼接实体</param>
        /// <param name="CoordSystemData">坐标系统</param>
        /// <param name="SystemID">系统ID</param>
        /// <returns>接边信息表</returns>
        public object[] SpecialtyStat(Feature feature, SpecialtyStat SpecialtyStat, string CoordSystemData, string SystemID)
        {
            // Any exception becomes null; otherwise the server's object array is returned as is.
            try
            {
                object[] objects = GetWebExServer().SpecialtyStat((Feature)feature, SpecialtyStat, CoordSystemData, SystemID);
                return objects;
            }
            catch (Exception)
            {
                return null;
            }
        }



        /// <summary>
        /// 更新油井对象
        /// </summary>
        /// <param name="FeatureID">油井对象ID</param>
        public void UpdateFeature(string FeatureID)
        {
            // Forwards only the feature ID to the WebEx service.
            GetWebExServer().UpdateFeature(FeatureID);
        }

        #endregion


        /// <summary>
        /// 请求目前服务端的连接情况
        /// </summary>
        /// <param name="FWSJ"></param>
        /// <param name="RZID"></param>
        /// <param name="WLDZ"></param>
        /// <param name="JQM"></param>
        /// <param name="JQIP"></param>
        /// <param name="ZYLX"></param>
        /// <param name="XZLX"></param>
        /// <param name="BCSM"></param>
        /// <param name="SCWJM"></param>
        /// <param name="YHM"></param>
        /// <param name="ZYID"></param>
        /// <param name="SysID"></param>
        public void WriterLog(string FWSJ, string RZID, string WLDZ, string JQM, string JQIP,
                                    string ZYLX, string XZLX, string BCSM, string SCWJM, string YHM, string ZYID, string SysID)
        {
        }

        /// <summary>
        /// 保存指定工程下的指定分区和分区下所包含的要素
        /// </summary>
        /// <param name="ProjectName">用户名</param>
        /// <param name="AreaName">项目要素名</param>
        /// <param name="AreaGeometry">分区几何体范围</param>
        /// <param name="ContionsFeatures">要素</param>
        /// <param name="sjkID">数据库ID</param>
        /// <param name="SystemID">系统ID</param>
        public void SaveAreaAndContainsInfo(string ProjectName, string AreaName, PointD[] AreaGeometry, System.Data.DataTable ContionsFeatures, string sjkID, string SystemID)
        {
            // The area's outline travels as a PointD array, and the features table and sjkID go
            // through unchanged.
            GetWebExServer().SaveAreaAndContainsInfo(ProjectName, AreaName, (PointD[])AreaGeometry, ContionsFeatures, sjkID, SystemID);
        }

        #region 影响判别
        /// <summary>
        /// 创建Server
        /// </summary>
        /// <returns></returns>
        private TALDANEX.Server.SubServers.IYCPJServer GetIYCPJServer()
        {
            // Resolves the IYCPJServer interface per call.
            return (TALDANEX.Server.SubServers.IYCPJServer)m_Connection.GetServer(typeof(TALDANEX.Server.SubServers.IYCPJServer));
        }

        /// <summary>
        /// 创建影响判断文件
        /// </summary>
        /// <param name="Value">模型文件信息</param>
        /// <returns></returns>
        public void CreatYCPJ(byte[] Value)
        {
            // Exceptions are swallowed, so CreatYCPJ returns normally whether or not the server
            // accepted the bytes.
            try
            {
                GetIYCPJServer().CreatYCPJ(Value);
            }
            catch { }
        }
        #endregion

        #region 网络追踪
        /// <summary>
        /// 创建Server
        /// </summary>
        /// <returns></returns>
        private TALDANEX.Server.SubServers.INetworkDataServer GetNetworkDataServer()
        {
            // Resolves the network data service per call. The Get-prefixed methods in this region
            // and the unprefixed ones in the NetworkDataServer region make the same server calls.
            return (TALDANEX.Server.SubServers.INetworkDataServer)m_Connection.GetServer(typeof(TALDANEX.Server.SubServers.INetworkDataServer));
        }

        /// <summary>
        /// 执行SQL语句，返回数据库的表
        /// </summary>
        /// <param name="ExecuteSql">SQL语句</param>
        /// <returns>一个表</returns>
        public DataTable QueryDataBySQL(string ExecuteSql, string systemID)
        {
            // Sends SQL text to the network data service, not to the WebEx service used by
            // ExcuteSQL.
            return GetNetworkDataServer().QueryDataBySQL(ExecuteSql, systemID);
        }

        /// <summary>
        /// 删除临时表信息
        /// </summary>
        /// <param name="username">连接数据库用户</param>
        /// <returns>删除成功或者失败</returns>
        public bool GetDeleteTempTables(string username, string networksysname, string featuretablename)
        {
            // Same server call as DeleteTempTables further down.
            return GetNetworkDataServer().DeleteTempTables(username, networksysname, featuretablename);
        }
        /// <summary>
        /// 服务器端创建临时表
        /// </summary>
        /// <param name="FeatureName">要素名称</param>
        /// <param name="NetworkSystemname">网络系统名称</param>
        /// <param name="Username">用户名称</param>
        public void GetCreateTempTable(string FeatureName, string NetworkSystemname, string Username)
        {
            // Same server call as CreateTempTable further down.
            GetNetworkDataServer().CreateTempTable(FeatureName, NetworkSystemname, Username);
        }
        /// <summary>
        /// 服务器端获取搜索条件下的数据库数据
        /// </summary>
        /// <param name="FeatureName">要素名称</param>
        /// <param name="condition">条件字符串</param>
        /// <returns>数据库数据</returns>
        public object[] GetGetData(string FeatureName, string condition)
        {
            // Same server call as GetData further down.
            return GetNetworkDataServer().GetData(FeatureName, condition);
        }
        /// <summary>
        /// 服务器端进行数据库插入操作
        /// </summary>
        /// <param name="Data">所要插入的对应属性数据</param>
        /// <param name="TempTable">插入的数据库表名称</param>
        public void GetInsertIntoTempTable(object[] Data, string TempTable)
        {
            // Same server call as InsertIntoTempTable further down.
            GetNetworkDataServer().InsertIntoTempTable(Data, TempTable);
        }

        /// <summary>
        /// 从数据库中获取数据并将其转换为Features返回
        /// </summary>
        /// <param name="TempTableName">临时表名</param>
        /// <returns>Features实体类</returns>
        public Features GetQueryTempTable(string TempTableName)
        {
            // Created before the try, so the caller gets an empty Features when the server call or
            // the deserialisation throws.
            Features features = new Features();

            try
            {
                // A null array would make the MemoryStream constructor throw
                // ArgumentNullException, which the empty catch absorbs, leaving features empty.
                byte[] m_bytes = GetNetworkDataServer().QueryTempTable(TempTableName);


                // The stream starts at position 0, so no Seek is needed before loading.
                MemoryStream ms = new MemoryStream(m_bytes);
                features.LoadFromStream(ms);
            }
            catch
            {

            }

            return features;
        }

        /// <summary>
        /// 获取环境参数表中网络系统数据库
        /// </summary>
        /// <returns></returns>
        public string[,] GetQueryTableNetworksystem()
        {
            // Returns the server's two-dimensional string table.
            return GetNetworkDataServer().QueryTableNetworksystem();
        }
        /// <summary>
        /// 设置施工管辖数据库
        /// </summary>
        /// <param name="zgsname">施工队名称</param>
        /// <param name="zgszyqlist">施工队的作业区数据库</param>
        /// <returns></returns>
        public bool GetEditTableXjytgszgs(string zgsname, string zgszyqlist)
        {
            // Same server call as EditTableXjytgszgs further down.
            return GetNetworkDataServer().EditTableXjytgszgs(zgsname, zgszyqlist);
        }
        /// <summary>
        /// 查询施工管辖
        /// </summary>
        /// <returns></returns>
        public string[,] GetQueryTableXjytgszgs()
        {
            // Same server call as QueryTableXjytgszgs further down.
            return GetNetworkDataServer().QueryTableXjytgszgs();
        }
        /// <summary>
        /// 往用户库中插入数据
        /// </summary>
        /// <param name="UserInfo"></param>
        public bool GetInsertIntoUsermanage(string[,] UserInfo)
        {
            // Same server call as InsertIntoUsermanage further down.
            return GetNetworkDataServer().InsertIntoUsermanage(UserInfo);
        }

        /// <summary>
        /// 数据库更新数据
        /// </summary>
        /// <param name="UserInfo">数据</param>
        public bool GetUpdateUsermanage(string[,] UserInfo)
        {
            // Same server call as UpdateUsermanage further down.
            return GetNetworkDataServer().UpdateUsermanage(UserInfo);
        }

        /// <summary>
        /// 从数据库获取作业区
        /// </summary>
        /// <returns>作业区名称</returns>
        public string[,] GetQuerySecondInfo()
        {
            // Same server call as QuerySecondInfo further down.
            return GetNetworkDataServer().QuerySecondInfo();
        }

        /// <summary>
        /// Forwards FactoryName to QueryThirdInfo, a call also exposed as QueryThirdInfo further
        /// down.
        /// </summary>
        public string[,] GetQueryThirdInfo(string FactoryName)
        {
            return GetNetworkDataServer().QueryThirdInfo(FactoryName);
        }
        /// <summary>
        /// 从数据库中判断是否存在某用户
        /// </summary>
        /// <param name="username"></param>
        /// <returns></returns>
        public string[] GetQueryUser(string username)
        {
            // Same server call as QueryUser further down.
            return GetNetworkDataServer().QueryUser(username);
        }

        /// <summary>
        /// Throws away the server's boolean; InitializeDatabase further down returns it.
        /// </summary>
        public void GetInitializeDatabase()
        {
            GetNetworkDataServer().InitializeDatabase();
        }
        #endregion


        #region 图及图相关操作

        /// <summary>
        /// 由分幅实体ID获取分幅实体
        /// </summary>
        /// <param name="SheetEntryID"></param>
        /// <returns></returns>
        public SheetEntry GetSheerEntryBySheetEntryID(string SheetEntryID, string SysID)
        {
            // The public name GetSheerEntryBySheetEntryID forwards to the server's
            // GetSheetEntryBySheetEntryID.
            return GetMapServer().GetSheetEntryBySheetEntryID(SheetEntryID, SysID);
        }

        /// <summary>
        /// 由分幅ID获取分幅
        /// </summary>
        /// <param name="SheetID"></param>
        /// <returns></returns>
        public Sheet GetSheetBySheetID(string SheetID, string SysID)
        {
            // Returns the Sheet for the ID within the system.
            return GetMapServer().GetSheetBySheetID(SheetID, SysID);
        }


        #endregion


        #region GPS数据服务端
         
        /// <summary>
        /// 从GPS数据源获取数据
        /// </summary>
        /// <param name="GpsID"></param>
        /// <param name="StartTime"></param>
        /// <param name="EndTime"></param>
        /// <returns></returns>
        public byte[] GPSTracking(long GpsID, string StartTime, string EndTime)
        {
            try
            {
                // Builds a new web-service proxy on every call instead of resolving through
                // m_Connection, so this member does not use the agent's connection.
                GPSWebServiceImplService service = new GPSWebServiceImplService();
                // GpsID and the two time strings go straight to getGpsTrackData; no time parsing
                // or range check happens here.
                byte[] bytes = service.getGpsTrackData(GpsID, StartTime, EndTime);
                return bytes;
            }
            catch (Exception)
            {
                
            }
            // Reached only when the call threw, because success returns inside the try. Callers
            // see null for any failure.
            return null;
        }
        #endregion GPS数据服务端

        #region NetworkDataServer

        /// <summary>
        /// 返回删除文件成功或者失败
        /// </summary>
        /// <param name="username"></param>
        /// <returns></returns>
        public bool DeleteTempTables(string username, string networksysname, string featuretablename)
        {
            // Same server call as GetDeleteTempTables above.
            return GetNetworkDataServer().DeleteTempTables(username, networksysname, featuretablename);
        }
        /// <summary>
        /// 服务器端创建临时表
        /// </summary>
        /// <param name="FeatureName">要素名称</param>
        /// <param name="NetworkSystemid">网络系统ID</param>
        /// <param name="Username">用户名称</param>
        public void CreateTempTable(string FeatureName, string NetworkSystemid, string Username)
        {
            // Same server call as GetCreateTempTable above.
            GetNetworkDataServer().CreateTempTable(FeatureName, NetworkSystemid, Username);
        }
        /// <summary>
        /// 服务器端获取搜索条件下的数据库数据
        /// </summary>
        /// <param name="FeatureName">要素名称</param>
        /// <param name="condition">条件字符串</param>
        /// <returns>数据库数据</returns>
        public object[] GetData(string FeatureName, string condition)
        {
            // Same server call as GetGetData above.
            return GetNetworkDataServer().GetData(FeatureName, condition);
        }
        /// <summary>
        /// 服务器端进行数据库插入操作
        /// </summary>
        /// <param name="Data">所要插入的对应属性数据</param>
        /// <param name="TempTable">插入的数据库表名称</param>
        public void InsertIntoTempTable(object[] Data, string TempTable)
        {
            // Same server call as GetInsertIntoTempTable above.
            GetNetworkDataServer().InsertIntoTempTable(Data, TempTable);
        }

        /// <summary>
        /// 从数据库中获取临时表数据
        /// </summary>
        /// <param name="TempTableName">临时表名</param>
        /// <returns>要素数据</returns>
        public byte[] QueryTempTable(string TempTableName)
        {
            // Returns the raw bytes that GetQueryTempTable above turns into Features.
            return GetNetworkDataServer().QueryTempTable(TempTableName);
        }

        /// <summary>
        /// 获取环境参数表中网络系统数据库
        /// </summary>
        /// <returns></returns>
        private string[,] QueryTableNetworksystem()
        {
            return GetNetworkDataServer().QueryTableNetworksystem();
        }
        /// <summary>
        /// 设置施工管辖数据库
        /// </summary>
        /// <param name="zgsname">施工队名称</param>
        /// <param name="zgszyqlist">施工队的作业区数据库</param>
        /// <returns></returns>
        public bool EditTableXjytgszgs(string zgsname, string zgszyqlist)
        {
            // Forwards both strings unchanged and returns the server's boolean.
            return GetNetworkDataServer().EditTableXjytgszgs(zgsname, zgszyqlist);
        }
        /// <summary>
        /// 查询施工管辖
        /// </summary>
        /// <returns></returns>
        public string[,] QueryTableXjytgszgs()
        {
            // Returns the server's two-dimensional string table.
            return GetNetworkDataServer().QueryTableXjytgszgs();
        }
        /// <summary>
        /// 往用户库中插入数据
        /// </summary>
        /// <param name="UserInfo"></param>
        public bool InsertIntoUsermanage(string[,] UserInfo)
        {
            // Rows of the string table go to the server as is.
            return GetNetworkDataServer().InsertIntoUsermanage(UserInfo);
        }

        /// <summary>
        /// 数据库更新数据
        /// </summary>
        /// <param name="UserInfo">数据</param>
        public bool UpdateUsermanage(string[,] UserInfo)
        {
            // Same table shape as InsertIntoUsermanage, forwarded to UpdateUsermanage.
            return GetNetworkDataServer().UpdateUsermanage(UserInfo);
        }

        /// <summary>
        /// 从数据库获取作业区
        /// </summary>
        /// <returns>作业区名称</returns>
        public string[,] QuerySecondInfo()
        {
            // Returns the server's two-dimensional string table.
            return GetNetworkDataServer().QuerySecondInfo();
        }

        /// <summary>
        /// Forwards FactoryName and returns the server's table.
        /// </summary>
        public string[,] QueryThirdInfo(string FactoryName)
        {
            return GetNetworkDataServer().QueryThirdInfo(FactoryName);
        }
        /// <summary>
        /// 从数据库中判断是否存在某用户
        /// </summary>
        /// <param name="username"></param>
        /// <returns></returns>
        public string[] QueryUser(string username)
        {
            // Returns the server's string array for the user name.
            return GetNetworkDataServer().QueryUser(username);
        }

        /// <summary>
        /// Returns the server's boolean, unlike GetInitializeDatabase above.
        /// </summary>
        public bool InitializeDatabase()
        {
            return GetNetworkDataServer().InitializeDatabase();
        }

        /// <summary>
        /// 获取指定表的字段列表信息
        /// </summary>
        /// <param name="TemTableName">表名，格式为：表名;FieldName,FieldType,FieldExpression,ScriptCode</param>
        /// <returns>相应属性的字段</returns>
        public string[,] QueryTemTableFields(string TemTableName)
        {
          // The combined table-and-field string is forwarded as one argument; it is not split
          // here.
          return   GetNetworkDataServer().QueryTemTableFields(TemTableName);
        }


        /// <summary>
        /// 增加要素
        /// </summary>
        /// <param name="features">要素类</param>
        /// <param name="FeatureClassName">元类名</param>
        /// <returns>执行成功返回True，否则返回False</returns>
        public bool AddFeatures(Features features, string FeatureClassName, string SystemID)
        {
            // Reaches the network data service with a system ID. The two-argument AddFeatures
            // below names a table instead.
            return GetNetworkDataServer().AddFeatures((Features)features, FeatureClassName, SystemID);
        }

        /// <summary>
        /// 修改要素
        /// </summary>
        /// <param name="feature">要素类</param>
        /// <param name="FeatureClassName">元类名</param>
        /// <returns>执行成功返回True，否则返回False</returns>
        public bool UpdateFeature(Features feature, string FeatureClassName, string SystemID)
        {
            // This UpdateFeature overload takes Features and forwards to UpdateFeatures on the
            // network data service. UpdateFeature(string) goes to the WebEx service.
            return GetNetworkDataServer().UpdateFeatures((Features)feature, FeatureClassName, SystemID);
        }

        /// <summary>
        /// 删除要素
        /// </summary>
        /// <param name="feature">要素类</param>
        /// <param name="FeatureClassName">元类名</param>
        /// <returns>执行成功返回True，否则返回False</returns>
        public bool DeleteFeatures(Features feature, string FeatureClassName, string SystemID)
        {
            // Deletes by Features objects within a system. The string[] overload below deletes by
            // ID.
            return GetNetworkDataServer().DeleteFeatures((Features)feature, FeatureClassName, SystemID);
        }

        /// <summary>
        /// 删除要素
        /// </summary>
        /// <param name="FeatureClassName">元类名</param>
        /// <param name="featureIDs">要素的ID集合列表</param>
        /// <returns>执行成功返回True，否则返回False</returns>
        public bool DeleteFeatures(string[] featureIDs, string FeatureClassName, string SystemID)
        {
            // The string[] first argument selects this ID-based overload.
            return GetNetworkDataServer().DeleteFeatures(featureIDs, FeatureClassName, SystemID);
        }

        /// <summary>
        /// 增加要素
        /// </summary>
        /// <param name="Features">要素类</param>
        /// <param name="TableName">表名</param>
        /// <returns>执行成功返回True，否则返回False</returns>
        public bool AddFeatures(Features Features, string TableName)
        {
            // Targets a table name and sends no system ID.
            return GetNetworkDataServer().AddFeatures((Features)Features, TableName);
        }

        /// <summary>
        /// 修改要素
        /// </summary>
        /// <param name="Features">要素类</param>
        /// <param name="TableName">表名</param>
        /// <returns>执行成功返回True，否则返回False</returns>
        public bool UpdateFeatures(Features Features, string TableName)
        {
            // Table-name form of the update, forwarded unchanged.
            return GetNetworkDataServer().UpdateFeatures((Features)Features, TableName);
        }

        /// <summary>
        /// 删除要素
        /// </summary>
        /// <param name="Features">要素类</param>
        /// <param name="TableName">表名</param>
        /// <returns>执行成功返回True，否则返回False</returns>
        public bool DeleteFeatures(Features Features, string TableName)
        {
            // Table-name form of the delete by Features.
            return GetNetworkDataServer().DeleteFeatures((Features)Features, TableName);
        }

        /// <summary>
        /// 删除要素
        /// </summary>
        /// <param name="ObjectIDS">要素的ID集合列表</param>
        /// <param name="TableName">表名</param>
        /// <returns>执行成功返回True，否则返回False</returns>
        public bool DeleteFeatures(string[] ObjectIDS, string TableName)
        {
            // Table-name form of the delete by ID.
            return GetNetworkDataServer().DeleteFeatures(ObjectIDS, TableName);

        }

        /// <summary>
        /// 查询内存表的空间坐标系统
        /// </summary>
        /// <param name="TableName">查询参数</param>
        /// <returns></returns>
        public string QueryTemDBGeometryPropertiesCoordSystem(string TableName)
        {
            // Returns the server's coordinate-system string for the table.
            return GetNetworkDataServer().QueryTemDBGeometryPropertiesCoordSystem(TableName);

        }

        #endregion
        
        #region D3DController
        /// <summary>
        /// 创建Server
        /// </summary>
        /// <returns></returns>
        private TALDANEX.Server.SubServers.ID3DServer GetD3DServer()
        {
            // Resolves the D3D service per call. The five-argument SearchFeaturByCondition also
            // uses it.
            return (TALDANEX.Server.SubServers.ID3DServer)m_Connection.GetServer(typeof(TALDANEX.Server.SubServers.ID3DServer));
        }

        /// <summary>
        /// 获取三维视点对象符合当前数据集类型的所有对象的集合，参数，样式id
        /// </summary>
        /// <param name="AppID"></param>
        /// <param name="SystemID"></param>
        /// <param name="Parameters"></param>
        /// <param name="styleID"></param>
        /// <returns></returns>
        public DataTable GetObjectsByAppID(int AppID, string SystemID, string Parameters, out int styleID, out string metaClass, out string coordsystemID, out string Rating, out string DataSourceID)
        {
            // Along with the table, five values come back through out parameters. The int styleID
            // matches GetStyleData's parameter and the DataSourceID string matches the one taken
            // by the five-argument SearchFeaturByCondition.
            return GetD3DServer().GetObjectsByAppID(AppID, SystemID, Parameters, out styleID, out metaClass, out coordsystemID, out Rating, out  DataSourceID);
        }
        /// <summary>
        /// 获取样式的字符串
        /// </summary>
        /// <param name="styleID"></param>
        /// <param name="SystemID"></param>
        /// <returns></returns>
        public DataTable GetStyleData(int styleID, string SystemID)
        {
            // Forwards the int style ID and system ID and returns the server's table.
            return GetD3DServer().GetStyleData(styleID, SystemID);
        }

         /// <summary>
        /// 查询快捷工具栏可用功能
        /// </summary>
        /// <param name="SystemID"></param>
        /// <param name="userName"></param>
        /// <returns></returns>
        public DataTable SelectTools(string SystemID, string userName)
        {
 	        // Forwards SystemID and userName unchanged.
 	        return GetD3DServer().SelectTools(SystemID,userName);
        }

        /// <summary>
        /// 从服务端获取所有的3D应用功能
        /// </summary>
        /// <param name="SystemID">系统ID</param>
        /// <returns>返回所有的3D应用功能</returns>
        public DataTable GetAppItem(string SystemID,string Username)
        {
            // Forwards SystemID and Username and returns the server's table.
            return GetD3DServer().GetAppItem(SystemID, Username);
        }

        /// <summary>
        /// 根据ID查询服务端的数据库获取节点信息
        /// </summary>
        /// <param name="SystemID">系统ID</param>
        /// <param name="NodeID">节点ID</param>
        /// <returns>返回节点信息</returns>
        public DataTable GetDepthItem(string SystemID, int NodeID, int DepthID,string UserName)
        {
            // Forwards to GetAppDepthItem, with NodeID and DepthID passed unchanged as ints.
            return GetD3DServer().GetAppDepthItem(SystemID, NodeID, DepthID, UserName);
        }
        /// <summary>
        /// 根据条件搜索
        /// </summary>
        /// <param name="MetaClassName">元类文件名</param>
        /// <param name="condition">查询条件</param>
        /// <param name="systemID">系统ID</param>
        /// <param name="ViewCoordSystemID">视图的坐标系</param>
        /// <returns>请求结果</returns>
        public Features SearchFeaturByCondition(string MetaClassName, Condition condition, string systemID, string ViewCoordSystemID,string DataSourceID)
        {
            // Unlike the four-argument overload, this one finds the feature class's coordinate
            // system in two steps: first its ID, then its data string through QueryCoordSysData.
            string myString = QueryCoordSystemIdByFeatureClassName(MetaClassName, systemID);// 查询坐标系统数据库对象的ID
            CoordSystem.CoordSystem myCoordSystem = null;
            CoordSystem.CoordSystem myShowCoordSystem = null;   // 显示坐标系统            
            try
            {
                // A null or blank ID skips the lookup and leaves myCoordSystem null, which later
                // turns reprojection off.
                if (myString != null && myString.Trim() != "")
                {
                    myCoordSystem = new CoordSystem.CoordSystem();
                    string tmp = QueryCoordSysData(myString);
                    // An empty data string throws away the CoordSystem just made, so an ID with no
                    // stored data behaves as if there were no coordinate system.
                    if (tmp != "")
                        myCoordSystem.Data = tmp;
                    else
                        myCoordSystem = null;
                }
            }
            catch (Exception e)
            {
                // Reports the ID that failed, with the full exception text, before any search is
                // sent.
                throw new Exception("查询坐标系统ID " + myString + " 失败，详细原因如下：" + e.ToString());
            }
            if (myCoordSystem != null)
            {
                try
                {
                    myShowCoordSystem = new CoordSystem.CoordSystem();
                    myShowCoordSystem.Data = QueryCoordSysData(ViewCoordSystemID);
                }
                catch
                {
                    // A failed view lookup is tolerated here: myShowCoordSystem becomes null and
                    // features come back untransformed.
                    myShowCoordSystem = null;
                }
            }

            //如果接口方法没有对应的实现类则返回null
            byte[] obj = GetD3DServer().SearchFeaturByCondition(MetaClassName, condition, systemID,DataSourceID);
            // The search went to the D3D service with DataSourceID, and with no ConditionConvert
            // step, so condition.WhereClause stays as the caller set it. A null result leaves this
            // collection empty.
            Features features = new Features();
            if (obj != null)
            {
                lock (features)
                {
                    MemoryStream ms = new MemoryStream(obj);
                    features.LoadFromStream(ms);
                }

            }

            // Same reprojection gate as the four-argument overload: a view system exists, features
            // came back and the two systems differ.
            if (myShowCoordSystem != null && features != null && features.Count > 0 && !myShowCoordSystem.Equals(myCoordSystem))
            {
                for (int i = 0; i < features.Count; i++)
                {
                    try
                    {
                        // Features with no Geometry are skipped, so a result mixing features with
                        // and without geometry is still transformed where it can be.
                        if (((Feature)features[i]).Geometry != null)
                            myCoordSystem.Transform(((Feature)features[i]).Geometry, myShowCoordSystem); // 根据要素实际的空间坐标系统对视图进行空间坐标转换

                    }
                    catch (Exception e)
                    {
                        // Rethrowing with throw e keeps the exception type but restarts its stack
                        // trace at this line, and it stops the loop partway.
                        throw e;
                    }
                }
            }
            // Features transformed before any failure have already been changed in place; on
            // success all of them carry view coordinates.
            return features;
        }
        #endregion
    
    }
}

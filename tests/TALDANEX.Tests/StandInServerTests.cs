/*
 * Exercises coordinate systems, storage spaces, DOM and DEM models and cells, features, users and
 * temp tables, metadata, rasterize tasks and logs, spatial analysis, COM-backed web calls and the
 * GPS web service through ServerCallAgent. Each test gets its agent from ServerTests.Agent(), so
 * the server is started at most once per process and its database is shared with ServerTests.
 * NewFeature builds the point features used by the feature and temp-table tests. Several tests
 * create records, read them back, delete them and then check what a later read or update returns.
 */
using System;
using System.Data;
using TALDANEX.Data.Spatial;
using TALDANEX.Entities.ConditionEntity;
using TALDANEX.Entities.DataModel;
using TALDANEX.Entities.FeatureEntity;
using TALDANEX.Entities.GeoIssueEntity;
using TALDANEX.Entities.Geometries;
using TALDANEX.Entities.RasterizeEntity;
using TALDANEX.Server.Agent;
using TALDANEX.Types;
using Xunit;

namespace TALDANEX.Tests
{
    // 替身服务器：经 ServerCallAgent 调用本进程中启动的服务器（与 ServerTests 共用一个）
    public class StandInServerTests
    {
        private const string Sys = "1";

        /// <summary>
        /// Builds a feature whose geometry is a single point stored as a one-row array of x, y and
        /// a z of 0. For example, NewFeature("WELL", "W2", 50, 50) gives Vectors {{50, 50, 0}}.
        /// </summary>
        private static Feature NewFeature(string mc, string id, double x, double y)
        {
            Feature feature = new Feature();
            feature.MetaClassName = mc;
            feature.ObjectID = id;
            PointGeometry point = new PointGeometry();
            point.Vectors = new double[,] { { x, y, 0 } };
            feature.Geometry = point;
            return feature;
        }

        [Fact]
        public void CoordSystemsStoredAndRead()
        {
            ServerCallAgent agent = ServerTests.Agent();
            CoordSystem.CoordSystem cs = new CoordSystem.CoordSystem();
            cs.Name = "地方坐标";
            // Only the serialized Data goes to the server, and the returned object carries the
            // assigned ID. The name is checked by loading the stored Data into a new CoordSystem
            // and reading Name from it.
            CoordSystem.CoordSystem created = agent.CreateCoordSystem(cs.Data);
            Assert.Equal("地方坐标", new CoordSystem.CoordSystem { Data = agent.QueryCoordSysData(created.ID) }.Name);
            Assert.Contains(agent.ReadAllCoordSystem(), c => c.ID == created.ID);
            Assert.True(agent.RemoveCoordSystem(created.ID));
            // Once the record is removed, an update of the same ID is expected to return false.
            Assert.False(agent.UpdateCoordSystem(created));
        }

        [Fact]
        public void StorageSpacesAndGlobalRanges()
        {
            ServerCallAgent agent = ServerTests.Agent();
            DGStorageSpace space = agent.CreateStorageSpace("影像库");
            space.Name = "影像库二";
            Assert.True(agent.UpdateStorageSpace(space));
            Assert.Contains(agent.ReadAllStorageSpace(), s => s.Name == "影像库二");
            Assert.True(agent.RemoveStorageSpace(space.ID));
            DOMModel model = new DOMModel();
            model.GlobalRangeID = "GR1";
            model.ModelRange = new Range();
            model.ModelRange.XHigh = 10;
            // Creating a model that carries a GlobalRangeID is expected to record its ModelRange
            // under that ID, so GR1 is then listed with XHigh 10.
            agent.DOMCreatModel(model);
            Assert.Equal(10, Array.Find(agent.GetGlobalRange(), r => r.ID == "GR1").Range.XHigh);
        }

        [Fact]
        public void DOMAndDEMModelsAndCells()
        {
            ServerCallAgent agent = ServerTests.Agent();
            DOMModel root = new DOMModel();
            // The root model has no OwnerID. The child gets the root's returned ID as its OwnerID,
            // which is why the root is not a leaf.
            string rootID = agent.DOMCreatModel(root);
            DOMModel child = new DOMModel();
            child.OwnerID = rootID;
            string childID = agent.DOMCreatModel(child);
            Assert.False(agent.DOMIsLeafNode(rootID));
            Assert.True(agent.DOMUpdateModel(agent.DOMGetModelInfo(rootID)));
            Assert.Equal(childID, agent.DOMQueryModelByOwnerID(rootID)[0].ID);
            // Two cells for the child model are written with different position arguments, giving
            // a count of 2.
            agent.DOMUpdateCell(childID, new byte[] { 7 }, 1, 0, 1, 256, 256, 0, 0);
            agent.DOMUpdateCell(childID, new byte[] { 8 }, 1, 5, 5, 256, 256, 0, 0);
            Assert.Equal(2, agent.DOMCount(childID));
            // Querying with these bounds is expected to return only the first cell (data 7), not
            // the one written with 5 and 5.
            Assert.Equal(new byte[] { 7 }, agent.DOMQueryCellByRange(childID, 1, 0, 0, 1, 1)[0].Data);
            Assert.True(agent.DOMDeleteModel(childID));
            // Deleting the model also removes its cells, so the count drops to 0.
            Assert.Equal(0, agent.DOMCount(childID));

            string demID = agent.DEMCreatModel(new DEMModel());
            DEMCell cell = new DEMCell();
            // Only Level and Data are set. The read below uses level 2 with 0 and 0 for its other
            // two position arguments.
            cell.Level = 2;
            cell.Data = new byte[] { 1, 2 };
            agent.DEMUpdateCells(demID, new DEMCell[] { cell });
            Assert.Equal(new byte[] { 1, 2 }, agent.DEMGetCellData(2, 0, 0, demID));
        }

        [Fact]
        public void FeaturesAddedSearchedRemoved()
        {
            ServerCallAgent agent = ServerTests.Agent();
            CoordSystem.CoordSystem cs = new CoordSystem.CoordSystem();
            // Coordinate-system data is stored for system "S2" before any feature is added to that
            // system. The ID looked up below is then passed to the search.
            Assert.True(agent.UpdateCoordSystemData("S2", cs.Data));
            Feature well = NewFeature("WELL", "W1", 1, 2);
            well.SetAttrByName("NAME", "一号井");
            agent.AddFeature(well, "S2");
            // W2 at (50, 50) lies outside the view range 0,0 to 10,10, so only W1 at (1, 2) is
            // counted below.
            agent.AddFeature(NewFeature("WELL", "W2", 50, 50), "S2");
            SimpleCondition condition = new SimpleCondition();
            condition.AttrName = "NAME";
            condition.Value = "一号井";
            string csID = agent.QueryCoordSystemIdByFeatureClassName("WELL", "S2");
            Features found = agent.SearchFeaturByCondition("WELL", condition, "S2", csID);
            Assert.Equal("W1", found[0].ObjectID);
            Assert.Equal(1, agent.GetFeaturesByViewRange("S2", "WELL", "", 0, 0, 10, 10).Count);
            agent.RemoveFeature("WELL", "W1", "S2");
            Assert.Equal(0, agent.SearchFeaturByCondition("WELL", condition, "S2", csID).Count);
        }

        [Fact]
        public void NetworkDataUsersAndTempTables()
        {
            ServerCallAgent agent = ServerTests.Agent();
            Assert.True(agent.InitializeDatabase());
            // Each user row has seven columns, with name and password first. GetQueryUser returns
            // the password at index 1.
            Assert.True(agent.InsertIntoUsermanage(new string[,] { { "LY", "pw", "一厂", "一矿", "一队", "", "" } }));
            Assert.Equal("pw", agent.GetQueryUser("LY")[1]);
            // Connect returns a non-empty string for the right password and an empty string for a
            // wrong one.
            Assert.NotEqual("", agent.Connect("LY", "pw", "", "127.0.0.1", Sys));
            Assert.Equal("", agent.Connect("LY", "wrong", "", "127.0.0.1", Sys));
            // Updating a user who does not exist is expected to report false.
            Assert.False(agent.UpdateUsermanage(new string[,] { { "NOBODY", "", "", "", "", "", "" } }));
            // Column 1 of the first result row is expected to be the fourth value of the inserted
            // row, "一矿".
            Assert.Equal("一矿", agent.QuerySecondInfo()[0, 1]);
            Feature well = NewFeature("井", "J1", 3, 4);
            well.SetAttrByName("DEPTH", 1200);
            Features wells = new Features();
            wells.Append(well);
            Assert.True(agent.AddFeatures(wells, "井", Sys));
            // Arguments are class, system, user, but the table name is built as user_system_class:
            // "井", "油系统", "LY" gives "LY_油系统_井". DeleteTempTables below takes user, system, class.
            agent.CreateTempTable("井", "油系统", "LY");
            Features temp = agent.GetQueryTempTable("LY_油系统_井");
            Assert.Equal("LY_油系统_井", temp[0].GetAttrByName("表名"));
            // The first field of the temp table is expected to be DEPTH, the attribute set on the
            // feature added above.
            Assert.Equal("DEPTH", agent.QueryTemTableFields("LY_油系统_井")[0, 0]);
            // The temp table is expected to take the coordinate system of the feature class it was
            // built from.
            Assert.Equal(agent.QueryCoordSystemByFeatureClassName("井", Sys), agent.QueryTemDBGeometryPropertiesCoordSystem("LY_油系统_井"));
            Assert.True(agent.DeleteTempTables("LY", "油系统", "井"));
            Assert.Equal(0, agent.GetQueryTempTable("LY_油系统_井").Count);
        }

        [Fact]
        public void MetaData()
        {
            ServerCallAgent agent = ServerTests.Agent();
            Assert.NotNull(agent.GetMetaClassesBySysID(Sys)["ROAD"]);
            // Looking up the lower-case table name "road" is expected to give the meta-class name
            // "ROAD".
            Assert.Equal("ROAD", agent.GetMetaClassNameByTablename("road", Sys));
        }

        [Fact]
        public void RasterizeTasksAndLogs()
        {
            ServerCallAgent agent = ServerTests.Agent();
            DOMModel model = new DOMModel();
            model.ID = "M_RASTER";
            agent.CreateRasterizeTask(null, model, new Range(), Sys);
            // The task ID is assigned by the server, so the task is found again by the model ID
            // given to CreateRasterizeTask.
            RasterizeTask task = Array.Find(agent.QueryRasterizeAllTasks(), t => t.ModelID == "M_RASTER");
            agent.StartUpRasterizeTask(task.TaskID);
            agent.UpdateRasterizeTaskPara(task.TaskID, 3, 1, 2, 0.5, DateTime.Now, "1s", "2s");
            task = agent.QueryRasterizeTask(task.TaskID);
            // Starting the task puts it in the Run state. The fourth numeric argument of
            // UpdateRasterizeTaskPara, 0.5, is read back as Progress.
            Assert.Equal(TaskState.Run, task.taskState);
            Assert.Equal(0.5, task.Progress);
            RasterizeLog log = new RasterizeLog();
            log.ModelID = "M_RASTER";
            log.Time = DateTime.Now;
            agent.CreateRasterizeLog(log);
            // Logs are read from one day back, so the log just written is the only one found for
            // this model.
            Assert.Single(agent.QueryRasterizeLog(DateTime.Now.AddDays(-1).ToString(), "M_RASTER", 5));
            agent.ClearRasterizeLog("M_RASTER");
            Assert.Empty(agent.QueryRasterizeLog("", "M_RASTER", 5));
        }

        [Fact]
        public void SpatialAnalysisOnExtents()
        {
            ServerCallAgent agent = ServerTests.Agent();
            PointGeometry point = new PointGeometry();
            point.Vectors = new double[,] { { 10, 10, 0 } };
            Geometry buffer = agent.BufferAnalysis(point, (BufferOptionEnum)0, (BufferTypeEnum)0, 5);
            // With both enum values 0 and distance 5, the buffer of the point (10, 10) is the
            // square from 5 to 15 on each axis. Its corners are listed from the lower left.
            Assert.Equal(new double[,] { { 5, 5, 0 }, { 15, 5, 0 }, { 15, 15, 0 }, { 5, 15, 0 } }, ((PolygonGeometry)buffer).Vectors);
            PointGeometry other = new PointGeometry();
            other.Vectors = new double[,] { { 12, 12, 0 } };
            // The second buffer covers 7 to 17. Operator 0 yields the overlap square 7 to 15,
            // whose first vertex has x 7.
            Geometry overlap = agent.SpatialCalculate(buffer, agent.BufferAnalysis(other, 0, 0, 5), (SpatialOperatorEnum2)0);
            Assert.Equal(7, ((PolygonGeometry)overlap).Vectors[0, 0]);
        }

        [Fact]
        public void WebExCallsThroughTheComStandIns()
        {
            ServerCallAgent agent = ServerTests.Agent();
            Feature road = new Feature();
            road.MetaClassName = "ROAD";
            road.ObjectID = "R1";
            Assert.Contains("<NAME>中山路</NAME>", agent.GetFeatureInfo(road, Sys));
            // Each attribute appears on its own line as name, full-width colon and value, joined
            // by "\n" with no trailing newline.
            Assert.Equal("OBJECTID：R1\nNAME：中山路\nDLDJ：1", agent.GetFeatureInfoTooltip(road, Sys));
            Assert.Equal("中山路", agent.ExecuteDSKey("1", Sys).Rows[0]["NAME"]);
            Assert.Equal("中山路", agent.OpenDSKeyParam("2", road, Sys).Rows[0]["NAME"]);
            FunQuery funQuery = new FunQuery();
            funQuery.ObjectID = "Q_URL";
            funQuery.FunTitle = "链接";
            funQuery.CanUse = true;
            funQuery.FunctionID = 9;
            funQuery.ParamFeatureClassID = "FC_ROAD";
            agent.AddFunObjToSys(funQuery, Sys, "图", "", "", "", new byte[] { 1 }, "", "", "admin", "");
            Assert.Contains("Q_URL", agent.GetFunQuery(road, Sys));
            // The URL is built from the base address plus FunctionID from the query object, the
            // session and user arguments, an empty CSID and CSType 0. The password "pw" does not
            // appear in it.
            Assert.Equal("http://127.0.0.1/q?FunctionID=9&SessionID=S&UserName=admin&CSID=&CSType=0",
                agent.MakeURL(road, "Q_URL", "S", "admin", "pw", "http://127.0.0.1/q", Sys, "", 0));
            // 传给 COM 的数组:下限 1、10 个元素,得到 10 个元素
            Type utils = typeof(OLEInterop.OleVarType).Assembly.GetType("OLEInterop.OleVariantUtils");
            // The helper is looked up by name through reflection, so renaming the type or method
            // only fails here at run time.
            Assert.Equal(10, ((Array)utils.GetMethod("CreateSafeArray").Invoke(null, new object[] { OLEInterop.OleVarType.varByte, new[] { 1, 10 } })).Length);
        }

        // GPS 服务:时间为空的请求得到 SOAP 错误,服务照常应答下一个请求
        [Fact]
        public void GpsServiceFailsABadTimeRequestOnlyAndKeepsAnswering()
        {
            // The call only makes sure the shared server is running; its agent is not used.
            ServerTests.Agent();
            System.Net.Sockets.TcpListener listener = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            listener.Start();
            // A free port is picked the same way as in ServerTests.Agent().
            string url = "http://127.0.0.1:" + ((System.Net.IPEndPoint)listener.LocalEndpoint).Port + "/GPSService/services/GPSWebServiceImpl";
            listener.Stop();
            TALDANEX.Server.SubServers.GPSWebServiceImpl.Start(url);
            TALDANEX.Server.Agent.GPSTracking.GPSWebServiceImplService service = new TALDANEX.Server.Agent.GPSTracking.GPSWebServiceImplService { Url = url };
            // ThrowsAny also accepts exceptions derived from SoapException. The second call checks
            // that the service still answers after the failed request.
            Assert.ThrowsAny<System.Web.Services.Protocols.SoapException>(() => service.getGpsTrackData(1, "", ""));
            Assert.NotNull(service.getGpsTrackData(1, "2020-01-01 00:00:00", "2020-01-02 00:00:00"));
        }
    }
}

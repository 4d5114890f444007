/*
 * Runs the map-catalog, map, sheet, style, symbol, application-tree and web-extension calls of
 * ServerCallAgent against one server started inside the test process. Agent() starts that server
 * once on a free loopback port, over a database file it deletes first, and caches a single agent
 * that StandInServerTests also uses, so every test in both classes works on the same database. The
 * expected names, IDs and numbers therefore come from what the server puts into that fresh
 * database. Several tests remove or restore the records they change so that later tests still find
 * the expected data.
 */
using System;
using System.Data;
using System.IO;
using System.Net;
using System.Net.Sockets;
using TALDANEX.Entities.FeatureEntity;
using TALDANEX.Entities.GeoIssueEntity;
using TALDANEX.Entities.LineStyleEntity;
using TALDANEX.Entities.MapEntities;
using TALDANEX.Entities.SymbolEntity;
using TALDANEX.Server.Agent;
using TALDANEX.Server.Start;
using Xunit;

namespace TALDANEX.Tests
{
    // TALDANEX.Map (the map view namespaces) hides the entity Map from TALDANEX.* code
    using Map = TALDANEX.Entities.MapEntities.Map;
    public class ServerTests
    {
        private const string Sys = "1";
        /// <summary>
        /// Created on first use by Agent() and shared by every test in both test classes.
        /// </summary>
        private static ServerCallAgent m_Agent;

        // 服务器在本进程中启动一次（新建数据库），客户端经 127.0.0.1 上的 TCP 通道调用
        internal static ServerCallAgent Agent()
        {
            // Both test classes call Agent(). The lock keeps parallel test runs from starting two
            // servers or building two agents.
            lock (typeof(ServerTests))
            {
                if (m_Agent == null)
                {
                    // Binding to port 0 lets the OS choose a free port. The listener is stopped at
                    // once so the server can bind that port itself.
                    TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
                    listener.Start();
                    int port = ((IPEndPoint)listener.LocalEndpoint).Port;
                    listener.Stop();
                    string db = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "taldanex-server.db");
                    // Deleting the file means each test process starts from the server's initial
                    // content, not from records left by an earlier run.
                    System.IO.File.Delete(db);
                    ServerStart.Start(port, db);
                    m_Agent = new ServerCallAgent(new Connection("tcp://127.0.0.1:" + port + "/"));
                }
                return m_Agent;
            }
        }

        [Fact]
        public void MapCatalogTreeMapsAndCatalogRange()
        {
            ServerCallAgent agent = Agent();
            MapCatalog root = agent.GetMapCatalog(Sys);
            // The first child catalog of the root is expected to hold the map named in the next
            // assert as its first map.
            MapCatalog catalog = (MapCatalog)root.MapCatalogs[0];
            Map map = (Map)catalog.Maps[0];
            Assert.Equal("基础地图", map.Name);
            Assert.Equal(15549600, agent.GetCatalogRange(catalog.ObjectID, Sys).XHigh);
            // 空图册没有范围
            Assert.Null(agent.GetCatalogRange("{C0000000-0000-0000-0000-0000000000FF}", Sys));

            // The full map also carries its sheets, which the plain catalog listing is not relied
            // on to include.
            Map full = agent.GetMapFullByMapID(map.ObjectID, Sys);
            Assert.Equal("道路", full.Sheets[0].GetAttrByName("NAME"));
        }

        [Fact]
        public void MapAddUpdateDelete()
        {
            ServerCallAgent agent = Agent();
            Map map = new Map();
            // A fixed ObjectID is used so the test can read the map back by ID and then delete it.
            map.ObjectID = "{A0000000-0000-0000-0000-0000000000AA}";
            map.Name = "新图";
            map.XHigh = 5;
            agent.AddMap(map);
            map.Name = "改名";
            agent.UpdateMap(map);
            Assert.Equal("改名", agent.GetMapByMapID(map.ObjectID, Sys).Name);
            SpatialSheet sheet = new SpatialSheet();
            sheet.ObjectID = "{B0000000-0000-0000-0000-0000000000AA}";
            sheet.SetAttrByName("NAME", "管线");
            agent.AddVectorSheet(sheet);
            // Linking the sheet to the map is what makes GetVectorSheetsByMapID return it.
            // Removing the link makes that call return null rather than an empty list.
            agent.UpdateMapAndSpatialSheetRelation(map, sheet, Sys);
            Assert.Equal(sheet.ObjectID, agent.GetVectorSheetsByMapID(map.ObjectID, Sys)[0].ObjectID);
            agent.DeleteMapAndSpatialSheetRelation(map, sheet, Sys);
            Assert.Null(agent.GetVectorSheetsByMapID(map.ObjectID, Sys));
            // The sheet is deleted by the NAME attribute set above, not by its ObjectID.
            agent.DeleteVectorSheet("管线");
            agent.DeleteMap(map.ObjectID);
            Assert.Null(agent.GetMapByMapID(map.ObjectID, Sys));
        }

        [Fact]
        public void SheetEntryLabelRelation()
        {
            ServerCallAgent agent = Agent();
            SheetEntry entry = new SheetEntry();
            entry.ObjectID = "{E0000000-0000-0000-0000-000000000001}";
            // The entry object is built only to carry the ObjectID; the label linked to that ID is
            // expected to be in the database already.
            EntryLabel label = agent.GetEntryLabelByEntryID(entry.ObjectID, Sys);
            Assert.Equal("NAME", label.GetAttrByName("EXPRESSION"));
            agent.DeleteSheetEntryAndEntryLabelRelation(entry, label, Sys);
            Assert.Null(agent.GetEntryLabelByEntryID(entry.ObjectID, Sys));
            // Re-linking the same entry and label puts the link back, so other tests and later
            // calls still find it.
            agent.UpdateSheetEntryAndEntryLabelRelation(entry, label, Sys);
            Assert.NotNull(agent.GetEntryLabelByEntryID(entry.ObjectID, Sys));
        }

        [Fact]
        public void AppTreeStaticMapStyleAndTempTable()
        {
            ServerCallAgent agent = Agent();
            Assert.Equal("地图浏览", agent.GetTopApp("admin", Sys).Rows[0]["CAPTION"]);
            // An unknown user gets a table with zero rows, not null.
            Assert.Equal(0, agent.GetTopApp("guest", Sys).Rows.Count);
            string mapID, mapSysID;
            // The empty string is passed as the second argument. Only mapID is checked here;
            // mapSysID is filled but not asserted.
            agent.GetStaticMap("2", "", Sys, out mapID, out mapSysID);
            Assert.Equal("{A0000000-0000-0000-0000-000000000001}", mapID);
            Assert.NotNull(agent.GetStyleByStyleID("1", Sys));
            Map map;
            agent.GetDynamicMap("3", "", Sys, out map);
            Assert.Equal("道路中线", ((SpatialSheet)map.Sheets[0]).SheetEntries[0].GetAttrByName("NAME"));

            // 每个ID只插入一行
            string key = "", conn = "";
            // key and conn are passed by ref and filled by the call. The query below filters on
            // the returned key, so rows from other AddTab calls are not counted.
            agent.AddTab(new object[,] { { "ROAD", new string[] { "7", "8" } } }, ref key, ref conn, Sys);
            // Two IDs, "7" and "8", are passed for ROAD, so exactly 2 rows with this key are
            // expected.
            Assert.Equal(2, Array.FindAll(agent.ExcuteSQL("select KEY from NETWORKTEMP", Sys).Select(), r => (string)r[0] == key).Length);
        }

        [Fact]
        public void LineStylesAddReadDelete()
        {
            ServerCallAgent agent = Agent();
            LineStyle lineStyle = new LineStyle();
            lineStyle.ObjectID = "{F0000000-0000-0000-0000-0000000000AA}";
            lineStyle.Name = "虚线";
            agent.AddLineStyle(lineStyle);
            Assert.Contains("虚线", agent.GetLineStyleNames(Sys));
            Assert.Equal(lineStyle.ObjectID, agent.GetLineStylesByName("虚线", Sys)[0].ObjectID);
            Stroke stroke = new Stroke();
            // The stroke is added but never deleted, so it stays in the shared database.
            stroke.ObjectID = "{K0000000-0000-0000-0000-0000000000AA}";
            stroke.Name = "点划";
            agent.AddStroke(stroke);
            Assert.Contains("点划", agent.GetStrokeNames(Sys));
            agent.DeleteLineStyle(lineStyle.ObjectID);
            // A name with no line style gives an empty collection, unlike GetSymbolByName below,
            // which gives null.
            Assert.Equal(0, agent.GetLineStylesByName("虚线", Sys).Count);
        }

        [Fact]
        public void SymbolsAddReadDelete()
        {
            ServerCallAgent agent = Agent();
            Symbol symbol = new Symbol();
            symbol.ObjectID = "{S0000000-0000-0000-0000-0000000000AA}";
            symbol.Name = "井";
            agent.AddSymbol(symbol, Sys);
            Assert.Equal(symbol.ObjectID, agent.GetSymbolByName("井", Sys).ObjectID);
            agent.DeleteSymbol(symbol.ObjectID, Sys);
            Assert.Null(agent.GetSymbolByName("井", Sys));
        }

        [Fact]
        public void WebExEnvironmentRightsOverlaysToolTipsAndSql()
        {
            ServerCallAgent agent = Agent();
            // Saving environment XML for a user and loading it back is expected to return the same
            // string unchanged.
            agent.SaveEvirInfo("guest", "<Environment Map=\"1\"/>");
            Assert.Equal("<Environment Map=\"1\"/>", agent.LoadEnvironmentInfo("guest"));
            // The expected function IDs for admin are exactly "1", "2" and "3", in that order.
            Assert.Equal(new string[] { "1", "2", "3" }, agent.GetFunctionID("admin", Sys));
            Assert.Equal("道路叠加", agent.GetOverlapsByOwnerID("{00000000-0000-0000-0000-000000000000}", Sys)[0].GetAttrByName("SPLICETITLE"));
            Assert.Equal(1, agent.GetAllSpecialtySplice(Sys).Count);
            Feature road = new Feature();
            road.ObjectID = "R1";
            road.MetaClassName = "ROAD";
            // The action URL is expected to end with the feature's ObjectID, R1, as its id
            // parameter.
            Assert.Equal("http://127.0.0.1/road?id=R1", agent.GetElementAction(road, Sys)[0].GetAttrByName("ACTION"));
            Assert.Equal(1, agent.GetInfoGain(road, Sys).Count);
            FunQuery funQuery = new FunQuery();
            funQuery.ObjectID = "Q1";
            funQuery.OwnerID = "{00000000-0000-0000-0000-000000000000}";
            funQuery.FunTitle = "查询";
            funQuery.CanUse = true;
            funQuery.ParamFeatureClassID = "FC_ROAD";
            // The call returns true when the query object is stored. After that, the query's title
            // and ObjectID appear as an Item in the XML that GetFunQuery returns for the ROAD
            // feature.
            Assert.True(agent.AddFunObjToSys(funQuery, Sys, "图", "", "", "", new byte[] { 1 }, "", "", "admin", ""));
            Assert.Contains("<Item Text=\"查询\" Info=\"Q1\"/>", agent.GetFunQuery(road, Sys));
            Assert.Equal("道路", agent.GetToolTipInfo("{80000000-0000-0000-0000-000000000001}", Sys).Title);
            // The table is expected to hold exactly one row at start-up.
            Assert.Equal(1, agent.ExcuteSQL("select * from sjzz_t00", Sys).Rows.Count);
            Assert.Equal("中山路", agent.ExecuteDSKey("1", Sys).Rows[0]["NAME"]);
            Assert.Equal("道路长度", agent.GetSpecialtyStatByFeatureClass(road, Sys)[0].GetAttrByName("STATNAME"));
            // 没有删除任何功能项时报告失败
            Assert.False(agent.DelectFunObjAtSys(Sys, "NONE", "NONE", false, ""));
        }
    }
}

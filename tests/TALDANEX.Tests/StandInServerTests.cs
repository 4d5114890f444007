using TALDANEX.Entities.ConditionEntity;
using TALDANEX.Entities.FeatureEntity;
using TALDANEX.Entities.GeoIssueEntity;
using TALDANEX.Entities.Geometries;
using TALDANEX.Server.Agent;
using Xunit;

namespace TALDANEX.Tests
{
    // 替身服务器：经 ServerCallAgent 调用本进程中启动的服务器（与 ServerTests 共用一个）
    public class StandInServerTests
    {
        private const string Sys = "1";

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
        public void FeaturesAddedSearchedRemoved()
        {
            ServerCallAgent agent = ServerTests.Agent();
            CoordSystem.CoordSystem cs = new CoordSystem.CoordSystem();
            Assert.True(agent.UpdateCoordSystemData("S2", cs.Data));
            Feature well = NewFeature("WELL", "W1", 1, 2);
            well.SetAttrByName("NAME", "一号井");
            agent.AddFeature(well, "S2");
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
        public void WebExCallsThroughTheComStandIns()
        {
            ServerCallAgent agent = ServerTests.Agent();
            Feature road = new Feature();
            road.MetaClassName = "ROAD";
            road.ObjectID = "R1";
            Assert.Contains("<NAME>中山路</NAME>", agent.GetFeatureInfo(road, Sys));
            Assert.Equal("OBJECTID：R1\nNAME：中山路", agent.GetFeatureInfoTooltip(road, Sys));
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
            Assert.Equal("http://127.0.0.1/q?FunctionID=9&SessionID=S&UserName=admin&CSID=&CSType=0",
                agent.MakeURL(road, "Q_URL", "S", "admin", "pw", "http://127.0.0.1/q", Sys, "", 0));
        }
    }
}

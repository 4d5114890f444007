// Stand-in for the missing remote D3DServer (3D client data, endpoint "D3DServer"): only the members that
// ServerCallAgent calls. The application tree, functions, dynamic-map rows and styles are AppFunServer's tables
// (SDPGWAPP, SDPGWDYNAMICMAP, SDPGWSTYLE) read through AppFunServer or directly; features are the ones kept by
// feature class in the server's database, as for SpatialDataServer.
using System;
using System.Data;
using TALDANEX.Entities.ConditionEntity;

namespace TALDANEX.Server.SubServers
{
    public class D3DServer : SubServer, ID3DServer
    {
        /// <summary>
        /// 应用的动态地图各行；第一行给出样式、特征类、坐标系统、比例范围（“最小-最大”）与数据源
        /// </summary>
        public DataTable GetObjectsByAppID(int AppID, string SystemID, string Parameters, out int styleID, out string metaClass, out string coordsystemID, out string Rating, out string DataSourceID)
        {
            DataTable DT = StandInStore.Select("select * from SDPGWDYNAMICMAP where APPID = :APPID", "APPID", AppID);
            styleID = 0;
            metaClass = coordsystemID = Rating = DataSourceID = null;
            if (DT.Rows.Count > 0)
            {
                DataRow dr = DT.Rows[0];
                int.TryParse(Convert.ToString(dr["STYLEID"]), out styleID);
                metaClass = Convert.ToString(dr["FEATURECLASS"]);
                coordsystemID = Convert.ToString(dr["COORDINATESYSID"]);
                Rating = dr["MINSCALE"] + "-" + dr["MAXSCALE"];
                DataSourceID = Convert.ToString(dr["DATASOURCEID"]);
            }
            return DT;
        }

        public DataTable GetStyleData(int styleID, string SystemID)
        {
            return StandInStore.Select("select * from SDPGWSTYLE where ID = :ID", "ID", styleID.ToString());
        }

        public DataTable SelectTools(string SystemID, string userName)
        {
            return new AppFunServer().GetTopApp(userName, SystemID);
        }

        public DataTable GetAppItem(string SystemID, string Username)
        {
            return new AppFunServer().GetTopApp(Username, SystemID);
        }

        public DataTable GetAppDepthItem(string SystemID, int NodeID, int DepthID, string UserName)
        {
            return new AppFunServer().GetAppByAppID(NodeID, DepthID, UserName, SystemID);
        }

        public byte[] SearchFeaturByCondition(string MetaClassName, Condition condition, string systemID, string DataSourceID)
        {
            return StandInStore.ToBytes(SpatialDataServer.Search(MetaClassName, condition));
        }
    }
}

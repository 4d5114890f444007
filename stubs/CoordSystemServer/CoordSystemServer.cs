// Stand-in for the missing remote CoordSystemServer (endpoint "CoordSystemServer"): only the members that
// ServerCallAgent calls. Coordinate systems are kept by ID in the server's database (StandInStore); a system's
// coordinate system (UpdateCoordSystemData) is also the one of every feature class in that system.
using System;
using System.Collections.Generic;
using System.Data;

namespace TALDANEX.Server.SubServers
{
    public class CoordSystemServer : SubServer, ICoordSystemServer
    {
        private const string KIND = "CoordSystem";
        private const string KIND_SYSTEM = "SystemCoordSystem";

        /// <summary>
        /// 由坐标系统数据建立并保存；数据中没有ID时给一个新ID
        /// </summary>
        public CoordSystem.CoordSystem CreateCoordSystem(string coordSystemData)
        {
            CoordSystem.CoordSystem cs = new CoordSystem.CoordSystem();
            cs.Data = coordSystemData;
            if (string.IsNullOrEmpty(cs.ID))
                cs.ID = Guid.NewGuid().ToString("B");
            StandInStore.Put(KIND, cs.ID, null, cs.Name, cs);
            return cs;
        }

        /// <summary>
        /// 列 ID、NAME、DATA
        /// </summary>
        public DataTable GetSpatialCoordSystemID(string CSGUID)
        {
            DataTable DT = new DataTable();
            DT.Columns.Add("ID");
            DT.Columns.Add("NAME");
            DT.Columns.Add("DATA");
            CoordSystem.CoordSystem cs = StandInStore.Get<CoordSystem.CoordSystem>(KIND, CSGUID);
            if (cs != null)
                DT.Rows.Add(cs.ID, cs.Name, cs.Data);
            return DT;
        }

        public string QueryCoordSysData(string CoordSysID)
        {
            CoordSystem.CoordSystem cs = StandInStore.Get<CoordSystem.CoordSystem>(KIND, CoordSysID);
            return cs == null ? null : cs.Data;
        }

        public string QueryCoordSystemIdByFeatureClassName(string FeatureClassName, string SystemID)
        {
            return StandInStore.Get<string>(KIND_SYSTEM, SystemID);
        }

        public string QueryCoordSystemByFeatureClassName(string FeatureClassName, string SystemID)
        {
            return QueryCoordSysData(QueryCoordSystemIdByFeatureClassName(FeatureClassName, SystemID));
        }

        public CoordSystem.CoordSystem[] ReadAllCoordSystem()
        {
            return StandInStore.List<CoordSystem.CoordSystem>(KIND, null, null).ToArray();
        }

        public bool RemoveCoordSystem(string id)
        {
            return StandInStore.Remove(KIND, "ID", id);
        }

        public bool UpdateCoordSystem(CoordSystem.CoordSystem coordSystem)
        {
            if (!StandInStore.Exists(KIND, coordSystem.ID))
                return false;
            StandInStore.Put(KIND, coordSystem.ID, null, coordSystem.Name, coordSystem);
            return true;
        }

        public bool UpdateCoordSystemData(string SystemID, string coordSystemData)
        {
            CoordSystem.CoordSystem cs = CreateCoordSystem(coordSystemData);
            StandInStore.Put(KIND_SYSTEM, SystemID, null, null, cs.ID);
            return true;
        }
    }
}

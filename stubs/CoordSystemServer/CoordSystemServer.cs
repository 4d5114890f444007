// Stand-in for the missing remote CoordSystemServer (endpoint "CoordSystemServer"): only the members that
// ServerCallAgent calls. Coordinate systems are kept as their XML data (CoordSystem.Data) by ID in the server's
// database (table TALDANEX_COORDSYSTEM of the SQL file); a system's coordinate system (UpdateCoordSystemData,
// table TALDANEX_SYSCOORDSYSTEM) is also the one of every feature class in that system.
using System;
using System.Collections.Generic;
using System.Data;

namespace TALDANEX.Server.SubServers
{
    public class CoordSystemServer : SubServer, ICoordSystemServer
    {
        /// <summary>
        /// 由坐标系统数据建立并保存；数据中没有ID时给一个新ID
        /// </summary>
        public CoordSystem.CoordSystem CreateCoordSystem(string coordSystemData)
        {
            CoordSystem.CoordSystem cs = new CoordSystem.CoordSystem();
            cs.Data = coordSystemData;
            if (string.IsNullOrEmpty(cs.ID))
                cs.ID = Guid.NewGuid().ToString("B");
            Save(cs);
            return cs;
        }

        /// <summary>
        /// 列 ID、NAME、DATA
        /// </summary>
        public DataTable GetSpatialCoordSystemID(string CSGUID)
        {
            return StandInStore.Select("select ID, NAME, DATA from TALDANEX_COORDSYSTEM where ID = :ID", "ID", CSGUID);
        }

        /// <summary>
        /// 没有时为 null
        /// </summary>
        public string QueryCoordSysData(string CoordSysID)
        {
            DataTable DT = GetSpatialCoordSystemID(CoordSysID);
            return DT.Rows.Count == 0 ? null : (string)DT.Rows[0]["DATA"];
        }

        public string QueryCoordSystemIdByFeatureClassName(string FeatureClassName, string SystemID)
        {
            DataTable DT = StandInStore.Select("select COORDSYSTEMID from TALDANEX_SYSCOORDSYSTEM where SYSTEMID = :SYSID", "SYSID", SystemID);
            return DT.Rows.Count == 0 ? null : (string)DT.Rows[0][0];
        }

        public string QueryCoordSystemByFeatureClassName(string FeatureClassName, string SystemID)
        {
            return QueryCoordSysData(QueryCoordSystemIdByFeatureClassName(FeatureClassName, SystemID));
        }

        public CoordSystem.CoordSystem[] ReadAllCoordSystem()
        {
            List<CoordSystem.CoordSystem> list = new List<CoordSystem.CoordSystem>();
            foreach (DataRow dr in StandInStore.Select("select DATA from TALDANEX_COORDSYSTEM order by rowid").Rows)
            {
                CoordSystem.CoordSystem cs = new CoordSystem.CoordSystem();
                cs.Data = (string)dr[0];
                list.Add(cs);
            }
            return list.ToArray();
        }

        public bool RemoveCoordSystem(string id)
        {
            return StandInStore.Execute("delete from TALDANEX_COORDSYSTEM where ID = :ID", "ID", id) > 0;
        }

        public bool UpdateCoordSystem(CoordSystem.CoordSystem coordSystem)
        {
            if (QueryCoordSysData(coordSystem.ID) == null)
                return false;
            Save(coordSystem);
            return true;
        }

        public bool UpdateCoordSystemData(string SystemID, string coordSystemData)
        {
            CoordSystem.CoordSystem cs = CreateCoordSystem(coordSystemData);
            StandInStore.Execute("insert or replace into TALDANEX_SYSCOORDSYSTEM values (:SYSID, :ID)", "SYSID", SystemID, "ID", cs.ID);
            return true;
        }

        private void Save(CoordSystem.CoordSystem cs)
        {
            StandInStore.Execute("insert or replace into TALDANEX_COORDSYSTEM values (:ID, :NAME, :DATA)", "ID", cs.ID, "NAME", cs.Name, "DATA", cs.Data);
        }
    }
}

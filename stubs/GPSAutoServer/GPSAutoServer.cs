// Stand-in for the missing remote GPSAutoServer (GPS vehicles, a device service, endpoint "GPSAutoServer"): only the
// members that ServerCallAgent calls. Vehicles are the features of class "GPSAuto" kept in the server's database
// (StandInStore) with the attributes AUTONO and SPEED and a point geometry; track points are the features of class
// "GPSTrack" with AUTONO and TIME; layer definitions and alerts are kept by application and system ID.
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using TALDANEX.Entities.FeatureEntity;
using TALDANEX.Entities.GPSAutos;
using TALDANEX.Entities.Styles;
using TALDANEX.Types;

namespace TALDANEX.Server.GPSAutosInterface
{
    public class GPSAutoServer : TALDANEX.Server.SubServers.SubServer, IGPSAutoServer
    {
        private const string MC_AUTO = "GPSAuto";
        private const string MC_TRACK = "GPSTrack";

        /// <summary>
        /// 报警样式为应用功能中同名的样式
        /// </summary>
        public Style AlertStyle(string alertStyle, string SystemID)
        {
            return new TALDANEX.Server.SubServers.AppFunServer().GetStyleByStyleName(alertStyle, SystemID);
        }

        /// <summary>
        /// StartTime 以后的轨迹点：X、Y、时间，按时间先后
        /// </summary>
        public object[,] AutoTrack(string AutoNo, DateTime StartTime, string SystemID, out string CoordSystemData)
        {
            CoordSystemData = new TALDANEX.Server.SubServers.CoordSystemServer().QueryCoordSystemByFeatureClassName(MC_TRACK, SystemID);
            List<Feature> points = new List<Feature>();
            Features track = GetAutos(MC_TRACK, AutoNo);
            for (int i = 0; i < track.Count; i++)
            {
                if (Convert.ToDateTime(track[i].GetAttrByName("TIME")) >= StartTime)
                    points.Add((Feature)track[i]);
            }
            points.Sort(delegate(Feature a, Feature b) { return Convert.ToDateTime(a.GetAttrByName("TIME")).CompareTo(Convert.ToDateTime(b.GetAttrByName("TIME"))); });
            object[,] result = new object[points.Count, 3];
            for (int i = 0; i < points.Count; i++)
            {
                PointF p = points[i].Geometry.GetVectors()[0];
                result[i, 0] = (double)p.X;
                result[i, 1] = (double)p.Y;
                result[i, 2] = Convert.ToDateTime(points[i].GetAttrByName("TIME"));
            }
            return result;
        }

        /// <summary>
        /// 车辆的各属性：属性名、值
        /// </summary>
        public DataTable GetDynamicMessage(string autosID, string SystemID)
        {
            DataTable DT = new DataTable();
            DT.Columns.Add("NAME");
            DT.Columns.Add("VALUE");
            Features autos = GetAutos(MC_AUTO, autosID);
            if (autos.Count > 0)
            {
                object[] names = null, values = null;
                autos[0].GetValues(TALDANEX.Entities.BaseEntityClass.GetValuesModeEnum.GetAllAttr, ref names, ref values);
                for (int i = 0; i < names.Length; i++)
                    DT.Rows.Add(names[i], Convert.ToString(values[i]));
            }
            return DT;
        }

        public PointD GetGPSAutoCoordinate(string AutoNO, string SystemID)
        {
            Features autos = GetAutos(MC_AUTO, AutoNO);
            if (autos.Count == 0 || ((Feature)autos[0]).Geometry == null)
                return new PointD();
            PointF p = ((Feature)autos[0]).Geometry.GetVectors()[0];
            return new PointD(p.X, p.Y, 0);
        }

        public GPSAutoAppFunLayerDefine GetGPSAutoLayer(int AppID, string SystemID)
        {
            return TALDANEX.Server.SubServers.StandInStore.Get<GPSAutoAppFunLayerDefine>("GPSAutoLayer", AppID.ToString());
        }

        public Features GetGPSAutoMes(int AppID, string SystemID)
        {
            return TALDANEX.Server.SubServers.StandInStore.GetFeatures(MC_AUTO);
        }

        public Features GetGPSAutosInfo(string AutoNO)
        {
            return GetAutos(MC_AUTO, AutoNO);
        }

        /// <summary>
        /// 各车辆的车号与速度，形如“车号:速度”
        /// </summary>
        public string[] GetGPSAutoSpeed()
        {
            Features autos = TALDANEX.Server.SubServers.StandInStore.GetFeatures(MC_AUTO);
            string[] speeds = new string[autos.Count];
            for (int i = 0; i < speeds.Length; i++)
                speeds[i] = autos[i].GetAttrByName("AUTONO") + ":" + autos[i].GetAttrByName("SPEED");
            return speeds;
        }

        public GPSAutoAlert[] MonitorMessages(string SystemId)
        {
            return TALDANEX.Server.SubServers.StandInStore.List<GPSAutoAlert>("GPSAutoAlert", "OWNERID", SystemId).ToArray();
        }

        private static Features GetAutos(string MetaClassName, string AutoNo)
        {
            return TALDANEX.Server.SubServers.FeatureServer.Filter(MetaClassName, delegate(Feature f) { return Convert.ToString(f.GetAttrByName("AUTONO")) == AutoNo; });
        }
    }
}

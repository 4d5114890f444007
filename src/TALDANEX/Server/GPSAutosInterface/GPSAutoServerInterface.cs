/*
 * Declares the contract for a GPS vehicle service covering vehicle coordinates, tracks, layer
 * definitions, alert styles and monitoring messages, most of them keyed by a system ID string.
 */
using System;
using System.Data;
using TALDANEX.Types;
using TALDANEX.Entities.FeatureEntity;
using TALDANEX.Entities.GPSAutos;
using TALDANEX.Entities.Styles;

namespace TALDANEX.Server.GPSAutosInterface
{
    /// <summary>
    /// GPS车辆服务接口
    /// </summary>
    public interface IGPSAutoServer
    {
        Style AlertStyle(string alertStyle, string SystemID);
        /// <summary>
        /// Returns the track as a two-dimensional object array and hands back coordinate-system
        /// data through the out parameter.
        /// </summary>
        object[,] AutoTrack(string AutoNo, DateTime StartTime, string SystemID, out string CoordSystemData);
        DataTable GetDynamicMessage(string autosID, string SystemID);
        PointD GetGPSAutoCoordinate(string AutoNO, string SystemID);
        GPSAutoAppFunLayerDefine GetGPSAutoLayer(int AppID, string SystemID);
        Features GetGPSAutoMes(int AppID, string SystemID);
        Features GetGPSAutosInfo(string AutoNO);
        string[] GetGPSAutoSpeed();
        GPSAutoAlert[] MonitorMessages(string SystemId);
    }
}

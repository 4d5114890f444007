/*
 * Serves two host commands that open maps and then move the active view onto what was opened.
 * Execute matches the command name case-insensitively and creates a new server agent for each
 * call. OpenStaticMap loads a map, with each sheet entry and its features, into a GMap, while
 * OpenRasterMap wraps a DOM model in a RasterLayer. Both finish in SetView, which converts the
 * opened range into the view's display coordinates before centering on it.
 */
using TALDANEX.Types;
using TALDANEX.Entities.MapEntities;
using TALDANEX.Entities.FeatureEntity;
using TALDANEX.Server.Agent;
using TALDANEX.Map.Elements;
using TALDANEX.Map.Layers;
using TALDANEX.Map.View;
using TALDANEX.Entities.Geometries;

namespace TALDANEX.Map.MapTool
{
    /// <summary>
    /// 宿主打开地图:OpenStaticMap 按“图ID:系统ID”打开矢量地图,OpenRasterMap 按模型ID打开影像
    /// </summary>
    public class LoadMap
    {
        private TALDANEX.Frame.Application m_Application;

        public LoadMap(object TaldanexApplication)
        {
            m_Application = (TALDANEX.Frame.Application)TaldanexApplication;
        }

        public void Execute(IAppFunctionCtrl AppFunCtrl, string Func, string Params)
        {
            ServerCallAgent server = new ServerCallAgent(m_Application.Connection);
            if (string.Compare(Func, "OpenStaticMap", true) == 0)
            {
                // "M1:S2" opens map M1 in system S2, while "M1" alone falls back to the
                // connection's SystemID; any part after a second colon is ignored.
                string[] args = Params.Split(':');
                OpenStaticMap(server, args[0], args.Length > 1 ? args[1] : m_Application.Connection.SystemID);
            }
            else if (string.Compare(Func, "OpenRasterMap", true) == 0)
            {
                // Params is used whole as the model ID; any other Func does nothing beyond
                // creating the agent.
                RasterLayer layer = new RasterLayer(server.DOMQueryModel(Params), server);
                m_Application.Map.RasterMap.Add(layer);
                SetView(layer.CoordSystem, layer.m_RasterModelInfo.Xlow, layer.m_RasterModelInfo.Ylow, layer.m_RasterModelInfo.Xhigh, layer.m_RasterModelInfo.Yhigh);
            }
        }

        /// <summary>
        /// 每个矢量层项一个图层,其要素取自数据服务器中地图范围内的要素;视图移到地图的范围
        /// </summary>
        private void OpenStaticMap(ServerCallAgent server, string MapID, string SystemID)
        {
            TALDANEX.Entities.MapEntities.Map map = server.GetMapFullByMapID(MapID, SystemID);
            // A map the server does not return leaves the open maps and the view unchanged.
            if (map == null)
                return;
            GMap gmap = new GMap();
            gmap.Map = map;
            gmap.Name = map.Name;
            gmap.ID = map.ObjectID;
            gmap.XLow = map.XLow;
            gmap.YLow = map.YLow;
            gmap.XHigh = map.XHigh;
            gmap.YHigh = map.YHigh;
            TALDANEX.CoordSystem.CoordSystem coordSystem = new TALDANEX.CoordSystem.CoordSystem();
            // One coordinate system instance is shared as the storage system by every layer of
            // this map.
            coordSystem.Data = server.QueryCoordSysData(map.CoordinateSysID);
            for (int i = 0; i < map.Sheets.Count; i++)
            {
                SpatialSheet sheet = map.Sheets[i] as SpatialSheet;
                // Sheets that are not a SpatialSheet give no layers, because a null sheet ends the
                // inner loop at once.
                for (int j = 0; sheet != null && j < sheet.SheetEntries.Count; j++)
                {
                    SheetEntry entry = (SheetEntry)sheet.SheetEntries[j];
                    FeatureLayer layer = new FeatureLayer();
                    layer.Name = entry.Name;
                    layer.SetObject("SheetEntry", entry);
                    layer.StorageCoordSystem = coordSystem;
                    layer.FeatureClassID = entry.FeatureClassID;
                    layer.Style = entry.MapRuleGroup.Style;
                    // Features are fetched once, at open time, and only those inside the map's own
                    // extent.
                    Features features = server.GetFeaturesByViewRange(SystemID, entry.FeatureClassID, "", map.XLow, map.YLow, map.XHigh, map.YHigh);
                    for (int k = 0; k < features.Count; k++)
                    {
                        Feature feature = (Feature)features[k];
                        GeometryElement element = new GeometryElement();
                        element.Feature = feature;
                        element.MetaClassName = feature.MetaClassName;
                        element.ObjectID = feature.ObjectID;
                        element.Geometry = feature.Geometry;
                        element.CustomProperties = feature.CustomProperties;
                        layer.Append(element, layer.Style);
                    }
                    gmap.LayerList.Add(layer);
                }
            }
            m_Application.Map.AllOpenMap.Add(gmap);
            SetView(coordSystem, map.XLow, map.YLow, map.XHigh, map.YHigh);
        }

        /// <summary>
        /// 视图移到该坐标系中的范围,并重画
        /// </summary>
        private void SetView(TALDANEX.CoordSystem.CoordSystem CoordSystem, double XLow, double YLow, double XHigh, double YHigh)
        {
            MapView view = m_Application.Map.ActivedMapview;
            Points points = new Points(new double[,] { { XLow, YLow, 0 }, { XHigh, YHigh, 0 } }, true);
            if (!CoordSystem.Equals(view.DisplayCoordSystem))
                CoordSystem.Transform(points, view.DisplayCoordSystem);
            // A range (0,0)-(1000,500) centers the view at (500,250) with width 1000 and height
            // 500, keeping the current angle.
            view.SetView((points[0].X + points[1].X) / 2, (points[0].Y + points[1].Y) / 2, 0, points[1].X - points[0].X, points[1].Y - points[0].Y, view.Angle);
            view.ChangeRenderState();
        }
    }
}

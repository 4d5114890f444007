// Stand-in for the missing remote NetworkServer (network analysis, endpoint "NetworkServer"): only the members that
// ServerCallAgent calls. The network is made of the features kept in the server's database (StandInStore) that
// carry the attributes FROMID and TOID: each is an edge from the feature FROMID to the feature TOID. Results are
// rows of (feature class, object ID).
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using TALDANEX.Entities.FeatureEntity;

namespace TALDANEX.Server.SubServers
{
    public class NetworkServer : SubServer, INetworkServer
    {
        /// <summary>
        /// 由该要素顺流可达的要素（只取 ReturnFeature 中的特征类，为 null 时全取）
        /// </summary>
        public object[,] FindAllFromOne(string FrommetaClassName, string FromfeatureID, string[] ReturnFeature, string SystemID)
        {
            return Reach(FromfeatureID, ReturnFeature, true);
        }

        public object[,] FindAllToOne(string metaClassName, string featureID, string[] ReturnFeature, string SystemID)
        {
            return Reach(featureID, ReturnFeature, false);
        }

        /// <summary>
        /// 各边：边的特征类、对象ID、起点ID、终点ID
        /// </summary>
        public object[,] GetAllRelation(string SystemID)
        {
            List<Feature> edges = Edges();
            object[,] result = new object[edges.Count, 4];
            for (int i = 0; i < edges.Count; i++)
            {
                result[i, 0] = edges[i].MetaClassName;
                result[i, 1] = edges[i].ObjectID;
                result[i, 2] = edges[i].GetAttrByName("FROMID");
                result[i, 3] = edges[i].GetAttrByName("TOID");
            }
            return result;
        }

        public object[,] NearestPathFinderFindOneToOne(string FromMetaClassName, string FromFeatureID, string ToMetaClassName, string ToFeatureID, string SystemID)
        {
            return NearestPathFinderFindOneToOne(FromMetaClassName, FromFeatureID, ToMetaClassName, ToFeatureID, null, SystemID);
        }

        /// <summary>
        /// 经过边数最少的路径上的要素（节点与边，依次）；WeightID 不为空时为边的权属性名，取权和最小者
        /// </summary>
        public object[,] NearestPathFinderFindOneToOne(string FromMetaClassName, string FromFeatureID, string ToMetaClassName, string ToFeatureID, string WeightID, string SystemID)
        {
            List<Feature> edges = Edges();
            Dictionary<string, double> cost = new Dictionary<string, double>();
            Dictionary<string, Feature> via = new Dictionary<string, Feature>();
            cost[FromFeatureID] = 0;
            List<string> open = new List<string>(new string[] { FromFeatureID });
            while (open.Count > 0)
            {
                open.Sort(delegate(string a, string b) { return cost[a].CompareTo(cost[b]); });
                string node = open[0];
                open.RemoveAt(0);
                foreach (Feature edge in edges)
                {
                    if (Convert.ToString(edge.GetAttrByName("FROMID")) != node)
                        continue;
                    string next = Convert.ToString(edge.GetAttrByName("TOID"));
                    double c = cost[node] + (string.IsNullOrEmpty(WeightID) ? 1 : Convert.ToDouble(edge.GetAttrByName(WeightID)));
                    if (!cost.ContainsKey(next) || c < cost[next])
                    {
                        cost[next] = c;
                        via[next] = edge;
                        open.Add(next);
                    }
                }
            }
            if (!cost.ContainsKey(ToFeatureID))
                return new object[0, 2];
            List<object[]> path = new List<object[]>();
            for (string node = ToFeatureID; node != FromFeatureID; node = Convert.ToString(via[node].GetAttrByName("FROMID")))
            {
                path.Insert(0, new object[] { via[node].MetaClassName, via[node].ObjectID });
                path.Insert(1, new object[] { ClassOf(node), node });
            }
            path.Insert(0, new object[] { FromMetaClassName, FromFeatureID });
            return ToArray(path);
        }

        private object[,] Reach(string FeatureID, string[] ReturnFeature, bool Downstream)
        {
            List<Feature> edges = Edges();
            List<object[]> found = new List<object[]>();
            List<string> seen = new List<string>(new string[] { FeatureID });
            for (int k = 0; k < seen.Count; k++)
            {
                foreach (Feature edge in edges)
                {
                    string from = Convert.ToString(edge.GetAttrByName(Downstream ? "FROMID" : "TOID"));
                    string to = Convert.ToString(edge.GetAttrByName(Downstream ? "TOID" : "FROMID"));
                    if (from != seen[k] || seen.Contains(to))
                        continue;
                    seen.Add(to);
                    foreach (object[] item in new object[][] { new object[] { edge.MetaClassName, edge.ObjectID }, new object[] { ClassOf(to), to } })
                    {
                        if (ReturnFeature == null || Array.IndexOf(ReturnFeature, item[0]) >= 0)
                            found.Add(item);
                    }
                }
            }
            return ToArray(found);
        }

        private static List<Feature> Edges()
        {
            List<Feature> edges = new List<Feature>();
            foreach (DataRow dr in StandInStore.Select("select DATA from STANDIN_FEATURE order by rowid").Rows)
            {
                Feature feature = new Feature();
                feature.LoadFromStream(new MemoryStream((byte[])dr[0]));
                if (feature.GetAttrByName("FROMID") != null && feature.GetAttrByName("TOID") != null)
                    edges.Add(feature);
            }
            return edges;
        }

        private static string ClassOf(string ObjectID)
        {
            DataTable DT = StandInStore.Select("select METACLASSNAME from STANDIN_FEATURE where OBJECTID = :ID", "ID", ObjectID);
            return DT.Rows.Count == 0 ? null : (string)DT.Rows[0][0];
        }

        private static object[,] ToArray(List<object[]> rows)
        {
            object[,] result = new object[rows.Count, 2];
            for (int i = 0; i < rows.Count; i++)
            {
                result[i, 0] = rows[i][0];
                result[i, 1] = rows[i][1];
            }
            return result;
        }
    }
}

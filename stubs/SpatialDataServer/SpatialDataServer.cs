// Stand-in for the missing remote SpatialDataServer (spatial query, endpoint "SpatialDataServer"): only the members
// that ServerCallAgent calls. The features kept by SpatialDataStorage (StandInStore) are checked against the
// condition with Condition.Validate; geometric work is done on extents as by SpatialAnalyseServer.
using System.Data;
using System.IO;
using TALDANEX.Data.Spatial;
using TALDANEX.Entities.ConditionEntity;
using TALDANEX.Entities.FeatureEntity;
using TALDANEX.Entities.Geometries;

namespace TALDANEX.Server.SubServers
{
    public class SpatialDataServer : SubServer, ISpatialDataServer
    {
        /// <summary>
        /// 特征类中满足条件的要素（要素集合的字节）
        /// </summary>
        public byte[] SearchFeaturByCondition(string MetaClassName, Condition condition, string systemID)
        {
            return StandInStore.ToBytes(Search(MetaClassName, condition));
        }

        public static Features Search(string MetaClassName, Condition condition)
        {
            Features all = StandInStore.GetFeatures(MetaClassName);
            Features found = new Features();
            found.MetaClassName = MetaClassName;
            for (int i = 0; i < all.Count; i++)
            {
                if (condition == null || condition.Validate((Feature)all[i]))
                    found.Append(all[i]);
            }
            return found;
        }

        /// <summary>
        /// 对象ID为 ObjectID 且满足条件的要素的范围（多边形），没有时为 null
        /// </summary>
        public Geometry GettingRangetByCondition(string systemID, Condition condition, string ObjectID)
        {
            foreach (DataRow dr in StandInStore.Select("select DATA from STANDIN_FEATURE where OBJECTID = :ID", "ID", ObjectID).Rows)
            {
                Feature feature = new Feature();
                feature.LoadFromStream(new MemoryStream((byte[])dr[0]));
                if (feature.Geometry != null && (condition == null || condition.Validate(feature)))
                    return SpatialAnalyseServer.Buffer(feature.Geometry, 0);
            }
            return null;
        }

        public Geometry SearchGeometryByBuffer(Geometry geom, int dist)
        {
            return SpatialAnalyseServer.Buffer(geom, dist);
        }

        public Geometry SearchGeometryByGeometricFunction(Geometry geom1, Geometry geom2, GeometricFunction geometricFunction)
        {
            return SpatialAnalyseServer.Calculate(geom1, geom2, (int)geometricFunction);
        }
    }
}

// Stand-in for the missing remote SpatialDataStorage (feature storage, endpoint "SpatialDataStorage"): only the
// members that ServerCallAgent calls. Features are kept by feature class in the server's database (StandInStore).
using TALDANEX.Entities.FeatureEntity;

namespace TALDANEX.Server.SubServers
{
    public class SpatialDataStorage : SubServer, ISpatialDataStorage
    {
        public void AddFeature(Feature feature, string SystemID)
        {
            StandInStore.PutFeature(feature.MetaClassName, feature);
        }

        public void AddFeatures(string FeatureClassName, Features features, string SystemID)
        {
            for (int i = 0; i < features.Count; i++)
                StandInStore.PutFeature(FeatureClassName, (Feature)features[i]);
        }

        public void RemoveFeature(string MetaClassName, string ObjectID, string SystemID)
        {
            StandInStore.RemoveFeature(MetaClassName, ObjectID);
        }
    }
}

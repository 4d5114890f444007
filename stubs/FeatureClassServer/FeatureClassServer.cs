// Stand-in for the missing remote FeatureClassServer (endpoint "FeatureClassServer"): only the member that
// ServerCallAgent calls. FeatureClasses has no members that the client reads; a new collection is returned.
using TALDANEX.Entities.FeatureClass;

namespace TALDANEX.Server.SubServers
{
    public class FeatureClassServer : SubServer, IFeatureClassServer
    {
        public FeatureClasses GetFeatureClasses(string SysID)
        {
            return new FeatureClasses();
        }
    }
}

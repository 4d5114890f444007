// Stand-in for the outside SpatialAnalysis library's attribute query (SpatialAnalysis.SpacialQuery.SpatialAnalyse),
// with only the member DataPositioning calls. It hands the condition on to the data server's
// feature query (ServerCallAgent.GetFeaturesByViewRange) over the whole extent.
using TALDANEX.Entities.DataClass;
using TALDANEX.Entities.FeatureEntity;
using TALDANEX.Server.Agent;

namespace SpatialAnalysis.SpacialQuery
{
    public class SpatialAnalyse
    {
        private TALDANEX.Frame.Application m_Application;

        public SpatialAnalyse(TALDANEX.Frame.Application application)
        {
            m_Application = application;
        }

        public Features GetFeatures(string condition, MetaClass metaClass, string systemID)
        {
            ServerCallAgent agent = new ServerCallAgent(m_Application.Connection);
            return agent.GetFeaturesByViewRange(systemID, metaClass.MetaClassName, condition, double.MinValue, double.MinValue, double.MaxValue, double.MaxValue);
        }
    }
}

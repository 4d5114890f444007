// Stand-in for the COM type library WebAppTypes (IWebDataServer, ISecurityServer, ISDPWebSubServer), which can't be
// had here: no COM under Mono. The data server hands the COM extension a system's connection string and metadata.
using TALDANEX.Entities.DataClass;

namespace WebAppTypes
{
    public interface IWebDataServer
    {
        string ConnectionString { get; }
        MetaClasses MetaClasses { get; }
    }

    public interface ISecurityServer
    {
    }

    public interface ISDPWebSubServer
    {
    }

    public class WebDataServerClass : IWebDataServer
    {
        private string m_ConnectionString;
        private MetaClasses m_MetaClasses;

        public WebDataServerClass(string ConnectionString, MetaClasses MetaClasses)
        {
            m_ConnectionString = ConnectionString;
            m_MetaClasses = MetaClasses;
        }

        public string ConnectionString
        {
            get { return m_ConnectionString; }
        }

        public MetaClasses MetaClasses
        {
            get { return m_MetaClasses; }
        }
    }
}

// Stand-in for the missing remote MetaClassServer (endpoint "MetaClassServer", interface MetaClassServerInterface):
// only the members that ServerCallAgent calls, answered from the server's ServiceEnvironment (the metadata read
// from the database).
using TALDANEX.Entities.DataClass;
using TALDANEX.Server.Service;

namespace TALDANEX.Server.SubServers
{
    public class MetaClassServer : SubServer, MetaClassServerInterface
    {
        public string GetConnectionString(string SysID)
        {
            return ServiceEnvironment.Environment.GetConnectionString(SysID);
        }

        public MetaClasses GetMetaClasses()
        {
            return ServiceEnvironment.Environment.GetMetaClasses();
        }

        public MetaClasses GetMetaClassesBySysID(string SysID)
        {
            return ServiceEnvironment.Environment.GetMetaClasses(SysID);
        }

        /// <summary>
        /// 表名相同（不分大小写）的一般类的名称，没有时为 null
        /// </summary>
        public string GetMetaClassNameByTablename(string tablename, string sysID)
        {
            MetaClasses classes = ServiceEnvironment.Environment.GetMetaClasses(sysID);
            for (int i = 0; i < classes.Count; i++)
            {
                GeneralClass aClass = classes[i] as GeneralClass;
                if (aClass != null && string.Compare(aClass.TableName, tablename, true) == 0)
                    return aClass.MetaClassName;
            }
            return null;
        }
    }
}

/*
 * Caches the metadata classes of each system after fetching them once from the server over the
 * application's connection. The feature-class subset and single-class lookups are derived from
 * that cache.
 */
using System.Collections.Generic;
using TALDANEX.Entities.DataClass;
using TALDANEX.Server.Agent;

namespace TALDANEX.Frame
{
    /// <summary>
    /// 元数据类管理:按系统从服务器取得元数据类,并缓存
    /// </summary>
    public class MetaClassMGR
    {
        private Application m_Application;
        private Dictionary<string, MetaClasses> m_MetaClasses = new Dictionary<string, MetaClasses>();

        public MetaClassMGR(object application)
        {
            // The argument must be the Application; any other object makes the cast throw.
            m_Application = (Application)application;
        }

        public MetaClasses GetMetaClasses(string systemId)
        {
            MetaClasses ret;
            // Only the first request for a system ID calls the server; later requests, including
            // those from GetFeatureClasses and GetMetaClass, reuse the cached collection.
            if (!m_MetaClasses.TryGetValue(systemId, out ret))
            {
                ret = new ServerCallAgent(m_Application.Connection).GetMetaClassesBySysID(systemId);
                m_MetaClasses.Add(systemId, ret);
            }
            return ret;
        }

        /// <summary>
        /// 系统的特征类:存于表中的一般类
        /// </summary>
        public MetaClasses GetFeatureClasses(string systemId)
        {
            MetaClasses all = GetMetaClasses(systemId);
            // A new collection is filled on each call, so the cached one is not changed by this
            // filter.
            MetaClasses ret = new MetaClasses();
            for (int i = 0; i < all.Count; i++)
            {
                if (all[i] is GeneralClass && all[i].ClassType == ClassTypeEnum.CommonClass)
                    ret.Add(all[i]);
            }
            return ret;
        }

        public MetaClass GetMetaClass(string systemId, string className)
        {
            return GetMetaClasses(systemId)[className];
        }
    }
}

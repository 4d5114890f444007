// Stand-in for the product's COM servers used by WebExServer: WebAppTypes, TALDANEXSecurity,
// TALDANEXWebExt (the web extension server) and TALDANEXQueryLib (the query engine). The extension
// server is an engine that is not rebuilt here: it answers every call with no result (DBNull), so
// the callers take their empty-result branches. The query engine checks a menu condition against
// the features through the managed Condition.Validate.
using System;
using System.Runtime.InteropServices.ComTypes;

namespace WebAppTypes
{
    public interface IWebDataServer
    {
    }

    public interface ISecurityServer
    {
    }

    public interface ISDPWebSubServer
    {
    }
}

namespace TALDANEXSecurity
{
    public class SecurityServerCreatorClass
    {
        private class SecurityServer : WebAppTypes.ISecurityServer
        {
        }

        public WebAppTypes.ISecurityServer CreateServer()
        {
            return new SecurityServer();
        }
    }
}

namespace TALDANEXWebExt
{
    public interface IWebExtServer
    {
        void CallGeneralFunction(Guid FunctionID, object[] Params, IStream Result);
        void MakeURL(string SessionID, string UserName, string Password, object FunQueryKey, byte[] Features, string CSID, int CSType, string WLDZ, IStream Result);
        void GetSpecialtyStatByFeatureClass(string ClassID, IStream Result);
    }

    public class WebExtServerCreatorClass
    {
        private class WebExtServer : WebAppTypes.ISDPWebSubServer, IWebExtServer
        {
            private static void NoResult(IStream Result)
            {
                ((RDataStreamAdapter.IRDataStreamReader)Result).WriteData(DBNull.Value);
            }

            public void CallGeneralFunction(Guid FunctionID, object[] Params, IStream Result) { NoResult(Result); }
            public void MakeURL(string SessionID, string UserName, string Password, object FunQueryKey, byte[] Features, string CSID, int CSType, string WLDZ, IStream Result) { NoResult(Result); }
            public void GetSpecialtyStatByFeatureClass(string ClassID, IStream Result) { NoResult(Result); }
        }

        public WebAppTypes.ISDPWebSubServer CreateServer(WebAppTypes.IWebDataServer DataServer, WebAppTypes.ISecurityServer SecurityServer, object Reserved)
        {
            return new WebExtServer();
        }
    }
}

namespace TALDANEXQueryLib
{
    public interface IQueryElements
    {
    }

    public interface IQueryFeatures
    {
        FeatureEntity.IFeatures Features { set; }
    }

    public class QueryFeaturesClass : IQueryFeatures, IQueryElements
    {
        internal FeatureEntity.FeaturesClass m_Features;

        public FeatureEntity.IFeatures Features
        {
            set { m_Features = (FeatureEntity.FeaturesClass)value; }
        }
    }

    public interface ISDPQuery
    {
        bool ValidateElmts(IQueryElements Elements, ConditionEntity.ICondition Condition);
    }

    public class TALDANEXQueryClass : ISDPQuery
    {
        /// <summary>
        /// 所有要素都满足条件时返回true
        /// </summary>
        public bool ValidateElmts(IQueryElements Elements, ConditionEntity.ICondition Condition)
        {
            TALDANEX.Entities.ConditionEntity.Condition condition = ((ConditionEntity.ConditionClass)Condition).m_Condition;
            foreach (FeatureEntity.FeatureClass feature in ((QueryFeaturesClass)Elements).m_Features.m_Items)
            {
                if (!condition.Validate(feature.m_Feature))
                    return false;
            }
            return true;
        }
    }
}

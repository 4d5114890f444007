// Stand-in for the COM type library TALDANEXQueryLib (the query engine that checks a function query's menu
// condition), which can't be had here: no COM under Mono. The check is handed on to the managed Condition.Validate.
using BaseEntityClass;
using ConditionEntity;
using FeatureEntity;
using TALDANEX.Entities.FeatureEntity;

namespace TALDANEXQueryLib
{
    public interface IQueryElements
    {
    }

    public interface IQueryFeatures : IQueryElements
    {
        IFeatures Features { get; set; }
    }

    public class QueryFeaturesClass : IQueryFeatures
    {
        private IFeatures m_Features;

        public IFeatures Features
        {
            get { return m_Features; }
            set { m_Features = value; }
        }
    }

    public interface ISDPQuery
    {
        bool ValidateElmts(IQueryElements Elements, ICondition Condition);
    }

    public class TALDANEXQueryClass : ISDPQuery
    {
        /// <summary>
        /// 每个要素都满足条件时为真
        /// </summary>
        public bool ValidateElmts(IQueryElements Elements, ICondition Condition)
        {
            Features features = (Features)((EntityObjectClass)((IQueryFeatures)Elements).Features).Entity;
            for (int i = 0; i < features.Count; i++)
            {
                if (!Condition.Condition.Validate((Feature)features[i]))
                    return false;
            }
            return true;
        }
    }
}

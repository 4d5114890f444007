// Stand-in for the COM type library GeoIssueEntity (IFunQuery, IFunQueries, ISpecialtyStats and their classes),
// which can't be had here: no COM under Mono. Plain classes around the managed FunQuery, FunQueries and SpecialtyStats.
using BaseEntityClass;
using ConditionEntity;
using TALDANEX.Entities.GeoIssueEntity;

namespace GeoIssueEntity
{
    public interface IFunQuery : IGeneralObject
    {
        bool CanUse { get; }
        object QueryMenuCondition { get; }
        string ObjectID { get; }
        string FunTitle { get; }
        object FunQueries { get; }
    }

    public interface IFunQueries : IEntityObject
    {
        int Count { get; }
        IGeneralObject this[int Index] { get; }
    }

    public interface ISpecialtyStats : IEntityObject
    {
    }

    public class FunQueryClass : EntityObjectClass, IFunQuery
    {
        public FunQueryClass()
            : base(new FunQuery())
        {
        }

        public FunQueryClass(FunQuery Value)
            : base(Value)
        {
        }

        private FunQuery Query
        {
            get { return (FunQuery)m_Entity; }
        }

        public bool CanUse
        {
            get { return Query.CanUse; }
        }

        public object QueryMenuCondition
        {
            get { return Query.QueryMenuCondition == null ? null : new ConditionClass(Query.QueryMenuCondition); }
        }

        public string ObjectID
        {
            get { return Query.ObjectID; }
        }

        public string FunTitle
        {
            get { return Query.FunTitle; }
        }

        /// <summary>
        /// 没有子查询时为空集合
        /// </summary>
        public object FunQueries
        {
            get { return new FunQueriesClass(Query.FunQueries == null ? new FunQueries() : Query.FunQueries); }
        }
    }

    public class FunQueriesClass : EntityObjectClass, IFunQueries
    {
        public FunQueriesClass()
            : base(new FunQueries())
        {
        }

        public FunQueriesClass(FunQueries Value)
            : base(Value)
        {
        }

        public int Count
        {
            get { return ((FunQueries)m_Entity).Count; }
        }

        public IGeneralObject this[int Index]
        {
            get { return new FunQueryClass((FunQuery)((FunQueries)m_Entity)[Index]); }
        }
    }

    public class SpecialtyStatsClass : EntityObjectClass, ISpecialtyStats
    {
        public SpecialtyStatsClass()
            : base(new SpecialtyStats())
        {
        }
    }
}

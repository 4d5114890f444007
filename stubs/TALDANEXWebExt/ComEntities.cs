// Stand-in for the product's COM entity libraries (BaseEntityClass, FeatureEntity, GeoIssueEntity,
// ConditionEntity) as WebExServer calls them: each COM entity holds the managed entity of the same
// name and loads and saves it in the managed byte form.
using System;
using System.Collections.Generic;
using System.IO;
using RDataStreamAdapter;
using ManagedFeature = TALDANEX.Entities.FeatureEntity.Feature;
using ManagedFunQuery = TALDANEX.Entities.GeoIssueEntity.FunQuery;

namespace BaseEntityClass
{
    public interface IGeneralObject
    {
    }

    public interface IEntityObject
    {
        void SaveToStream(IRDataStreamReader Stream);
    }
}

namespace ConditionEntity
{
    public interface ICondition
    {
    }

    /// <summary>
    /// COM condition holding the managed condition
    /// </summary>
    public class ConditionClass : ICondition
    {
        internal TALDANEX.Entities.ConditionEntity.Condition m_Condition;
    }
}

namespace FeatureEntity
{
    using BaseEntityClass;

    public interface IFeature : IGeneralObject, IEntityObject
    {
        void LoadFromStream(IRDataStreamReader Stream);
    }

    public interface IFeatures : IEntityObject
    {
        void Append(IGeneralObject Value);
    }

    public class FeatureClass : IFeature
    {
        internal ManagedFeature m_Feature = new ManagedFeature();

        public void LoadFromStream(IRDataStreamReader Stream)
        {
            object data;
            Stream.ReadVariant(out data);
            m_Feature.LoadFromStream(new MemoryStream((byte[])data));
        }

        public void SaveToStream(IRDataStreamReader Stream)
        {
            MemoryStream ms = new MemoryStream();
            m_Feature.SaveToStream(ms);
            Stream.WriteData(ms.ToArray());
        }
    }

    public class FeaturesClass : IFeatures
    {
        internal List<FeatureClass> m_Items = new List<FeatureClass>();

        public void Append(IGeneralObject Value)
        {
            m_Items.Add((FeatureClass)Value);
        }

        public void SaveToStream(IRDataStreamReader Stream)
        {
            foreach (FeatureClass item in m_Items)
                item.SaveToStream(Stream);
        }
    }
}

namespace GeoIssueEntity
{
    using BaseEntityClass;

    public interface IFunQuery : IGeneralObject, IEntityObject
    {
        bool CanUse { get; }
        object QueryMenuCondition { get; }
        string ObjectID { get; }
        string FunTitle { get; }
        object FunQueries { get; }
        void LoadFromStream(IRDataStreamReader Stream);
    }

    public interface IFunQueries
    {
        int Count { get; }
        IGeneralObject this[int Index] { get; }
    }

    public class FunQueryClass : IFunQuery
    {
        private ManagedFunQuery m_FunQuery = new ManagedFunQuery();

        public FunQueryClass() { }

        internal FunQueryClass(ManagedFunQuery FunQuery)
        {
            m_FunQuery = FunQuery;
        }

        public bool CanUse { get { return m_FunQuery.CanUse; } }

        public object QueryMenuCondition
        {
            get
            {
                if (m_FunQuery.QueryMenuCondition == null)
                    return null;
                ConditionEntity.ConditionClass condition = new ConditionEntity.ConditionClass();
                condition.m_Condition = m_FunQuery.QueryMenuCondition;
                return condition;
            }
        }

        public string ObjectID { get { return m_FunQuery.ObjectID; } }
        public string FunTitle { get { return m_FunQuery.FunTitle; } }
        public object FunQueries { get { return new FunQueriesClass(m_FunQuery.FunQueries); } }

        public void LoadFromStream(IRDataStreamReader Stream)
        {
            object data;
            Stream.ReadVariant(out data);
            m_FunQuery.LoadFromStream(new MemoryStream((byte[])data));
        }

        public void SaveToStream(IRDataStreamReader Stream)
        {
            MemoryStream ms = new MemoryStream();
            m_FunQuery.SaveToStream(ms);
            Stream.WriteData(ms.ToArray());
        }
    }

    public class FunQueriesClass : IFunQueries
    {
        private TALDANEX.Entities.GeoIssueEntity.FunQueries m_FunQueries;

        public FunQueriesClass(TALDANEX.Entities.GeoIssueEntity.FunQueries FunQueries)
        {
            m_FunQueries = FunQueries ?? new TALDANEX.Entities.GeoIssueEntity.FunQueries();
        }

        public int Count { get { return m_FunQueries.Count; } }

        public IGeneralObject this[int Index]
        {
            get { return new FunQueryClass((ManagedFunQuery)m_FunQueries[Index]); }
        }
    }

    public interface ISpecialtyStats
    {
        void LoadFromStream(object Data);
        void SaveToStream(System.Runtime.InteropServices.ComTypes.IStream Stream);
    }

    public class SpecialtyStatsClass : ISpecialtyStats
    {
        private byte[] m_Data = new byte[0];

        public void LoadFromStream(object Data)
        {
            if (Data is byte[])
                m_Data = (byte[])Data;
        }

        public void SaveToStream(System.Runtime.InteropServices.ComTypes.IStream Stream)
        {
            Stream.Write(m_Data, m_Data.Length, IntPtr.Zero);
        }
    }
}

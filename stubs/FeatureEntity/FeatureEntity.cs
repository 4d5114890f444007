// Stand-in for the COM type library FeatureEntity (IFeature, IFeatures, FeatureClass, FeaturesClass), which
// can't be had here: no COM under Mono. Plain classes around the managed Feature and Features.
using BaseEntityClass;

namespace FeatureEntity
{
    public interface IFeature : IGeneralObject
    {
    }

    public interface IFeatures : IEntityObject
    {
        void Append(IGeneralObject Value);
    }

    public class FeatureClass : EntityObjectClass, IFeature
    {
        public FeatureClass()
            : base(new TALDANEX.Entities.FeatureEntity.Feature())
        {
        }
    }

    public class FeaturesClass : EntityObjectClass, IFeatures
    {
        public FeaturesClass()
            : base(new TALDANEX.Entities.FeatureEntity.Features())
        {
        }

        public void Append(IGeneralObject Value)
        {
            ((TALDANEX.Entities.FeatureEntity.Features)m_Entity).Append((TALDANEX.Entities.BaseEntityClass.GeneralObject)((EntityObjectClass)Value).Entity);
        }
    }
}

// Stand-in for the COM type library ConditionEntity (ICondition), which can't be had here: no COM under Mono.
// A plain class around the managed Condition.
namespace ConditionEntity
{
    public interface ICondition
    {
        TALDANEX.Entities.ConditionEntity.Condition Condition { get; }
    }

    public class ConditionClass : ICondition
    {
        private TALDANEX.Entities.ConditionEntity.Condition m_Condition;

        public ConditionClass(TALDANEX.Entities.ConditionEntity.Condition Value)
        {
            m_Condition = Value;
        }

        public TALDANEX.Entities.ConditionEntity.Condition Condition
        {
            get { return m_Condition; }
        }
    }
}

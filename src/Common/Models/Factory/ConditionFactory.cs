/*
 * A factory keyed by type string for ICondition instances.
 */
using Common.Models.Condition;

namespace Common.Models.Factory
{
	public class ConditionFactory : Factory<ICondition>
	{
		public ConditionFactory () {}
	}
}

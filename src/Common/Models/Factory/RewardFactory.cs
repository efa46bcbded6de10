/*
 * A factory keyed by type string for IReward instances.
 */
using Common.Models.Reward;

namespace Common.Models.Factory
{
	public class RewardFactory : Factory<IReward>
	{
		public RewardFactory () {}
	}
}

/*
 * Wraps another Reward with a Weight: Can is false when no inner reward is set, and Award passes
 * straight to the inner reward.
 */
using Common.Models.Data;
using Common.Models.Reward;
using Common.Models.Results;

namespace Common.Models.Reward
{
	public class WeightReward : Reward
	{
		public int Weight {get; set;}
		public Reward Reward {get; set;}

		public override bool Can(IPlayerData player)
		{
			if (Reward == null) {
				return false;
			}
			return Reward.Can (player);
		}

		public override ITransactionResult Award (IPlayerData player, params object[] options)
		{
			return Reward.Award (player);
		}
	}
}

/*
 * Can is true only when every inner reward can be given, which is also the case for an empty list.
 * Award folds the inner results with + into an initial successful result.
 */
using System.Collections.Generic;
using System.Linq;
using Common.Models.Data;
using Common.Models.Results;

namespace Common.Models.Reward
{
	/// <summary>
	/// Reward made of several rewards, all given with the same options.
	/// </summary>
	public class AndReward : Reward
	{
		public List<Reward> Rewards { get; set; }

		public AndReward()
		{
			Rewards = new List<Reward>();
		}

		public override bool Can(IPlayerData player)
		{
			return Rewards.All(reward => reward.Can(player));
		}

		public override ITransactionResult Award(IPlayerData player, params object[] options)
		{
			var result = new TransactionResult(true);
			foreach (var reward in Rewards)
			{
				// Award does not check Can and does not stop at a failed inner result; every
				// listed reward is still given.
				result += reward.Award(player, options);
			}
			return result;
		}
	}
}

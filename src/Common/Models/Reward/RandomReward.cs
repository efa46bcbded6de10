using System;
using System.Collections.Generic;
using System.Linq;
using Common.Models.Data;
using Common.Models.Results;

namespace Common.Models.Reward
{
	/// <summary>
	/// Gives one of its rewards, each chosen with a chance in proportion to its Weight.
	/// </summary>
	public class RandomReward : Reward
	{
		static readonly Random Random = new Random();

		public List<WeightReward> Rewards { get; set; }

		public override ITransactionResult Award(IPlayerData player, params object[] options)
		{
			var roll = Random.Next(Rewards.Sum(reward => reward.Weight));
			foreach (var reward in Rewards) {
				if (roll < reward.Weight) {
					return reward.Award(player, options);
				}
				roll -= reward.Weight;
			}
			return new TransactionResult(false, "No reward");
		}
	}
}

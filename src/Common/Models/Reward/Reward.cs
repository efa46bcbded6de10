using System.Collections.Generic;
using Common.Models.Data;
using Common.Models.Results;

namespace Common.Models.Reward
{
	/// <summary>
	/// Base for rewards: Can tells whether the reward may be given, Award gives it and returns the
	/// changed paths.
	/// </summary>
	public abstract class Reward : IReward
	{
		public string Type { get; set; }

		protected Reward() {}

		protected Reward(IDictionary<string, object> data)
		{
			Type = (string)data ["type"];
		}

		public virtual bool Can(IPlayerData player)
		{
			return true;
		}

		public abstract ITransactionResult Award(IPlayerData player, params object[] options);

		/// <summary>
		/// Money the reward gives; rewards that give no money return 0.
		/// </summary>
		public virtual int GetMoney()
		{
			return 0;
		}
	}
}

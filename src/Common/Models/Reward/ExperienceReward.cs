using Common.Models.Data;
using Common.Models.Results;

namespace Common.Models.Reward
{
	/// <summary>
	/// Adds Value to the player's "experience".
	/// </summary>
	public class ExperienceReward : Reward
	{
		public int Value { get; set; }

		public override ITransactionResult Award(IPlayerData player, params object[] options)
		{
			return player.Transaction<int?>("experience", experience => (experience ?? 0) + Value);
		}
	}
}

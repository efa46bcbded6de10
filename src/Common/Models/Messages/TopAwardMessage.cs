using Common.Models.Reward;

namespace Common.Models.Messages
{
	/// <summary>
	/// Tells the player of the Reward for taking Place in the leaderboard Top.
	/// </summary>
	public class TopAwardMessage : Message
	{
		public string Top { get; set; }
		public int Place { get; set; }
		public Reward.Reward Reward { get; set; }
	}
}

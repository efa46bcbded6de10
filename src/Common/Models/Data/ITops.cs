namespace Common.Models.Data
{
	/// <summary>
	/// The player's leaderboards.
	/// </summary>
	public interface ITops
	{
	}
}

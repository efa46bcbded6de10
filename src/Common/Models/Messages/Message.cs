namespace Common.Models.Messages
{
	/// <summary>
	/// A message the server leaves for the player, read by type.
	/// </summary>
	public class Message
	{
		public string Type { get; set; }
	}
}

namespace Common.Models.Top
{
    /// <summary>
    /// A leaderboard entry; ProfileToken opens the player's profile (ApiController.ViewProfile).
    /// </summary>
    public class TopItem
    {
        public string Name { get; set; }
        public long Value { get; set; }
        public string ProfileToken { get; set; }
    }
}

using System.Collections.Generic;

namespace Common.Models.Top
{
    /// <summary>
    /// One leaderboard from GET api/top/{kind}: the best entries and the player's own place
    /// (1-based).
    /// </summary>
    public class TopState
    {
        public string Kind { get; set; }
        public int Place { get; set; }
        public List<TopItem> Items { get; set; }
    }
}

namespace Warship.Models.Data.Levels
{
    /// <summary>
    /// One player level: the experience needed to reach it.
    /// </summary>
    public class LevelData
    {
        public int Experience { get; set; }
    }
}

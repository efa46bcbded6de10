namespace Warship.Models.State.Achievements
{
    /// <summary>
    /// Number of achievement levels already claimed.
    /// </summary>
    public class AchievementState
    {
        public int Level { get; set; }
    }
}

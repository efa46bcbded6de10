using System.Collections.Generic;

namespace Warship.Models.Data.Achievements
{
    /// <summary>
    /// Akhievements Description
    /// </summary>
    public class AchievementsData : Dictionary<string, AchievementData> { }
}

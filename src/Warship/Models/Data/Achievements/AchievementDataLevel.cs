/*
 * One achievement step: a trigger that must pass before its reward is given by
 * AchievementData.Check.
 */
using Common.Models.Reward;
using Warship.Models.Data.Triggers;

namespace Warship.Models.Data.Achievements
{
    /// <summary>
    /// Akhievements Description Element Level
    /// </summary>
    public class AchievementDataLevel
    {
        public ReferenceTrigger Trigger { get; set; }
        public Reward Reward { get; set; }
    }
}

/*
 * Claims achievement levels in order. Check starts at the stored level, or 0 if none is stored.
 * Each level whose trigger passes is awarded and the level advances, until a trigger fails or the
 * last level is reached. The advanced level is then written back to Path.
 */
using System.Collections.Generic;
using Common.Models.Data;
using Common.Models.Results;

namespace Warship.Models.Data.Achievements
{
    /// <summary>
    /// Akhievements Description Element
    /// </summary>
    public class AchievementData
    {
        public List<AchievementDataLevel> Levels { get; set; }
        public string Path { get; set; }
        public string Name { get; set; }
        public ITransactionResult Check(IPlayerData player)
        {
            var state = player.Read<Models.State.Achievements.AchievementState>(Path);
            if (state == null) {
                state = new Models.State.Achievements.AchievementState {
                    Level = 0
                };
            }
            var newState = state;
            // Once Level reaches Levels.Count there is nothing left to claim, and nothing is
            // written.
            if (newState.Level >= Levels.Count) {
                return new TransactionResult(false, "You reach hight level");
            }
            TransactionResult result = null;

            // For example, with Level 1, three levels and only level index 1's trigger passing,
            // one reward is given and Level becomes 2.
            while(newState.Level < Levels.Count) {
                var level = Levels[newState.Level];
                if (!level.Trigger.Check(player)) {
                    break;
                }
                result += (TransactionResult) level.Reward.Award(player);
                newState.Level++;
            }

            // The state is saved even when no trigger passed. It is the same object that was read,
            // since newState is not a copy.
            player.Update(Path, newState);
            // A null result means no level was awarded in this call.
            return result ?? new TransactionResult(false, "");
        }
    }
}

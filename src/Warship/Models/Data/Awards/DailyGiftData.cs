/*
 * Hands out the daily gift. Each take spends one unit of the requirement counter and picks the
 * reward for the current day count. It then advances the day count and can award the reward twice
 * when commercial.
 */
using System.Collections.Generic;
using Common.Models.Counter;
using Common.Models.Data;
using Common.Models.Reward;
using Common.Models.Results;
using Warship.Models.Rewards;

namespace Warship.Models.Data.Awards
{
    public class DailyGiftData
    {
        public MaxCounter DaysCounter;
        public ResetCounter RequirementCounter;

        public List<Reward> Rewards;

        public ITransactionResult Take(IPlayerData player, bool commercial)
        {
            // Failing to spend the requirement, for example when none is left, returns before days
            // or rewards change.
            var result1 = (TransactionResult)RequirementCounter.Change(player, -1);

            if (!result1.Success) {
                return result1;
            }
            var days = DaysCounter.GetValue(player);
            var needDay = 0;

            // Picks the highest non-null index at or below days, falling back to index 0. For
            // Rewards [r0, null, r2] and days 1, index 1 is null, so r0 is chosen; for days 5, r2
            // is chosen.
            for (var i = 0; i < Rewards.Count; i++) {
                if ((Rewards[i] != null) && (i <= days) && (i > needDay)) {
                    needDay = i;
                }
            }
            DaysCounter.Change(player, 1);
            var reward = Rewards[needDay];
            var result2 = result1 | reward.Award(player);

            // Commercial takes award the same reward a second time, except for a ship purchase
            // reward.
            if (commercial && !(reward is ShipBuyReward)) {
                result2 |= reward.Award(player);
            }

            return result2;
        }
    }
}

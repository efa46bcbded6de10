using System;
using Common.Models.Data;
using Common.Models.Results;
using Common.Models.Reward;
using Warship.Models.State.Resources;

namespace Warship.Models.Rewards
{
    /// <summary>
    /// Gives Value minutes of premium, added to what is left of an active premium.
    /// </summary>
    public class PremiumReward : Reward
    {
        public int Value { get; set; }

        public override ITransactionResult Award(IPlayerData player, params object[] options)
        {
            return player.Transaction<Premium>("premium", premium => {
                var result = premium ?? new Premium();
                var start = result.IsActive(player) ? result.End : player.Now;
                result.End = start.AddMinutes(Value);
                return result;
            });
        }
    }
}

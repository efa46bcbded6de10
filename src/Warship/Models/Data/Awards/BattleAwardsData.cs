/*
 * Per-mode award settings. BattleAwards.Apply uses Main.Casual or Main.Premium, and GetMoraleMult
 * sums the Morale steps.
 */
using System.Collections.Generic;
using Common.Models.Price;
using Common.Models.Reward;
using Warship.Models.Data.Effects;
using Warship.Models.Data.Triggers;
using Warship.Runtime.Data.Map;

namespace Warship.Models.Data.Awards {
    public class BattleModeAwardsData {
        public AndReward Casual { get; set; }
        public AndReward Premium { get; set; }
    }

    public class BattleAwardsData {
        public BattleModeAwardsData Main { get; set; }
        public Effect PremiumEffects { get; set; }
        public Reward Special { get; set; }
        public List<StepAward> Morale { get; set; }
    }
}

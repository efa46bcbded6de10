/*
 * Only a MultiplierAward target is changed. Each apply multiplies the current value, so two 0.1
 * effects on a Silver of 1 give 1.21, not 1.2.
 */
using Warship.Models.Data.Awards;

namespace Warship.Models.Data.Effects
{
    /// <summary>
    /// Raises the battle award multipliers by fractions: 0.1 gives +10%.
    /// </summary>
    public class BattleRewardEffect : Effect
    {
        public double Experience { get; set; }
        public double Silver { get; set; }

        public override void Apply(object target)
        {
            var award = target as MultiplierAward;
            if (award == null) {
                return;
            }
            award.Experience = award.Experience * (1 + Experience);
            award.Silver = award.Silver * (1 + Silver);
        }
    }
}

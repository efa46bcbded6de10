/*
 * Scales a set of rewards by the damage dealt in a battle. Each money or experience reward is
 * rebuilt with its amount multiplied by shares and by the matching multiplier, then awarded. Any
 * other reward is awarded unchanged with the same options. The per-reward results are added into
 * one TransactionResult that starts as a success.
 */
using System;
using Common.Models.Data;
using Common.Models.Results;
using Common.Models.Reward;
using Warship.Models.Data.Awards;
using Warship.Runtime.IO;

namespace Warship.Models.Rewards
{
    /// <summary>
    /// Pays its rewards once for every Damage points dealt in the battle (options: the battle's
    /// BattleStatistics, then its MultiplierAward). Money scales with Silver, experience with
    /// Experience; amounts are rounded.
    /// </summary>
    public class BattleDamageReward : AndReward
    {
        public int Damage { get; set; }

        public override ITransactionResult Award(IPlayerData player, params object[] options)
        {
            var stats = (BattleStatistics)options[0];
            var mult = (MultiplierAward)options[1];
            // This is not floored. With a Damage of 100 and 250 dealt, shares is 2.5, so a money
            // Value of 10 at Silver 1.2 gives round(30) = 30.
            var shares = stats.Damage / (double)Damage;
            var result = new TransactionResult(true);
            foreach (var reward in Rewards) {
                var money = reward as MoneyReward;
                var experience = reward as ExperienceReward;
                if (money != null) {
                    result += new MoneyReward {
                        Type = money.Type,
                        Kind = money.Kind,
                        Value = (int)Math.Round(money.Value * shares * mult.Silver)
                    }.Award(player);
                }
                else if (experience != null) {
                    result += new ExperienceReward {
                        Type = experience.Type,
                        Value = (int)Math.Round(experience.Value * shares * mult.Experience)
                    }.Award(player);
                }
                else {
                    // Options are passed on, so nested rewards see the same statistics and
                    // multipliers.
                    result += reward.Award(player, options);
                }
            }
            return result;
        }
    }
}

/*
 * Measures how much more a premium battle pays than a casual one for the same damage.
 * GetBonusForPremium takes the casual and premium main reward trees of a battle mode,
 * GetDamageRates turns each into silver and experience per point of damage, and GetBonus compares
 * the two. FindReward collects matching nodes from the tree depth first.
 */
using System;
using System.Collections.Generic;
using Common.Models.Reward;
using Warship.Models.Data.Awards;
using Warship.Models.Rewards;

namespace Common.Client.Extension
{
    public static class RewardHelper
    {
        /// <summary>
        /// How much more a premium battle pays than a casual one, as fractions: 0.5 is +50%.
        /// </summary>
        public static MultiplierAward GetBonusForPremium(WarshipBattleModeData battleMode)
        {
            var casual = GetDamageRates(battleMode.Awards.Main.Casual);
            var premium = GetDamageRates(battleMode.Awards.Main.Premium);
            return new MultiplierAward {
                Silver = GetBonus(premium.Silver, casual.Silver),
                Experience = GetBonus(premium.Experience, casual.Experience)
            };
        }

        /// <summary>
        /// Returns premium over casual minus one, so equal rates give 0; a casual rate of zero or
        /// less gives 0 instead of a division.
        /// </summary>
        static double GetBonus(double premium, double casual)
        {
            if (casual <= 0) {
                return 0;
            }
            // Rounded so that 0.15 against 0.1 gives 0.5 and not 0.49999….
            return Math.Round(premium / casual - 1, 6);
        }

        /// <summary>
        /// Money and experience paid per point of damage by the battle damage rewards inside.
        /// </summary>
        static MultiplierAward GetDamageRates(Reward reward)
        {
            var rates = new MultiplierAward();
            foreach (var damage in FindReward<BattleDamageReward>("battle_damage", reward)) {
                foreach (var money in FindReward<MoneyReward>("money", damage)) {
                    // Money under a damage reward is paid per its damage: 300 silver for 1000
                    // damage adds 0.3, and several such rewards sum.
                    rates.Silver += money.Value / (double)damage.Damage;
                }
                foreach (var experience in FindReward<ExperienceReward>("experience", damage)) {
                    rates.Experience += experience.Value / (double)damage.Damage;
                }
            }
            return rates;
        }

        private static void FindReward<T>(string type, Reward reward, List<T> rewards) where T : Reward
        {
            // The type string must match and the node must also be a T, so the cast cannot fail.
            if (reward.Type == type && reward is T) {
                rewards.Add((T)reward);
            }
            // Only "and" and "battle_damage" nodes are searched inside, both read as AndReward;
            // any other node ends its branch.
            switch (reward.Type)
            {
                case "and":
                case "battle_damage":
                    foreach (var subReward in ((AndReward)reward).Rewards) {
                        FindReward(type, subReward, rewards);
                    }
                    break;
                default:
                    return;
            }
        }

        private static List<T> FindReward<T>(string type, Reward reward) where T : Reward
        {
            // A new list per call keeps results from separate calls apart.
            var rewards = new List<T>();
            FindReward(type, reward, rewards);
            return rewards;
        }
    }
}

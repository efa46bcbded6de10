/*
 * Applies what a finished battle reports to the player's stored data and computes battle rewards.
 * ApplyResult overwrites bombs, consumables and buffs with the values the battle reports. It adds
 * consumption to statistics and updates win, streak, damage and kill counters. Apply consumes one
 * battle from the ship's counter. When damage was dealt, it awards the mode's casual or premium
 * reward, scaled by morale, the commercial factor and the flag and skin effects. GetMoraleMult and
 * Commercial supply those multiplier factors.
 */
using System;
using System.Linq;
using Common.Models.CommonResources;
using Common.Models.Data;
using Common.Models.Results;
using Warship.Models.Rewards;
using Warship.Models.State.Resources;
using Warship.Runtime.IO;
using Warship.Runtime.State.Resources;

namespace Warship.Models.Data.Awards
{
    public static class BattleAwards
    {
        /// <summary>
        /// Sums the Award of every morale step whose Value is at or below current morale. With
        /// steps {0: 1.0, 50: 0.5}, morale 60 gives 1.5 and morale 30 gives 1.0. If no step
        /// matches, the result is 0.
        /// </summary>
        public static double GetMoraleMult(IPlayerData player, WarshipBattleModeData battleMode)
        {
            var morale = player.Read<RecoveryResourceValue>("morale").GetValue(player);
            return battleMode.Awards.Morale
                .Where(step => morale >= step.Value)
                .Sum(step => step.Award);
        }

        public static ITransactionResult ApplyResult(IPlayerData player, BattleResult battle)
        {
            var result = new TransactionResult(true, "Consumabels applied");
            if (battle.Ammo != null) {
                result += (TransactionResult) player.Transaction<Ammo>(
                    "ammo",
                    a => {
                        // Only the bomb count is taken from the battle; other ammo fields keep
                        // their stored values.
                        a.Bomb = battle.Ammo.Bomb;
                        return a;
                    });
            }
            if (battle.Consumables != null) {
                // Read before consumables are overwritten below, because usage is the stored count
                // minus the battle's remaining count.
                var playerConsumables = player.Read<Consumables>("consumables");
                result += (TransactionResult) player.Transaction<Models.State.ConsumablesStatistics>(
                    "statistics/consumables",
                    c => {
                        var statistics = c ?? new Models.State.ConsumablesStatistics();
                        // Usage is floored at 0, so a count that went up during battle adds
                        // nothing. For example, 5 planks stored and 2 left adds 3.
                        statistics.Plank = statistics.Plank + Math.Max(0, playerConsumables.Plank - battle.Consumables.Plank);
                        statistics.Sailcloth = statistics.Sailcloth + Math.Max(0, playerConsumables.Sailcloth - battle.Consumables.Sailcloth);
                        statistics.SpeedBuff = statistics.SpeedBuff + Math.Max(0, playerConsumables.SpeedBuff - battle.Consumables.SpeedBuff);

                        return statistics;
                    });
                result += (TransactionResult) player.Transaction<Consumables>(
                    "consumables",
                    _ => battle.Consumables);
            }
            if (battle.Buffs != null) {
                result += (TransactionResult) player.Transaction<Buffs>(
                    "buffs",
                    b => battle.Buffs);
            }
            // Statistics change only when damage was dealt or the battle was won.
            if (battle.Statistics.Damage > 0
                || battle.Statistics.Win) {
                result += (TransactionResult) player.Transaction<Models.State.Statistics>(
                    "statistics",
                    statistics => {
                        statistics.Battles += 1;
                        if (battle.Statistics.Win) {
                            statistics.Wins += 1;
                            // WinningStreak is positive for consecutive wins and negative for
                            // consecutive losses. A win after losses restarts at 1, and a loss
                            // after a streak of 3 becomes -1. The per-ship streak follows the same
                            // rule.
                            if (statistics.WinningStreak < 0) {
                                statistics.WinningStreak = 0;
                            }
                            ++statistics.WinningStreak;
                            if (!statistics.Ships.ContainsKey(battle.Ship)) {
                                statistics.Ships[battle.Ship] = new Models.State.ShipStatistic();
                            }
                            ++statistics.Ships[battle.Ship].Wins;
                            if (statistics.Ships[battle.Ship].WinningStreak < 0) {
                                statistics.Ships[battle.Ship].WinningStreak = 0;
                            }
                            ++statistics.Ships[battle.Ship].WinningStreak;
                            if (!statistics.Modes.ContainsKey(battle.Mode)) {
                                statistics.Modes[battle.Mode] = new Models.State.ModeStatistic();
                            }
                            // Mode statistics record only wins and kills, and an entry is created
                            // on first use.
                            ++statistics.Modes[battle.Mode].Wins;
                        }
                        else {
                            if (statistics.WinningStreak > 0) {
                                statistics.WinningStreak = 0;
                            }
                            --statistics.WinningStreak;
                            if (!statistics.Ships.ContainsKey(battle.Ship)) {
                                statistics.Ships[battle.Ship] = new Models.State.ShipStatistic();
                            }
                            if (statistics.Ships[battle.Ship].WinningStreak > 0) {
                                statistics.Ships[battle.Ship].WinningStreak = 0;
                            }
                            --statistics.Ships[battle.Ship].WinningStreak;
                        }
                        if (battle.Statistics.Damage > 0) {
                            statistics.Damage = statistics.Damage + battle.Statistics.Damage;
                            if (!statistics.Ships.ContainsKey(battle.Ship)) {
                                statistics.Ships[battle.Ship] = new Models.State.ShipStatistic();
                            }
                            // The per-ship Battles count grows only when damage was dealt, while
                            // the overall Battles count grows whenever this block runs.
                            statistics.Ships[battle.Ship].Battles += 1;
                            statistics.Ships[battle.Ship].Damage = statistics.Ships[battle.Ship].Damage + battle.Statistics.Damage;
                        }
                        if (battle.Statistics.Kills > 0) {
                            statistics.Kills = statistics.Kills + battle.Statistics.Kills;
                            if (!statistics.Ships.ContainsKey(battle.Ship)) {
                                statistics.Ships[battle.Ship] = new Models.State.ShipStatistic();
                            }
                            statistics.Ships[battle.Ship].Kills = statistics.Ships[battle.Ship].Kills + battle.Statistics.Kills;
                            if (!statistics.Modes.ContainsKey(battle.Mode)) {
                                statistics.Modes[battle.Mode] = new Models.State.ModeStatistic();
                            }
                            statistics.Modes[battle.Mode].Kills = statistics.Modes[battle.Mode].Kills + battle.Statistics.Kills;
                        }

                        return statistics;
                    });
            }
            return result;
        }

        public static ITransactionResult Apply(IPlayerData player, BattleStoreResult battle, params object[] args)
        {
            var battleMode = player
                .StaticData
                .Read<WarshipBattleModeData>($"battle_modes/{battle.Mode}");

            var damage = battle.Stats.Damage;
            var moraleMultiply = GetMoraleMult(player, battleMode);

            // Premium status chooses both the base reward and the commercial factor.
            var premium = player.Read<Models.State.Resources.Premium>("premium").IsActive(player);
            var award = (premium)
                ? battleMode.Awards.Main.Premium
                : battleMode.Awards.Main.Casual;
            var commercial = Commercial(premium, args);
            // For example, morale factor 1.5 for a premium player with a true commercial flag
            // gives 1.5 × 4 = 6.
            moraleMultiply *= commercial;

            // The ship's battles counter drops by one while above zero. At zero it stays, and a
            // null value stays null because 0 < null is false.
            var result = (TransactionResult) player.Transaction<int?>(
                $"ships/{battle.Ship}/battles",
                battles => 0 < battles ?
                    battles - 1 :
                    battles);
            if (damage > 0) {
                var mult = new MultiplierAward {
                    Experience = moraleMultiply,
                    Silver = moraleMultiply
                };
                var state = player
                    .Read<Models.State.ShipState.StateShip>($"ships/{battle.Ship}");
                if (state != null) {
                    // Flag and skin effects modify the multiplier before it is used. If the ship
                    // has no stored state, no effects are applied.
                    Builders.BattleEntityBuilder.ApplyEffects(player, state, mult);
                }
                result = result + (TransactionResult)award.Award(player, battle.Stats, mult);
            }

            return result;
        }

        /// <summary>
        /// Returns 1 when no args are given. Otherwise args[0] must be a bool: premium gives 4 when
        /// it is true and 2 when false, and non-premium gives 2 or 1.
        /// </summary>
        public static int Commercial(bool isPremium, params object[] args)
        {
            if (args == null || !args.Any()) {
                return 1;
            }
            var value = (bool)args[0];
            if (isPremium) {
                if (value) {
                    return 4;
                }
                else {
                    return 2;
                }
            }
            else {
                if (value) {
                    return 2;
                }
                else {
                    return 1;
                }
            }
        }
    }
}

/*
 * Builds the combat ship entities and battle setup data that the battle runtime receives. For a
 * player ship, MakeShipEntity reads the stored ship state and turns each part's upgrade level
 * (from GetLevel) into an index into the static WarshipData level tables. It then applies the flag
 * and skin effects. A bot ship indexes the same tables with random levels drawn from BotPartData
 * ranges. MakeBattleData reads the battle mode, generates four bot fleets and bundles them with
 * cannonball types, consumables and the map. FillShip is internal so that ShipDummyBuilder can
 * reuse it for display dummies.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Warship.Models.Data.Awards;
using Warship.Models.Data.Bot;
using Warship.Models.Data.Ship;
using Warship.Models.State;
using Warship.Models.State.ShipState;
using Warship.Runtime;
using Warship.Runtime.Data;
using Warship.Runtime.Data.Map;
using Warship.Runtime.Data.Ship;
using Warship.Runtime.Entity.Ship;
using Warship.Runtime.IO;
using Warship.Runtime.State;
using Warship.Runtime.State.Resources;
using Common.Models.Data;
using Common.Models.Counter;
using Warship.Models.State.Achievements;

using Warship.Models.Data;
using Warship.Models.Data.Chest;

namespace Warship.Models.Builders
{
    public static class BattleEntityBuilder
    {
        /// <summary>
        /// Ship may be null, because MakeShipEntity returns null for a ship with no stored state or
        /// zero battles. Ammo, consumables and buffs are taken from the player unchanged.
        /// </summary>
        public static BattleInput MakeBattleInput(IPlayerData playerData, Player player, int shipId)
        {
            var ship = MakeShipEntity(playerData, shipId);

            return new BattleInput {
                Ship = ship,
                Ammo = player.Ammo,
                Consumables = player.Consumables,
                Buffs = player.Buffs
            };
        }

        /// <summary>
        /// Random.Next excludes its upper bound, so Min 2 and Max 5 yield 2, 3 or 4. When Min
        /// equals Max it returns Min.
        /// </summary>
        static int GetRandom(Random rnd, BotPartData part)
        {
            return rnd.Next(part.Min, part.Max);
        }

        static ShipEntity GenerateShip(ICommonData handbook, BotShipData bot)
        {
            // Main and support are passed as delegates, so a new random level is drawn at every
            // call. Hull, sail and handweel levels are drawn once here.
            try {
                var rnd = new Random();
                return MakeBotShipEntity(
                    handbook,
                    bot.Ship,
                    () => GetRandom(rnd, bot.Main),
                    () => GetRandom(rnd, bot.Support),
                    GetRandom(rnd, bot.Hull),
                    GetRandom(rnd, bot.Sail),
                    GetRandom(rnd, bot.Handweel));
            }
            catch (Exception ex) {
                // Rethrows a plain Exception whose message holds the bot's ship id plus the inner
                // message and stack trace, so a bad level index can be traced to its bot. The
                // inner exception object is not attached.
                throw new Exception($"shipId: {bot.Ship}; {ex.Message}; {ex.StackTrace}");
            }
        }

        /// <summary>
        /// The result has one list per fleet slot. Slot i gets mode.Fleet[i] copies of bot template
        /// bots[i]. For example, Fleet [2,0,1,0] gives lists of 2, 0, 1 and 0 items. Both bots and
        /// mode.Fleet need at least four entries.
        /// </summary>
        static List<List<FleetItemData>> GenerateFleet(ICommonData handbook, BattleModeData mode)
        {
            var bots = handbook.Read<List<Models.Data.Bot.BotData>>("bots");

            var fleet = new List<List<FleetItemData>>();

            for (var fleetIndex = 0; fleetIndex < 4; fleetIndex++) {
                var fleetItems = new List<FleetItemData>();
                for (var i = 0; i < mode.Fleet[fleetIndex]; i++) {
                    var bot = bots[fleetIndex];

                    // Accuracy and category come from the template unchanged. Each copy gets its
                    // own independently randomized ship.
                    fleetItems.Add(new FleetItemData {
                        Accuracy = bot.Accuracy,
                        Category = bot.Category,
                        Ship = GenerateShip(handbook, bot.Ship)
                    });
                }
                fleet.Add(fleetItems);
            }

            return fleet;
        }

        public static BattleDataResponse MakeBattleData(ICommonData handbook, int mapId, int modeId)
        {
            // The mode is read once and shared by fleet generation and the response.
            var mode = handbook.Read<BattleModeData>($"battle_modes/{modeId}");
            var fleet = GenerateFleet(handbook, mode);

            return new BattleDataResponse {
                Cannonballs = handbook.Read<CannonballTypes>("cannonball_types"),
                Consumables = handbook.Read<List<ConsumableResource>>("resources/consumables"),
                Map = handbook.Read<MapData>($"maps/{mapId}"),
                Mode = mode,
                Fleet = fleet
            };
        }

        /// <summary>
        /// Hull, sail and handweel are level indexes used directly on the ship's level lists. Main
        /// and support are called once for each of range, damage and reload, so a bot's range,
        /// damage and reload can come from different levels. Bots always get the Ft36 main and Ft8
        /// support guns.
        /// </summary>
        public static ShipEntity MakeBotShipEntity(ICommonData handbook, int shipId, Func<int> main, Func<int> support, int hull, int sail, int handweel)
        {
            var ship = handbook.Read<WarshipData>($"ships/{shipId}");

            var result = new ShipEntity {
                Hull = makeHullDummy(ship.Hull[hull]),
                Handweel = makeHandweelDummy(ship.Handweel[handweel]),
                Sail = new SailEntity {
                    Durability = ship.Sail[sail].Durability,
                    MaxSpeed = ship.Sail[sail].MaxSpeed
                }
            };
            var range = ship.Main.Ft36.Range[main()];
            result.Main = new MainEntity {
                MaxRange = range.Maximum,
                EffectiveRange = range.Effective,
                Damage = ship.Main.Ft36.Damage[main()].Value,
                Reload = ship.Main.Ft36.Reload[main()].Value
            };
            range = ship.Support.Ft8.Range[support()];
            result.Support = new SupportEntity {
                MaxRange = range.Maximum,
                EffectiveRange = range.Effective,
                Damage = ship.Support.Ft8.Damage[support()].Value,
                Reload = ship.Support.Ft8.Reload[support()].Value / ship.Support.Count
            };
            result.Id = shipId;
            result.Category = ship.Category;
            result.FiringSectors = ship.FiringSectors;

            return result;
        }

        public static ShipEntity MakeShipEntity(IPlayerData playerData, int shipId)
        {
            // A missing state or a state with Battles equal to 0 produces null instead of an
            // entity.
            var state = playerData.Read<StateShip>($"ships/{shipId}");

            if (state == null) {
                return null;
            }

            if (state.Battles == 0) {
                return null;
            }
            var data = playerData.StaticData.Read<WarshipData>($"ships/{shipId}");
            // Id and Category are set after the build because FillShip does not set them.
            var result = BuildShipEntity(playerData, data, state);
            result.Id = shipId;
            result.Category = data.Category;
            return result;
        }

        static ShipEntity BuildShipEntity(IPlayerData player, WarshipData data, StateShip state)
        {
            var ship = new ShipEntity();
            // Effects run after the fill so they act on the final level-derived values.
            FillShip(player, data, state, ship);
            ApplyShipEffects(player, ship, state);
            return ship;
        }

        /// <summary>
        /// Looks up one effect for the ship's flag and one for its skin, applying the flag effect
        /// first. A lookup that returns null is skipped. The target is any object Effect.Apply
        /// accepts: a ShipEntity here, and a MultiplierAward in BattleAwards.Apply.
        /// </summary>
        public static void ApplyEffects(IPlayerData player, StateShip state, object obj)
        {
            var flagEffect = player.StaticData.Read<Models.Data.Effects.Effect>($"effects/flags/{state.Flag}/effect");
            if (flagEffect != null) {
                flagEffect.Apply(obj);
            }
            var skinEffect = player.StaticData.Read<Models.Data.Effects.Effect>($"effects/skins/{state.Skin}/effect");
            if (skinEffect != null) {
                skinEffect.Apply(obj);
            }
        }

        static void ApplyShipEffects(IPlayerData player, ShipEntity ship, StateShip state)
        {
            ApplyEffects(player, state, ship);
        }

        /// <summary>
        /// Each part's level comes from its LevelState.GetLevel(player) and indexes the matching
        /// static level list. A level outside that list makes the indexer fail.
        /// </summary>
        internal static void FillShip(IPlayerData player, WarshipData data, StateShip state, ShipEntity ship)
        {
            ship.FiringSectors = data.FiringSectors;

            var level = state.Hull.GetLevel(player);
            ship.Hull = makeHullDummy(data.Hull[level]);

            level = state.Handweel.GetLevel(player);
            ship.Handweel = makeHandweelDummy(data.Handweel[level]);

            // Ft42 is used only when Installed equals exactly "ft42". Any other value, null
            // included, selects Ft36. Support follows the same rule with "ft14" and Ft8.
            ship.Main = state.Main.Installed == "ft42"
                ? makeMain(player, state.Main.Ft42, data.Main.Ft42)
                : makeMain(player, state.Main.Ft36, data.Main.Ft36);

            ship.Support = state.Support.Installed == "ft14"
                ? makeSupport(player, state.Support.Ft14, data.Support.Ft14, data.Support.Count)
                : makeSupport(player, state.Support.Ft8, data.Support.Ft8, data.Support.Count);

            ship.Sail = makeSailDummy(player, state.Sail, data.Sail);
        }

        static HandweelEntity makeHandweelDummy(HandweelLevelData levelData)
        {
            return new HandweelEntity {
                TurnTime = levelData.TurnTime
            };
        }

        static HullEntity makeHullDummy(HullLevelData levelData)
        {
            return new HullEntity {
                Health = levelData.Health
            };
        }

        static SailEntity makeSailDummy(IPlayerData player, LevelState sail, SailData data){
            var levelData = data[sail.GetLevel(player)];
            return new SailEntity {
                Durability = levelData.Durability,
                MaxSpeed = levelData.MaxSpeed
            };
        }

        /// <summary>
        /// Range, damage and reload each use their own upgrade level, so they can differ.
        /// </summary>
        static MainEntity makeMain(IPlayerData player, CannonState cannonState, CannonData data)
        {
            var main = new MainEntity();
            var range = data.Range[cannonState.Range.GetLevel(player)];
            main.MaxRange = range.Maximum;
            main.EffectiveRange = range.Effective;
            main.Damage = data.Damage[cannonState.Damage.GetLevel(player)].Value;
            main.Reload = data.Reload[cannonState.Reload.GetLevel(player)].Value;
            return main;
        }

        static SupportEntity makeSupport(IPlayerData player, CannonState cannonState, CannonData data, int count)
        {
            var support = new SupportEntity();
            var range = data.Range[cannonState.Range.GetLevel(player)];
            support.MaxRange = range.Maximum;
            support.EffectiveRange = range.Effective;
            support.Damage = data.Damage[cannonState.Damage.GetLevel(player)].Value;
            // Reload is divided by count, the number of support guns in the ship data.
            support.Reload = data.Reload[cannonState.Reload.GetLevel(player)].Value / count;
            return support;
        }
    }
}

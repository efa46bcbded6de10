/*
 * Builds ShipDummy objects, which combine a ship's descriptive data with its combat stats. The
 * id-based overload returns null, like BattleEntityBuilder.MakeShipEntity, when there is no state
 * or Battles is 0. Otherwise it fills descriptive fields from state and static data, then levelled
 * stats through BattleEntityBuilder.FillShip. The overload that takes an entity copies combat
 * parts from an existing ShipEntity. It fills descriptive fields from a fresh StateShip with
 * Battles -1, so flags and skins take that new object's defaults.
 */
using Common.Models.Data;
using Warship.Models.Data.Bot;
using Warship.Models.Data.Ship;
using Warship.Models.Dummy;
using Warship.Models.State.ShipState;
using Warship.Runtime.Entity.Ship;


namespace Warship.Models.Builders {
    public static class ShipDummyBuilder {
        public static ShipDummy MakeShipDummy(IPlayerData playerData, int shipId)
        {
            var state = playerData.Read<StateShip>($"ships/{shipId}");

            if (state == null) {
                return null;
            }

            if (state.Battles == 0) {
                return null;
            }
            var data = playerData.StaticData.Read<WarshipData>($"ships/{shipId}");

            return MakeShipDummy(playerData, data, state, shipId);
        }
        public static ShipDummy MakeShipDummy(IPlayerData player, ShipEntity entity)
        {
            // Static data is looked up by entity.Id, so the entity's Id must name an existing
            // ship.
            var data = player.StaticData.Read<WarshipData>($"ships/{entity.Id}");

            var result = new ShipDummy {
                Id = entity.Id
            };
            result.Hull = entity.Hull;
            result.Handweel = entity.Handweel;
            result.Sail = entity.Sail;
            result.Main = entity.Main;
            result.Support = entity.Support;
            result.FiringSectors = data.FiringSectors;
            // A fresh StateShip stands in for the player's state here, so Battles becomes -1.
            FillShipDummy(data, new StateShip{Battles = -1}, result);
            return result;
        }

        static void FillShipDummy(WarshipData data, StateShip state, ShipDummy ship)
        {
            ship.Battles = state.Battles;
            ship.Flags = state.Flags;
            ship.Skins = state.Skins;
            ship.Flag = state.Flag;
            ship.Skin = state.Skin;
            ship.Template = data.Template;
            ship.SpeedReaction = data.SpeedReaction;
            ship.TurnReaction = data.TurnReaction;
            ship.Mass = data.Mass;
            ship.Category = data.Category;
            ship.Rank = data.Rank;
            ship.Name = data.Name;
            ship.Info = data.Info;
            ship.Gunbattery = data.Main.Gunbattery;
            ship.SupportCount = data.Support.Count;
        }

        static ShipDummy MakeShipDummy(IPlayerData player, WarshipData data, StateShip state, int id)
        {
            var result = new ShipDummy {
                Id = id
            };
            FillShipDummy(data, state, result);
            // ShipDummy is passed where a ShipEntity is expected, so FillShip fills its hull,
            // handweel, guns, sail and firing sectors.
            BattleEntityBuilder.FillShip(player, data, state, result);
            return result;
        }
    }
}

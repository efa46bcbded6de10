/*
 * Awards a ship inside one player transaction on ships/{Ship}. A missing ship is created with
 * empty flag and skin lists, fresh level states for every part, and the ft36 and ft8 guns
 * installed. A ship the player already holds gets the battles added, or becomes permanent when
 * Battles is negative.
 */
using System.Collections.Generic;
using Common.Models.Data;
using Common.Models.Results;
using Common.Models.Reward;
using Warship.Models.State.ShipState;

namespace Warship.Models.Rewards
{
    /// <summary>
    /// Gives the player Ship for Battles battles (negative: for good). A ship held for a number
    /// of battles gets the battles added; a ship held for good cannot be given again.
    /// </summary>
    public class ShipBuyReward : Reward
    {
        public int Ship { get; set; }
        public int Battles { get; set; }

        public ShipBuyReward()
        {
            // The default is permanent, so a reward that omits Battles gives the ship for good.
            Battles = -1;
        }

        public override ITransactionResult Award(IPlayerData player, params object[] options)
        {
            return player.Transaction<StateShip>($"ships/{Ship}", state => {
                if (state == null) {
                    return NewShip();
                }
                if (state.Battles < 0) {
                    // A ship already held for good is not extended or replaced; the callback
                    // returns null instead of the state.
                    return null;
                }
                // For example, a ship held for 3 battles becomes 8 with a reward of 5, and a
                // reward of -1 makes it permanent.
                state.Battles = Battles < 0 ? Battles : state.Battles + Battles;
                return state;
            });
        }

        StateShip NewShip()
        {
            return new StateShip {
                Battles = Battles,
                Flags = new List<string>(),
                Skins = new List<string>(),
                Hull = new LevelState(),
                Handweel = new LevelState(),
                Sail = new LevelState(),
                Main = new MainState {
                    Installed = "ft36",
                    Ft36 = NewCannon(),
                    Ft42 = NewCannon()
                },
                Support = new SupportState {
                    Installed = "ft8",
                    Ft8 = NewCannon(),
                    Ft14 = NewCannon()
                }
            };
        }

        /// <summary>
        /// Each cannon gets its own LevelState objects, so upgrading one stat never shares state
        /// with another.
        /// </summary>
        static CannonState NewCannon()
        {
            return new CannonState {
                Range = new LevelState(),
                Damage = new LevelState(),
                Reload = new LevelState()
            };
        }
    }
}

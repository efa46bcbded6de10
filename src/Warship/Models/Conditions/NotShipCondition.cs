using Common.Models.Condition;
using Common.Models.Data;
using Warship.Models.State.ShipState;

namespace Warship.Models.Conditions
{
    /// <summary>
    /// Passes while the player does not own Ship.
    /// </summary>
    public class NotShipCondition : Condition
    {
        public int Ship { get; set; }

        public override bool Check(IPlayerData player)
        {
            return player.Read<StateShip>($"ships/{Ship}") == null;
        }
    }
}

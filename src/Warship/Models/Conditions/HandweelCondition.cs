using Common.Models.Condition;
using Common.Models.Data;
using Warship.Models.State.ShipState;

namespace Warship.Models.Conditions
{
    /// <summary>
    /// Passes when the player owns Ship and its handweel has reached level Value.
    /// </summary>
    public class HandweelCondition : Condition
    {
        public int Ship { get; set; }
        public int Value { get; set; }

        public override bool Check(IPlayerData player)
        {
            var state = player.Read<LevelState>($"ships/{Ship}/handweel");
            return state != null && state.GetLevel(player) >= Value;
        }
    }
}

using Common.Models.Condition;
using Common.Models.Data;

namespace Warship.Models.Conditions
{
    /// <summary>
    /// Passes on every Value-th battle: when the player's battle count divided by Value leaves
    /// Remainder.
    /// </summary>
    public class Modulo : Condition
    {
        public int Value { get; set; }
        public int Remainder { get; set; }

        public override bool Check(IPlayerData player)
        {
            return player.Read<int>("statistics/battles") % Value == Remainder;
        }
    }
}

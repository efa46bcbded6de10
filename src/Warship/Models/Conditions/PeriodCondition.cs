using Common.Models.Condition;
using Common.Models.Data;

namespace Warship.Models.Conditions
{
    /// <summary>
    /// Passes in a window that repeats every Period seconds (counted from the Unix epoch): from
    /// From seconds into each period up to, not including, To.
    /// </summary>
    public class PeriodCondition : Condition
    {
        public long Period { get; set; }
        public long From { get; set; }
        public long To { get; set; }

        public override bool Check(IPlayerData player)
        {
            var offset = player.ToUnixTimeSeconds() % Period;
            return From <= offset && offset < To;
        }
    }
}

/*
 * Battle counters for one ship, with the same fields as the player's totals in Statistics.
 */
namespace Warship.Models.State
{
    public class ShipStatistic
    {
        public int Battles { get; set; }
        public int Wins { get; set; }
        public int WinningStreak { get; set; }
        public int Damage { get; set; }
        public int Kills { get; set; }
    }
}

using System.Collections.Generic;

namespace Warship.Models.State
{
    /// <summary>
    /// The player's battle statistics (player "statistics"). WinningStreak counts wins in a row
    /// when positive and losses in a row when negative.
    /// </summary>
    public class Statistics
    {
        public int Battles { get; set; }
        public int Wins { get; set; }
        public int WinningStreak { get; set; }
        public int Damage { get; set; }
        public int Kills { get; set; }
        public Dictionary<int, ShipStatistic> Ships { get; set; }
        public Dictionary<int, ModeStatistic> Modes { get; set; }
        public ConsumablesStatistics Consumables { get; set; }

        public Statistics()
        {
            Ships = new Dictionary<int, ShipStatistic>();
            Modes = new Dictionary<int, ModeStatistic>();
        }
    }
}

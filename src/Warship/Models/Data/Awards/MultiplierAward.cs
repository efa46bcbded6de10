/*
 * Experience and silver multipliers that BattleAwards.Apply passes into the battle award.
 */
namespace Warship.Models.Data.Awards
{
    public class MultiplierAward
    {
        public double Experience { get; set; }
        public double Silver { get; set; }
    }
}

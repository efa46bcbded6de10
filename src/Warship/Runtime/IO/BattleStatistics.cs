/*
 * Win, kill and damage totals for one battle. The constructor sets false and zeros explicitly.
 */
namespace Warship.Runtime.IO
{
    public class BattleStatistics
    {
        public bool Win { get; set; }

        public int Kills { get; set; }

        public int Damage { get; set; }
        
        public BattleStatistics()
        {
            Kills = 0;
            Damage = 0;
            Win = false;
        }
    }
}

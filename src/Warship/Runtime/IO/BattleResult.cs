/*
 * Extends the finish request with the ammo, consumables and buffs left over and a top-level Win
 * flag, separate from Statistics.Win.
 */
using Warship.Runtime.State.Resources;

namespace Warship.Runtime.IO
{
    public class BattleResult : BattleFinishRequest
    {
        public BattleResult()
        {
        }
        
        public Ammo Ammo { get; set; }
        public Consumables Consumables { get; set; }
        public Buffs Buffs { get; set; }
        public bool Win { get; set; }
    }
}

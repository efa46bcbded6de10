/*
 * Collects everything needed to start a battle: the player name, ship entity, ammo, consumables,
 * buffs, cannonball settings, map and mode. The constructor sets nothing, so every reference
 * starts out null.
 */
using Warship.Runtime.Data;
using Warship.Runtime.Data.Map;
using Warship.Runtime.Entity.Ship;
using Warship.Runtime.State.Resources;

namespace Warship.Runtime.IO
{
    public class BattleInput
    {
        public BattleInput()
        {
        }
        
        public string Name { get; set; }
        public ShipEntity Ship { get; set; }
        public Ammo Ammo { get; set; }
        public Consumables Consumables { get; set; }
        public Buffs Buffs { get; set; }
        public CannonballTypes Cannonballs { get; set; }
        public MapData Map { get; set; }
        public BattleModeData Mode { get; set; }
    }
}

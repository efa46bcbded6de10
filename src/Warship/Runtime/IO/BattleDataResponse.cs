/*
 * Groups the data needed to set up a battle: the consumables, the cannonball settings, the fleet
 * as nested lists, and the map and mode data. The parameterless constructor leaves every list and
 * object null.
 */
using System.Collections.Generic;
using Warship.Runtime.Data;
using Warship.Runtime.Data.Map;

namespace Warship.Runtime.IO
{
    public class BattleDataResponse
    {
        public BattleDataResponse()
        {
        }
        
        public List<ConsumableResource> Consumables { get; set; }
        public CannonballTypes Cannonballs { get; set; }
        public List<List<FleetItemData>> Fleet { get; set; }
        public MapData Map { get; set; }
        public BattleModeData Mode { get; set; }
    }
}

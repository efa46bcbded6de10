/*
 * Static entry of one ship, read by path such as "ships/3" from the handbook. Each part list holds
 * that part's stats for each level, so UIShipInfo shows health and speed from the first entries.
 */
using System.Collections.Generic;
using Warship.Runtime.Data.Ship;

namespace Warship.Models.Data.Ship
{
    /// <summary>
    /// Static data of one ship (handbook "ships/{id}"): per-level stats of each part and the look.
    /// </summary>
    public class WarshipData
    {
        public string Name { get; set; }
        public string Info { get; set; }
        public string Template { get; set; }
        public int Rank { get; set; }
        public ShipCategory Category { get; set; }
        public double SpeedReaction { get; set; }
        public double TurnReaction { get; set; }
        public double Mass { get; set; }
        public FiringSectors FiringSectors { get; set; }
        /// <summary>
        /// Index 0 is the first hull level. UIShipInfo reads Hull[0].Health, so this list needs at
        /// least one entry.
        /// </summary>
        public List<HullLevelData> Hull { get; set; }
        public List<HandweelLevelData> Handweel { get; set; }
        public SailData Sail { get; set; }
        public MainCannonsData Main { get; set; }
        public SupportCannonsData Support { get; set; }
    }
}

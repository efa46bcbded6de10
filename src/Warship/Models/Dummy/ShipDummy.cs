using System.Collections.Generic;
using Warship.Runtime.Entity.Ship;

namespace Warship.Models.Dummy
{
    /// <summary>
    /// A ship's stats together with its look and ownership, for showing a ship outside battle.
    /// </summary>
    public class ShipDummy : ShipEntity
    {
        public int Battles { get; set; }
        public List<string> Flags { get; set; }
        public List<string> Skins { get; set; }
        public string Flag { get; set; }
        public string Skin { get; set; }
        public string Template { get; set; }
        public double SpeedReaction { get; set; }
        public double TurnReaction { get; set; }
        public double Mass { get; set; }
        public int Rank { get; set; }
        public string Name { get; set; }
        public string Info { get; set; }
        public int Gunbattery { get; set; }
        public int SupportCount { get; set; }
    }
}

using System.Collections.Generic;

namespace Warship.Models.State.ShipState
{
    /// <summary>
    /// A ship the player owns (player "ships/{id}"). Battles is the battles left: 0 blocks the
    /// ship, -1 marks a state made from a battle entity.
    /// </summary>
    public class StateShip
    {
        public int Battles { get; set; }
        public string Flag { get; set; }
        public string Skin { get; set; }
        public List<string> Flags { get; set; }
        public List<string> Skins { get; set; }
        public LevelState Hull { get; set; }
        public LevelState Handweel { get; set; }
        public LevelState Sail { get; set; }
        public MainState Main { get; set; }
        public SupportState Support { get; set; }
    }
}

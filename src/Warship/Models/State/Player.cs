using Warship.Runtime.State.Resources;

namespace Warship.Models.State
{
    /// <summary>
    /// The player's document as stored by the server.
    /// </summary>
    public class Player
    {
        public string Id { get; set; }
        public int CurrentShip { get; set; }
        public Ammo Ammo { get; set; }
        public Consumables Consumables { get; set; }
        public Buffs Buffs { get; set; }
    }
}

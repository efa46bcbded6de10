/*
 * A cannon's upgrade levels, kept separately for range, damage and reload.
 */
namespace Warship.Models.State.ShipState
{
    public class CannonState
    {
        public LevelState Range { get; set; }
        public LevelState Damage { get; set; }
        public LevelState Reload { get; set; }
    }
}

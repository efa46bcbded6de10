/*
 * Holds a ship's turn time; Copy gives each ship its own instance.
 */
namespace Warship.Runtime.Entity.Ship
{
    public class HandweelEntity
    {
        public int TurnTime { get; set; }

        public HandweelEntity Copy()
        {
            return (HandweelEntity) MemberwiseClone();
        }
    }
}

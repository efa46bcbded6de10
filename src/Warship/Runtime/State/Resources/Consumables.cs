/*
 * Counts of the three consumable kinds, each defaulting to 0.
 */
namespace Warship.Runtime.State.Resources
{
    public class Consumables
    {
        public Consumables()
        {
        }
        
        public int Plank { get; set; }
        public int Sailcloth { get; set; }
        public int SpeedBuff { get; set; }
    }
}

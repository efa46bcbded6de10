/*
 * Integer values for each of the five ship parts, all defaulting to 0.
 */
namespace Warship.Runtime.State
{
    public class ShipEntityState
    {
        public ShipEntityState()
        {
        }
        
        public int Main { get; set; }
        public int Support { get; set; }
        public int Handweel { get; set; }
        public int Hull { get; set; }
        public int Sail { get; set; }
    }
}

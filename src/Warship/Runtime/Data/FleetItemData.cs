/*
 * Pairs a ship entity with an accuracy value and a ship category, with no behaviour of its own.
 */
using Warship.Runtime.Data.Ship;
using Warship.Runtime.Entity.Ship;

namespace Warship.Runtime.Data
{
    public class FleetItemData
    {
        public double Accuracy { get; set; }
        public ShipCategory Category { get; set; }
        public ShipEntity Ship { get; set; }
    }
}

/*
 * Groups a ship's parts; the copy constructor gives a new ship its own hull, sail, wheel and gun
 * objects from a sample, so damage on one ship does not reach the other.
 */
using Warship.Runtime.Data.Ship;

namespace Warship.Runtime.Entity.Ship
{
    public class ShipEntity
    {
        public int Id { get; set; }
        public ShipCategory Category { get; set; }
        public HullEntity Hull { get; set; }
        public HandweelEntity Handweel { get; set; }
        public MainEntity Main { get; set; }
        public SupportEntity Support { get; set; }
        public SailEntity Sail { get; set; }
        public FiringSectors FiringSectors { get; set; }

        public ShipEntity()
        {
            Hull = new HullEntity();
            Handweel = new HandweelEntity();
            Main = new MainEntity();
            Support = new SupportEntity();
            Sail = new SailEntity();
        }

        public ShipEntity(ShipEntity sample)
        {
            Id = sample.Id;
            Category = sample.Category;
            // MemberwiseClone also carries over any damage and repair state the sample's hull
            // already has.
            Hull = sample.Hull.Copy();
            Handweel = sample.Handweel.Copy();
            Main = sample.Main.Copy();
            Support = sample.Support.Copy();
            Sail = sample.Sail.Copy();
            // FiringSectors is shared with the sample, not copied.
            FiringSectors = sample.FiringSectors;
        }

        public ushort GetMaxSpeed(int now)
        {
            // The cast drops the fraction, so 5.5 becomes 5.
            return (ushort)Sail.GetSpeed(now);
        }

        public double GetLeftBroadDamage()
        {
            return FiringSectors.Left.CannonCount*Main.Damage;
        }
    }
}

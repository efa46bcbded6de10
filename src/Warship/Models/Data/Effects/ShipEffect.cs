/*
 * Only ShipEntity targets change. Each apply multiplies the current values, so effects compound.
 * Health is cast to int, which drops the fraction: 105 health with 0.1 becomes 115, since 115.5 is
 * truncated. Damage scales the main and support guns alike.
 */
using Warship.Runtime.Entity.Ship;

namespace Warship.Models.Data.Effects
{
    /// <summary>
    /// Raises a ship's stats by fractions: 0.1 gives +10%.
    /// </summary>
    public class ShipEffect : Effect
    {
        public double Health { get; set; }
        public double Speed { get; set; }
        public double Damage { get; set; }

        public override void Apply(object target)
        {
            var ship = target as ShipEntity;
            if (ship == null) {
                return;
            }
            ship.Hull.Health = (int)(ship.Hull.Health * (1 + Health));
            ship.Sail.MaxSpeed = ship.Sail.MaxSpeed * (1 + Speed);
            ship.Main.Damage = ship.Main.Damage * (1 + Damage);
            ship.Support.Damage = ship.Support.Damage * (1 + Damage);
        }
    }
}

/*
 * Sail health is Durability minus damage, and speed never falls below a tenth of MaxSpeed.
 */
using System;

namespace Warship.Runtime.Entity.Ship
{
    public class SailEntity : DamagedEntity
    {
        public int Durability { get; set; }
        public double MaxSpeed { get; set; }

        public override int GetHealth(int now)
        {
            var damage = CalcDamage(now);
            return Math.Max(0, Durability - damage);
        }

        public double GetSpeed(int now)
        {
            // MaxSpeed 10 at half health gives 1 + 0.9 × 10 × 0.5 = 5.5.
            return MaxSpeed*0.1 + 0.9 * MaxSpeed * ((double)GetHealth(now) / Durability);
        }

        public SailEntity Copy()
        {
            return (SailEntity) MemberwiseClone();
        }
    }
}

/*
 * Hull health is the Health setting minus accumulated damage, never below zero; Copy also carries
 * over damage and repair state.
 */
using System;

namespace Warship.Runtime.Entity.Ship
{
    public class HullEntity : DamagedEntity
    {
        public int Health { get; set; }

        public override int GetHealth(int now)
        {
            return Math.Max(0, Health - CalcDamage(now));
        }

        public HullEntity Copy()
        {
            return (HullEntity) MemberwiseClone();
        }
    }
}

/*
 * Extension helpers over the CannonballTypes configuration. They turn percentage settings into
 * damage multipliers by ammo and struck part, scale damage by shot distance, and derive a
 * projectile lifetime from range and speed. Part ratios and distance falloff divide the configured
 * percentages by 100, so 80 becomes 0.8. GetTtl calls GetSpeed, and any ammo value the switches do
 * not handle yields 0, or null from GetDamageRatioForAll.
 */
using System;
using Warship.Runtime.Data;
using Warship.Runtime.Entity.Plain;
using Warship.Runtime.Entity.Ship;

namespace Warship.Runtime.Utils
{
    public static class CannonballHelper
    {
        /// <summary>
        /// Any part other than Sail uses the Hull column. For example, a Bomb hit on the hull with
        /// Bomb.Hull.Hull at 120 returns 1.2.
        /// </summary>
        public static double GetMainRatio(this CannonballTypes cannonballs, CannonballType cannonball, PartType part)
        {
            if (part == PartType.Sail)
            {
                switch (cannonball)
                {
                    case CannonballType.Chain:
                        return cannonballs.Chain.Sail.Sail / 100d;
                    case CannonballType.Normal:
                        return cannonballs.Normal.Sail.Sail / 100d;
                    case CannonballType.Bomb:
                        return cannonballs.Bomb.Sail.Sail / 100d;
                    case CannonballType.Support:
                        return cannonballs.Support.Sail.Sail / 100d;
                }
            }
            else
            {
                switch (cannonball)
                {
                    case CannonballType.Chain:
                        return cannonballs.Chain.Hull.Hull / 100d;
                    case CannonballType.Normal:
                        return cannonballs.Normal.Hull.Hull / 100d;
                    case CannonballType.Bomb:
                        return cannonballs.Bomb.Hull.Hull / 100d;
                    case CannonballType.Support:
                        return cannonballs.Support.Hull.Hull / 100d;
                }
            }

            // Reached only for a CannonballType that none of the four cases handles.
            return 0;
        }

        /// <summary>
        /// Returns a pair in which index 0 is the ratio applied to the struck part and index 1 the
        /// ratio applied to the other part. For example, a Normal ball hitting the Sail gives
        /// [Normal.Sail.Sail/100, Normal.Sail.Hull/100]. For a hull hit the columns swap.
        /// </summary>
        public static double[] GetDamageRatioForAll(this CannonballTypes cannonballs, CannonballType cannonball, PartType part)
        {
            double[] ratios = new double[2];
            if (part == PartType.Sail)
            {
                switch (cannonball)
                {
                    case CannonballType.Chain:
                        ratios[0] = cannonballs.Chain.Sail.Sail / 100d;
                        ratios[1] = cannonballs.Chain.Sail.Hull / 100d;
                        return ratios;
                    case CannonballType.Normal:
                        ratios[0] = cannonballs.Normal.Sail.Sail / 100d;
                        ratios[1] = cannonballs.Normal.Sail.Hull / 100d;
                        return ratios;
                    case CannonballType.Bomb:
                        ratios[0] = cannonballs.Bomb.Sail.Sail / 100d;
                        ratios[1] = cannonballs.Bomb.Sail.Hull / 100d;
                        return ratios;
                    case CannonballType.Support:
                        ratios[0] = cannonballs.Support.Sail.Sail / 100d;
                        ratios[1] = cannonballs.Support.Sail.Hull / 100d;
                        return ratios;
                }
            }
            else
            {
                switch (cannonball)
                {
                    case CannonballType.Chain:
                        ratios[0] = cannonballs.Chain.Hull.Hull / 100d;
                        ratios[1] = cannonballs.Chain.Hull.Sail / 100d;
                        return ratios;
                    case CannonballType.Normal:
                        ratios[0] = cannonballs.Normal.Hull.Hull / 100d;
                        ratios[1] = cannonballs.Normal.Hull.Sail / 100d;
                        return ratios;
                    case CannonballType.Bomb:
                        ratios[0] = cannonballs.Bomb.Hull.Hull / 100d;
                        ratios[1] = cannonballs.Bomb.Hull.Sail / 100d;
                        return ratios;
                    case CannonballType.Support:
                        ratios[0] = cannonballs.Support.Hull.Hull / 100d;
                        ratios[1] = cannonballs.Support.Hull.Sail / 100d;
                        return ratios;
                }
            }
            // An unhandled ammo type returns null rather than an empty array, so callers indexing
            // the result need a null check.
            return null;
        }

        /// <summary>
        /// Every ammo type except Support, including Chain and Bomb, uses the Main ranges and
        /// Normal's damage settings. Only Support switches both to its own values.
        /// </summary>
        public static double GetDistanceRatio(this CannonballTypes cannonballs, CannonballType cannonball, ShipEntity ship, short distance)
        {
            var effectiveDamage = cannonballs.Normal.EffectiveDamage;
            var minDamage = cannonballs.Normal.MinDamage;
            var effectiveRange = ship.Main.EffectiveRange;
            var maxRange = ship.Main.MaxRange;

            if (cannonball == CannonballType.Support)
            {
                effectiveRange = ship.Support.EffectiveRange;
                maxRange = ship.Support.MaxRange;

                effectiveDamage = cannonballs.Support.EffectiveDamage;
                minDamage = cannonballs.Support.MinDamage;
            }

            // The checks run in order: beyond MaxRange gives 0, and within EffectiveRange gives
            // full damage. The interpolation below is reached only when the distance is between
            // the two, so MaxRange is strictly greater than EffectiveRange and the divisor is
            // positive.
            if (distance > maxRange)
            {
                return 0;
            }
            
            if (distance <= effectiveRange)
            {
                return 1;
            }
            
            // Damage falls linearly from effectiveDamage at the effective range to minDamage at
            // the max range. With minDamage 20, effectiveDamage 100, ranges 100 and 300 and
            // distance 200, this gives 20 + 80 * 100 / 200 = 60, which becomes 0.6 below.
            var dmg = minDamage + (effectiveDamage - minDamage) * (maxRange - distance) / (double) (maxRange - effectiveRange);

            dmg /= 100;

            // Clamps at zero so a configuration where minDamage is negative never yields a
            // negative multiplier.
            return dmg < 0 ? 0 : dmg;
        }

        /// <summary>
        /// Divides the range by the ammo speed, rounds up to a whole number, then multiplies by
        /// 1000. For example, MaxRange 250 and speed 100 give ceil(2.5) = 3, so the result is 3000.
        /// Support uses the Support range and every other type uses Main.
        /// </summary>
        public static int GetTtl(this CannonballTypes cannonballs, CannonballType cannonball, ShipEntity ship)
        {
            var speed = GetSpeed(cannonballs, cannonball);
            if (cannonball != CannonballType.Support)
            {
                return 1000 * (int) Math.Ceiling(ship.Main.MaxRange / (double) speed);
            }
            return 1000 * (int) Math.Ceiling(ship.Support.MaxRange / (double) speed);
        }

        /// <summary>
        /// Returns 0 for an ammo type the switch does not handle.
        /// </summary>
        public static int GetSpeed(CannonballTypes cannonballs, CannonballType cannonball)
        {
            var speed = 0;

            switch (cannonball)
            {
                case CannonballType.Normal:
                    speed = cannonballs.Normal.Speed;
                    break;
                case CannonballType.Chain:
                    speed = cannonballs.Chain.Speed;
                    break;
                case CannonballType.Support:
                    speed = cannonballs.Support.Speed;
                    break;
                case CannonballType.Bomb:
                    speed = cannonballs.Bomb.Speed;
                    break;
            }

            return speed;
        }

        /// <summary>
        /// Like GetSpeed, it returns the configured dispersion for the four known types and 0 for
        /// anything else.
        /// </summary>
        public static double GetDispersion(CannonballTypes cannonballs, CannonballType cannonball)
        {
            var dispersion = 0d;

            switch (cannonball)
            {
                case CannonballType.Normal:
                    dispersion = cannonballs.Normal.Dispersion;
                    break;
                case CannonballType.Chain:
                    dispersion = cannonballs.Chain.Dispersion;
                    break;
                case CannonballType.Support:
                    dispersion = cannonballs.Support.Dispersion;
                    break;
                case CannonballType.Bomb:
                    dispersion = cannonballs.Bomb.Dispersion;
                    break;
            }

            return dispersion;
        }
    }
}

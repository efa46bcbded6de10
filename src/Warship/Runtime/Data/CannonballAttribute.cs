/*
 * Cannonball settings held as plain data: one attribute set per ammo kind, each with a Hull and a
 * Sail entry that are themselves split into Hull and Sail multipliers.
 */
namespace Warship.Runtime.Data
{
    public class CannonballDamageMultiplier
    {
        public double Hull { get; set; }
        public double Sail { get; set; }
    }

    public class CannonballAttribute
    {
        public string Name { get; set; }
        public double Dispersion { get; set; }
        public int Speed { get; set; }
        public int MinDamage { get; set; }
        public int EffectiveDamage { get; set; }
        public CannonballDamageMultiplier Hull { get; set; }
        public CannonballDamageMultiplier Sail { get; set; }
    }

    /// <summary>
    /// One property per ammo kind; no method here maps CannonballType to them.
    /// </summary>
    public class CannonballTypes
    {
        public CannonballAttribute Bomb { get; set; }
        public CannonballAttribute Normal { get; set; }
        public CannonballAttribute Chain { get; set; }
        public CannonballAttribute Support { get; set; }
    }
}

/*
 * Support gun settings: Damage feeds GetDamage for support fire, and Reload, in seconds, drives
 * the separate support timer in GunsEntity.
 */
namespace Warship.Runtime.Entity.Ship
{
    public class SupportEntity : ICannonEntity
    {
        public int MaxRange { get; set; }
        public int EffectiveRange { get; set; }
        public double Damage { get; set; }
        public double Reload { get; set; }

        public SupportEntity Copy()
        {
            return (SupportEntity)MemberwiseClone();
        }
    }
}

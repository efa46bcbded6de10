/*
 * Main gun settings: Damage feeds PlayerEntity.GetDamage, and Reload, in seconds, becomes the
 * per-cannon reload in GunsEntity.
 */
namespace Warship.Runtime.Entity.Ship
{
    public class MainEntity : ICannonEntity
    {
        public int MaxRange { get; set; }
        public int EffectiveRange { get; set; }
        public double Damage { get; set; }
        public double Reload { get; set; }

        public MainEntity Copy()
        {
            return (MainEntity)MemberwiseClone();
        }
    }
}

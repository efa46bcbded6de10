namespace Warship.Runtime.Entity.Ship
{
    public interface ICannonEntity
    {
        int MaxRange { get; set; }
        int EffectiveRange { get; set; }
        double Damage { get; set; }
        double Reload { get; set; }
    }
}

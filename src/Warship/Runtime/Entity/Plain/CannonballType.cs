/*
 * Ammunition of a shot or hit, passed to Shoot and Hit.
 */
namespace Warship.Runtime.Entity.Plain
{
    public enum CannonballType : byte
    {
        Bomb = 0,
        Normal = 1,
        Chain = 2,
        Support = 3
    }
}

/*
 * Marker for cannon entities; it declares no members of its own.
 */
namespace Warship.Runtime.Entity.Ship
{
    public interface ICannonEntity
    {
    }
}

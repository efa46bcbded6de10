/*
 * Direction a volley leaves the ship, as a byte; Shoot takes it.
 */
namespace Warship.Runtime.Entity.Plain
{
    public enum Broadside : byte
    {
        Left = 0,
        Right = 1,
        Front = 2,
        Back = 3
    }
}

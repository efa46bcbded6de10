/*
 * Ship weight class, sent as a single byte.
 */
namespace Warship.Runtime.Data.Ship
{
    public enum ShipCategory : byte
    {
        Light = 0,
        Medium = 1,
        Heavy = 2
    }
}

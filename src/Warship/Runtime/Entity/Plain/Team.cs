/*
 * The two sides of a battle, each stored as one byte.
 */
namespace Warship.Runtime.Entity.Plain
{
    public enum Team : byte
    {
        Blue = 0,
        Red = 1
    }
}

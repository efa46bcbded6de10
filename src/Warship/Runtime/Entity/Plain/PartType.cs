/*
 * Ship part that a hit or a health change applies to.
 */
namespace Warship.Runtime.Entity.Plain
{
    public enum PartType : byte
    {
        Hull = 0,
        Sail = 1
    }
}

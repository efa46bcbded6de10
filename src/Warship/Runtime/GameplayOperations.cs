/*
 * Operation byte for battle events; Event is its only value.
 */
namespace Warship.Runtime
{
    public enum GameplayOperations : byte
    {
        Event = 1
    }
}

/*
 * Battle maps; Count marks the end of the list and is not a map itself.
 */
namespace SailShips
{
    public enum MapsBattle
    {
        Archipelago = 1,
        Count
    }
}

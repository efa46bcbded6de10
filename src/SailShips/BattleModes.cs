/*
 * Battle mode numbers; the values are set explicitly and start at 1.
 */
namespace SailShips
{
    public enum BattleModes
    {
        Casual = 1,
        Tutorial = 2
    }
}

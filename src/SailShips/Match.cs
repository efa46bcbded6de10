/*
 * Holds the battle mode set by GoToBattle until Net starts the battle.
 */
namespace SailShips
{
    public class Match
    {
        public int OverridedMode { get; set; }
    }
}

using Common.Models.Data;

namespace Warship.Models.State.ShipState
{
    /// <summary>
    /// A part's level (0-based index into the static level lists). While an upgrade runs,
    /// UpgradeEnd holds the Unix second it completes; from then on the part counts one level
    /// higher.
    /// </summary>
    public class LevelState
    {
        public int Level { get; set; }
        public long UpgradeEnd { get; set; }

        public int GetLevel(IPlayerData player)
        {
            if (UpgradeEnd > 0 && UpgradeEnd <= player.ToUnixTimeSeconds())
                return Level + 1;
            return Level;
        }
    }
}

/*
 * A battle mode with the award settings that BattleAwards.Apply reads for each mode.
 */
using Common.Models.Data;
using Warship.Runtime.Data;
using Warship.Runtime.Data.Map;

namespace Warship.Models.Data.Awards
{
    public class WarshipBattleModeData : BattleModeData
    {
        public BattleAwardsData Awards { get; set; }
    }
}

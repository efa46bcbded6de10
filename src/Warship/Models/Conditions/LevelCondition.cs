using Common.Models.Condition;
using Common.Models.Data;
using Warship.Models.Data.Levels;

namespace Warship.Models.Conditions
{
    /// <summary>
    /// Passes once the player's level, from "experience" and the static "levels", is at least Value.
    /// </summary>
    public class LevelCondition : Condition
    {
        public int Value { get; set; }

        public override bool Check(IPlayerData player)
        {
            var levels = player.StaticData.Read<LevelsData>("levels");
            return LevelsData.GetLevel(player.Read<int>("experience"), levels) >= Value;
        }
    }
}

using System.Collections.Generic;

namespace Warship.Models.Data.Levels
{
    /// <summary>
    /// Player levels keyed by level number.
    /// </summary>
    public class LevelsData : Dictionary<int, LevelData>
    {
        public int Max { get; set; }

        /// <summary>
        /// Highest level whose experience threshold has been reached; 0 when none.
        /// </summary>
        public static int GetLevel(int experience, LevelsData levels)
        {
            var result = 0;
            foreach (var level in levels) {
                if (level.Value.Experience <= experience && level.Key > result) {
                    result = level.Key;
                }
            }
            return result;
        }
    }
}

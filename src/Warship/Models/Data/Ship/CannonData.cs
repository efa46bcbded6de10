using System.Collections.Generic;

namespace Warship.Models.Data.Ship
{
    /// <summary>
    /// One cannon kind; each list is indexed by the level of that stat. Reload is in seconds.
    /// </summary>
    public class CannonData
    {
        public List<RangeLevelData> Range { get; set; }
        public List<ValueLevelData> Damage { get; set; }
        public List<ValueLevelData> Reload { get; set; }
    }
}

using System.Collections.Generic;

namespace Warship.Models.Data.Ship
{
    /// <summary>
    /// Sail stats per level, indexed by the sail's level.
    /// </summary>
    public class SailData : List<SailLevelData>
    {
    }
}

/*
 * Describes one map by name, info text, template name and its list of team spawn points.
 */
using System.Collections.Generic;

namespace Warship.Runtime.Data.Map
{
    public class MapData
    {
        public string Name { get; set; }
        public string Info { get; set; }
        public string Template { get; set; }
        public List<SpawnPoint> SpawnPoints { get; set; }
    }
}

/*
 * Start place for a team, with float coordinates and rotation, unlike the short-based Position
 * used at runtime.
 */
using Warship.Runtime.Entity.Plain;

namespace Warship.Runtime.Data.Map
{
    public class SpawnPoint
    {
        public Team Team { get; set; }
        public float X { get; set; }
        public float Y { get; set; }
        public float Rotation { get; set; }
    }
}

/*
 * Sail stats for one level; SailData lists one of these per level.
 */
namespace Warship.Models.Data.Ship
{
    public class SailLevelData
    {
        public int Durability { get; set; }
        public double MaxSpeed { get; set; }
    }
}

/*
 * Hull stats for one level; UIShipInfo reads the first entry's Health.
 */
namespace Warship.Models.Data.Ship
{
    public class HullLevelData
    {
        public int Health { get; set; }
    }
}

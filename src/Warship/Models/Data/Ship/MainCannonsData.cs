/*
 * Main guns: the stats of two cannon kinds plus a Gunbattery count.
 */
namespace Warship.Models.Data.Ship
{
    public class MainCannonsData
    {
        public CannonData Ft36 { get; set; }
        public CannonData Ft42 { get; set; }
        public int Gunbattery { get; set; }
    }
}

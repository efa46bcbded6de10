/*
 * Range stats for one cannon level: a maximum and an effective range.
 */
namespace Warship.Models.Data.Ship
{
    public class RangeLevelData
    {
        public int Maximum { get; set; }
        public int Effective { get; set; }
    }
}

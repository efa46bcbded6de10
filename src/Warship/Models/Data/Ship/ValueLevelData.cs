/*
 * A single numeric stat for one level, as CannonData uses for damage and reload.
 */
namespace Warship.Models.Data.Ship
{
    public class ValueLevelData
    {
        public double Value { get; set; }
    }
}

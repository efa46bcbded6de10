/*
 * Handweel stats for one level, holding only its turn time.
 */
namespace Warship.Models.Data.Ship
{
    public class HandweelLevelData
    {
        public int TurnTime { get; set; }
    }
}

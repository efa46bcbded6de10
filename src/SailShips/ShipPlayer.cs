/*
 * A ship's owner: its player id and whether a bot controls it.
 */
namespace SailShips
{
    public class ShipPlayer
    {
        public int Id { get; set; }
        public bool IsBot { get; set; }
    }
}

namespace Warship.Rest.Contracts.Responses.Shipyards
{
    /// <summary>
    /// A shipyard build unlocked at Level: spare parts of ShipId, or wood when ShipId is -1.
    /// </summary>
    public class SparePartResponse
    {
        public int ShipId { get; set; }
        public int Level { get; set; }
        public int Count { get; set; }
    }
}

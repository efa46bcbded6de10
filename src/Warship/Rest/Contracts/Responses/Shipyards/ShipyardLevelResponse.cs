namespace Warship.Rest.Contracts.Responses.Shipyards
{
    /// <summary>
    /// One yard level, with its queue size and extra spare parts per build.
    /// </summary>
    public class ShipyardLevelResponse
    {
        public int Level { get; set; }
        public int WaitQueueSize { get; set; }
        public int BonusSpareParts { get; set; }
    }
}

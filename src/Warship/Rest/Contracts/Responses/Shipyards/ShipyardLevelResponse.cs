namespace Warship.Rest.Contracts.Responses.Shipyards
{
    /// <summary>
    /// One yard level: reached after Builds collected builds, with its queue size, full skip
    /// price in gold and extra spare parts per build.
    /// </summary>
    public class ShipyardLevelResponse
    {
        public int Level { get; set; }
        public int Builds { get; set; }
        public int WaitQueueSize { get; set; }
        public int SkipPrice { get; set; }
        public int BonusSpareParts { get; set; }
    }
}

using System;

namespace Warship.Rest.Contracts.Responses.Shipyards
{
    /// <summary>
    /// A build with its full build time and the silver paid to set it into the queue.
    /// </summary>
    public class WoodResponse : SparePartResponse
    {
        public TimeSpan DelayTime { get; set; }
        public int Price { get; set; }
    }
}

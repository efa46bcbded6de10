using System.Collections.Generic;
using Warship.Rest.Contracts.Responses.Queue;

namespace Warship.Rest.Contracts.Responses.Shipyards
{
    /// <summary>
    /// The player's yard as the server holds it; Result lists the player paths a request changed.
    /// </summary>
    public class ShipyardResponse
    {
        public int Level { get; set; }
        public int Views { get; set; }
        public int SkipPrice { get; set; }
        public List<OperationState> Queue { get; set; }
        public Dictionary<string, object> Result { get; set; }
    }
}

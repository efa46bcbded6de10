using System.Collections.Generic;

namespace Warship.Rest.Contracts.Responses.Shipyards
{
    public class ShipyardStaticResponse
    {
        public int Id { get; set; }
        public int AdViews { get; set; }
        public List<ShipyardLevelResponse> Levels { get; set; }
        public List<WoodResponse> SpareParts { get; set; }
    }
}

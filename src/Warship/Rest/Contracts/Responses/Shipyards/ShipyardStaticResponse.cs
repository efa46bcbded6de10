/*
 * Fixed yard data: per-level queue sizes and bonuses, and the builds that levels unlock.
 */
using System.Collections.Generic;

namespace Warship.Rest.Contracts.Responses.Shipyards
{
    public class ShipyardStaticResponse
    {
        public List<ShipyardLevelResponse> Levels { get; set; }
        public List<WoodResponse> SpareParts { get; set; }
    }
}

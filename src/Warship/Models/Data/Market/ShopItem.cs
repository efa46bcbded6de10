using Common.Models.Price;
using Common.Models.Reward;

namespace Warship.Models.Data.Market
{
    /// <summary>
    /// One shop offer: what it costs and what it gives.
    /// </summary>
    public class ShopItem
    {
        public Price Price { get; set; }
        public Reward Reward { get; set; }
    }
}

/*
 * A corsair offer: a price and reward taken through BaseAwardData.Take, plus its counters.
 */
using Common.Models.Price;
using Common.Models.Reward;
using Common.Models.Results;

namespace Warship.Models.Data.Awards
{
    public class CorsairData : BaseAwardData
    {
        public CorsairCounters Counters { get; set; }
    }
}

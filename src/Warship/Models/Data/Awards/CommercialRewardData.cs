/*
 * A commercial offer: a price and reward taken through BaseAwardData.Take, plus counters.
 */
using Common.Models.Price;
using Common.Models.Reward;
using Common.Models.Results;

namespace Warship.Models.Data.Awards
{
    public class CommercialRewardData : BaseAwardData
    {
        public CommercialCounters Counters { get; set; }
    }
}

/*
 * Pairs a price with a reward so the reward is only given once the payment succeeds.
 */
using Common.Models.Data;
using Common.Models.Price;
using Common.Models.Reward;
using Common.Models.Results;

namespace Warship.Models.Data.Awards
{
    public class BaseAwardData
    {
        public Price Price { get; set; }
        public Reward Reward { get; set; }

        /// <summary>
        /// A failed payment is returned as is, with no award. Otherwise both results are joined
        /// with the TransactionResult + operator.
        /// </summary>
        public ITransactionResult Take(IPlayerData player)
        {
            var result1 = (TransactionResult)Price.Pay(player);
            if (!result1.Success) {
                return result1;
            }
            var result2 = (TransactionResult)Reward.Award(player);
            return result1 + result2;
        }
    }
}

/*
 * Opens a chest by paying its price and then awarding its reward and any bonus. The same options
 * are passed to each step.
 */
using System;
using Common.Models.Data;
using Common.Models.Price;
using Common.Models.Reward;
using Common.Models.Results;

namespace Warship.Models.Data.Chest
{
    public class ChestData
    {
        public String Name { get; set; }
        public Price Price { get; set; }
        public Reward Reward { get; set; }
        public Reward Bonus { get; set; }

        public ITransactionResult Open(IPlayerData player, bool force = false, params object[] options)
        {
            return Open(player, Price, Reward, Bonus, force, options);
        }

        /// <summary>
        /// When force is set, the payment result is marked successful, so the reward is given even
        /// if payment failed. Payment, reward and bonus results are joined into one result. A null
        /// bonus is skipped.
        /// </summary>
        public static ITransactionResult Open(IPlayerData player, Price price, Reward reward, Reward bonus, bool force = false, params object[] options)
        {
            var result = (TransactionResult) price.Pay(player, options);
            if (force) {
                result.Success = true;
            }
            if (!result.Success) {
                return result;
            }
            result += (TransactionResult)reward.Award(player, options);
            if (bonus != null) {
                result = result + (TransactionResult)bonus.Award(player, options);
            }
            return result;
        }
    }
}

/*
 * A price made of several prices: Check passes only if every part passes, and Pay pays each part
 * in turn, merging their result dictionaries.
 */
using System.Collections.Generic;
using System.Linq;
using Common.Models.Data;
using Common.Models.Results;

namespace Common.Models.Price
{
	public class AndPrice : Price
	{
		public List<Price> Prices {get; set;}

		public override bool Check(IPlayerData player, params object[] options)
		{
			return Prices.All(price => price.Check(player));
		}

		public override ITransactionResult Pay(IPlayerData player, params object[] options)
		{
			TransactionResult result = null;
			foreach (var price in Prices) 
			{
				var singleResult = price.Pay (player);
				// Stops at the first failed payment and returns that part's result; parts paid
				// before it are not undone here.
				if (singleResult.Success) {
					result += (TransactionResult)singleResult;
				} else {
					return new TransactionResult (false, singleResult.Result, "Transaction failed");
				}
			}
			// For an empty list result stays null, so the success result carries no dictionary.
			return new TransactionResult (true, result?.Result, "Pay completed");
		}
	}
}

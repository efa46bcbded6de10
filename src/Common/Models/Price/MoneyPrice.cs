/*
 * A price in a currency stored as a nullable int under "money/" followed by Kind.
 */
using System.Collections.Generic;
using Common.Models.Data;
using Common.Models.Results;

namespace Common.Models.Price
{
	public class MoneyPrice : Price
	{
		public string Kind { get; set; }
		public int Value { get; set; }

		public MoneyPrice() {
		}

		public MoneyPrice(IDictionary<string, object> data) : base (data)
		{
			Kind = (string)data ["kind"];
			// Unboxing needs data["value"] to hold a boxed int; a long or double there throws
			// InvalidCastException.
			Value = (int)data ["value"];
		}

		public override bool Check(IPlayerData player, params object[] options)
		{			
			var money = player.Read<int?>($"money/{Kind}");
			// A missing purse reads as null, and the lifted comparison null >= Value is false.
			return money >= Value;
		}

		public override ITransactionResult Pay(IPlayerData player, params object[] options)
		{						
			var result = player.Transaction<int?>($"money/{Kind}", purse => {
				// With a null purse, null < Value is false, so the lambda returns null - Value,
				// which is null.
				if (purse < Value) {
					return null;
				}
				return purse - Value;
			});
			if (result.Success) {
				return result;
			}
			// On failure the transaction's own result is replaced by this message.
			return new TransactionResult (false, "Not enough money");
		}

	}
}

/*
 * Money reward that a serializer can fill through the property setters or that can be built from a
 * parsed dictionary. Award adds Value to the purse of Kind through a player transaction, and
 * GetMoney reports the same Value.
 */
using System;
using System.Collections.Generic;
using Common.Models.Data;
using Common.Models.Results;

namespace Common.Models.Reward
{
	/// <summary>
	/// Adds Value to the player's money of one Kind, stored under "money/{Kind}".
	/// </summary>
	public class MoneyReward : Reward
	{
		public string Kind { get; set; }
		public int Value { get; set; }

		public MoneyReward() {}

		public MoneyReward(IDictionary<string, object> data) : base (data)
		{
			Kind = (string)data ["kind"];
			Value = Convert.ToInt32 (data ["value"]);
		}

		public override ITransactionResult Award(IPlayerData player, params object[] options)
		{
			// A missing purse counts as 0, so Value 50 on an absent "money/{Kind}" stores 50, and
			// an existing 20 becomes 70.
			return player.Transaction<int?>($"money/{Kind}", purse => (purse ?? 0) + Value);
		}

		public override int GetMoney()
		{
			return Value;
		}
	}
}

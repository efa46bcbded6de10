/*
 * Abstract base for prices: it carries the type name and declares the Check and Pay pair, and the
 * dictionary constructor reads Type from the "type" key.
 */
using System.Collections.Generic;
using Common.Models.Data;
using Common.Models.Results;

namespace Common.Models.Price
{
	public abstract class Price : IPrice
	{
		public string Type { get; set; }

		protected Price() {}

		protected Price(IDictionary<string, object> data)
		{
			Type = (string)data ["type"];
		}

		public abstract bool Check(IPlayerData player, params object[] options);
		public abstract ITransactionResult Pay(IPlayerData player, params object[] options);
	}
}

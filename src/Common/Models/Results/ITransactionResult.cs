/*
 * Transaction outcome: success flag, Result and Info maps, and a message.
 */
using System.Collections.Generic;

namespace Common.Models.Results
{
	public interface ITransactionResult
	{
		bool Success { get; }
		IDictionary<string, object> Result { get; }
		IDictionary<string, object> Info { get; }
		string Message { get; }
	}
}

/*
 * Result is a plain string-keyed dictionary, and TransactionResult carries a success flag, result
 * and info dictionaries, and a message. The two operators combine results: + succeeds only if both
 * sides succeed, | if either does, and both merge the dictionaries with the right side's keys
 * winning. A null operand is skipped, so a loop can start from null and add results one by one.
 */
using System.Collections.Generic;

namespace Common.Models.Results
{
	public class Result : Dictionary<string, object>, IResult {}

	public class TransactionResult : ITransactionResult
	{
		public bool Success { get; set; }
		public IDictionary<string, object> Result { get; set; }
		public IDictionary<string, object> Info { get; set; }
		public string Message { get; set; }

		public TransactionResult()
		{
		}

		public TransactionResult(
			bool success,
			IDictionary<string, object> result,
			string message = "",
			IDictionary<string, object> info = null)
		{
			Success = success;
			Result = result;
			Message = message;
			Info = info;
		}

		public TransactionResult(
			bool success,
			string message = "",
			IDictionary<string, object> result = null)
			: this(success, result, message)
		{
		}

		public static TransactionResult operator|(TransactionResult value1, ITransactionResult value2) {
			// The cast throws InvalidCastException if value2 is another ITransactionResult
			// implementation; a null value2 casts to null.
			return value1 | (TransactionResult)value2;
		}		

		public static TransactionResult operator|(TransactionResult value1, TransactionResult value2) {
			if (value1 == null) {
				// With one side null, the other operand itself is returned, not a copy.
				return value2;
			}
			if (value2 == null) {
				return value1;
			}
			var result = MergeDictionary(value1.Result, value2.Result);
			var info = MergeDictionary(value1.Info, value2.Info);
			// Message is not carried over: the merged result has the constructor's empty message.
			return new TransactionResult(value1.Success || value2.Success) {
				Info = info,
				Result = result
			};
		}

		public static TransactionResult operator+(TransactionResult value1, ITransactionResult value2) {
			return value1 + (TransactionResult)value2;
		}		

		public static TransactionResult operator+(TransactionResult value1, TransactionResult value2) {
			if (value1 == null) {
				return value2;
			}
			if (value2 == null) {
				return value1;
			}
			// Example: Result {a:1} + {a:2, b:3} gives {a:2, b:3}, with Success true only if both
			// were true.
			var result = MergeDictionary(value1.Result, value2.Result);
			var info = MergeDictionary(value1.Info, value2.Info);
			return new TransactionResult(value1.Success && value2.Success) {
				Info = info,
				Result = result
			};
		}

		static IDictionary<string, object> MergeDictionary(IDictionary<string, object> first, IDictionary<string, object> second) {
			// Returns a new dictionary, empty when both inputs are null, so a merged result shares
			// no dictionary with its inputs.
			var result = new Dictionary<string, object>();
			if (first != null) {
				foreach (var value in first) {
					result[value.Key] = value.Value;
				}
			}
			if (second != null) {
				foreach (var value in second) {
					result[value.Key] = value.Value;
				}
			}
			return result;
		}
	}
}

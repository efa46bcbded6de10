/*
 * A plain counter stored as a nullable int at Path: a missing value reads as zero, and a change
 * may not take it below zero.
 */
using Common.Models.Data;
using Common.Models.Results;

namespace Common.Models.Counter
{
	public class MaxCounter : Counter
	{
		public int Maximum { get; set; }

		public string Path { get; set; }

		public override int GetValue (IPlayerData player) {
			var result = player.Read<int?> (Path);

			if (!result.HasValue) {
				return 0;
			}
			return result.Value;
		}

		public override ITransactionResult Change (IPlayerData player, int increment) {
			return player.Transaction (Path, (int? value) => {
				// Example: a missing value with increment -1 gives -1, so the lambda yields null;
				// with +3 it yields 3.
				var newValue = (value ?? 0) + increment;
				if (newValue < 0) {
					return null;
				}
				return newValue;
			});
		}
	}
}

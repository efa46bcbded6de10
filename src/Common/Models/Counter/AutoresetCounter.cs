/*
 * A period counter whose stored value survives rollovers for Duration periods before it falls back
 * to Default.
 */
using System;
using Common.Models.Data;
using Common.Models.Results;

namespace Common.Models.Counter
{
	public class AutoresetCounter : PeriodCounter
	{		
		public int Duration { get; set; }

		public override int GetValue(IPlayerData player)
		{
			var value = player.Read<PeriodCounterValue>(Path);
			return Update(player, value).Value;
		}

		PeriodCounterValue Update(IPlayerData player, PeriodCounterValue value)
		{
			var newValue = UpdateValue(player, value);
			// Example: with Duration 1, a value stored in period 100 is kept in period 101, but
			// then carries period 101, so each write restarts the window; unread until period 102,
			// it resets to Default.
			if (value != null && value.Period + Duration >= newValue.Period)
			{
				newValue.Value = value.Value;
			}
			return newValue;
		}

		public override ITransactionResult Change(IPlayerData player, int increment)
		{			
			return player.Transaction<PeriodCounterValue>(Path, value =>
			{
				var newValue = Update(player, value);
				var result = newValue.Value;
				result += increment;
				if (result < 0)
				{
					return null;
				}
				// The cap is applied after the negative check, so only the lower bound rejects a
				// change.
				result = Math.Min(Maximum, result);
				newValue.Value = result;
				return newValue;
			});
		}
	}
}

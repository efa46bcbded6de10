/*
 * A period counter that restarts at Default each new period. The value is capped at Maximum on
 * read and after every change, and a change that would go below zero yields null.
 */
using System;
using Common.Models.Data;
using Common.Models.Results;

namespace Common.Models.Counter
{
	public class ResetCounter : PeriodCounter
	{		
		public override int GetValue(IPlayerData player)
		{
			var value = player.Read<PeriodCounterValue>(Path);
			var newValue = UpdateValue(player, value);
			// The cap affects only the returned number; nothing is written back here.
			newValue.Value = Math.Min(Maximum, newValue.Value);
			return newValue.Value;
		}

		public override ITransactionResult Change(IPlayerData player, int increment)
		{			
			return player.Transaction<PeriodCounterValue>(Path, value =>
			{
				var newValue = UpdateValue(player, value);
				var result = newValue.Value;
				result += increment;
				if (result < 0)
				{
					return null;
				}
				result = Math.Min(Maximum, result);
				newValue.Value = result;
				return newValue;
			});
		}
	}
}

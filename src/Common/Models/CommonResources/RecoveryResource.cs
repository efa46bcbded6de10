/*
 * A resource stored as one timestamp, the moment its value will have climbed back to Default.
 * GetValue turns the timestamp into a value; Change converts to a value, adds, and converts back
 * inside a player transaction.
 */
using System;
using Common.Models.Results;
using Common.Models.Data;

namespace Common.Models.CommonResources
{
	public class RecoveryResource : ResourceData
	{
		private RecoveryResourceValue res;

		public int Time {get; set;}
		public int Increment { get; set; }            

		internal DateTime GetTime(IPlayerData player, double value)
		{
			// The value is clamped into the range 0 to Maximum before the full time is computed.
			value = Math.Min(Maximum, Math.Max(0, value));
			// Example: with Time 60, Increment 1, Default 10 and a value of 7, the refill moment
			// lies 60 * 3 / 1 = 180 seconds from now.
			return player.Now + TimeSpan.FromSeconds(Time * (Default - value) / Increment);
		}

		internal double GetValue(IPlayerData player, DateTime time) {
			// Whole periods still left until the stored time are counted rounding up: 130 seconds
			// left with Time 60 gives 3 periods, so the value is Default minus 3 * Increment.
			var periodSum = (int)Math.Ceiling(Math.Max(0, (time - player.Now).TotalSeconds) / Time);
			return Default - periodSum * Increment;             
		}

		public override int GetValue(IPlayerData player)
		{
			res = player.Read<RecoveryResourceValue>(Path);
			return (int)Math.Floor(GetValue(player, res.Time));
		}

		public override ITransactionResult Change(IPlayerData player, int count)
		{
			return player.Transaction<RecoveryResourceValue>(Path, resource => {
				var value = GetValue(player, resource.Time);
				value += count;                    
				resource.Time = GetTime(player, value);
				return resource;
			});
		}
	}
}

/*
 * Converts times to whole seconds and whole days since the Unix epoch, and gives the current
 * timestamp.
 */
using System;
using Common.Models.Condition;
using Common.Models.CommonResources;
using Common.Models.Counter;
using Common.Models.Factory;
using Common.Models.Price;
using Common.Models.Reward;
using Common.Models.Results;
using Warship.Models.Data.Market;

namespace Common.Models.Data
{ 
	public static class TimeUtils
	{
		static readonly DateTime StartEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
		/// <summary>
		/// Seconds in a day, used by ToDay.
		/// </summary>
		static readonly long Period = 60 * 60 * 24;
		public static long ToUnixTimeSeconds(this IPlayerData player)
		{
			return ToUnixTimeSeconds(player.Now);
		}

		public static long ToUnixTimeSeconds(DateTime time)
		{
			var timespan = time.Subtract(StartEpoch);
			// Fractional seconds are truncated toward zero by the cast.
			return (long)timespan.TotalSeconds;
		}

		public static long ToDay(DateTime time) {
			// Example: 200000 seconds after the epoch is day 2.
			return ToUnixTimeSeconds (time) / Period;
		}

		public static int GetUnixTimeStamp()
		{
			return (int)DateTime.UtcNow.Subtract(StartEpoch).TotalSeconds;
		}
	}
}

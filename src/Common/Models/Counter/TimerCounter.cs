/*
 * A counter that grows by Increment for every full Period seconds since its stored time, capped at
 * Maximum. UpdateValue rolls the record forward before both reading and changing; Change then adds
 * the increment, rejects results below zero and caps at Maximum.
 */
using System;
using Common.Models.Data;
using Common.Models.Results;

namespace Common.Models.Counter
{
	public class TimeCounterValue
	{
		public DateTime Time { get; set; }
		public int Value	{ get; set; }

		public TimeCounterValue() {}

		public TimeCounterValue(DateTime time, int value)
		{
			Time = time;
			Value = value;
		}
	}

	public class TimerCounter : Counter
	{		
		public string Path { get; set; }
		public int Period { get; set; }
		public int Increment { get; set; }
		public int Default { get; set; }
		public int Maximum { get; set; }

		public TimerCounter()
		{
			// Increment stays 1 when the JSON omits it, because the converter builds the counter
			// with this constructor and Populate then sets only the fields present.
			Increment = 1;
		}

		public override int GetValue(IPlayerData player)
		{
			var timeCounter = player.Read<TimeCounterValue>(Path);
			return UpdateValue(player, timeCounter).Value;
		}

		public override ITransactionResult Change(IPlayerData player, int increment)
		{
			return player.Transaction(Path, (TimeCounterValue value) =>
			{
				var time = UpdateValue(player, value);
				time.Value += increment;
				if (time.Value < 0)
				{
					return null;
				}
				time.Value = Math.Min(time.Value, Maximum);
				return time;
			});
		}

		/// <summary>
		/// Edits the record it is given rather than a copy, so GetValue also moves the read record
		/// forward.
		/// </summary>
		TimeCounterValue UpdateValue(IPlayerData player, TimeCounterValue value)
		{
			var now = player.Now;
			if (value == null)
			{
				// A missing record starts at Default from the current time.
				return new TimeCounterValue(now, Default);
			}
			var delta = now - value.Time;
			// Example: with Period 60, Increment 1 and 170 seconds elapsed, increments is 2 and
			// the value grows by 2.
			var increments = (int)Math.Floor(delta.TotalSeconds / Period);
			value.Value += increments * Increment;
			value.Value = Math.Min(value.Value, Maximum);
			// The clock moves on by the whole periods counted, so the 50 leftover seconds in that
			// example count towards the next increment.
			value.Time = value.Time.AddSeconds(increments * Period);
			return value;
		}        
	}
}

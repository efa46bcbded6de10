/*
 * The period counters share UpdateValue: the current Unix time divided by Period gives a period
 * index, and a value stored under an earlier index is replaced by a fresh one holding Default.
 * MaxCounterValue and PeriodCounterValue are the stored record shapes.
 */
using Common.Models.Data;

namespace Common.Models.Counter
{
	public class MaxCounterValue
	{
		public int Value { get; set; }

		public MaxCounterValue() {
			
		}

		public MaxCounterValue(int value) 
		{
			Value = value;
		}
	}

	public class PeriodCounterValue
	{		
		public long Period { get; set; }        
		public int Value { get; set; }

		public PeriodCounterValue() {
		}

		public PeriodCounterValue(long period, int value)
		{
			Period = period;
			Value = value;
		}
	}

	public abstract class PeriodCounter : Counter
	{		
		public string Path { get; set; }

		public long Period
		{
			get;
			set;
		}
			
		public int Default { get; set; }
			
		public int Maximum { get; set; }

		internal PeriodCounterValue UpdateValue(IPlayerData player, PeriodCounterValue value)
		{
			// Example: with Period 86400, a time 200000 seconds after the epoch is period 2.
			// Period must be non-zero, or this division throws.
			var newPeriod = player.ToUnixTimeSeconds() / Period;
			if (value == null)
			{
				return new PeriodCounterValue(newPeriod, Default);
			}
			if (newPeriod <= value.Period)
			{
				// Returns the record it was given rather than a copy, so callers that set Value
				// change that record.
				return value;
			}
			return new PeriodCounterValue(newPeriod, Default);
		}
	}
}

/*
 * A price paid from a counter: Reference names the counter in static data, Check compares its
 * value with Value, and Pay changes it by -Value, so the counter's own rules reject going below
 * zero.
 */
using Common.Models.Data;
using Common.Models.Counter;
using Common.Models.Results;

namespace Common.Models.Price
{
	public class CounterPrice : Price
	{
		public string Reference { get; set; }
		public int Value { get; set; }

		public override bool Check(IPlayerData player, params object[] options)
		{
			var counter = player.StaticData.Read<Counter.Counter> (Reference);
			return counter.GetValue (player) >= Value;
		}

		public override ITransactionResult Pay(IPlayerData player, params object[] options)
		{
			var counter = player.StaticData.Read<Counter.Counter> (Reference);
			return counter.Change (player, -Value);
		}
	}
}

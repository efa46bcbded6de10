/*
 * A factory keyed by type string for ICounter instances.
 */
using Common.Models.Counter;

namespace Common.Models.Factory
{
	public class CounterFactory : Factory<ICounter>
	{
		public CounterFactory () {}
	}
}

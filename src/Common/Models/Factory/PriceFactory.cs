/*
 * A factory keyed by type string for IPrice instances.
 */
using Common.Models.Price;

namespace Common.Models.Factory
{
	public class PriceFactory : Factory<IPrice>
	{
		public PriceFactory () {}
	}
}

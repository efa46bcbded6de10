/*
 * Binds the generic dictionary converter to Shop, with each entry read as ShopItem.
 */
using Warship.Models.Data.Market;

namespace Common.Client.Serializers
{
	public class ShopSerializer : DictionarySerializer<Shop, ShopItem>
	{
		public ShopSerializer () {}
	}
}

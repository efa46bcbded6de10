using UnityEngine.Purchasing;
using Warship.Models.Data.Market;
using Warship.Models.Rewards;

namespace SailShips
{
	/// <summary>
	/// A shop item of the game joined with the store's product sold under the same id.
	/// </summary>
	public class ProductData
	{
		public readonly string id;
		public readonly ShopItem item;
		public readonly Product product;

		public ProductData(string id, ShopItem item, Product product)
		{
			this.id = id;
			this.item = item;
			this.product = product;
		}

		public string localizedPriceString
		{
			get { return product.metadata.localizedPriceString; }
		}

		/// <summary>
		/// Premium time the item gives, in seconds (its reward counts minutes); 0 for other items.
		/// </summary>
		public long GetPeriod()
		{
			var premium = item.Reward as PremiumReward;
			return premium == null ? 0 : premium.Value * 60L;
		}
	}
}

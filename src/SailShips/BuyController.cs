using UnityEngine;

namespace SailShips
{
	/// <summary>
	/// Buys shop items for real money and gives the player what a paid purchase bought.
	/// </summary>
	public class BuyController
	{
		private readonly Purchaser _purchaser;

		public BuyController(Purchaser purchaser)
		{
			_purchaser = purchaser;
			_purchaser.Paid += Give;
		}

		public void BuyProductForReal(ProductData product)
		{
			_purchaser.Buy(product, null);
		}

		private void Give(ProductData product)
		{
			var result = product.item.Reward.Award(App.Backend.PlayerData);
			if (result.Success)
				Debug.Log("BuyController: gave " + product.id);
			else
				Debug.LogError("BuyController: could not give " + product.id + ": " + result.Message);
		}
	}
}

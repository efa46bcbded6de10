using System.Collections.Generic;
using UnityEngine;

namespace SailShips
{
	/// <summary>
	/// Buys shop items for real money and has the server give the player what a paid purchase bought.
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
			App.Backend.PlayerData.Commands.Send("purchase", new Dictionary<string, object> { { "product", product.id } }, result =>
			{
				if (result.Success)
					Debug.Log("BuyController: gave " + product.id);
				else
					Debug.LogError("BuyController: could not give " + product.id + ": " + result.Message);
			});
		}
	}
}

/*
 * Sells the shop's items through Unity IAP. Initialize registers each shop entry as a store
 * product, with premium rewards as subscriptions and everything else as consumables. OnInitialized
 * then matches the store's products to shop items. Buy remembers an optional callback per product
 * id and starts the purchase. ProcessPurchase raises Paid and then runs and forgets that callback,
 * while OnPurchaseFailed only forgets it. Until the store calls OnInitialized, Buy only logs a
 * warning.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using Warship.Models.Data.Market;
using Warship.Models.Rewards;

namespace SailShips
{
	/// <summary>
	/// Sells the game's shop items through the app store. Only items the store's catalogue knows
	/// become products; a purchase succeeds only when the store reports it paid.
	/// </summary>
	public class Purchaser : IStoreListener
	{
		private IStoreController _controller;
		private Shop _shop;
		private readonly Dictionary<string, ProductData> _products = new Dictionary<string, ProductData>();
		/// <summary>
		/// Callbacks of purchases in progress, keyed by product id. A second Buy of the same id
		/// replaces the first callback, and null is a valid entry.
		/// </summary>
		private readonly Dictionary<string, Action> _pending = new Dictionary<string, Action>();

		/// <summary>
		/// Premium products by length: [0] 10 days, [1] 30 days.
		/// </summary>
		public List<ProductData> Premiums { get; private set; }

		/// <summary>
		/// Raised for every paid purchase, before the buyer's own callback, so the item is given.
		/// </summary>
		public event Action<ProductData> Paid;

		public Purchaser()
		{
			Premiums = new List<ProductData>();
		}

		public void Initialize(Shop shop)
		{
			_shop = shop;
			var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
			foreach (var pair in shop)
			{
				builder.AddProduct(pair.Key, pair.Value.Reward is PremiumReward ? ProductType.Subscription : ProductType.Consumable);
			}
			UnityPurchasing.Initialize(this, builder);
		}

		public ProductData GetData(string codeName)
		{
			ProductData data;
			return codeName != null && _products.TryGetValue(codeName, out data) ? data : null;
		}

		public void Buy(ProductData data, Action onSuccess)
		{
			if (_controller == null)
			{
				Debug.LogWarning("Purchaser: store is not initialized, cannot buy " + data.id);
				return;
			}
			_pending[data.id] = onSuccess;
			_controller.InitiatePurchase(data.product);
		}

		public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
		{
			_controller = controller;
			// Products are rebuilt from the shop on each initialization, so entries from an
			// earlier callback do not linger.
			_products.Clear();
			foreach (var pair in _shop)
			{
				var product = controller.products.WithID(pair.Key);
				if (product == null)
				{
					Debug.Log("Purchaser: the store does not sell " + pair.Key);
					continue;
				}
				_products[pair.Key] = new ProductData(pair.Key, pair.Value, product);
			}
			// Only items with a premium period are kept, shortest first. For example, rewards of
			// 60 and 30 minutes give periods of 3600 and 1800 seconds, ordered 1800 then 3600.
			Premiums = _products.Values.Where(p => p.GetPeriod() > 0).OrderBy(p => p.GetPeriod()).ToList();
		}

		public void OnInitializeFailed(InitializationFailureReason error)
		{
			Debug.LogError("Purchaser: store initialization failed: " + error);
		}

		public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
		{
			var id = args.purchasedProduct.definition.id;
			Debug.Log("Purchaser: paid " + id);
			var data = GetData(id);
			// Paid fires for any paid product the shop knows, even when no Buy callback is pending
			// for it.
			if (data != null && Paid != null)
				Paid(data);
			Action onSuccess;
			if (_pending.TryGetValue(id, out onSuccess))
			{
				_pending.Remove(id);
				if (onSuccess != null)
					onSuccess();
			}
			// Complete tells the store the transaction is finished, so the store does not deliver
			// it again.
			return PurchaseProcessingResult.Complete;
		}

		public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
		{
			_pending.Remove(product.definition.id);
			Debug.LogWarning("Purchaser: purchase of " + product.definition.id + " failed: " + reason);
		}
	}
}

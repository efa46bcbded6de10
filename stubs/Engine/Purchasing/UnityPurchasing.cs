// Stands in for UnityEngine.Purchasing (Unity IAP): products priced from StoreHost.Catalogue; a purchase is declined unless StoreHost.PayPurchases is set.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            EngineHost.Post(() =>
            {
                // Products missing from StoreHost.Catalogue are dropped, where Unity IAP keeps
                // them with availableToPurchase false.
                var products = builder.Products
                    .Where(d => StoreHost.Catalogue.ContainsKey(d.id))
                    .Select(d => new Product(d, new ProductMetadata(StoreHost.Catalogue[d.id])))
                    .ToArray();
                if (products.Length == 0)
                {
                    listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                    return;
                }
                listener.OnInitialized(new StoreController(listener, new ProductCollection(products)), new ExtensionProvider());
            });
        }

        private sealed class StoreController : IStoreController
        {
            private readonly IStoreListener _listener;

            public StoreController(IStoreListener listener, ProductCollection products)
            {
                _listener = listener;
                this.products = products;
            }

            public ProductCollection products { get; }

            public void InitiatePurchase(Product product)
            {
                EngineHost.Post(() =>
                {
                    if (product == null || products.WithID(product.definition.id) == null)
                    {
                        _listener.OnPurchaseFailed(product, PurchaseFailureReason.ProductUnavailable);
                    }
                    else if (StoreHost.PayPurchases)
                    {
                        // The returned result is ignored; Unity IAP would keep the purchase
                        // pending until confirmed if Pending came back.
                        _listener.ProcessPurchase(new PurchaseEventArgs(product));
                    }
                    else
                    {
                        _listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                    }
                });
            }
        }

        private sealed class ExtensionProvider : IExtensionProvider
        {
        }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> Products = new List<ProductDefinition>();

        private ConfigurationBuilder()
        {
        }

        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
        {
            return new ConfigurationBuilder();
        }

        /// <summary>
        /// Drops the type, which Unity IAP stores on the definition.
        /// </summary>
        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            Products.Add(new ProductDefinition(id));
            return this;
        }
    }

    public interface IPurchasingModule
    {
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        private StandardPurchasingModule()
        {
        }

        public static StandardPurchasingModule Instance()
        {
            return new StandardPurchasingModule();
        }
    }
}

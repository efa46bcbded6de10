// Stands in for the app store: its catalogue of product ids and price strings, and whether a purchase is paid.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public static class StoreHost
    {
        public static Dictionary<string, string> Catalogue { get; } = new Dictionary<string, string>();

        public static bool PayPurchases { get; set; }

        static StoreHost()
        {
            Reset();
        }

        public static void Reset()
        {
            PayPurchases = false;
            Catalogue.Clear();
            Catalogue["premium_10"] = "$4.99";
            Catalogue["premium_30"] = "$9.99";
            Catalogue["gold_1"] = "$0.99";
        }
    }
}

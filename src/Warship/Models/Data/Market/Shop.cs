/*
 * The shop's offers, each a ShopItem stored under a string key.
 */
using System.Collections.Generic;

namespace Warship.Models.Data.Market
{
    public class Shop : Dictionary<string, ShopItem> { }
}

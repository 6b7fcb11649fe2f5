// The content of the in-memory PlayFab title that stands in for the game's backend: its catalogs
// (by catalog version) and its stores (by store id). Plain data that the host or a test may change.
using System.Collections.Generic;
using PlayFab.ClientModels;

namespace PlayFab
{
    public static class PlayFabTitle
    {
        public static readonly Dictionary<string, List<CatalogItem>> catalogs = new Dictionary<string, List<CatalogItem>>
        {
            { "Customizations", new List<CatalogItem>
                {
                    new CatalogItem
                    {
                        ItemId = "starterpack",
                        DisplayName = "Starter pack",
                        Bundle = new CatalogItemBundleInfo { BundledVirtualCurrencies = new Dictionary<string, uint> { { "CO", 1000 } } }
                    }
                }
            }
        };

        public static readonly Dictionary<string, List<StoreItem>> stores = new Dictionary<string, List<StoreItem>>
        {
            { "StarterPackStore", new List<StoreItem> { new StoreItem { ItemId = "starterpack" } } },
            { "BranotroStore", new List<StoreItem>() }
        };
    }
}

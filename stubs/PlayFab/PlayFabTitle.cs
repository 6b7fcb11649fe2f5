// The content of the in-memory PlayFab title that stands in for the game's backend: its title data
// (the game's config), its catalogs (by catalog version), its stores (by store id) and the player's
// virtual currency balances. Plain data that the host or a test may change.
using System.Collections.Generic;
using PlayFab.ClientModels;
using SimpleJSON;
using UnityEngine;

namespace PlayFab
{
    public static class PlayFabTitle
    {
        public static readonly Dictionary<string, string> titleData = LoadTitleData();

        public static readonly Dictionary<string, List<CatalogItem>> catalogs = new Dictionary<string, List<CatalogItem>>
        {
            { "Customizations", new List<CatalogItem>
                {
                    new CatalogItem
                    {
                        ItemId = "com.privavel.tanoo.starterpack1",
                        DisplayName = "Starter pack",
                        Bundle = new CatalogItemBundleInfo { BundledVirtualCurrencies = new Dictionary<string, uint> { { "CO", 1000 } } }
                    },
                    CoinsPack("com.privavel.tanoo.coinspack1full", "+200", 200),
                    CoinsPack("com.privavel.tanoo.coinspack2full", "+1500", 1500),
                    CoinsPack("com.privavel.tanoo.coinspack3full", "+4000", 4000),
                    new CatalogItem { ItemId = "com.privavel.tanoo.coinsdoubler", DisplayName = "COINS x2" }
                }
            }
        };

        public static readonly Dictionary<string, List<StoreItem>> stores = new Dictionary<string, List<StoreItem>>
        {
            { "StarterPackStore", new List<StoreItem> { new StoreItem { ItemId = "com.privavel.tanoo.starterpack1" } } },
            { "BranotroStore", new List<StoreItem>
                {
                    new StoreItem { ItemId = "com.privavel.tanoo.coinspack1full" },
                    new StoreItem { ItemId = "com.privavel.tanoo.coinspack2full" },
                    new StoreItem { ItemId = "com.privavel.tanoo.coinspack3full" },
                    new StoreItem { ItemId = "com.privavel.tanoo.coinsdoubler" }
                }
            }
        };

        public static readonly Dictionary<string, int> virtualCurrency = new Dictionary<string, int> { { "CO", 0 } };

        private static CatalogItem CoinsPack(string itemId, string displayName, uint coins)
        {
            return new CatalogItem
            {
                ItemId = itemId,
                DisplayName = displayName,
                Bundle = new CatalogItemBundleInfo { BundledVirtualCurrencies = new Dictionary<string, uint> { { "CO", coins } } }
            };
        }

        // The game's default config (Resources config/default), with another GAMES_BEFORE_STARTERPACK
        // so that the config loaded online can be told from the default one.
        private static Dictionary<string, string> LoadTitleData()
        {
            var data = new Dictionary<string, string>();
            TextAsset config = Resources.Load<TextAsset>("config/default");
            if (config != null)
            {
                foreach (KeyValuePair<string, JSONNode> pair in JSON.Parse(config.text).AsObject) data[pair.Key] = pair.Value;
            }
            data["GAMES_BEFORE_STARTERPACK"] = "5";
            return data;
        }
    }
}

using UnityEngine;
using System.Collections.Generic;
using PlayFab;
using PlayFab.ClientModels;
using SimpleJSON;

/// <summary>
/// The PlayFab backend (_sdk_playfab): game config, catalog, starter pack and virtual currency.
/// </summary>
public class HelperPlayFab : MonoBehaviour
{
    public static HelperPlayFab instance;

    public StarterPackManager starterPackInstance;
    public Dictionary<string, CatalogItem> playfabItems;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Online loading. The config sets isConfigPlayFabLoaded. The catalog, the coin packs and the
    /// starter pack come next, then the billing query, whose answer sets isBillingLoaded. A PlayFab
    /// error sets the flag as the timeout would, with the default config for the config part.
    /// </summary>
    public void Initialize()
    {
        PlayFabClientAPI.GetTitleData(new GetTitleDataRequest(),
        result => {
            GameController.config = new Dictionary<string, string>(result.Data);
            GameLoader.instance.isConfigPlayFabLoaded = true;
        },
        error => {
            Debug.Log("Got error retrieving config " + error.ErrorMessage);
            LoadDefaultConfig();
            GameLoader.instance.isConfigPlayFabLoaded = true;
        }, null);

        PlayFabClientAPI.GetCatalogItems(new GetCatalogItemsRequest { CatalogVersion = "Customizations" },
        result => {
            playfabItems = new Dictionary<string, CatalogItem>();
            foreach (CatalogItem item in result.Catalog)
            {
                playfabItems[item.ItemId] = item;
            }
            GetCoinsPacks();
        }, StoreError, null);
    }

    private void GetCoinsPacks()
    {
        var request = new GetStoreItemsRequest { CatalogVersion = "Customizations", StoreId = "BranotroStore" };
        PlayFabClientAPI.GetStoreItems(request,
        result => {
            List<StoreItemsManager.Pack> packs = new List<StoreItemsManager.Pack>();
            foreach (StoreItem item in result.Store)
            {
                // idPbg is the pack's place in the shop's list of coin items.
                packs.Add(new StoreItemsManager.Pack { name = playfabItems[item.ItemId].DisplayName, idPbg = packs.Count, idStore = item.ItemId });
            }
            StoreItemsManager.instance.items = packs;

            // The billing query asks for the starter pack too, so its id is fetched first.
            starterPackInstance.GetStarterPack();
            StoreItemsManager.instance.InitStore(packs.Count);
        }, StoreError, null);
    }

    private void StoreError(PlayFabError error)
    {
        Debug.Log("Got error retrieving store " + error.ErrorMessage);
        GameLoader.instance.isBillingLoaded = true;
    }

    /// <summary>
    /// Fills the config from "config/default" in Resources (offline and timeout).
    /// </summary>
    public void LoadDefaultConfig()
    {
        JSONNode defaultConfig = JSON.Parse(Resources.Load<TextAsset>("config/default").text);

        GameController.config = new Dictionary<string, string>(defaultConfig.Count);
        foreach (KeyValuePair<string, JSONNode> json in defaultConfig.AsObject)
        {
            GameController.config.Add(json.Key, json.Value);
        }
    }

    // Offline, PlayFab answers with an error and the balance stays as it was.
    public void AddVirtualCurrency(int amount, string currency)
    {
        PlayFabClientAPI.AddUserVirtualCurrency(new AddUserVirtualCurrencyRequest { Amount = amount, VirtualCurrency = currency }, null,
        error => {
            Debug.Log("Got error adding virtual currency " + error.ErrorMessage);
        }, null);
    }

    public void SubtractVirtualCurrency(int amount, string currency)
    {
        PlayFabClientAPI.SubtractUserVirtualCurrency(new SubtractUserVirtualCurrencyRequest { Amount = amount, VirtualCurrency = currency }, null,
        error => {
            Debug.Log("Got error subtracting virtual currency " + error.ErrorMessage);
        }, null);
    }

    /// <summary>
    /// Credits a product paid with real money: the coins of its bundle in the store it is sold in
    /// go through EventManager, to the balance and to PlayFab (the doubler has none). The starter
    /// pack also gives what RestorePack gives.
    /// </summary>
    public void StartPlayFabPurchaseHack(string productId, string storeId)
    {
        PlayFabClientAPI.GetStoreItems(new GetStoreItemsRequest { CatalogVersion = "Customizations", StoreId = storeId },
        result => {
            foreach (StoreItem item in result.Store)
            {
                if (item.ItemId == productId && playfabItems[productId].Bundle != null)
                {
                    EventManager.UpdateCoin((int)playfabItems[productId].Bundle.BundledVirtualCurrencies["CO"], true, UpdateCoinType.shop);
                }
            }
            if (storeId == "StarterPackStore")
            {
                RestorePack(productId);
            }
        },
        error => {
            Debug.Log("Got error crediting purchase " + productId + " " + error.ErrorMessage);
        }, null);
    }

    /// <summary>
    /// What the starter pack gives besides its coins, which a restore does not give again: no
    /// more ads, coins doubled and its skin.
    /// </summary>
    public void RestorePack(string productId)
    {
        PlayerPrefs.SetInt("ppKeyIsPremium", 1);
        PlayerPrefs.SetInt("ppKeyCoinsDoubler", 2);
        ShopCustomizationController.UnlockPack();
    }
}

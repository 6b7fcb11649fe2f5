using UnityEngine;
using System.Collections.Generic;
using Prime31;

/// <summary>
/// The platform store (billing) beside StoreItemsManager: prices and purchases.
/// </summary>
public class StorePlatformManager : MonoBehaviour
{
    public static StorePlatformManager instance;

    private Dictionary<string, GoogleSkuInfo> _skus = new Dictionary<string, GoogleSkuInfo>();

    void Awake()
    {
        instance = this;
    }

    void OnEnable()
    {
        GoogleIABManager.queryInventorySucceededEvent += QueryInventorySucceeded;
        GoogleIABManager.queryInventoryFailedEvent += QueryInventoryFailed;
        GoogleIABManager.purchaseSucceededEvent += PurchaseSucceeded;
        GoogleIABManager.purchaseFailedEvent += PurchaseFailed;
    }

    void OnDisable()
    {
        GoogleIABManager.queryInventorySucceededEvent -= QueryInventorySucceeded;
        GoogleIABManager.queryInventoryFailedEvent -= QueryInventoryFailed;
        GoogleIABManager.purchaseSucceededEvent -= PurchaseSucceeded;
        GoogleIABManager.purchaseFailedEvent -= PurchaseFailed;
    }

    /// <summary>
    /// Answer to StoreItemsManager's product query: the store is ready, with the prices of the
    /// products the billing service knows. A starter pack the player already owns is restored.
    /// </summary>
    private void QueryInventorySucceeded(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
    {
        _skus.Clear();
        foreach (GoogleSkuInfo sku in skus)
        {
            _skus[sku.productId] = sku;
        }
        if (skus.Count > 0)
        {
            StoreItemsManager.instance.currencyCodeISO = skus[0].priceCurrencyCode;
        }

        foreach (GooglePurchase purchase in purchases)
        {
            if (purchase.productId == HelperPlayFab.instance.starterPackInstance.starterPackId)
            {
                StoreItemsManager.instance.CompletePurchase(purchase.productId, true);
            }
        }

        StoreItemsManager.instance.isStoreInited = true;
        GameLoader.instance.isBillingLoaded = true;

        // The coin items belong to the shop, which is not awake while the game loads.
        if (ShopCoinsController.instance != null)
        {
            StoreItemsManager.instance.ItemsInitialization();
        }
    }

    private void QueryInventoryFailed(string error)
    {
        Debug.Log("Query inventory failed " + error);
        GameLoader.instance.isBillingLoaded = true;
    }

    // A product the store has not priced has no price: asking for it fails, and the callers keep
    // the price they already show.
    public string GetFormattedPrice(string productId)
    {
        return _skus[productId].price;
    }

    public long GetMicroPrice(string productId)
    {
        return _skus[productId].priceAmountMicros;
    }

    public void InitPurchase(string productId)
    {
        GoogleIAB.purchaseProduct(productId);
    }

    // Only a paid purchase is credited; a failed or cancelled one leaves everything as it was.
    private void PurchaseSucceeded(GooglePurchase purchase)
    {
        StoreItemsManager.instance.CompletePurchase(purchase.productId, false, purchase.originalJson, purchase.signature);
    }

    private void PurchaseFailed(string error, int response)
    {
        Debug.Log("Purchase failed " + error + " (" + response + ")");
    }
}

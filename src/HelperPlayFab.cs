using UnityEngine;
using System.Collections.Generic;
using PlayFab.ClientModels;

/// <summary>
/// The PlayFab backend (_sdk_playfab): game config, catalog, starter pack and virtual currency.
/// </summary>
public class HelperPlayFab : MonoBehaviour
{
    public static HelperPlayFab instance;

    public StarterPackManager starterPackInstance;
    public Dictionary<string, CatalogItem> playfabItems;

    public void Initialize()
    {
        throw new System.NotImplementedException();
    }

    public void LoadDefaultConfig()
    {
        throw new System.NotImplementedException();
    }

    public void AddVirtualCurrency(int amount, string currency)
    {
        throw new System.NotImplementedException();
    }

    public void SubtractVirtualCurrency(int amount, string currency)
    {
        throw new System.NotImplementedException();
    }

    public void StartPlayFabPurchaseHack(string productId, string storeId)
    {
        throw new System.NotImplementedException();
    }

    public void RestorePack(string productId)
    {
        throw new System.NotImplementedException();
    }
}

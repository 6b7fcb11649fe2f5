using UnityEngine;

/// <summary>
/// The platform store (billing) beside StoreItemsManager: prices and purchases.
/// </summary>
public class StorePlatformManager : MonoBehaviour
{
    public static StorePlatformManager instance;

    public string GetFormattedPrice(string productId)
    {
        throw new System.NotImplementedException();
    }

    public long GetMicroPrice(string productId)
    {
        throw new System.NotImplementedException();
    }

    public void InitPurchase(string productId)
    {
        throw new System.NotImplementedException();
    }
}

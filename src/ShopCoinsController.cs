using UnityEngine;

/// <summary>
/// The coins shop page and its coin pack items.
/// </summary>
public class ShopCoinsController : MonoBehaviour
{
    public static ShopCoinsController instance;

    public CoinsItemController[] coinsControllerInstances;
}

using UnityEngine;

/// <summary>
/// The coins shop page and its coin pack items. Each item shows its PurchaseData until the store
/// is inited, then StoreItemsManager gives it its pack and price.
/// </summary>
public class ShopCoinsController : MonoBehaviour
{
    public static ShopCoinsController instance;

    public CoinsItemController[] coinsControllerInstances;
    public PurchaseData[] purchaseDatas;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        for (int i = 0; i < coinsControllerInstances.Length; i++)
        {
            coinsControllerInstances[i].InitWithDatas(purchaseDatas[i]);
        }

        // The store answered while the page was not awake yet.
        if (StoreItemsManager.instance.isStoreInited)
        {
            StoreItemsManager.instance.ItemsInitialization();
        }
    }
}

using UnityEngine;

/// <summary>
/// The free coins shop page: one FreeCoinsItemController per entry of datas.
/// </summary>
public class ShopFreeCoinsController : MonoBehaviour
{
    public FreeCoinsData[] datas;
    public GameObject prefab;
    public GameObject noInternetPopup;

    /// <summary>
    /// Keys FreeCoinsItemController sets to the item's coins on the first tap of a social link.
    /// </summary>
    private static readonly string[] _rewardKeys =
    {
        "ppKeyFbReward",
        "ppKeyTwitterReward",
        "ppKeyYouTubeReward",
        "ppKeyShareReward",
        "ppKeyLinkStoreReward"
    };

    /// <summary>
    /// The prefab is inactive: each item is enabled once InitWithDatas has given it its data.
    /// </summary>
    void Start()
    {
        foreach (FreeCoinsData data in datas)
        {
            GameObject obj = Instantiate(prefab);
            obj.transform.SetParent(transform);
            obj.GetComponent<FreeCoinsItemController>().InitWithDatas(data);
            obj.SetActive(true);
        }
    }

    /// <summary>
    /// Credits each reward still waiting (a value above 0) and sets it to -1: paid. -1 is not 0,
    /// so FreeCoinsItemController never stores that reward again.
    /// </summary>
    public static void CheckFreeReward()
    {
        foreach (string key in _rewardKeys)
        {
            int coins = PlayerPrefs.GetInt(key, 0);
            if (coins > 0)
            {
                PlayerPrefs.SetInt(key, -1);
                EventManager.UpdateCoin(coins, true, UpdateCoinType.offerwall);
            }
        }
    }

    public void DisplayNoInternetPopup()
    {
        noInternetPopup.SetActive(true);
    }
}

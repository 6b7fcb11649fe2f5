using UnityEngine;

/// <summary>
/// The free coins shop page.
/// </summary>
public class ShopFreeCoinsController : MonoBehaviour
{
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
        throw new System.NotImplementedException();
    }
}

using UnityEngine;

/// <summary>
/// The free coins shop page.
/// </summary>
public class ShopFreeCoinsController : MonoBehaviour
{
    public static void CheckFreeReward()
    {
        throw new System.NotImplementedException();
    }

    public void DisplayNoInternetPopup()
    {
        throw new System.NotImplementedException();
    }
}

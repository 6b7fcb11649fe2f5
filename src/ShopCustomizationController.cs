using UnityEngine;

/// <summary>
/// The skins shop page.
/// </summary>
public class ShopCustomizationController : MonoBehaviour
{
    public void CheckUnlockCustoByLevel()
    {
        throw new System.NotImplementedException();
    }
}

using UnityEngine;

/// <summary>
/// The upgrades shop page.
/// </summary>
public class ShopUpgradesController : MonoBehaviour
{
    public static string GetDefaultUpgradesValues()
    {
        throw new System.NotImplementedException();
    }
}

using UnityEngine;

/// <summary>
/// One upgrade of the upgrades shop.
/// </summary>
public class UpgradeItemController : MonoBehaviour
{
    public static int? GetValueById(int id)
    {
        throw new System.NotImplementedException();
    }
}

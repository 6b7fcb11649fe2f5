using UnityEngine;

/// <summary>
/// One upgrade of the upgrades shop. The upgrade values are saved in ppKeyUpgradesValues as
/// "id:value#id:value...".
/// </summary>
public class UpgradeItemController : MonoBehaviour
{
    /// <summary>
    /// The saved value of upgrade id, or null when it has none.
    /// </summary>
    public static int? GetValueById(int id)
    {
        int value;
        if (Utils.ParseValues(PlayerPrefs.GetString("ppKeyUpgradesValues")).TryGetValue(id, out value))
        {
            return value;
        }
        return null;
    }
}

using UnityEngine;

/// <summary>
/// The skins shop page. The unlocked skins are saved in ppKeyUnlockedCustomizations as "id#id#…".
/// </summary>
public class ShopCustomizationController : MonoBehaviour
{
    /// <summary>
    /// Unlocks every skin whose mission level is reached.
    /// </summary>
    public void CheckUnlockCustoByLevel()
    {
        int level = PlayerPrefs.GetInt("ppKeyMissionsLevel");
        foreach (CustomizationData custo in Constants.customizations)
        {
            if (custo.unlockData.type == UnlockCustoType.level && custo.unlockData.value <= level)
            {
                Unlock(custo.id);
            }
        }
    }

    public static bool IsUnlocked(int id)
    {
        return ("#" + PlayerPrefs.GetString("ppKeyUnlockedCustomizations") + "#").Contains("#" + id + "#");
    }

    private static void Unlock(int id)
    {
        if (IsUnlocked(id)) return;
        string unlocked = PlayerPrefs.GetString("ppKeyUnlockedCustomizations");
        PlayerPrefs.SetString("ppKeyUnlockedCustomizations", unlocked.Length == 0 ? id.ToString() : unlocked + "#" + id);
    }
}

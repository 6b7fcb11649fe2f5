using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One upgrade of the upgrades shop. The upgrade values are saved in ppKeyUpgradesValues as
/// "id:value#id:value...".
/// </summary>
public class UpgradeItemController : MonoBehaviour
{
    public Image icon;
    public Text nameValue;
    public Text upgradeValue;

    public GameObject panelLevel;
    public Text levelValue;

    /// <summary>
    /// Shows the upgrade, and the level that unlocks it while the missions level is below it.
    /// </summary>
    public void InitWithDatas(UpgradeData datas)
    {
        Sprite sp;
        HelperAtlas.instance.AllSprites.TryGetValue("upgrade-icon-" + datas.id, out sp);
        icon.sprite = sp;
        nameValue.text = Localization.GetText("ui.upgradeName" + datas.id).ToUpper();
        upgradeValue.text = GetValueById(datas.id).ToString();

        panelLevel.SetActive(PlayerPrefs.GetInt("ppKeyMissionsLevel") < datas.unlockLevel);
        levelValue.text = Localization.GetText("ui.homeMissionsLevel").ToUpper() + " " + datas.unlockLevel;
    }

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

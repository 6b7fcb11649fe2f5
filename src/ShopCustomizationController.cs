using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The skins shop page: one tile per skin of Constants.customizations. The unlocked skins are
/// saved in ppKeyUnlockedCustomizations as "id#id#…", the skin worn in ppKeyCurrentCustomizationId.
/// </summary>
public class ShopCustomizationController : MonoBehaviour
{
    public GameObject prefab;
    public GameObject container;
    public GameObject popupNoCoin;
    public GameObject starterPack;

    private List<CustomizationItemController> _items = new List<CustomizationItemController>();

    void Awake()
    {
        foreach (CustomizationData custo in Constants.customizations)
        {
            GameObject obj = Instantiate(prefab);
            obj.transform.SetParent(container.transform);
            _items.Add(obj.GetComponent<CustomizationItemController>());
        }
    }

    /// <summary>
    /// Skins may have been unlocked since the page was last shown (levels, the starter pack).
    /// </summary>
    void OnEnable()
    {
        EventManager.OnClickCustomization += CustomizationClicked;

        for (int i = 0; i < _items.Count; i++)
        {
            _items[i].InitWithDatas(Constants.customizations[i], IsUnlocked(Constants.customizations[i].id));
        }
    }

    void OnDisable()
    {
        EventManager.OnClickCustomization -= CustomizationClicked;
    }

    /// <summary>
    /// An unlocked skin is worn; a coin skin is bought when there are enough coins; a pack skin
    /// opens the starter pack. A level skin waits for its level.
    /// </summary>
    private void CustomizationClicked(CustomizationData datas)
    {
        if (IsUnlocked(datas.id))
        {
            PlayerPrefs.SetInt("ppKeyCurrentCustomizationId", datas.id);
            foreach (CustomizationItemController item in _items)
            {
                item.SetSelected(item.Datas.id == datas.id);
            }
            return;
        }

        switch (datas.unlockData.type)
        {
            case UnlockCustoType.coin:
                if (PlayerPrefs.GetInt("ppKeyCoins") >= datas.unlockData.value)
                {
                    EventManager.UpdateCoin(-datas.unlockData.value, true, UpdateCoinType.customization);
                    Unlock(datas.id);

                    CustomizationItemController item = _items.Find(i => i.Datas.id == datas.id);
                    item.UnlockByAnimation();
                    Animator animator = item.GetComponent<Animator>();
                    animator.enabled = true;
                    animator.SetTrigger("UnlockCusto");
                }
                else
                {
                    popupNoCoin.SetActive(true);
                }
                break;
            case UnlockCustoType.pack:
                starterPack.SetActive(true);
                break;
        }
    }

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

    /// <summary>
    /// Unlocks the skins the starter pack gives.
    /// </summary>
    public static void UnlockPack()
    {
        foreach (CustomizationData custo in Constants.customizations)
        {
            if (custo.unlockData.type == UnlockCustoType.pack)
            {
                Unlock(custo.id);
            }
        }
    }

    /// <summary>
    /// The default skin (id 0, worn on a new install) is owned from the start.
    /// </summary>
    public static bool IsUnlocked(int id)
    {
        return id == 0
            || ("#" + PlayerPrefs.GetString("ppKeyUnlockedCustomizations") + "#").Contains("#" + id + "#");
    }

    private static void Unlock(int id)
    {
        if (IsUnlocked(id)) return;
        string unlocked = PlayerPrefs.GetString("ppKeyUnlockedCustomizations");
        PlayerPrefs.SetString("ppKeyUnlockedCustomizations", unlocked.Length == 0 ? id.ToString() : unlocked + "#" + id);
    }
}

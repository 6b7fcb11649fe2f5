using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The upgrades shop page: one row per upgrade of Constants.upgrades, with its saved value, locked
/// until the missions level reaches its unlockLevel.
/// </summary>
public class ShopUpgradesController : MonoBehaviour
{
    public GameObject prefab;
    public GameObject container;

    private List<UpgradeItemController> _items = new List<UpgradeItemController>();

    void Awake()
    {
        foreach (UpgradeData upgrade in Constants.upgrades)
        {
            GameObject obj = Instantiate(prefab);
            obj.transform.SetParent(container.transform);
            _items.Add(obj.GetComponent<UpgradeItemController>());
        }
    }

    /// <summary>
    /// Values and levels may have changed since the page was last shown.
    /// </summary>
    void OnEnable()
    {
        for (int i = 0; i < _items.Count; i++)
        {
            _items[i].InitWithDatas(Constants.upgrades[i]);
        }
    }

    /// <summary>
    /// Value of each upgrade before any is bought, by id: 1 fever and 2 furry duration (s; 0 would
    /// keep the mode from spawning), 3 diamond point value, 4 hide-support duration (s; 0 would
    /// keep the rounds that remove a support from doing so), 5 magnet duration (s), 6 coin x2
    /// duration (s; 0 none, below 0 unlimited).
    /// </summary>
    private static readonly Dictionary<int, int> _defaultValues = new Dictionary<int, int>
    {
        { 1, 8 },
        { 2, 8 },
        { 3, 5 },
        { 4, 5 },
        { 5, 10 },
        { 6, 0 }
    };

    /// <summary>
    /// "id:value#..." for every upgrade of Constants.upgrades, e.g. "1:8#2:8#...".
    /// </summary>
    public static string GetDefaultUpgradesValues()
    {
        Dictionary<int, int> values = new Dictionary<int, int>();

        foreach (UpgradeData upgrade in Constants.upgrades)
        {
            int value;
            values[upgrade.id] = _defaultValues.TryGetValue(upgrade.id, out value) ? value : 0;
        }

        return Utils.FormatValues(values);
    }
}

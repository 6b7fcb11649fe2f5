using UnityEngine;
using System;
using System.Collections.Generic;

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
        if (ParseValues(PlayerPrefs.GetString("ppKeyUpgradesValues")).TryGetValue(id, out value))
        {
            return value;
        }
        return null;
    }

    /// <summary>
    /// Reads "id:value#id:value..." into id → value; empty entries are skipped.
    /// </summary>
    public static Dictionary<int, int> ParseValues(string values)
    {
        Dictionary<int, int> result = new Dictionary<int, int>();

        foreach (string entry in values.Split(new char[] { '#' }, StringSplitOptions.RemoveEmptyEntries))
        {
            string[] upgradeValue = entry.Split(':');
            result[Int32.Parse(upgradeValue[0])] = Int32.Parse(upgradeValue[1]);
        }

        return result;
    }

    /// <summary>
    /// Writes id → value back as "id:value#id:value...", with no trailing '#'.
    /// </summary>
    public static string FormatValues(Dictionary<int, int> values)
    {
        List<string> entries = new List<string>();

        foreach (KeyValuePair<int, int> value in values)
        {
            entries.Add(value.Key + ":" + value.Value);
        }

        return string.Join("#", entries.ToArray());
    }
}

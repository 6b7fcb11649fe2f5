using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

public static class Utils
{
    /// <summary>
    /// Groups thousands with a comma, e.g. 12345 gives "12,345".
    /// </summary>
    public static string FormatInt(int value)
    {
        return value.ToString("N0", CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Waits on the real clock, so it also ends while Time.timeScale is 0.
    /// </summary>
    public static IEnumerator WaitForRealTime(float seconds)
    {
        float end = Time.realtimeSinceStartup + seconds;

        while (Time.realtimeSinceStartup < end)
        {
            yield return null;
        }
    }

    /// <summary>
    /// Reads "id:value#id:value..." into id → value; empty entries are skipped.
    /// </summary>
    public static Dictionary<int, int> ParseValues(string values)
    {
        Dictionary<int, int> result = new Dictionary<int, int>();

        foreach (string entry in values.Split(new char[] { '#' }, StringSplitOptions.RemoveEmptyEntries))
        {
            string[] pair = entry.Split(':');
            result[Int32.Parse(pair[0])] = Int32.Parse(pair[1]);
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

using UnityEngine;
using System.Collections;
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
}

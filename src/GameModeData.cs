/// <summary>
/// One game mode. modeID starts at 1 and keys the per-mode prefs; modeName goes into analytics.
/// </summary>
[System.Serializable]
public class GameModeData
{
    public int modeID;
    public string modeName;
}

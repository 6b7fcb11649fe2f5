/// <summary>
/// One upgrade; it becomes available at missions level unlockLevel (0: from the start).
/// </summary>
[System.Serializable]
public class UpgradeData
{
    public int id;
    public int unlockLevel;
}

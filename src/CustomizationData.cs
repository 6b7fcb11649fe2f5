/// <summary>
/// One skin of the shop; icon is its sprite name in the atlas.
/// </summary>
[System.Serializable]
public class CustomizationData
{
    public int id;
    public string icon;
    public CustomizationUnlockData unlockData;
}

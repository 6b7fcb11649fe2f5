/// <summary>
/// The unlock rule of a skin: value is the coin price or the missions level.
/// </summary>
[System.Serializable]
public class CustomizationUnlockData
{
    public UnlockCustoType type;
    public int value;
}

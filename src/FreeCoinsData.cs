/// <summary>
/// One free-coins entry; id picks the action (1 facebook to 6 offerwall), name its sprite and text.
/// </summary>
[System.Serializable]
public class FreeCoinsData
{
    public int id;
    public string name;
    public int coins;
}

/// <summary>
/// How an item crosses the screen: along a line (creatures) or down a column (coins, bonuses).
/// </summary>
public enum ItemDirection
{
    Horizontal,
    Vertical
}

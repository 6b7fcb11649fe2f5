/// <summary>
/// How a customization is unlocked: bought with coins, reached at a missions level or given by a
/// pack.
/// </summary>
public enum UnlockCustoType
{
    coin,
    level,
    pack
}

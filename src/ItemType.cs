/// <summary>
/// What a spawned item is: creatures to hit, coins to collect and the four bonuses.
/// </summary>
public enum ItemType
{
    Panda,
    PandaBad,
    PandaDown,
    PandaFurry,
    Coin,
    Coin2,
    CoinX2,
    BonusFever,
    BonusFurry,
    BonusShield,
    BonusMagnet
}

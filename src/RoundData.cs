/// <summary>
/// One round of the config (ROUND_n): its score to reach, bonuses allowed and, per item kind, its
/// share, speed and spawn delays. Percentages are 0..1.
/// </summary>
public struct RoundData
{
    public int roundID;
    public int maxScore;
    public bool canRemoveSupport;
    public bool canGetFever;
    public bool canGetFury;

    public float percentBonusShield;
    public float percentBonusMagnet;
    public float percentBonus;

    public float percentItemGood;
    public int speedItemGood;
    public float delayItemGood;
    public float deltaDelayItemGood;

    public float percentItemBad;
    public int speedItemBad;
    public float delayItemBad;
    public float deltaDelayItemBad;

    public float percentItemDown;
    public int speedItemDown;
    public float delayItemDown;
    public float deltaDelayItemDown;

    public float percentItemCoin;
    public int speedItemCoin;
    public float delayItemCoin;
    public float deltaDelayItemCoin;

    public float percentItemDiamond;
    public int speedItemDiamond;
    public float delayItemDiamond;
    public float deltaDelayItemDiamond;

    public int[] lines;
    public int[] cols;
}

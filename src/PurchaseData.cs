/// <summary>
/// One coin pack of the shop. A struct, so each CoinsItemController edits its own copy.
/// </summary>
[System.Serializable]
public struct PurchaseData
{
    public string id;
    public string name;
    public string price;
    public string value;
    public int offer;
    public bool isBestOffer;
    public bool isBestBuy;
}

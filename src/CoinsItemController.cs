/*
 * Fills one coin pack tile in the shop from a PurchaseData record and forwards clicks to
 * StoreItemsManager. InitWithDatas sets the price, amount, icon and discount tag, then calls
 * DisplayOffer to show or hide the ribbon. DisplayPromo and DisplayOffer can later rewrite the
 * same record and tile.
 */
using UnityEngine;
using UnityEngine.UI;

public class CoinsItemController : MonoBehaviour
{
    public Image icon;
    public string itemId;

    public Text priceValue;
    public Text coinsValue;

    // Offer part

    public Image priceTag;
    public Text priceTagValue;

    public Image bestOffer;
    public Text bestOfferLabel;

    private PurchaseData _datas;

    // Use this for initialization
    void Start ()
    {
	
	}

    public void InitWithDatas(PurchaseData datas)
    {
        _datas = datas;

        priceValue.text = _datas.price + "€";
        // A value of "x2" reads as "COINS x2"; any other value, e.g. "500", reads as "+500".
        if (_datas.value == "x2")
            coinsValue.text = "COINS " + _datas.value;
        else
            coinsValue.text = "+" + _datas.value;

        Sprite sp = null;

        // A missing atlas key leaves sp null, which clears the icon.
        HelperAtlas.instance.AllSprites.TryGetValue("shop-itemCoins-icon-" + _datas.name, out sp);

        icon.sprite = sp;

        if (_datas.offer > 0)
        {
            priceTagValue.text = "-" + _datas.offer + "%";
            priceTag.enabled = priceTagValue.enabled = true;
        }
        else
            priceTag.enabled = priceTagValue.enabled = false;

        DisplayOffer(_datas.isBestOffer, _datas.isBestBuy);
    }

    public void ItemClicked()
    {
        Debug.Log("Item Clicked " + _datas.id);

        // Purchases with the itemId set on the component, not the id in the record, which is only
        // logged.
        StoreItemsManager.instance.Purchase(itemId);
    }

    public void PopUpItemClicked()
    {
        StoreItemsManager.instance.Purchase("0");
    }

    public void DisplayPromo(int reductionPercentage)
    {
        // Shows the tag for any percentage, so 0 appears as "-0%".
        _datas.offer = reductionPercentage;
     
         priceTagValue.text = "-" + _datas.offer + "%";
         priceTagValue.enabled = priceTag.enabled = true;
    }

    public void DisplayOffer(bool isBestOffer, bool isBestBuy)
    {
        _datas.isBestOffer = isBestOffer;
        _datas.isBestBuy = isBestBuy;

        if (_datas.isBestOffer || _datas.isBestBuy)
        {
            bestOffer.gameObject.SetActive(true);
            // When both flags are set, the best offer ribbon wins; the id picks both the sprite
            // (shop-item-best-offer or shop-item-best-buy) and the localization key.
            string id = _datas.isBestOffer ? "Offer" : "Buy";

            Sprite sp = null;

            HelperAtlas.instance.AllSprites.TryGetValue("shop-item-best-" + id.ToLower(), out sp);

            bestOfferLabel.text = Singleton<Localization>.Instance.GetTextByKey("ui.shopCoinsBest" + id).ToUpper();

            bestOffer.sprite = sp;
        }
        else
            bestOffer.gameObject.SetActive(false);
    }
}

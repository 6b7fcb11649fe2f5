/*
 * Draws one customization tile in the shop, locked or unlocked, and runs its unlock animation.
 * UpdateDisplay paints the locked look from the record's unlock type: the background, a price or
 * level panel and four piece sprites for the animation. SetUnlocked hides the panels, swaps in the
 * owned background and big icon, and tints the tile if it is the saved current choice.
 * UnlockByAnimation chains both and hangs the panel on the bottom piece;
 * UnlockByAnimationCompleted stops the Animator. Clicks go to EventManager.ClickCustomization.
 */
using UnityEngine;
using UnityEngine.UI;

public class CustomizationItemController : MonoBehaviour
{
    public Image iconBig;

    public Image iconSmall;
    public Image animImage;
    public Image animTopLeft;
    public Image animTopRight;
    public Image animCenter;
    public Image animBottom;

    public GameObject panelCoin;
    public Text coinValue;

    public GameObject panelLevel;
    public Text levelValue;

    private CustomizationData _datas;

    public CustomizationData Datas { get { return _datas; } }
    
    // Use this for initialization
    void Start ()
    {
	
	}

    public void InitWithDatas(CustomizationData datas, bool isUnlocked)
    {
        _datas = datas;

        // The locked look is always drawn first, so that SetUnlocked can override it for owned
        // items.
        UpdateDisplay();

        if (isUnlocked)
            SetUnlocked();
    }

    public void ItemClicked()
    {
        EventManager.ClickCustomization(_datas);
    }

    public void SetUnlocked()
    {
        panelCoin.SetActive(false);
        panelLevel.SetActive(false);

        iconBig.enabled = true;
        iconSmall.enabled = false;

        Sprite sp;
        HelperAtlas.instance.AllSprites.TryGetValue("shop-itemCustomisation-2", out sp);
        GetComponent<Image>().sprite = sp;

        HelperAtlas.instance.AllSprites.TryGetValue(_datas.icon, out sp);
        iconBig.sprite = sp;

        // PlayerPrefs.GetInt returns 0 when the key is missing, so in that case the item with id 0
        // counts as selected.
        if (_datas.id == PlayerPrefs.GetInt("ppKeyCurrentCustomizationId"))
        {
            SetSelected(true);
        }
    }

    public void SetSelected(bool state)
    {
        // Selected tiles get a warm orange tint; unselected ones go back to plain white.
        if (state)
            GetComponent<Image>().color = new Color(1f, 0.8f, 0.6f, 1f);
        else
            GetComponent<Image>().color = new Color(1f, 1, 1, 1f);
    }

    public void UpdateDisplay()
    {
        // Takes the tile's current background before the switch below replaces it, so animImage
        // keeps the previous sprite.
        animImage.sprite = gameObject.GetComponent<Image>().sprite;

        Sprite spr = null;
        Sprite sp = null;

        // Each case sets spr, the locked background assigned at the end, along with the four piece
        // sprites; an unmatched type leaves spr null and so clears the background.
        switch (_datas.unlockData.type)
        {
            case UnlockCustoType.coin:
                coinValue.text = _datas.unlockData.value.ToString();
                
                panelCoin.SetActive(true);
                panelLevel.SetActive(false);
                // When the skin visibility setting is 1 (it reads as 0 when unset), coin items
                // also show their small icon, over a different background and set of pieces.
                if (PlayerPrefs.GetInt("ppKeySkinVisibility", 0) == 1)
                {
                    HelperAtlas.instance.AllSprites.TryGetValue("shop-itemCustomisation-1", out spr);

                    iconSmall.enabled = true;
                    Sprite icon = null;
                    HelperAtlas.instance.AllSprites.TryGetValue(_datas.icon, out icon);
                    iconSmall.sprite = icon;

                    HelperAtlas.instance.AllSprites.TryGetValue("shop-item1broken001", out sp);
                    animTopLeft.sprite = sp;

                    HelperAtlas.instance.AllSprites.TryGetValue("shop-item1broken002", out sp);
                    animTopRight.sprite = sp;

                    HelperAtlas.instance.AllSprites.TryGetValue("shop-item1broken003", out sp);
                    animCenter.sprite = sp;

                    HelperAtlas.instance.AllSprites.TryGetValue("shop-item1broken004", out sp);
                    animBottom.sprite = sp;
                }
                else
                {
                    HelperAtlas.instance.AllSprites.TryGetValue("shop-itemCustomisation", out spr);

                    iconSmall.enabled = false;

                    HelperAtlas.instance.AllSprites.TryGetValue("shop-item00broken01", out sp);
                    animTopLeft.sprite = sp;

                    HelperAtlas.instance.AllSprites.TryGetValue("shop-item00broken02", out sp);
                    animTopRight.sprite = sp;
                    
                    HelperAtlas.instance.AllSprites.TryGetValue("shop-item00broken03", out sp);
                    animCenter.sprite = sp;
                    
                    HelperAtlas.instance.AllSprites.TryGetValue("shop-item00broken04", out sp);
                    animBottom.sprite = sp;
                }
                break;
            case UnlockCustoType.level:
                // The label is the localized text in upper case followed by the required level
                // value.
                levelValue.text = Localization.GetText("ui.homeMissionsLevel").ToUpper() + " " +_datas.unlockData.value;
                HelperAtlas.instance.AllSprites.TryGetValue("shop-itemLevel", out spr);
                panelCoin.SetActive(false);
                panelLevel.SetActive(true);

                HelperAtlas.instance.AllSprites.TryGetValue("shop-item2broken01", out sp);
                animTopLeft.sprite = sp;

                HelperAtlas.instance.AllSprites.TryGetValue("shop-item2broken02", out sp);
                animTopRight.sprite = sp;

                HelperAtlas.instance.AllSprites.TryGetValue("shop-item2broken03", out sp);
                animCenter.sprite = sp;

                HelperAtlas.instance.AllSprites.TryGetValue("shop-item2broken04", out sp);
                animBottom.sprite = sp;

                break;
            case UnlockCustoType.pack:
                // Starter pack items reuse the level panel, showing the localized pack label in
                // place of a level.
                levelValue.text = Localization.GetText("ui.shopStarterPack").ToUpper();
                HelperAtlas.instance.AllSprites.TryGetValue("shop-itemStarterPack", out spr);
                panelCoin.SetActive(false);
                panelLevel.SetActive(true);

                HelperAtlas.instance.AllSprites.TryGetValue("shop-item1broken01", out sp);
                animTopLeft.sprite = sp;

                HelperAtlas.instance.AllSprites.TryGetValue("shop-item2broken02", out sp);
                animTopRight.sprite = sp;

                HelperAtlas.instance.AllSprites.TryGetValue("shop-item3broken03", out sp);
                animCenter.sprite = sp;

                HelperAtlas.instance.AllSprites.TryGetValue("shop-item4broken04", out sp);
                animBottom.sprite = sp;

                break;
            default:
                break;
        }
        GetComponent<Image>().sprite = spr;
    }

    public void UnlockByAnimation()
    {
        // The order matters: UpdateDisplay loads the piece sprites, then SetUnlocked switches to
        // the owned look and hides both panels.
        UpdateDisplay();
        SetUnlocked();
        switch (_datas.unlockData.type)
        {
            case UnlockCustoType.coin:
                panelCoin.SetActive(true);

                // The panel is shown again and moved under the bottom piece, so it moves with that
                // piece while the animation plays.
                panelCoin.transform.SetParent(animBottom.gameObject.transform);
                break;
            case UnlockCustoType.level:
                panelLevel.SetActive(true);

                panelLevel.transform.SetParent(animBottom.gameObject.transform);
                break;
            case UnlockCustoType.pack:
                panelLevel.SetActive(true);

                panelLevel.transform.SetParent(animBottom.gameObject.transform);
                break;
            default:
                break;
        }
        
    }

    public void UnlockByAnimationCompleted()
    {
        // Stops the Animator from driving the tile any further and hides both panels, which stay
        // parented under animBottom.
        GetComponent<Animator>().enabled = false;
        panelCoin.SetActive(false);
        panelLevel.SetActive(false);
    }
}

/*
 * Runs the starter pack popup. On enable it fills prices and localized texts, plays the open
 * animation and sounds, hides the ad banner for non-premium players, and schedules an offer
 * animation and a repeating treasure sound. GetStarterPack asks PlayFab for the pack id and coin
 * amount that UpdateTexts and the purchase button use. Closing cancels the sound loop, restores
 * the banner, and either deactivates at once or waits for PopupQuitFirstFrame after the close
 * animation.
 */
using UnityEngine;
using UnityEngine.UI;
using PlayFab;
using PlayFab.ClientModels;
using System.Collections.Generic;

public class StarterPackManager : MonoBehaviour
{
	public AudioClip popupSound;
	public AudioClip badgeOfferSound;
	public AudioClip treasureSound;
	public Text title;
	public Text pack1;
	public Text pack2;
	public Text pack3;
	public Text pack4;
	public Text buyOldCost;
	public Text buyNewCost;
	public Text buyMessageButton;
	public Text buyOffer;
	public static StarterPackManager instance;
	private Animator _animator;
	private bool _isAnimClose;
	private HelperAdMob _adMob;
	private bool _isNewCostUpdated = false;

    [HideInInspector] public string starterPackId;
    [HideInInspector] public string coinsCount;

	//---------------INITIALIZATION------------

	void Awake()
	{
		instance = this;
		_animator = GetComponent<Animator>();
		_adMob = GameObject.Find("_sdk_admob").GetComponent<HelperAdMob>();
	}

	//------------- UI MANAGEMENT-----------------
	void OnEnable()
	{
		try
			{
				// Reads the store price for the current starter pack id; any exception is only
				// logged, which leaves the fallback price that UpdateTexts writes.
				UpdateNewCost(StoreItemsManager.GetPrice(HelperPlayFab.instance.starterPackInstance.starterPackId));
			}
			catch
			{
				Debug.LogError("Error starter pack get price");
			}
		UpdateTexts();
		_isAnimClose = false;
		_animator.SetTrigger("PopupStarterPackOpen");
		Singleton<SoundManager>.Instance.PlaySound(popupSound);
		// GetInt returns 0 for a missing key, so players without the key count as non-premium.
		if(PlayerPrefs.GetInt("ppKeyIsPremium") == 0)
			_adMob.DisplayBanner(false); 
		Invoke("PlayOfferAnim",1f);
		Invoke("PlayTreasureSound",2.5f);
	}

	public void UpdateTexts()
	{
        buyOldCost.text = "4,99 €";

		// The fallback is skipped once UpdateNewCost has written a store price, so later refreshes
		// keep that price.
		if (!_isNewCostUpdated)
		{
			buyNewCost.text = "3,99 €";
		}

		title.text = Localization.GetText("ui.popupStarterPackTitle").ToUpper();
		pack1.text = Localization.GetText("ui.popupStarterPackValue1");
		pack2.text = Localization.GetText("ui.popupStarterPackValue2");
		pack3.text = Localization.GetText("ui.popupStarterPackValue3");
        pack4.text = Localization.GetTextWithValues("ui.popupStarterPackValue4", coinsCount);
		buyMessageButton.text = Localization.GetText("ui.popupStarterPackMessage").ToUpper();
		buyOffer.text = Localization.GetText("ui.popupStarterPackOffer").ToUpper();
	}

	public void UpdateNewCost(string newCost)
	{
		_isNewCostUpdated = true;
		buyNewCost.text = newCost;

		// Splits on a non-breaking space: for 399, a non-breaking space and €, the first part
		// gives 3.99, doubled 7.98, truncated to 7, which produces 7,99€.
		string[] cost = buyNewCost.text.Split('\u00A0');
		if (cost.Length >= 2)
		{
			float oldCost = float.Parse(cost[0])*0.01f;
			oldCost = oldCost*2;
			buyOldCost.text = (int)oldCost + ",99" + cost[1];
		}
		else
		{
			buyOldCost.text = "-,--";
		}

		// The old price is shown only when the pack id contains promo.
		buyOldCost.gameObject.SetActive(HelperPlayFab.instance.starterPackInstance.starterPackId.Contains("promo"));
	}

	public void UpdateOldCost(string oldCost)
	{
		buyOldCost.text = oldCost;
	}

	public void ClosePopup(bool isAnimated) 
	{
		CancelInvoke("PlayTreasureSound");
		if (isAnimated)
		{
			_isAnimClose = true;
			_animator.SetTrigger("PopupStarterPackClose");
		}
		else
		{
			gameObject.SetActive(false);
		}

		if(PlayerPrefs.GetInt("ppKeyIsPremium") == 0)
			_adMob.DisplayBanner(true); 
	}

	/// <summary>
	/// Deactivates only after an animated close has set the flag, so calls during opening or idle
	/// states do nothing.
	/// </summary>
	public void PopupQuitFirstFrame()
	{
		if (_isAnimClose)
		{
			gameObject.SetActive(false);
		}
	}

	private void PlayOfferAnim()
	{
		_animator.SetTrigger("PopupStarterPackOffer");
		Singleton<SoundManager>.Instance.PlaySound(badgeOfferSound);
	}

	private void PlayTreasureSound()
	{
		Singleton<SoundManager>.Instance.PlaySound(treasureSound);
		// Reschedules itself every 10 seconds; the CancelInvoke in ClosePopup is what stops the
		// loop.
		Invoke("PlayTreasureSound",10f);
	}

	//---------------- RETRIEVING DATAS------------
	public void GetStarterPack()
	{		
		var request = new GetStoreItemsRequest { CatalogVersion = "Customizations", StoreId = "StarterPackStore" };
		PlayFabClientAPI.GetStoreItems (request, 
        result => {
            foreach (var item in result.Store)
            {
                // starterPackId ends as the last store item's id, while coinsCount holds the CO
                // amount of the last matching catalog entry found.
                starterPackId = item.ItemId;

                foreach (KeyValuePair<string, CatalogItem> itemCatalog in HelperPlayFab.instance.playfabItems)
                {
                    if (starterPackId == itemCatalog.Value.ItemId)
                    {
                        coinsCount = itemCatalog.Value.Bundle.BundledVirtualCurrencies["CO"].ToString();
                    }
                }
            }
            UpdateTexts();
        }, 
        error => {
            Debug.Log("Got error retrieving starter pack " + error.ErrorMessage);
        }, null);
	}

    //purchase methods
    public void PurchaseStarterPackOnClick()
	{
        // The animated close follows the purchase request without waiting for its result.
        StoreItemsManager.instance.Purchase(starterPackId);

		ClosePopup(true);
	}
}

/*
 * Drives one row of the free-coins shop. InitWithDatas sets the icon, the coin text and the
 * localized action label from a FreeCoinsData. ItemClicked switches on the data id. Ids 1 to 5
 * open a social page, a share sheet or a store page, and on the first click record the item's coin
 * value in a PlayerPrefs reward key; no coins are added here. Id 6 opens the Supersonic offerwall,
 * and its credited event adds coins. The offerwall listeners are attached on enable and removed on
 * disable, only for id 6.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class FreeCoinsItemController : MonoBehaviour {
	
	public Image icon;
	public Text coinsValue;
	public Text actionValue;
	
	/// <summary>
	/// Set when Unity sends the pause message; OpenFacebookPage uses it to tell whether the app
	/// link took the player away.
	/// </summary>
	private bool _leftApp;
	private FreeCoinsData _datas;
	
	private void Start () {
	}

	private void OnApplicationPause () {
		_leftApp = true;
	}
	
	private void OnEnable () {
		AddListeners ();
		UpdateTexts ();
	}
	
	private void OnDisable () {
		RemoveListeners ();
	}
	
	public void InitWithDatas (FreeCoinsData datas) {
		_datas = datas;
		
		Sprite sprite;
		// TryGetValue leaves sprite null for an unknown name, which leaves the icon without a
		// sprite.
		HelperAtlas.instance.AllSprites.TryGetValue ("shop-itemFreeCoins-icon-" + datas.name, out sprite);
		icon.sprite = sprite;
		
		// Coins of 20 show "+20"; coins of 0 or less show "+++".
		coinsValue.text = "+" + (_datas.coins > 0 ? _datas.coins.ToString() : "++");
		
		// text
		UpdateTexts ();
		
		// offerwall
		if (_datas.id == 6) {
			GetComponent<Animator>().enabled = true;
		}
	}
	
	private void UpdateTexts () {
		// The key is built from the name: the name "share" reads "ui.shareButtonTitle".
		actionValue.text = Localization.GetText ("ui." + _datas.name + "ButtonTitle").ToUpper ();
	}
	
	private void AddListeners () {
		if (_datas.id == 6) {
			SupersonicEvents.onOfferwallInitSuccessEvent += OfferwallInitSuccessEvent;
			SupersonicEvents.onOfferwallInitFailEvent += OfferwallInitFailEvent;
			SupersonicEvents.onOfferwallOpenedEvent += OfferwallOpenedEvent;
			SupersonicEvents.onOfferwallAdCreditedEvent += OfferwallAdCreditedEvent;
			SupersonicEvents.onOfferwallClosedEvent += OfferwallClosedEvent;
			SupersonicEvents.onOfferwallShowFailEvent += OfferwallShowFailEvent;
			SupersonicEvents.onGetOfferwallCreditsFailEvent += GetOfferwallCreditsFailEvent;
		}
	}
	
	private void RemoveListeners () {
		if (_datas.id == 6) {
			SupersonicEvents.onOfferwallInitSuccessEvent -= OfferwallInitSuccessEvent;
			SupersonicEvents.onOfferwallInitFailEvent -= OfferwallInitFailEvent;
			SupersonicEvents.onOfferwallOpenedEvent -= OfferwallOpenedEvent;
			SupersonicEvents.onOfferwallAdCreditedEvent -= OfferwallAdCreditedEvent;
			SupersonicEvents.onOfferwallClosedEvent -= OfferwallClosedEvent;
			SupersonicEvents.onOfferwallShowFailEvent -= OfferwallShowFailEvent;
			SupersonicEvents.onGetOfferwallCreditsFailEvent -= GetOfferwallCreditsFailEvent;
		}
	}
	
	// features
	public void ItemClicked () {
		// Every action needs a connection; without one, the parent shop controller shows its popup
		// instead.
		if (GameLoader.instance.CheckInternetConnection ()) {
			switch (_datas.id) {
			case 1:
				StartCoroutine(OpenFacebookPage());
				// A stored 0 means the item was not clicked yet. The first click saves the coin
				// value and logs once; later clicks only open the page.
				if (facebookReward == 0) {
					facebookReward = _datas.coins;
					HelperGameAnalytics.NewDesignEvent ("offerwall:facebookClicked");
				}
				break;
			case 2:
				Application.OpenURL ("https://twitter.com/samplestudiogames");
				if (twiterReward == 0) {
					twiterReward = _datas.coins;
					HelperGameAnalytics.NewDesignEvent ("offerwall:twitterClicked");
				}
				break;
			case 3:
				Application.OpenURL ("https://www.youtube.com/channel/SAMPLE_CHANNEL_ID");
				if (youtubeReward == 0) {
					youtubeReward = _datas.coins;
					HelperGameAnalytics.NewDesignEvent ("offerwall:youtubeClicked");
				}
				break;
			case 4:
				HelperSharing.AttachScreenShot (false);
				HelperSharing.ShareClicked (false, false);
				if (shareReward == 0) {
					shareReward = _datas.coins;
					HelperGameAnalytics.NewDesignEvent ("offerwall:shareClicked");
				}
				break;
			case 5:
				Application.OpenURL ("https://play.google.com/store/apps/details?id=com.samplestudiogames.tanoojump&hl=fr");
				if (linkStore == 0) {
					linkStore = _datas.coins;
					HelperGameAnalytics.NewDesignEvent ("offerwall:rateClicked");
				}
				break;
			case 6:
				// Offerwall coins arrive later through OfferwallAdCreditedEvent, not here.
				Supersonic.Agent.showOfferwall("DefaultOfferWall");
				HelperGameAnalytics.NewDesignEvent ("offerwall:supersonicClicked");
				break;
			default:
				Debug.LogError ("ERROR FREE COINS ID : " + _datas.id);
				break;
			}
		} else {
			GetComponentInParent<ShopFreeCoinsController> ().DisplayNoInternetPopup ();
		}
	}
	
	private IEnumerator OpenFacebookPage () {
		// A pause from before this tap says nothing of the app link.
		_leftApp = false;
		Application.OpenURL ("fb://page/000000000000000");
		// After one second, a pause means the app link opened; otherwise the web page is opened as
		// a fallback.
		yield return new WaitForSeconds (1f);
		if (_leftApp) {
			_leftApp = false;
		} else {
			Application.OpenURL ("https://www.facebook.com/samplestudiogames");
		}
	}
	
	// events
	private void OfferwallInitSuccessEvent () {
	}

	private void OfferwallInitFailEvent (SupersonicError error) {
	}

	private void OfferwallOpenedEvent () {
	}

	private void OfferwallShowFailEvent (SupersonicError error) {
	}

	private void OfferwallAdCreditedEvent (Dictionary<string, object> dict) {
		Debug.Log ("I got OfferwallAdCreditedEvent, current credits = " + dict["credits"] + " and totalCredits = " + dict["totalCredits"]);
		// Adds the credits of this event and also updates the backend balance.
		EventManager.UpdateCoin (System.Convert.ToInt32(dict["credits"]), true, UpdateCoinType.offerwall);
	}

	private void GetOfferwallCreditsFailEvent (SupersonicError error) {
	}

	private void OfferwallClosedEvent () {
	}
	
	// accessors
	public int facebookReward {
		get { return PlayerPrefs.GetInt ("ppKeyFbReward", 0); }
		set { PlayerPrefs.SetInt ("ppKeyFbReward", value); }
	}
	
	public int twiterReward {
		get { return PlayerPrefs.GetInt ("ppKeyTwitterReward", 0); }
		set { PlayerPrefs.SetInt ("ppKeyTwitterReward", value); }
	}
	
	public int youtubeReward {
		get { return PlayerPrefs.GetInt ("ppKeyYouTubeReward", 0); }
		set { PlayerPrefs.SetInt ("ppKeyYouTubeReward", value); }
	}
	
	public int shareReward {
		get { return PlayerPrefs.GetInt ("ppKeyShareReward", 0); }
		set { PlayerPrefs.SetInt ("ppKeyShareReward", value); }
	}
	
	public int linkStore {
		get { return PlayerPrefs.GetInt ("ppKeyLinkStoreReward", 0); }
		set { PlayerPrefs.SetInt ("ppKeyLinkStoreReward", value); }
	}

	public int websiteReward {
		get { return PlayerPrefs.GetInt ("ppKeyWebsiteReward", 0); }
		set { PlayerPrefs.SetInt ("ppKeyWebsiteReward", value); }
	}
}

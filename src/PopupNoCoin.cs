/*
 * Gives a player who is short of coins three choices: buy a coin pack through the shop, watch a
 * rewarded video for 50 coins, or close. The video reward arrives later through a Supersonic event
 * handled in didRewardVideo, which credits the coins, shows the earning effect and closes the
 * pop-up. Closing is animated, and PopupNoCoinFirstFrame disables the object once a close was
 * requested.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class PopupNoCoin : MonoBehaviour {

    public Text title;
    public Text message;
    public Text buyLabelButton;
    public Text buyValueButton;
    public Text videoLabelButton;
    public Text videoValueButton;
    public Text laterButton;
    public MenuController menuController;
    public AudioClip popupSound;
    public GameObject earningCoins;
    private Animator _animator;
    private bool _isAnimClose;

    void Awake() {
		_animator = GetComponent<Animator>();
	}

	void OnEnable() {
        // Subscribed while the pop-up is enabled and removed in OnDisable, so the reward is
        // granted only from this pop-up, and only for a video watched to its end.
        SupersonicEvents.onRewardedVideoAdRewardedEvent += didRewardVideo;
		title.text = Localization.GetText("ui.popupNoCoinTitle").ToUpper();
        message.text = Localization.GetText("ui.popupNoCoinMessage");
        buyLabelButton.text = Localization.GetText("ui.popupButtonBuy").ToUpper();
        // These amounts are fixed text; the 50 matches the reward credited in didRewardVideo.
        buyValueButton.text = "+200";
        videoLabelButton.text = Localization.GetText("ui.popupButtonVideo").ToUpper();
        videoValueButton.text = "+" + 50;
        laterButton.text = Localization.GetText("ui.popupButtonLater").ToUpper();

		_isAnimClose = false;
		_animator.SetTrigger("PopupNotEnoughCoinsOpen");

		Singleton<SoundManager>.Instance.PlaySound(popupSound);
	}

    void OnDisable() {
        SupersonicEvents.onRewardedVideoAdRewardedEvent -= didRewardVideo;
    }

	public void ClosePopup(bool isAnimated) {
        if (isAnimated) {
            _isAnimClose = true;
            _animator.SetTrigger("PopupNotEnoughCoinsClose");
        }
        else {
			this.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Ignores calls unless a close was requested, so the open animation does not disable the
    /// pop-up.
    /// </summary>
    public void PopupNoCoinFirstFrame() {
        if (_isAnimClose) {
            this.gameObject.SetActive(false);
        }
    }

    public void LaterClicked() {
        ClosePopup(true);
    }

    public void BuyClicked() {
        ClosePopup(true);
        // Opens the shop through MenuController with argument 2 before starting the purchase of
        // the coin pack.
        menuController.ShopClicked(2);
        StoreItemsManager.instance.Purchase("com.privavel.tanoo.coinspack1full");
    }

    public void VideoClicked() {
        // With no video ready, the SDK is asked to load one using HelperSupersonic's keys, and the
        // pop-up closes instead of waiting.
        if (Supersonic.Agent.isRewardedVideoAvailable())
        {
            Supersonic.Agent.showRewardedVideo("No_Coins");
        }
        else
        {
            Supersonic.Agent.initRewardedVideo(HelperSupersonic.appKey, HelperSupersonic.uniqueUserId);
            ClosePopup(true);
        }
    }

    /// <summary>
    /// Grants 50 coins whenever a rewarded video is watched to its end while this pop-up is active.
    /// </summary>
    private void didRewardVideo()
    {
        EventManager.UpdateCoin(50, true, UpdateCoinType.video);
        earningCoins.SetActive(true);
        ClosePopup(true);
    }
}

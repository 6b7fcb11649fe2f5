/*
 * Offers to continue after losing, either by watching a rewarded video or by paying the coin cost
 * stored in "ppKeyCoinsToRevive". Each enable refreshes the texts with the last round reached in
 * the current game mode, dims and disables each option the player cannot use, and starts a looping
 * idle sound. Both close paths stop that loop.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class PopupRevive : MonoBehaviour {

    public Text message;
    public Text yesButtonVideo;
    public Text yesButtonCoins;
    public Text noButton;
    public AudioClip popupSound;
    public AudioClip reviveIdldeSound;
    private Animator _animator;
    private bool _isAnimClose;

    void Awake() {
		_animator = GetComponent<Animator>();
	}

	void OnEnable() {
        // Keyed by game mode, so mode 2 reads "ppKeyLastRound2".
        int lastRound = PlayerPrefs.GetInt("ppKeyLastRound" + PlayerPrefs.GetInt("ppKeyCurrentGameModeId"));
        message.text = Localization.GetTextWithValues("ui.popupReviveMessage",lastRound).ToUpper();
        yesButtonVideo.text = Localization.GetText("ui.popupButtonContinueVideo").ToUpper();
        yesButtonCoins.text = Localization.GetTextWithValues("ui.popupButtonContinueCoins", PlayerPrefs.GetInt("ppKeyCoinsToRevive")).ToUpper();
        noButton.text = Localization.GetText("ui.popupButtonNoThanks").ToUpper();

		_isAnimClose = false;
		_animator.SetTrigger("PopupReviveOpen");

		Singleton<SoundManager>.Instance.PlaySound(popupSound);

        bool isAds = Supersonic.Agent.isRewardedVideoAvailable();
        // The CanvasGroup is found on the label or its nearest ancestor, while the Button is taken
        // from the label's direct parent.
        yesButtonVideo.GetComponentInParent<CanvasGroup>().alpha = isAds ? 1.0f : 0.3f;
        yesButtonVideo.transform.parent.gameObject.GetComponent<Button>().interactable = isAds;

        // An equal balance is enough: 50 coins against a cost of 50 enables the button, while 40
        // does not.
        bool isCoins = PlayerPrefs.GetInt("ppKeyCoins") >= PlayerPrefs.GetInt("ppKeyCoinsToRevive");
        yesButtonCoins.GetComponentInParent<CanvasGroup>().alpha = isCoins ? 1.0f : 0.3f;
        yesButtonCoins.transform.parent.gameObject.GetComponent<Button>().interactable = isCoins;

        this.GetComponent<HelperTexts>().UpdateAllTexts();

        Singleton<SoundManager>.Instance.PlaySoundLoop(reviveIdldeSound);
    }
	
	public void ClosePopup(bool isAnimated) {
        if (isAnimated) {
            _isAnimClose = true;
            _animator.SetTrigger("PopupReviveClose");
        }
        else {
			this.gameObject.SetActive(false);
			Singleton<SoundManager>.Instance.StopSoundLoop();
        }
    }

    /// <summary>
    /// Ignores calls unless an animated close was requested, so the idle loop keeps playing while
    /// the pop-up opens.
    /// </summary>
    public void PopupReviveFirstFrame() {
        if (_isAnimClose) {
            this.gameObject.SetActive(false);
			Singleton<SoundManager>.Instance.StopSoundLoop();
        }
    }
}

/*
 * Shows the missions pop-up before a round. It offers play and, once the player's best round in
 * the current game mode is high enough, a skip button that costs 50 coins. Layout and labels are
 * rebuilt on every enable from PlayerPrefs, keyed by the current game mode id. Leaving for home
 * runs a fade on transitionImage from Update: the fade-in tells MenuController to start the return
 * home, and the fade-out hides both the image and the pop-up. _isGoingHome keeps the close
 * animation from disabling the pop-up while that fade is still running.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class PopupMissions : MonoBehaviour {

    public Text title;
    public Text playButton;
    public Text skipStartRoundButton;
    public Text skipRoundButton;
    public MissionsController missionsController;
    public AudioClip popupSound;
    public GameObject btn_skip;
    public GameObject btn_play;
    public MenuController menuController;
    public Image transitionImage;
    private float _alpha;
    private int _coeff;

    private Animator _animator;
    private bool _isAnimClose;
    private bool _isGoingHome;
    
    void Awake() {
		_animator = GetComponent<Animator>();
	}

	void OnEnable() {
        _isGoingHome = false;
		title.text = Localization.GetText("ui.popupMissionsTitle").ToUpper();
        playButton.text = Localization.GetText("ui.popupButtonPlay").ToUpper();
        skipStartRoundButton.text = Localization.GetText("ui.popupButtonSkipStartRound").ToUpper();
        // The best-round key is built from the current mode id, so mode 3 reads "ppKeyBestRound3".
        // The four ranges below do not overlap. Under 5, skip is hidden and play moves to x
        // 0.4–0.66. For 5–9, 10–14 and 15 or more, skip is shown with 5, 10 or 15 in its label and
        // play shifts left to 0.22–0.48.
        if (PlayerPrefs.GetInt("ppKeyBestRound" + PlayerPrefs.GetInt("ppKeyCurrentGameModeId")) >= 5 && PlayerPrefs.GetInt("ppKeyBestRound" + PlayerPrefs.GetInt("ppKeyCurrentGameModeId")) < 10)
        {
            btn_skip.SetActive(true);
            btn_play.GetComponent<RectTransform>().anchorMin = new Vector2(0.22f, 0.215f);
            btn_play.GetComponent<RectTransform>().anchorMax = new Vector2(0.48f, 0.315f);
            skipRoundButton.text = Localization.GetTextWithValues("ui.popupButtonSkipRound", 5).ToUpper();
        }

        if (PlayerPrefs.GetInt("ppKeyBestRound" + PlayerPrefs.GetInt("ppKeyCurrentGameModeId")) >= 10 && PlayerPrefs.GetInt("ppKeyBestRound" + PlayerPrefs.GetInt("ppKeyCurrentGameModeId")) < 15)
        {
            btn_skip.SetActive(true);
            btn_play.GetComponent<RectTransform>().anchorMin = new Vector2(0.22f, 0.215f);
            btn_play.GetComponent<RectTransform>().anchorMax = new Vector2(0.48f, 0.315f);
            skipRoundButton.text = Localization.GetTextWithValues("ui.popupButtonSkipRound", 10).ToUpper();
        }

        
        if (PlayerPrefs.GetInt("ppKeyBestRound" + PlayerPrefs.GetInt("ppKeyCurrentGameModeId")) >= 15)
        {
            btn_skip.SetActive(true);
            btn_play.GetComponent<RectTransform>().anchorMin = new Vector2(0.22f, 0.215f);
            btn_play.GetComponent<RectTransform>().anchorMax = new Vector2(0.48f, 0.315f);
            skipRoundButton.text = Localization.GetTextWithValues("ui.popupButtonSkipRound", 15).ToUpper();
        }

        if (PlayerPrefs.GetInt("ppKeyBestRound" + PlayerPrefs.GetInt("ppKeyCurrentGameModeId")) < 5)
        {
            btn_skip.SetActive(false);
            btn_play.GetComponent<RectTransform>().anchorMin = new Vector2(0.4f, 0.215f);
            btn_play.GetComponent<RectTransform>().anchorMax = new Vector2(0.66f, 0.315f);
        }

        // Skipping needs at least 50 coins. Interactability is only updated while the skip button
        // is shown.
        if (PlayerPrefs.GetInt("ppKeyCoins") < 50 && btn_skip.activeSelf) {
            btn_skip.GetComponent<Button>().interactable = false;
        }
        if (PlayerPrefs.GetInt("ppKeyCoins") >= 50 && btn_skip.activeSelf) {
            btn_skip.GetComponent<Button>().interactable = true;
        }


        StartCoroutine(LaunchMissionsAnim());

		_isAnimClose = false;
		_animator.SetTrigger("PopupMissionsOpen");
		Singleton<SoundManager>.Instance.PlaySound(popupSound);
	}

    void Update()
    {
        if (transitionImage.gameObject.activeSelf)
        {
            // Alpha grows by 0.1 each frame from 0. Values above 1 still draw opaque, so the image
            // stays fully covering for a few frames before alpha reaches 1.5.
            _alpha += _coeff * 0.1f;
            if (_alpha >= 1.5f)
            {
                // At the peak the direction reverses from 1.0, and the switch to home starts here,
                // once per transition, while the screen is covered.
                _alpha = 1.0f;
                _coeff *= -1;
                menuController.QuitEndToHomeStart();
            }
            else if (_alpha <= 0.0f)
            {
                // After about ten falling frames alpha is 0 or below. Deactivating this object
                // also stops Update, which ends the fade.
                transitionImage.gameObject.SetActive(false);
                this.gameObject.SetActive(false);
            }
            transitionImage.color = new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, _alpha);  
        }
    }

    IEnumerator LaunchMissionsAnim() {
		// A minimal real-time wait, so AnimCompleted runs after OnEnable has returned rather than
		// inside it.
		yield return StartCoroutine(Utils.WaitForRealTime(0.0001f));
		missionsController.AnimCompleted();
	}

	public void ClosePopup(bool isAnimated) {
        if (isAnimated) {
            _isAnimClose = true;
            _animator.SetTrigger("PopupMissionsClose");
        }
        else {
			this.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Acts only after an animated close. When heading home the pop-up must stay active so that
    /// Update can finish the fade.
    /// </summary>
    public void PopupUnlockFirstFrame() {
        if (_isAnimClose) {
            if (!_isGoingHome) {
                this.gameObject.SetActive(false);
            }
        }
    }

    private void StartTransition()
    {
        // Starts at alpha 0 with a positive step. The first Update moves it to 0.1, so the
        // fade-out check cannot fire on the opening frame.
        _coeff = 1;
        _alpha = 0.0f;
        transitionImage.color = new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, _alpha);
        transitionImage.gameObject.SetActive(true);
    }

    public void QuitToHome()
    {
        // Set before ClosePopup so the close animation's callback leaves the pop-up active.
        _isGoingHome = true;
        ClosePopup(true);
        StartTransition();
    }
}

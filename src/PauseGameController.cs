/*
 * Runs the pause panel. It shows and toggles the music, sound and language settings kept in
 * PlayerPrefs, and routes the home, replay and resume buttons to MenuController. Each button that
 * leaves the panel records its choice in three flags and fires the "PauseClose" trigger.
 * PanelPauseAnimFirstFrame later reads those flags and calls the matching MenuController exit.
 * Leaving for home is first confirmed through a PopupQuit pop-up, while button sprites are swapped
 * by name through HelperAtlas and labels are refreshed from Localization after each language
 * change.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class PauseGameController : MonoBehaviour {

	public Text title;
	public Text titleMissions;
	public Button btMusic;
	public Button btSound;
	public Button btLang;
	public Button btHome;
	public Button btReplay;
	public GameObject popupQuitConfirm;
	public MissionsController missionsController;
	private MenuController _menu;
	private Animator _animator;
	/// <summary>
	/// Set only by the buttons that leave the panel and cleared on each enable, so
	/// PanelPauseAnimFirstFrame acts only after a close was asked for.
	/// </summary>
	private bool _isAnimClose;
	private bool _isReplay;
	private bool _isQuit;
	
	void Awake() {
		_animator = GetComponent<Animator>();
	}

	void Start () {
		_menu = GameObject.Find("canvas_ui_menu").GetComponent<MenuController>();
		// Missing settings default to 1, which the toggles read as on.
		if (!PlayerPrefs.HasKey("ppKeyMusic")) {
			PlayerPrefs.SetInt("ppKeyMusic", 1);
		}
		if (!PlayerPrefs.HasKey("ppKeySound")) {
			PlayerPrefs.SetInt("ppKeySound", 1);
		}
		UpdateTexts();
	}

	void OnEnable () {
		UpdateButton(btMusic, PlayerPrefs.GetInt("ppKeyMusic") == 0 ? "off" : "on");
		UpdateButton(btSound, PlayerPrefs.GetInt("ppKeySound") == 0 ? "off" : "on");
		// The stored language code, lowercased, becomes the suffix of the button's sprite name.
		UpdateButton(btLang, PlayerPrefs.GetString("ppKeyLanguage").ToLower());
		StartCoroutine(LaunchMissionsAnim());

		_isAnimClose = false;
		_animator.SetTrigger("PauseOpen");
	}

	IEnumerator LaunchMissionsAnim() {
		yield return StartCoroutine(Utils.WaitForRealTime(0.25f));
		missionsController.AnimOpenCompleted(true);
	}

	public void MusicClicked() {
		// Any stored value other than 1 turns into 1, so the toggle always lands on 0 or 1, and 0
		// means muted.
		int val = PlayerPrefs.GetInt("ppKeyMusic") == 1 ? 0 : 1;
		PlayerPrefs.SetInt("ppKeyMusic", val);
		Singleton<SoundManager>.Instance.SetMusicMute(val == 0 ? true : false);
		UpdateButton(btMusic, val == 0 ? "off" : "on");
	}

	public void SoundClicked() {
		int val = PlayerPrefs.GetInt("ppKeySound") == 1 ? 0 : 1;
		PlayerPrefs.SetInt("ppKeySound", val);
		Singleton<SoundManager>.Instance.SetSoundMute(val == 0 ? true : false);
		UpdateButton(btSound, val == 0 ? "off" : "on");
	}

	public void LangClicked() {
		string key = PlayerPrefs.GetString("ppKeyLanguage");
		int nbLanguages = Constants.enableLanguages.Length;
		// Moves to the next enabled language and wraps around. With three languages and the key
		// matching index 2, i becomes 3, fails the bound and resets to 0. If the key matches none,
		// the stored language stays as it was, but texts and missions are still refreshed.
		for (int i = 0; i < nbLanguages; i++) {
			if (Constants.enableLanguages[i].ToString() == key) {
				if (++ i >= nbLanguages) {
					i = 0;
				}
				PlayerPrefs.SetString("ppKeyLanguage", Constants.enableLanguages[i].ToString());
				UpdateButton(btLang, PlayerPrefs.GetString("ppKeyLanguage").ToLower());
				break;
			}
		}
		Localization.Synchronize();
		UpdateTexts();
		missionsController.Synchronize();
	}

	public void HomeClicked() {
		popupQuitConfirm.SetActive(true);
	}

	public void HomeClickedConfirm() {
		// The confirmation pop-up is hidden at once, without its own close animation, since the
		// pause panel is closing too.
		popupQuitConfirm.GetComponent<PopupQuit>().ClosePopup(false);
		_menu.QuitPauseToHomeStart();
		_isAnimClose = true;
		_isReplay = false;
		_isQuit = true;
		_animator.SetTrigger("PauseClose");
		HelperGameAnalytics.NewDesignEvent("pause:homeClicked:confirm");
	}

	public void HomeClickedCancel() {
		popupQuitConfirm.GetComponent<PopupQuit>().ClosePopup(true);
		HelperGameAnalytics.NewDesignEvent("pause:homeClicked:cancel");
	}

	public void ReplayClicked() {
		_isAnimClose = true;
		_isReplay = true;
		_isQuit = false;

		// The loader is started before the close trigger fires, so it is already running when
		// PanelPauseAnimFirstFrame asks the menu to restart the game.
		GameObject.Find("canvas_game_2").GetComponent<GameController>().StartLoader();
		_animator.SetTrigger("PauseClose");
		HelperGameAnalytics.NewDesignEvent("pause:replayClicked");
	}

	public void PlayClicked() {
		_isAnimClose = true;
		_isReplay = false;
		_isQuit = false;
		_animator.SetTrigger("PauseClose");
	}

	/// <summary>
	/// Replay takes precedence over quit, and with neither flag set the game resumes.
	/// </summary>
	public void PanelPauseAnimFirstFrame() {
		if (_isAnimClose) {
			if (_isReplay) {
				_menu.QuitPauseToRestartGame();
			} else if (_isQuit) {
				_menu.QuitPauseToHomeFinish();
			} else {
				_menu.QuitPauseToGame();
			}
		}
	}

	private void UpdateButton(Button bt, string state)
    {
		Image bg = bt.GetComponent<Image>();
        string name = bg.sprite.name;
        // Keeps the sprite name up to and including its last '-' and appends the state, so
        // "x-music-on" with "off" gives "x-music-off". Without a '-', LastIndexOf returns -1 and
        // the name becomes the state alone.
        name = name.Substring(0, name.LastIndexOf("-") + 1) + state;
        Sprite sprite = null;
        // If no sprite has that name, sprite stays null and the image is left with none.
        HelperAtlas.instance.AllSprites.TryGetValue(name, out sprite);
        bg.sprite = sprite;
    }

    private void UpdateTexts() {
		// Called from Start and after every language change, and each label is upper-cased except
		// through the HelperTexts pass below.
		title.text = Localization.GetText("ui.pauseTitle").ToUpper();
		titleMissions.text = Localization.GetText("ui.pauseCurrentMissions").ToUpper();
		btHome.GetComponentInChildren<Text>().text = Localization.GetText("ui.pauseHome").ToUpper();
		btMusic.GetComponentInChildren<Text>().text = Localization.GetText("ui.optionsMusic").ToUpper();
		btSound.GetComponentInChildren<Text>().text = Localization.GetText("ui.optionsSounds").ToUpper();
		btLang.GetComponentInChildren<Text>().text = Localization.GetText("ui.optionsLanguage").ToUpper();
		btReplay.GetComponentInChildren<Text>().text = Localization.GetText("ui.pauseReplay").ToUpper();
		GetComponent<HelperTexts>().UpdateAllTexts();
	}

}

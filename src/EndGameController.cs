/*
 * Runs the end-of-run panel. On each enable it reads the last score, round and coins of the
 * current game mode from PlayerPrefs, raises the stored bests, counts games, may show an
 * interstitial or the starter pack, and plays the opening animation. The replay, home, shop and
 * share buttons stay inert while _isLocked is set; WaitAndAddCoins clears it one second later,
 * after it credits the run's coins. They also stay inert while _isMissionsLocked is set, which
 * lasts until a fully completed mission group is collected. Leaving has two steps: a
 * MenuController Start call when the button is pressed, and a Finish call from the animation event
 * PanelEndAnimFirstFrame.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class EndGameController : MonoBehaviour {

	public Text title;
	public Text subtitle;
	public Text scoreText;
	public Text bestScoreText;
	public GameObject bestIcon;
	public CoinsCounterController coinsCounter;
	public MissionsController missionsController;
	public MissionsController menuMissionsController;
	public GameObject buttonVideoGift;
	public AudioClip bestScoreSound;
	public GameObject shopNotif;
	public GameObject starterPack;

	/// <summary>
	/// Shown after a level 1 or level 4 mission group is validated; GoToSkinShop and
	/// GoToUpgradeShop close it.
	/// </summary>
	public GameObject popupUnlock;
	/// <summary>
	/// Used only by the two-argument collect coroutines, which switch to the shop in the middle of
	/// the transition.
	/// </summary>
	public TransitionController panelTransition;

	/// <summary>
	/// Activated after a rewarded gift video is watched to its end.
	/// </summary>
	public GameObject earningCoins;

	private MenuController _menu;
	private HelperAdMob _adMob;
	private HelperPlayFab _playfab;
	private Animator _animator;

	private Rating _rating;

	/// <summary>
	/// True only while the panel is closing, so the animation event runs a Finish step then and
	/// does nothing during the opening.
	/// </summary>
	private bool _isAnimClose;
	/// <summary>
	/// Together with _isShopClicked, this picks the Finish step in PanelEndAnimFirstFrame: replay
	/// first, then shop, else home.
	/// </summary>
	private bool _isReplay;
	/// <summary>
	/// Set on every enable and cleared by WaitAndAddCoins, so the buttons wait until the coins are
	/// counted.
	/// </summary>
	private bool _isLocked; // pour eviter double clicks
	/// <summary>
	/// Set when all current missions are completed; MissionsCompleteClicked clears it.
	/// </summary>
	private bool _isMissionsLocked;

	/// <summary>
	/// Lets GoToShop pass both locks once, for shop trips from the unlock popup; GoToShop clears it
	/// as soon as it is used.
	/// </summary>
	private bool _isShopUnlocked;
	private bool _isShopClicked;
	private bool _isVideoRewarded;

	private void Awake() {
		_animator = GetComponent<Animator> ();
		_rating = GameObject.Find ("_sdk_NPBinding").GetComponent<Rating> ();
	}

	private void Start () {
		// GetComponent on a missing named object throws a null reference, so these scene objects
		// must exist.
		_menu = GameObject.Find("canvas_ui_menu").GetComponent<MenuController>();
		_adMob = GameObject.Find ("_sdk_admob").GetComponent<HelperAdMob>();
		_playfab = GameObject.Find ("_sdk_playfab").GetComponent<HelperPlayFab> ();
		// Unsubscribed in OnDestroy rather than OnDisable, so the badge keeps updating while the
		// panel is hidden.
		EventManager.OnMenuNotif += UpdateShopNotif;
	}

	// A new scene (a reset starts the game again) brings its own end panel.
	private void OnDestroy () {
		EventManager.OnMenuNotif -= UpdateShopNotif;
	}

	private void OnEnable () {
		_isLocked = true;
		_isShopUnlocked = false;
		_isMissionsLocked = false;
		_isShopClicked = false;

		// Keys are suffixed with the mode id: in mode 2 this reads "ppKeyLastScore2", the value
		// GameSocleController.GameOver writes.
		int score = PlayerPrefs.GetInt ("ppKeyLastScore" + PlayerPrefs.GetInt ("ppKeyCurrentGameModeId"));
		int round = PlayerPrefs.GetInt ("ppKeyLastRound" + PlayerPrefs.GetInt ("ppKeyCurrentGameModeId"));
		int coins = PlayerPrefs.GetInt ("ppKeyLastCoins" + PlayerPrefs.GetInt ("ppKeyCurrentGameModeId"));

		// The gift button is shown only if a rewarded video is ready when the panel opens.
		buttonVideoGift.SetActive (Supersonic.Agent.isRewardedVideoAvailable ());

		int bestRound = PlayerPrefs.GetInt ("ppKeyBestRound" + PlayerPrefs.GetInt ("ppKeyCurrentGameModeId"));
		if (round > bestRound) {
			bestRound = round;
			PlayerPrefs.SetInt ("ppKeyBestRound" + PlayerPrefs.GetInt ("ppKeyCurrentGameModeId"), bestRound);
		}
		
		int bestScore = PlayerPrefs.GetInt ("ppKeyBestScore" + PlayerPrefs.GetInt ("ppKeyCurrentGameModeId"));
		// Strictly greater: with a best of 120, a score of 120 gives isBest false, so there is no
		// icon, sound or save.
		bool isBest = score > bestScore;
		if (isBest) {
			bestScore = score;
			PlayerPrefs.SetInt ("ppKeyBestScore" + PlayerPrefs.GetInt ("ppKeyCurrentGameModeId"), bestScore);
		}
		// Missions
		missionsController.SetMissionsWinInTheGame (menuMissionsController.GetMissionsWinInTheGame());
		if (missionsController.AreAllCurrentMissionsCompleted ()) {
			_isMissionsLocked = true;
		}
		missionsController.AnimOpenCompleted (true);

		// Coins are credited one second after opening, and the buttons unlock at the same time.
		StartCoroutine (WaitAndAddCoins (1f, coins, isBest));

		title.text = Localization.GetText ("ui.endTitle").ToUpper ();
		subtitle.text = Localization.GetText ("ui.endCongratulations").ToUpper ();
		scoreText.text = Localization.GetText ("ui.endScore") + " : " + score;
		bestIcon.SetActive (isBest);
		bestScoreText.text = Localization.GetText ("ui.homeBestScore") + " : " + bestScore;

		CheckShopNotif ();

		int gamesPlayed = PlayerPrefs.GetInt ("ppKeyGamesPlayed" + PlayerPrefs.GetInt ("ppKeyCurrentGameModeId"));
		gamesPlayed++;
		PlayerPrefs.SetInt ("ppKeyGamesPlayed" + PlayerPrefs.GetInt ("ppKeyCurrentGameModeId"), gamesPlayed);
		int gamesPlayedInSession = PlayerPrefs.GetInt ("ppKeyGamesPlayedInSession");
		gamesPlayedInSession++;
		PlayerPrefs.SetInt ("ppKeyGamesPlayedInSession", gamesPlayedInSession);

		// interstitial ad
		bool isInterstitialShown = false;
		// The session counter was just incremented, so the 5th, 10th and 15th end screens show an
		// ad to non-premium players.
		if (gamesPlayedInSession % 5 == 0 &&
		    PlayerPrefs.GetInt ("ppKeyIsPremium") == 0) {
			isInterstitialShown = true;
			_adMob.ShowInterstitial ();
		}
		// starter pack popup
		bool isStarterPackDisplayed = PlayerPrefs.GetInt ("ppKeyStarterPackDisplayed", 0) == 1;
		// Shown at most once ever, because the flag is saved. It is skipped on an ad screen or
		// during a missions lock. int.Parse throws if the config value is not a number.
		if (!isStarterPackDisplayed && !isInterstitialShown && !_isMissionsLocked &&
		    gamesPlayed >= int.Parse(GameController.config["GAMES_BEFORE_STARTERPACK"])) {
			PlayerPrefs.SetInt ("ppKeyStarterPackDisplayed", 1);
			isStarterPackDisplayed = true;
			// display this after the mission popup appears
			Invoke ("DisplayStarterPackPopup", 1f);
		} else {
			isStarterPackDisplayed = false;
		}

		// anim
		_isAnimClose = false;
		// _isAnimClose is false here, so the opening animation's first-frame event does nothing.
		_animator.SetTrigger ("EndOpen");
	}

	private void OnDisable () {
		// The Unity null check skips this when the controller is missing or destroyed.
		if (missionsController) {
			missionsController.CheckContinousMissions ();
		}
	}

	/// <summary>
	/// Waits one second, then lets the Rating component decide whether to ask.
	/// </summary>
	private IEnumerator RateTheApp() {
		yield return new WaitForSeconds (1f);
		_rating.AskToRateIfWeCan ();
	}

	// buttons
	public void ReplayClicked () {
		// Starts the game loader and the replay Start step now; QuitEndToReplayGameFinish comes
		// from the animation event.
		if (!_isLocked && !_isMissionsLocked) {
			_isAnimClose = true;
			_isReplay = true;
			_isLocked = true;
			var gameController = GameObject.Find("canvas_game_2").GetComponent<GameController>();
			gameController.StartLoader();
			_menu.QuitEndToReplayGameStart();
			_animator.SetTrigger ("EndClose");
			HelperGameAnalytics.NewDesignEvent ("end:replayClicked");
		}
	}

	public void HomeClicked () {
		if (!_isLocked && !_isMissionsLocked) {
			_isAnimClose = true;
			_isReplay = false;
			_isLocked = true;
			_animator.SetTrigger ("EndClose");
			_menu.QuitEndToHomeStart();
			HelperGameAnalytics.NewDesignEvent ("end:homeClicked");
		}
	}

	public void ShopClicked (bool anim) {
		GoToShop (anim, 0);
	}

	/// <summary>
	/// Passes either through the one-shot unlock flag or when both locks are clear. Callers use
	/// page 0 for skins and page 1 for upgrades.
	/// </summary>
	private void GoToShop (bool anim, int page) {
		if (_isShopUnlocked || (!_isLocked && !_isMissionsLocked)) {
			_isAnimClose = true;
			_isReplay = false;
			_isLocked = true;
			_isShopUnlocked = false;
			_isShopClicked = true;
			// Without the animation the finish step runs at once after the start step, because no
			// animation frame event will call it later.
			if (anim) {
				_animator.SetTrigger ("EndClose");
				_menu.QuitEndToShopStart(page);
			} else {
				_menu.QuitEndToShopStart(page);
				_menu.QuitEndToShopFinish();
			}
			HelperGameAnalytics.NewDesignEvent ("end:shopClicked");
		}
	}

	/// <summary>
	/// Sets no lock, so sharing can be repeated while the panel is open.
	/// </summary>
	public void ShareClicked () {
		if (!_isLocked && !_isMissionsLocked) {
			HelperSharing.AttachScreenShot (true);
			HelperSharing.ShareClicked (false, true);
		}
	}

	// missions
	public void MissionsCompleteClicked () {
		// At levels 1 and 4 the buttons are locked again while the unlock popup is pending 4.5
		// seconds later; at other levels _isLocked keeps its value.
		_isMissionsLocked = false;

		int missionsLevel = PlayerPrefs.GetInt ("ppKeyMissionsLevel");

		if (missionsLevel == 1) {
			_isLocked = true;
			StartCoroutine(MissionsCompleteEndCollectSkin(4.5f));
		} else if (missionsLevel == 4) {
			_isLocked = true;
			StartCoroutine(MissionsCompleteEndCollectUpgrade(4.5f));
		} else {
		}

		missionsController.ValidGroupMissions (true);
		menuMissionsController.ExternalUpdateMissions ();
	}

	/// <summary>
	/// Transition variant: the middle callback opens the shop without animation and EndTransition
	/// hides the transition panel.
	/// </summary>
	public IEnumerator MissionsCompleteEndCollectSkin (float delay, bool anim) {
		yield return new WaitForSeconds (delay);
		panelTransition.gameObject.SetActive (true);
		panelTransition.StartTransition (MiddleTransitionSkin, EndTransition);
	}

	public IEnumerator MissionsCompleteEndCollectUpgrade (float delay, bool anim) {
		yield return new WaitForSeconds (delay);
		panelTransition.gameObject.SetActive (true);
		panelTransition.StartTransition (MiddleTransitionUpgrade, EndTransition);
	}

	/// <summary>
	/// Popup variant, used by MissionsCompleteClicked: shows the unlock popup in customization
	/// mode.
	/// </summary>
	public IEnumerator MissionsCompleteEndCollectSkin (float delay) {
		yield return new WaitForSeconds (delay);
		popupUnlock.SetActive (true);
		popupUnlock.GetComponent<PopupUnlock> ().SetCustomizationMode ();
	}

	public IEnumerator MissionsCompleteEndCollectUpgrade (float delay) {
		yield return new WaitForSeconds (delay);
		popupUnlock.SetActive (true);
		popupUnlock.GetComponent<PopupUnlock> ().SetUpgradeMode ();
	}

	public void GoToSkinShop () {
		popupUnlock.GetComponent<PopupUnlock> ().ClosePopup (true);
		// Needed because _isLocked is still true from MissionsCompleteClicked, which would
		// otherwise block GoToShop.
		_isShopUnlocked = true;
		GoToShop (true, 0);
	}

	public void GoToUpgradeShop () {
		popupUnlock.GetComponent<PopupUnlock> ().ClosePopup (true);
		_isShopUnlocked = true;
		GoToShop (true, 1);
	}
	
	private void MiddleTransitionSkin () {
		// Without animation, GoToShop runs the Start and Finish steps back to back behind the
		// transition.
		GoToShop (false, 0);
	}

	private void MiddleTransitionUpgrade () {
		GoToShop (false, 1);
	}

	private void EndTransition () {
		panelTransition.gameObject.SetActive (false);
	}

	// shop notif
	private void UpdateShopNotif (string notifId, bool state) {
		// Stores the notification state under its own key, then recomputes the badge from the two
		// shop keys.
		PlayerPrefs.SetInt (notifId, state ? 1 : 0);
		CheckShopNotif ();
	}

	private void CheckShopNotif () {
		// Missing keys read as 0, so the badge shows only when the shop or upgrades flag is
		// explicitly 1.
		if (PlayerPrefs.GetInt ("ppKeyMenuShopNotif", 0) == 1 ||
			PlayerPrefs.GetInt ("ppKeyMenuUpgradesNotif", 0) == 1) {
			shopNotif.SetActive (true);
		} else {
			shopNotif.SetActive (false);
		}
	}

	////// Calls by animation / frame 1

	public void PanelEndAnimFirstFrame () {
		if (_isAnimClose) {
			if (_isReplay) {
				_menu.QuitEndToReplayGameFinish ();
			} else if (_isShopClicked) {
				_menu.QuitEndToShopFinish ();
			} else {
				_menu.QuitEndToHomeFinish ();
			}
		}
	}

	public void GiftVideoClicked () {
		// Without a ready video it only asks the SDK to load one, and the button stays as it was.
		if (Supersonic.Agent.isRewardedVideoAvailable()) {
			// Subscribed for one video only. The handlers are removed on close.
			_isVideoRewarded = false;
			SupersonicEvents.onRewardedVideoAdRewardedEvent += didRewardVideo;
			SupersonicEvents.onRewardedVideoAdClosedEvent += didCloseVideo;
			// Music is muted only if the music setting is on; didCloseVideo checks the same
			// setting when it restores it.
			if (PlayerPrefs.GetInt ("ppKeyMusic") == 1) {
				SoundManager.Instance.SetMusicMute (true);
			}
			Supersonic.Agent.showRewardedVideo("Game_Over");
			// Hidden after one show, so the gift is offered once per opening of the panel.
			buttonVideoGift.SetActive (false);
		} else {
			Supersonic.Agent.initRewardedVideo(HelperSupersonic.appKey, HelperSupersonic.uniqueUserId);
		}
	}

	private void didRewardVideo() {
		_isVideoRewarded = true;
	}

	private void didCloseVideo() {
		// Both handlers are removed first, so a later video does not call this panel again.
		SupersonicEvents.onRewardedVideoAdClosedEvent -= didCloseVideo;
		SupersonicEvents.onRewardedVideoAdRewardedEvent -= didRewardVideo;
		// The video reward is a fixed 50 coins and is also added on the backend, only for a video
		// watched to its end.
		if (_isVideoRewarded) {
			EventManager.UpdateCoin (50, true, UpdateCoinType.video);
			// Shown only when the reward event arrived before the close event.
			earningCoins.SetActive (true);
		}
		if (PlayerPrefs.GetInt ("ppKeyMusic") == 1) {
			SoundManager.Instance.SetMusicMute (false);
		}
	}

	private IEnumerator WaitAndAddCoins (float delay, int coins, bool isBest) {
		yield return new WaitForSeconds (delay);
		EventManager.UpdateCoin (coins, true, UpdateCoinType.game);
		_isLocked = false;
		if (isBest) {
			// The best animation is on the icon's parent, not on the icon itself.
			var bestIconParent = bestIcon.transform.parent.GetComponent<Animator>();
			bestIconParent.SetTrigger ("BestOpen");
			SoundManager.Instance.PlaySound (bestScoreSound);
		}
	}

	private void DisplayStarterPackPopup () {
		// The starter pack object is optional; without it the delayed call does nothing.
		if (starterPack != null) {
			starterPack.SetActive (true);
		}
	}


}

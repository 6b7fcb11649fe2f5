/*
 * Serves as the base for game modes. While enabled, it totals score and coins from EventManager
 * events, and it times play only while started, not ended and not paused. Initialize must run
 * before StartGame or SetPause because it sets _menu. EndGame first offers a revive, at most two
 * per run. When none is taken or possible, it marks the run ended and after half a second saves
 * the last score and coins for the current mode, then asks the menu to show the end panel.
 * Subclasses fill in the empty virtual hooks.
 */
using UnityEngine;
using System.Collections;

public class GameSocleController : MonoBehaviour {

	public AudioClip musicGame;
	public GameObject popupRevive;

	public MissionsController missionsController;

	// datas
	protected MenuController _menu;
	
	/// <summary>
	/// Counts revive offers in this run; StartGame resets it and ReviveCancelled forces it to 2.
	/// </summary>
	private int _numRevive;
	private bool _isVideoRewarded;
	
	protected bool _isStarted;
	protected bool _isEnded;
	protected bool _isPaused;
	
	protected int _score;
	protected int _coins;
	
	protected float _gameDuration;
	
	// accessors
	public bool IsStarted {
		get { return _isStarted; }
	}
	
	public bool IsEnded {
		get { return _isEnded; }
	}
	
	public bool IsPaused {
		get { return _isPaused; }
	}
	
	protected virtual void Update () {
		// Time spent paused, before the start or after the end is not counted in the reported
		// duration.
		if (!_isPaused && _isStarted && !_isEnded) {
			_gameDuration += Time.deltaTime;
		}
	}
	
	protected virtual void OnEnable () {
		EventManager.OnAddScore += AddScore;
		EventManager.OnAddCoin += AddCoin;

		SoundManager.Instance.PlayMusic (musicGame);
	}
	
	protected virtual void OnDisable () {
		EventManager.OnAddScore -= AddScore;
		EventManager.OnAddCoin -= AddCoin;
	}
	
	// initialize
	protected void Initialize () {
		GameObject menu = GameObject.Find("canvas_ui_menu");
		_menu = menu.GetComponent<MenuController>();

		// Initializes the shared missions controller only once, even if several modes call this.
		if (!missionsController.IsInitialized) {
			missionsController.Initialize ();
		}
	}
	
	public virtual void Hide () {
	}

	public virtual void Show () {
	}

	public virtual void SetPause () {
		_isPaused = true;
		_menu.DisplayPause ();
	}
	
	public virtual void QuitPause () {
		_isPaused = false;
	}
	
	public virtual void Replay () {
	}
	
	public virtual void Restart () {
	}
	
	// start
	protected virtual void StartGame () {
		_numRevive = 0;
		_gameDuration = 0f;
		_menu.IsHome = false;

		GetUpgradesValues ();
		missionsController.Synchronize ();
		missionsController.CheckContinousMissions ();

		SoundManager.Instance.PlayMusic (musicGame);

		// Mode ids are 1-based: id 1 reads gameModes[0]; an id of 0 would index out of range.
		HelperGameAnalytics.NewDesignEvent ("game:playGame:" + Constants.gameModes[PlayerPrefs.GetInt("ppKeyCurrentGameModeId") - 1].modeName);
	}

	protected virtual void GetUpgradesValues () {
	}
	
	// end
	public virtual void EndGame (bool win) {
		// When Revive shows the popup, the run is only paused, not ended.
		if (!_isEnded && !Revive ()) {
			_isStarted = false;
			_isEnded = true;
			EndRevive (false);
			StartCoroutine (GameOver (_score, _coins, 0.5f));
		}
	}

	protected virtual IEnumerator GameOver (int score, int coins, float delayTime) {
		yield return new WaitForSeconds(delayTime);
		// Writes the keys that EndGameController reads when the end panel opens.
		PlayerPrefs.SetInt ("ppKeyLastScore" + PlayerPrefs.GetInt ("ppKeyCurrentGameModeId"), score);
		PlayerPrefs.SetInt ("ppKeyLastCoins" + PlayerPrefs.GetInt ("ppKeyCurrentGameModeId"), coins);
		_menu.DisplayEndGame ();

		string gameModeName = Constants.gameModes[PlayerPrefs.GetInt("ppKeyCurrentGameModeId") - 1].modeName;
		HelperGameAnalytics.NewDesignEvent ("game:endGame:" + gameModeName + ":score", score);
		HelperGameAnalytics.NewDesignEvent ("game:endGame:" + gameModeName + ":gameCoins", coins);
		HelperGameAnalytics.NewDesignEvent ("game:endGame:" + gameModeName + ":gameDuration", Mathf.RoundToInt(_gameDuration));
	}
	
	// revive
	
	// start
	protected bool Revive () {
		// Pre-increment: the first call gives 1, the second 2 and the third 3, which returns
		// false. Costs are read at indexes 0 and 1.
		if (++_numRevive > 2) {
			return false;
		}

		PlayerPrefs.SetInt ("ppKeyLastScore" + PlayerPrefs.GetInt ("ppKeyCurrentGameModeId"), _score);
		PlayerPrefs.SetInt ("ppKeyLastCoins" + PlayerPrefs.GetInt ("ppKeyCurrentGameModeId"), _coins);

		int coinsCost = Constants.reviveCost[_numRevive - 1];
		PlayerPrefs.SetInt ("ppKeyCoinsToRevive", coinsCost);

		bool isVideoAvailable = Supersonic.Agent.isRewardedVideoAvailable();
		// The popup needs a ready video or enough coins. Otherwise a video load is requested and
		// the run ends.
		if (isVideoAvailable || PlayerPrefs.GetInt("ppKeyCoins") >= coinsCost) {
			popupRevive.SetActive (true);
		} else {
			Supersonic.Agent.initRewardedVideo(HelperSupersonic.appKey, HelperSupersonic.uniqueUserId);
			return false;
		}
		
		_isPaused = true;
		return true;
	}

	// accepted
	public void ReviveVideoAccepted () {
		popupRevive.GetComponent<PopupRevive> ().ClosePopup (false);

		_isVideoRewarded = false;
		SupersonicEvents.onRewardedVideoAdRewardedEvent += didRewardVideo;
		SupersonicEvents.onRewardedVideoAdClosedEvent += didCloseVideo;
		// The handlers are attached even when no video is ready, so they wait for the next video
		// close.
		if (Supersonic.Agent.isRewardedVideoAvailable()) {
			Supersonic.Agent.showRewardedVideo("Revive");
		}
		HelperGameAnalytics.NewDesignEvent ("game:revive:confirm:video");
		if (PlayerPrefs.GetInt ("ppKeyMusic") == 1) {
			SoundManager.Instance.SetMusicMute (true);
		}
	}
	
	public void ReviveCoinsAccepted () {
		popupRevive.GetComponent<PopupRevive>().ClosePopup(false);
		// The negative amount makes UpdateCoin record a sink and subtract on the backend.
		EventManager.UpdateCoin(-PlayerPrefs.GetInt("ppKeyCoinsToRevive"), true, UpdateCoinType.revive);
		EndRevive(true);
		HelperGameAnalytics.NewDesignEvent ("game:revive:confirm:coins");
	}
	
	public void ReviveCancelled () {
		// At 2, the next Revive call increments to 3 and returns false, so no further offer is
		// made in this run.
		_numRevive = 2;
		popupRevive.GetComponent<PopupRevive> ().ClosePopup (false);
		EndRevive (false);
		HelperGameAnalytics.NewDesignEvent ("game:revive:cancel");
	}
	
	/// <summary>
	/// Resumes play; subclasses override this to restore the game state.
	/// </summary>
	protected virtual void EndRevive (bool revive) {
		_isPaused = false;
		if (revive) {
			HelperGameAnalytics.NewDesignEvent ("game:revive:complete");
		}
	}

	private void didRewardVideo() {
		_isVideoRewarded = true;
	}

	// A video closed before its end counts as declining the revive.
	private void didCloseVideo() {
		// The handlers are removed after use, so the next offer subscribes again.
		if (_isVideoRewarded) EndRevive (true); else ReviveCancelled ();
		SupersonicEvents.onRewardedVideoAdClosedEvent -= didCloseVideo;
		SupersonicEvents.onRewardedVideoAdRewardedEvent -= didRewardVideo;
		if (PlayerPrefs.GetInt ("ppKeyMusic") == 1) {
			SoundManager.Instance.SetMusicMute (false);
		}
	}
	
	protected void AddScore (int value) {
		_score += value;
	}
	
	protected void AddCoin (int value) {
		_coins += value;
	}
}

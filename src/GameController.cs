/*
 * Runs one play session of an arcade game as a Unity component deriving from GameSocleController.
 * It reads its tuning from the static string dictionary config and starts each game behind a
 * loader, then opens either a missions pop-up or a scripted tutorial. Items are spawned through
 * self-rescheduling Invoke chains: DynamicItem for normal rounds, CreateItem and CreateCoin for
 * the two timed modes, SpawnMode for mode bonuses, and WarningSupport, HideSupport and
 * DisplaySupport for supports. Input handlers forward to the PlayerController and advance the
 * tutorial, while Update sweeps finished items out of the shared _items list. Round progress
 * compares the player's cumulative score with thresholds parsed from ROUND_n entries and drives
 * the HUD gauge and a GAF round clip. ClearEndGame cancels the chains and sets _items to null, and
 * later callbacks check that before they respawn anything.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using GameAnalyticsSDK;
using GAF.Core;

public class GameController : GameSocleController
{

    #region Public Properties
    /// <summary>
    /// The configuration (=> comma separator)
    /// </summary>
	#region Public Datas
	public static Dictionary<string, string> config;

	/// <summary>
	/// The music game (in play mode).
	/// </summary>
	public AudioClip musicGameFever;
	/// <summary>
	/// musicGameFever and musicGameFurry are handed to SoundManager.PlayBonus while the main music
	/// is paused, for as long as the matching mode runs.
	/// </summary>
	public AudioClip musicGameFurry;
	/// <summary>
	/// Played by NextRoundAnim each time DynamicItem moves to a new round.
	/// </summary>
	public AudioClip soundRound;
	/// <summary>
	/// The appear sound plays in DisplaySupport and the disappear sound in WarningSupport, two
	/// seconds before the support is actually hidden.
	/// </summary>
	public AudioClip soundSupportAppear;
	public AudioClip soundSupportDisappear;
	/// <summary>
	/// SkipRoundAnim plays one of these three sounds, picked by the skip level it receives (1, 2 or
	/// 3).
	/// </summary>
	public AudioClip soundResume1;
	public AudioClip soundResume2;
	public AudioClip soundResume3;

	/// <summary>
	/// The prefab item coin.
	/// </summary>
	public GameObject prefabItemCoin;

	/// <summary>
	/// The prefab item X2 coin.
	/// </summary>
	public GameObject prefabItemCoinX2;

	/// <summary>
	/// The prefab item coin.
	/// </summary>
	public GameObject prefabItemCoin2;

	/// <summary>
	/// The prefab item panda.
	/// </summary>
	public GameObject prefabItemPanda;

	/// <summary>
	/// The prefab item panda down.
	/// </summary>
	public GameObject prefabItemPandaDown;

    /// <summary>
    /// The prefab item panda bad.
    /// </summary>
    public GameObject prefabItemPandaBad;

	/// <summary>
	/// The prefab item panda furry.
	/// </summary>
	public GameObject prefabItemPandaFurry;

	/// <summary>
	/// The prefab item bonus shield.
	/// </summary>
	public GameObject prefabItemBonusShield;

	/// <summary>
	/// The prefab item bonus magnet.
	/// </summary>
	public GameObject prefabItemBonusMagnet;
    
	/// <summary>
	/// The prefab item fever mode.
	/// </summary>
	public GameObject prefabItemBonusFever;

	/// <summary>
	/// The prefab item fever mode.
	/// </summary>
	public GameObject prefabItemBonusFurry;

	/// <summary>
	/// The round animation display at next round
	/// </summary>
	public GameObject prebabRound;

	/// <summary>
	/// The parent items GameObject.
	/// </summary>
	public GameObject itemsContainer;

	/// <summary>
	/// The hud GameObject.
	/// </summary>
	public GameObject hud;

	/// <summary>
	/// The title GameObject.
	/// </summary>
	public GameObject title;
	
	/// <summary>
	/// The fever mode title GameObject.
	/// </summary>
	public GameObject feverTitle;

	/// <summary>
	/// The furry mode title GameObject.
	/// </summary>
	public GameObject furryTitle;

	/// <summary>
	/// The furry mode end GameObject.
	/// </summary>
	public GameObject furryTitleEnd;

	/// <summary>
	/// The hud round | jauge | label.
	/// </summary>
	public Text hudRoundLabel, hudRound;
	/// <summary>
	/// fillAmount is _scoreRound divided by _scoreMaxRound. StartRounds, UpdateScore and
	/// DynamicItem keep it there, so it runs from 0 toward 1 within a round.
	/// </summary>
	public Image hudRoundJauge;

	/// <summary>
	/// The mode (fever | furry) parent GameObject and background renderer.
	/// </summary>
	public GameObject modeBackground;
	/// <summary>
	/// One background object serves both modes: each launch method swaps this sprite and sets its
	/// own scale and rotation on modeBackground.
	/// </summary>
	public SpriteRenderer modeRenderer;
	/// <summary>
	/// rendererModeFever is set by LaunchFeverMode and rendererModeFurry by LaunchFurryMode.
	/// </summary>
	public Sprite rendererModeFever, rendererModeFurry;

	/// <summary>
	/// The player's GameObject.
	/// </summary>
	public GameObject playerObject;

	/// <summary>
	/// The player's controller.
	/// </summary>
	PlayerController _player;

	/// <summary>
	/// The supports GameObject.
	/// </summary>
	public GameObject[] supports;

	/// <summary>
	/// The removed support identifier.
	/// </summary>
	int _removedSupportId;

	/// <summary>
	/// The Admob.
	/// </summary>
	HelperAdMob _adMob;
	#endregion

	#region Private Datas
	/// <summary>
	/// The 'is tutorial step by step'.
	/// </summary>
	bool _isTutorial;

	/// <summary>
	/// The 'is first launch'.
	/// </summary>
    bool _isFirstLaunch;

	/// <summary>
	/// The current game session's number
	/// </summary>
	int _numSessionGame;

	/// <summary>
	/// The 'is fever mode'.
	/// </summary>
	bool _isFeverMode;

	/// <summary>
	/// The 'is furry mode'.
	/// </summary>
	bool _isFurryMode;

	/// <summary>
	/// The timer for spawning the next mode.
	/// </summary>
	float _delayItemMode;

	#region Items
	/// <summary>
	/// The time expected to create a new panda.
	/// </summary>
	float _delayItem;

	/// <summary>
	/// The speed item when he is created.
	/// </summary>
	int _speedItem;

	/// <summary>
	/// The percent of item down.
	/// </summary>
	float _percentDownItem;

	/// <summary>
	/// The percent of item indestructible.
	/// </summary>
	float _percentIndestructibleItem;

	/// <summary>
	/// The number of items created.
	/// </summary>
	int _numItemCreated;
	#endregion

	#region Coin
	/// <summary>
	/// The time expected to create a new coin.
	/// </summary>
	float _delayCoin;

	/// <summary>
	/// The speed coin when he is created.
	/// </summary>
	int _speedCoin;

	/// <summary>
	/// The speed bonus when he is created.
	/// </summary>
	int _speedBonus;

	/// <summary>
	/// Defines if bonus can be created.
	/// </summary>
	bool _createBonus;
	#endregion

    /// <summary>
    /// A list of niv items currently in game
    /// </summary>
    ArrayList _items;

	/// <summary>
	/// Holds the ItemController of each item spawned in the current game. StartGame and a revive
	/// create a fresh list, Update drops finished entries, and ClearEndGame destroys the objects
	/// and sets the list to null, so readers outside a running game can get null.
	/// </summary>
	public ArrayList Items
	{
		get{ return _items; }
	}
    #endregion

    #region Datas Environment
    public bool isModeEnv = false;
	/// <summary>
	/// True while neither fever nor furry mode is running. The launch methods clear it, and it
	/// comes back through the background-disable or cancel methods. DynamicItem and SpawnMode spawn
	/// only while it is true, and CreateCoin falls back to the initial coin speed while it is
	/// false.
	/// </summary>
	public bool isModeEnded = true;
	public bool isRevive = false;
	public GameObject resManager;
	private float totalPlayed = 0f;
	/// <summary>
	/// Outside the tutorial, StartGame draws randLevel uniformly from these values. SetPause uses
	/// randLevel to choose which environment effect clones to look up.
	/// </summary>
	private int[] _levelList = {1,2,3,4};
	public int randLevel;
	public bool isEnvironnementController = false;
	/// <summary>
	/// StartGame draws randWeather from these two values outside the tutorial; the tutorial fixes
	/// it to 2.
	/// </summary>
	private int[] _weatherList = {1,2};
	public int randWeather;
	/// <summary>
	/// Switched by Update from the score window randWStart to randWEnd, and reset to false at each
	/// StartGame.
	/// </summary>
	public bool playWeather;
	/// <summary>
	/// Drawn by StartGame from 50 to 99 for randWStart and from 150 to 199 for randWEnd, since
	/// integer Random.Range excludes its maximum. With 72 and 181, weather turns on at score 72 and
	/// off again at 181.
	/// </summary>
	public int randWStart;
	public int randWEnd;
	/// <summary>
	/// True while a mode runs, from its launch until its background is disabled or the mode is
	/// cancelled.
	/// </summary>
	public bool hideWeather = false;
	/// <summary>
	/// Each time SpawnMode is scheduled it picks one of these delays at random, so mode bonus
	/// offers come 10, 20 or 40 seconds of scaled time apart.
	/// </summary>
	private float[] _spawnerModeSeconds = {10f,20f,40f};
	/// <summary>
	/// Mirrors the pause state for other components: SetPause sets it, while QuitPause and
	/// StartGame clear it.
	/// </summary>
	public bool isGamePaused = false;
	/// <summary>
	/// Coin objects meant for a magnet. CreateCoin and DynamicItem append each new coin while the
	/// player uses a magnet or a magnet bonus is on screen, and the magnet branch of DynamicItem
	/// also appends the coins already in _items.
	/// </summary>
	public List<GameObject> coins;
	public bool isMagnetOnScreen = false;
	/// <summary>
	/// The Time.time at which the per-second missions next get a point. It starts at 1, and
	/// UpdateMissionBySecond puts it back to 1 once a mission is completed.
	/// </summary>
	private float next = 1;
	#endregion

    #region Datas Upgrades
    /// <summary>
    /// The duration of the upgrade 'Fever Mode'.
    /// </summary>
    int _feverModeDuration;

	/// <summary>
	/// The duration of the upgrade 'Furry Mode'.
	/// </summary>
	int _furryModeDuration;

	/// <summary>
	/// Read-only view of the Furry upgrade value that GetUpgradesValues loaded.
	/// </summary>
	public int FurryModeDuration
	{
		get{ return _furryModeDuration; }
	}

    /// <summary>
    /// The diamond value of the upgrade 'Diamond Point'.
    /// </summary>
    int _diamondPointValue;

	/// <summary>
	/// Read-only view of the Diamond Point upgrade value from GetUpgradesValues; this class itself
	/// only stores it.
	/// </summary>
	public int DiamondPointValue
	{
		get{ return _diamondPointValue; }
	}

    /// <summary>
    /// The duration of the upgrade 'Hide Support For Level' (0 = disabled).
    /// </summary>
    int _hideSupportDuration;

    /// <summary>
    /// The duration of the upgrade 'Magnet'.
    /// </summary>
    int _magnetDuration;

	public int MagnetDuration
	{
		get{ return _magnetDuration; }
	}

    /// <summary>
    /// The remaining duration of the upgrade 'Coin X2'.
    /// </summary>
    float _changeCoinValueDuration;

	/// <summary>
	/// The current firefly.
	/// </summary>
    GameObject _firefly;

	/// <summary>
	/// The current candy.
	/// </summary>
	GameObject _candy;

	/// <summary>
	/// The current rain.
	/// </summary>
	GameObject _rain;

	/// <summary>
	/// The current snow.
	/// </summary>
	GameObject _snow;
	#endregion

	#region Datas Tutorial
	/// <summary>
	/// uiGame is hidden while the loader and missions pop-up are up, and shown by EndLoader in the
	/// tutorial or by PlayMissionsClicked and SkipRounds otherwise.
	/// </summary>
	public GameObject uiGame;
	/// <summary>
	/// canvasLoader and birdLoader are switched on by StartLoader and off by EndLoader, 1.25
	/// seconds after StartGame.
	/// </summary>
	public GameObject canvasLoader;
	public GameObject birdLoader;
	/// <summary>
	/// Receives each tutorial step number through Step and is closed with Hide whenever the player
	/// answers a step.
	/// </summary>
	public HelperTutorial tutorial;

	/// <summary>
	/// The current tutorial step (0 = None).
	/// </summary>
	int _tutorialStep;
	/// <summary>
	/// During the tutorial, IsLockedForTuto opens one button at a time and IsLocked is set once its
	/// step has been answered. IsInGame is cleared on pause, at game end and during the loader.
	/// </summary>
	public Controls btnUp, btnDown, btnLeft, btnRight;
	public GameObject btnPause;
	/// <summary>
	/// Counts presses within step 9 (left) and step 12 (right) in new-control mode. TutorialStep9
	/// and TutorialStep12 reset it to zero.
	/// </summary>
	int _tutoCountControl;
	#endregion

	#region Datas Controls
	/// <summary>
	/// The 'is jumping'.
	/// </summary>
	int _isJumping;

	/// <summary>
	/// JumpClick sets 1 when the jump is pressed and StopJump sets 2 on release; the setter lets
	/// other components write it back.
	/// </summary>
	public int IsJumping
	{
		get{ return _isJumping; }
		set{ _isJumping = value; }
	}

	/// <summary>
	/// The 'is control movement'.
	/// </summary>
	bool _isNewControls;
	#endregion

    #region Datas Round
    /// <summary>
    /// The 'is next round playing'.
    /// </summary>
    bool _isNextRoundPlaying;

	/// <summary>
	/// The round's score.
	/// </summary>
    int _scoreRound;

	/// <summary>
	/// The round's max score.
	/// </summary>
    int _scoreMaxRound;

	/// <summary>
	/// The round's number.
	/// </summary>
    int _currentRound;

	/// <summary>
	/// The round datas.
	/// </summary>
    RoundData? _roundData;

	/// <summary>
	/// The rand delay mode.
	/// </summary>
	float _randModeDelay;

	/// <summary>
	/// The 'can invode support'.
	/// </summary>
	bool _canInvokeSupport;

	/// <summary>
	/// Set for five seconds after a shield or magnet bonus spawns, so DynamicItem skips the bonus
	/// slot meanwhile. DelayedBonusInvoke and StartGame clear it.
	/// </summary>
	bool _delayedBonus;
	/// <summary>
	/// _gameDuration at the moment the last round completed. Subtracting it from _gameDuration
	/// gives the seconds spent in the current round, which the analytics events report.
	/// </summary>
	private float _lastGameDuration;
    #endregion
    #endregion
    #region Public Methods

    #region Generic Methods

    /// <summary>
    /// Runs once per scene. It expects a GameObject named "_sdk_admob" carrying HelperAdMob, since
    /// the lookup below chains GetComponent onto GameObject.Find. _isFirstLaunch tells the first
    /// StartGame to skip the player and support resets.
    /// </summary>
    void Start()
    {

        // Initialzation
        Initialize();
        UpdateTexts();

        // Init Params
        _isFirstLaunch = true;
        _isPaused = false;
        _isStarted = false;
        _isEnded = false;
        _numSessionGame = 0;
        isModeEnded = true;

        // Tools
        _adMob = GameObject.Find ("_sdk_admob").GetComponent<HelperAdMob>();
        _player = playerObject.GetComponent<PlayerController>();

        // HUD GameObject
        hud.SetActive(false);
        
        // Init PlayerPrefs
        PlayerPrefs.SetInt("score", 0);
        // The counter keys get a zero only when missing, so totals survive relaunches; "score"
        // alone is zeroed on every launch.
        if (!PlayerPrefs.HasKey("bestScore"))
            PlayerPrefs.SetInt("bestScore", 0);
        if (!PlayerPrefs.HasKey("totalPandaKilled"))
			PlayerPrefs.SetInt("totalPandaKilled", 0);
		if (!PlayerPrefs.HasKey("totalCoins"))
			PlayerPrefs.SetInt("totalCoins", 0);
		if (!PlayerPrefs.HasKey("totalGames"))
			PlayerPrefs.SetInt("totalGames", 0);
		if (!PlayerPrefs.HasKey("numDisplayTuto"))
			PlayerPrefs.SetInt("numDisplayTuto", 0);
        
    }

    /// <summary>
    /// The base update runs first. Everything after it acts only while a game is started, not ended
    /// and not paused, so the loader wait, the missions pop-up and pauses all freeze the sweep and
    /// the timers.
    /// </summary>
    protected override void Update ()
    {

        base.Update();

		// Missions
        if (_isStarted && !_isEnded && !_isPaused) {
        	// A null mission value means that mission is not active. When Time.time passes next,
        	// next moves to the following whole second: at 12.3, next becomes 13, so the next
        	// point comes at 13.0.
        	if 	(missionsController.GetMissionValueByID(29) != null) {
				if (Time.time >= next) {
          			next = Mathf.FloorToInt(Time.time) + 1f;
					UpdateMissionBySecond(29);
				}
			}

			if 	(missionsController.GetMissionValueByID(34) != null) {
				if (Time.time >= next) {
          			next = Mathf.FloorToInt(Time.time) + 1f;
					UpdateMissionBySecond(34);
				}
			}

			// Items On Screen
	        if (_items != null)
	        {
	            // The sweep removes finished items in place. The index advances only when an entry
	            // is kept, because RemoveAt shifts later entries down: in [A finished, B], A is
	            // removed and index 0, now B, is checked again.
	            ItemController item;
	            int i = 0;
	            while (i < _items.Count)
	            {

	                item = _items[i] as ItemController;
	                if (item.IsFinished)
	                {
	                    _items.RemoveAt(i);
	                    // A fever or furry bonus that leaves play without being collected draws a
	                    // new mode delay through InitNextMode.
	                    if (item.ItemType == ItemType.BonusFever || item.ItemType == ItemType.BonusFurry)
	                        if (!item.IsCollected)
	                            InitNextMode();
	                }
	                else
	                {
	                    i++;
	                }

	            }
	        }

	        // Weather switching and the Coin X2 countdown run only outside the tutorial, so the
	        // Coin X2 time is not spent during the tutorial or a pause. Weather is only switched
	        // while no mode runs.
	        if(_tutorialStep == 0){
	        	if (!_isFeverMode && !_isFurryMode) {
	        		if (_player.Score >= randWStart) {
	        			playWeather = true;
	        		}
	        		if (_player.Score >= randWEnd) {
	        			playWeather = false;
	        		}
	        	}

		        // Coin X2
		        if (_changeCoinValueDuration > 0)
		            _changeCoinValueDuration -= Time.deltaTime;
		    }
		}

    }

    /// <summary>
    /// Adds one point each second while the mission is open. Once it is completed, next goes back
    /// to 1, so the check in Update passes on every later frame without counting.
    /// </summary>
    public void UpdateMissionBySecond(int id)
    {

        if (!missionsController.IsMissionCompletedById(id)) {
			AddValueForMission(id, 1);
		}
		else {
			next = 1;
		}
    }

    #endregion

    #region Controls Clicks
    /// <summary>
    /// Clicked on left button.
    /// </summary>
    public void LeftClick()
    {
        // Input is ignored after the end and while paused, which includes the loader and missions
        // pop-up, because StartGame sets _isPaused.
        if (!_isEnded && !_isPaused)
        {

            // Any press during the tutorial restores time scale 1 and closes the tip. Invoke runs
            // on scaled time, so a step scheduled just before a freeze only fires after this
            // press.
            if (_tutorialStep > 0)
            {
                Time.timeScale = 1;
                tutorial.Hide();
                if (_items.Count > 0) (_items[0] as ItemController).IsTutorial = false;
                // In step 9, new controls need five left presses before the button locks. Items 0
                // and 1, which TutorialStep9 stopped, then move again and step 10 follows 0.5
                // seconds later. Old controls need a single press.
                if (_tutorialStep == 9)
                {
                    if (_isNewControls)
                    {
                        if (++_tutoCountControl >= 5)
                        {
                            btnLeft.IsLocked = true;
                            (_items[0] as ItemController).IsMoving = true;
                            (_items[1] as ItemController).IsMoving = true;
                            Invoke("TutorialStep10", 0.50f);
                        }
                    }
                    else
                    {
                        btnLeft.IsLocked = true;
                        Invoke("TutorialStep10", 0.50f);
                    }
                }
            }

            // The flag tells the player controller whether the move happens inside the tutorial.
            _player.MoveLeft(_tutorialStep > 0);
        }
    }

    /// <summary>
    /// Clicked on right button.
    /// </summary>
    public void RightClick()
    {
        if (!_isEnded && !_isPaused)
        {

			// Same tutorial release as LeftClick. In step 12 the first press locks the right
			// button and schedules step 13 after 0.4 seconds in either control mode.
			if (_tutorialStep > 0)
			{
                Time.timeScale = 1;
                tutorial.Hide();
			if (_items.Count > 0) (_items[0] as ItemController).IsTutorial = false;
                if (_tutorialStep == 12)
                {
                    if (_isNewControls)
                    {
                        if (++_tutoCountControl >= 0)
                        {
							btnRight.IsLocked = true;
                            Invoke("TutorialStep13", 0.40f);
                        }
                    }
                    else
                    {
						btnRight.IsLocked = true;
                        Invoke("TutorialStep13", 0.40f);
                    }
                }
            }

            _player.MoveRight(_tutorialStep > 0);
        }
    }

    /// <summary>
    /// Clicked on up button.
    /// </summary>
    public void JumpClick()
    {
        if (!_isEnded && !_isPaused)
        {

			// Steps 2, 4 and 7 only lock the button, because their next step was scheduled before
			// the freeze. Step 6 schedules step 7, step 10 schedules step 11 and releases item 1,
			// and step 11 schedules step 12.
			if (_tutorialStep > 0)
			{
				Time.timeScale = 1;
				tutorial.Hide();
			if (_items.Count > 0) (_items[0] as ItemController).IsTutorial = false;
                if (_tutorialStep == 2) btnUp.IsLocked = true;
				else if (_tutorialStep == 4) btnUp.IsLocked = true;
				else if (_tutorialStep == 6) {
                    btnUp.IsLocked = true;
                    Invoke("TutorialStep7", 0.45f);
                }
				else if (_tutorialStep == 7) btnUp.IsLocked = true;
				else if (_tutorialStep == 10)
                {
					btnUp.IsLocked = true;
                    Invoke("TutorialStep11", 0.45f);
                    (_items[1] as ItemController).IsTutorial = false;
                }
				else if (_tutorialStep == 11)
                {
					btnUp.IsLocked = true;
                    Invoke("TutorialStep12", 0.20f);
                    (_items[1] as ItemController).IsTutorial = false;
                }
            }

            // Stays 1 until StopJump writes 2 on release.
            _isJumping = 1;
            _player.Jump();
        }
    }

    /// <summary>
    /// Called on release of the jump button; unlike the press, it makes no tutorial checks.
    /// </summary>
    public void StopJump()
    {
        if (!_isEnded && !_isPaused)
        {
            _isJumping = 2;
        }
    }

    /// <summary>
    /// Clicked on down button.
    /// </summary>
    public void StompClick()
    {
        if (!_isEnded && !_isPaused)
        {

			// Step 13 is the only step answered by this button: it locks it and schedules step 14
			// after 0.5 seconds.
			if (_tutorialStep > 0)
			{
				Time.timeScale = 1;
				tutorial.Hide();
			if (_items.Count > 0) (_items[0] as ItemController).IsTutorial = false;
                if (_tutorialStep == 13)
                {
					btnDown.IsLocked = true;
                    Invoke("TutorialStep14", 0.50f);
                }
            }

            _player.Stomp();
        }
    }
    #endregion

    #endregion

    #region Private Methods

    #region Generic Methods
    /// <summary>
    /// Manage Texts Translations
    /// </summary>
    private void UpdateTexts()
    {

        // Called from Start and from QuitPause.
        hudRoundLabel.text = Localization.GetText("game.round").ToUpper();
    }
    /// <summary>
    /// Turns all four buttons to their in-game state, using btnUp alone as the test. It is
    /// scheduled three seconds after rounds start and after the tutorial ends, and ClearEndGame
    /// cancels it.
    /// </summary>
    private void HideControls()
    {
		if (!btnUp.IsInGame) { 
			btnRight.IsInGame = btnLeft.IsInGame = btnDown.IsInGame = btnUp.IsInGame = true;
		}
    }

    #endregion

    #region StateGame Methods
    /// <summary>
    /// Leaving the game screen marks the game ended before ClearEndGame, so Update and any spawner
    /// already running find _isEnded set.
    /// </summary>
    public override void Hide()
    {

        base.Hide();

        hud.SetActive(false);
        playerObject.SetActive(false);
        foreach (GameObject item in supports)
            item.SetActive(false);

        title.SetActive(true);

        _isStarted = false;
        _isEnded = true;
        _isPaused = false;

        isEnvironnementController = false;

        ClearEndGame();
    }

    /// <summary>
    /// The HUD, player and supports are activated before StartGame, which resets the player and
    /// supports on later games.
    /// </summary>
    public override void Show()
    {

        base.Show();

        hud.SetActive(true);
        playerObject.SetActive(true);
        foreach (GameObject item in supports)
            item.SetActive(true);

        title.SetActive(false);

        StartGame();
    }

    public override void SetPause()
    {
        // Pausing is refused unless time scale is 1, so a tutorial freeze, where time scale is 0,
        // cannot be paused. Time scale 0 also stops every pending Invoke until QuitPause.
        if (_isStarted && !_isEnded && Time.timeScale == 1)
        {
            base.SetPause();

            Time.timeScale = 0;

            btnRight.IsInGame = btnLeft.IsInGame = btnDown.IsInGame = btnUp.IsInGame = false;
            isGamePaused = true;

			if(PlayerPrefs.GetInt("ppKeyIsPremium") == 0) _adMob.DisplayBanner (true);

			// The environment effect clones are looked up by name and kept in fields, so
			// StartLoader can destroy them. A clone that is absent leaves null, which the checks
			// in StartLoader skip.
			if (randLevel == 2)
				_firefly = GameObject.Find("firefly_env(Clone)");
			if (playWeather) {
				if (randLevel == 1 || randLevel == 2)
					_rain = GameObject.Find("rain_env(Clone)");
				if (randLevel == 3)
					_snow = GameObject.Find("snow_env(Clone)");
				if (randLevel == 4)
					_candy = GameObject.Find("candy_env(Clone)");
			}
        }
    }

    public override void QuitPause()
    {
        // Buttons and HUD come back only if the game is still running. Quitting a pause taken over
        // the end screen restores time scale alone.
        if (_isPaused)
        {
            base.QuitPause();

			isGamePaused = false;
            Time.timeScale = 1;

            if (_isStarted && !_isEnded)
            {
				btnRight.IsInGame = btnLeft.IsInGame = btnDown.IsInGame = btnUp.IsInGame = true;
                hud.SetActive(true);
            }

            if(PlayerPrefs.GetInt("ppKeyIsPremium") == 0) _adMob.DisplayBanner (false);


            UpdateTexts();
        }
    }

    private void LaunchPopup()
    {
        popupMissions.SetActive(true);
    }

    public GameObject popupMissions;
    /// <summary>
    /// The missions pop-up's play path: closes it, shows the in-game UI and starts rounds from
    /// round 1 with DynamicItem.
    /// </summary>
    public void PlayMissionsClicked()
    {
        popupMissions.GetComponent<PopupMissions>().ClosePopup(true);
        uiGame.SetActive(true);
        _isPaused = false;
        StartRounds(false);
    }

	/// <summary>
	/// Resets per-game state and reads starting values from config. It then either waits for the
	/// missions pop-up, through EndLoader, or starts the step-by-step tutorial at once.
	/// </summary>
	protected override void StartGame()
    {

        base.StartGame();

        // The key defaults to 1, so new controls apply unless 0 was stored.
        _isNewControls = PlayerPrefs.GetInt("ppKeyControls",1) == 0 ? false : true;

        resManager.SetActive(true);
        uiGame.SetActive(false);
		btnRight.IsInGame = btnLeft.IsInGame = btnDown.IsInGame = btnUp.IsInGame = false;
        playWeather = false;
        isGamePaused = false;
        _delayedBonus = false;
        isEnvironnementController = true;
		isModeEnded = true;

		if(PlayerPrefs.GetInt("ppKeyIsPremium") == 0) _adMob.DisplayBanner (false);

        // The first game after Start skips Reset and ResetSupports, which later games need after a
        // previous session.
        if (_isFirstLaunch)
        {
            _isFirstLaunch = false;
        }
        else
        {
            _player.Reset(false);
			ResetSupports();
        }

        // _isPaused stays true during the 1.25 second loader. EndLoader clears it for the
        // tutorial; otherwise it stays set until the pop-up starts the rounds.
        _isStarted = true;
        _isEnded = false;
        _isPaused = true;
        _isFeverMode = false;
		_isFurryMode = false;

		// Each key read here must exist in config and parse as a number. The dictionary indexer
		// throws KeyNotFoundException on a missing key, which stops StartGame partway.
		_delayItemMode = float.Parse (config["ITEM_MODE_FIRST_LAUNCH"]);

        _items = new ArrayList();
        _delayItem = float.Parse(config["DELAY_ITEM_INITIAL"]);
        _speedItem = int.Parse(config["SPEED_ITEM_INITIAL"]);
        _percentDownItem = 0;
        _percentIndestructibleItem = 0;
        _numItemCreated = 0;

		_delayCoin = float.Parse(config["DELAY_COIN_INITIAL"]);
		_speedCoin = int.Parse(config["SPEED_COIN_INITIAL"]);
		_speedBonus = int.Parse(config["SPEED_BONUS_INITIAL"]);
		_createBonus = false;

        _lastGameDuration = 0;

        Invoke("EndLoader", 1.25f);
        

		AddValueForMission(35, 1);

        // The key defaults to 1, so the very first game runs the tutorial. EndTutorialStep stores
        // 0, which sends later games to the random level and weather branch.
        if (PlayerPrefs.GetInt("ppKeyTutoStepByStep",1) == 0) {
			_tutorialStep = 0;
			randWStart = Random.Range(50, 100);
			randWEnd = Random.Range(150, 200);
			randWeather = _weatherList[Random.Range(0, _weatherList.Length)];
			randLevel = _levelList[Random.Range(0, _levelList.Length)];
        } else {
			// The tutorial fixes level 1 and weather 2. StartRounds(true) sets up round 1 without
			// starting DynamicItem, which EndTutorialStep schedules later.
			randLevel = 1;
			randWeather = 2;
            LaunchTutorialStepByStep();
			StartRounds(true);
        }
    }
    private void Go(){

    }
    /// <summary>
    /// Resets the revive and round-skip flags, shows the loader and destroys the environment
    /// effects that SetPause recorded, nulling each field.
    /// </summary>
    public void StartLoader()
    {
    	isRevive = false;
    	_isRoundSkip = false;
    	uiGame.SetActive(false);
		canvasLoader.SetActive(true);
		birdLoader.SetActive(true);
		if (_firefly) {
			Destroy(_firefly);
			_firefly = null;
		}
		if (_rain) {
			Destroy(_rain);
			_rain = null;
		}
		if (_snow) {
			Destroy(_snow);
			_snow = null;
		}
		if (_candy) {
			Destroy(_candy);
			_candy = null;
		}
    }

    /// <summary>
    /// Outside the tutorial the UI is hidden again, the game stays paused and the missions pop-up
    /// opens 0.4 seconds later. In the tutorial, play simply unpauses.
    /// </summary>
    private void EndLoader(){
        uiGame.SetActive(true);
        canvasLoader.SetActive(false);
		birdLoader.SetActive(false);
    	if (PlayerPrefs.GetInt("ppKeyTutoStepByStep",1) == 0) {
    		uiGame.SetActive(false);
            _isPaused = true;
            Invoke("LaunchPopup", 0.4f);
    	} else {
        	_isPaused = false;
        }
    }

    /// <summary>
    /// Upgrade ids 1 to 6 map to fever, furry, diamond point, hide support, magnet and Coin X2. A
    /// null value leaves the previous field value in place.
    /// </summary>
    protected override void GetUpgradesValues()
    {

        base.GetUpgradesValues();

        // Fever Mode
        int? feverModeDuration = UpgradeItemController.GetValueById(1);
        if (feverModeDuration != null) _feverModeDuration = (int) feverModeDuration;

		// Furry Duration
		int? furryModeDuration = UpgradeItemController.GetValueById(2);
		if (furryModeDuration != null) _furryModeDuration = (int) furryModeDuration;

        // Diamond Point
        int? diamondPointValue = UpgradeItemController.GetValueById(3);
        if (diamondPointValue != null) _diamondPointValue = (int)diamondPointValue;

        // Hide Support
        int? hideSupportDuration = UpgradeItemController.GetValueById(4);
        if (hideSupportDuration != null) _hideSupportDuration = (int)hideSupportDuration;

        // Magnet
        int? magnetDuration = UpgradeItemController.GetValueById(5);
        if (magnetDuration != null) _magnetDuration = (int)magnetDuration;

        // Coin X2
        int? changeCoinValueDuration = UpgradeItemController.GetValueById(6);
        if (changeCoinValueDuration != null)
        {
            _changeCoinValueDuration = (int)changeCoinValueDuration;
            // A negative Coin X2 value becomes 999999 seconds, so the countdown in Update does not
            // run out within a game.
            if (_changeCoinValueDuration < 0) _changeCoinValueDuration = 999999;
        }
        
    }

    #endregion

    #region Game Methods
    /// <summary>
    /// Acts only on the first call per game. ClearEndGame runs first and destroys all items before
    /// the end screen.
    /// </summary>
    public void LoseGame(int score, int coins)
    {

        if (!_isEnded)
        {

            ClearEndGame();

            _numSessionGame++;

			int totalGame = PlayerPrefs.GetInt("totalGames");
			// The pre-increment stores the new count, so a stored 4 becomes 5.
			PlayerPrefs.SetInt("totalGames", ++totalGame);

            hud.transform.parent.gameObject.SetActive(false);

            _score = score;
            _coins = coins;

            EndGame(false);

			if(PlayerPrefs.GetInt("ppKeyIsPremium") == 0) _adMob.DisplayBanner (true);
        }
    }

    public override void EndGame(bool win)
    {

        btnRight.IsInGame = btnLeft.IsInGame = btnDown.IsInGame = btnUp.IsInGame = false;
        // The key is per game mode: mode 2 ending in round 7 stores 7 under "ppKeyLastRound2".
        PlayerPrefs.SetInt("ppKeyLastRound"+PlayerPrefs.GetInt("ppKeyCurrentGameModeId"), _currentRound);

        base.EndGame(win);
    }

    /// <summary>
    /// Reached after the revive choice. Either way the spawn and support timers are cancelled and
    /// the supports restored, so neither branch inherits pending calls.
    /// </summary>
    protected override void EndRevive(bool revive)
    {

        base.EndRevive(revive);

        hud.transform.parent.gameObject.SetActive(true);

        btnRight.IsInGame = btnLeft.IsInGame = btnDown.IsInGame = btnUp.IsInGame = true;

        CancelInvoke("DynamicItem");
        CancelInvoke("SpawnMode");
        CancelInvoke("WarningSupport");
        CancelInvoke("HideSupport");
        CancelInvoke("DisplaySupport");

        ResetSupports();

        if (revive)
        {
            isRevive = true;
            missionsController.AddValueForMission(37, 1);

            _player.Reset(true);

            // ClearEndGame set _items to null in LoseGame, so a revive needs a new list before the
            // spawners start again.
            _items = new ArrayList();



            // Restarts the support cycle after 3 seconds when the round allows it, DynamicItem
            // after 1 second, and SpawnMode after 10, 20 or 40 seconds.
            if (_roundData.Value.canRemoveSupport) Invoke("WarningSupport", 3);
            Invoke("DynamicItem", 1);

			_randModeDelay = _spawnerModeSeconds[Random.Range(0, _spawnerModeSeconds.Length)];
            Invoke("SpawnMode", _randModeDelay);

			if(PlayerPrefs.GetInt("ppKeyIsPremium") == 0) _adMob.DisplayBanner (false);

			InitNextMode();
        }
        else
        {
            isRevive = false;
            isEnvironnementController = false;
            ClearEndGame();

            EndGame(false);
        }
    }

    /// <summary>
    /// The base coroutine is started separately and not awaited, so the mission point and analytics
    /// events go out at once.
    /// </summary>
    protected override IEnumerator GameOver(int score, int coins, float delayTime)
    {
        StartCoroutine(base.GameOver(score, coins, delayTime));

        missionsController.AddValueForMission(8, 1);

        // gameModes is indexed by the stored mode id minus one, so ids start at 1.
        string gameModeName = Constants.gameModes[PlayerPrefs.GetInt("ppKeyCurrentGameModeId") - 1].modeName;

        HelperGameAnalytics.NewDesignEvent("game:endGame:" + gameModeName + ":gameRound:round" + _currentRound, _currentRound);
        // The reported duration is time in the current round: 95 seconds of game with the last
        // round completed at 80 reports 15.
        HelperGameAnalytics.NewProgressionEvent(GAProgressionStatus.Fail, "round", "round"+_currentRound, string.Empty, (int)(_gameDuration - _lastGameDuration));
        yield return null;

    }

    /// <summary>
    /// Reports the abandoned round as failed, then starts a new game on the same screen.
    /// </summary>
    public override void Replay()
    {

        base.Replay();

        HelperGameAnalytics.NewProgressionEvent(GAProgressionStatus.Fail, "round", "round" + _currentRound, string.Empty, (int)(_gameDuration - _lastGameDuration));

        StartGame();
    }

    /// <summary>
    /// QuitPause brings time scale back to 1 first, which the 0.1 second Invoke of Replay needs in
    /// order to fire.
    /// </summary>
    public override void Restart()
    {

        base.Restart();
		isEnvironnementController = false;
        ClearEndGame();

        QuitPause();

        Invoke("Replay", 0.1f);

    }

    /// <summary>
    /// Cancels every named Invoke chain, destroys the item objects and nulls _items. Callbacks
    /// still in flight then see the null and stop. Any running mode is cancelled last, which
    /// restores music and background.
    /// </summary>
    private void ClearEndGame()
    {

        CancelInvoke("CreateItem");
        CancelInvoke("CreateCoin");

        CancelInvoke("WarningSupport");
        CancelInvoke("HideSupport");
        CancelInvoke("DisplaySupport");

        CancelInvoke("StopFurryMode");
        CancelInvoke("StopFeverMode");
        
        CancelInvoke("DynamicItem");
        CancelInvoke("HideControls");

        if (_items != null)
        {
			foreach (ItemController item in _items) {
				if (item != null) {
					Destroy(item.gameObject);
				}
			}
			_items.Clear();
            _items = null;
        }

        CancelFeverMode();
        CancelFurryMode();
    }

    #region Items Methods

    /// <summary>
    /// Furry-mode spawner: LaunchFurryMode starts it and it reschedules itself every 0.9 seconds
    /// until DisableFurryBackground cancels it. It does nothing during fever.
    /// </summary>
    private void CreateItem()
    {

        if (_isStarted && !_isEnded && !_isFeverMode)
        {
            int direction = Random.Range(0, 2);
            int position = Random.Range(0, 2) == 0 ? -1 : 1;
            // Furry forces type 3. Otherwise a roll at or below _percentIndestructibleItem gives
            // type 2, else type 1, which can still become PandaDown on a second roll against
            // _percentDownItem.
            int type = _isFurryMode ? 3 : Random.Range(0f, 1f) <= _percentIndestructibleItem ? 2 : 1;


            GameObject item;
            ItemType itemType;
            switch (type)
            {
            case 1:
                if (Random.Range(0f, 1f) <= _percentDownItem)
                {
                    itemType = ItemType.PandaDown;
                    item = Instantiate(prefabItemPandaDown);
                }
                else
                {
                    itemType = ItemType.Panda;
                    item = Instantiate(prefabItemPanda);
                }
                break;
            case 2:
                itemType = ItemType.PandaBad;
                item = Instantiate(prefabItemPandaBad);
                break;
            case 3:
                itemType = ItemType.PandaFurry;
                item = Instantiate(prefabItemPandaFurry);
                break;
            default:
                itemType = ItemType.Panda;
                item = Instantiate(prefabItemPanda);
                break;
            }
            item.transform.SetParent(itemsContainer.transform);
            // The side (-1 or 1) mirrors the sprite horizontally so the panda faces the way it
            // enters.
            item.transform.localScale = new Vector3((position > 0 ? 1 : -1) * item.transform.localScale.x, item.transform.localScale.y, 1);

            ItemController itemController = item.GetComponent<ItemController>();
            // Furry pandas always move at speed 2000; otherwise the ramped _speedItem applies.
            itemController.Initialization(itemType, ItemDirection.Horizontal, direction, position, _isFurryMode ? 2000 : _speedItem);
            _items.Add(itemController);

            if (_isFurryMode)
            {
                // Laisser ce Invoke (évite de rallentir au début)
                Invoke("CreateItem", 0.90f);
            }
            else
			{
				// Tok Tok | Normal
				float delta = Random.Range(-float.Parse (config ["DELAY_ITEM_DELTA"]), float.Parse (config ["DELAY_ITEM_DELTA"]));
				// The delay is jittered symmetrically, so a delay of 1.2 with a delta of 0.3 waits
				// between 0.9 and 1.5 seconds. Every NUM_ITEM_TO_CREATE_BONUS items then set
				// _createBonus.
				Invoke("CreateItem", _delayItem + delta);

				// Nombre d'item créés
				if (++_numItemCreated % int.Parse (config ["NUM_ITEM_TO_CREATE_BONUS"]) == 0) {
					_createBonus = true;
				}
            }

        }

    }

    /// <summary>
    /// Breaks each item through its own Break(false) rather than destroying it here, then empties
    /// the list without setting it to null.
    /// </summary>
    private void DestroyItemsOnScreen()
    {
        if (_items != null)
        {
            foreach (ItemController item in _items)
            {
                if (item != null)
                {
                    item.Break(false);
                }
            }
            _items.Clear();
        }
    }

    /// <summary>
    /// Fever-mode spawner, doing nothing during furry. While fever lasts it reschedules every 0.25
    /// seconds. Once the fever flag drops, the next call spawns one last coin and cancels any
    /// pending call, which ends the chain.
    /// </summary>
    private void CreateCoin()
    {

		if (_isStarted && !_isEnded && !_isFurryMode) {
			int direction = Random.Range (0, 5);

			// Chance d'apparition d'un bonus
            bool createBonus = Random.Range(0f, 1f) <= float.Parse(config["PERCENT_TO_CREATE_BONUS"]);

			// Création de l'item
			ItemType itemType;
			GameObject item;
			// A PROBA_COINS_2 roll wins first. Otherwise, while the Coin X2 countdown is positive,
			// the coin is CoinX2, else a plain coin.
			if (Random.Range (0f, 1f) < float.Parse (config ["PROBA_COINS_2"])) {
				itemType = ItemType.Coin2;
				item = Instantiate (prefabItemCoin2);
			} else if (_changeCoinValueDuration > 0) {
				itemType = ItemType.CoinX2;
				item = Instantiate (prefabItemCoinX2);
			} else { 
				itemType = ItemType.Coin;
				item = Instantiate (prefabItemCoin);
			}
            item.transform.SetParent(itemsContainer.transform);

			// Coins spawned while a magnet is active join the magnet list.
			if (_player.isUsingMagnet || isMagnetOnScreen) {
				coins.Add (item);
			}

			// While a mode runs the coin moves at the configured initial speed; between modes it
			// uses the ramped _speedCoin.
			int speedCoin = isModeEnded ? _speedCoin : int.Parse (config ["SPEED_COIN_INITIAL"]);
			ItemController itemController = item.GetComponent<ItemController>();
			itemController.Initialization(itemType, ItemDirection.Vertical, direction, 1, speedCoin);
			_items.Add(itemController);

            if (_isFeverMode)
            {
                Invoke("CreateCoin", 0.25f);
            }
            else
            {

				// Coin Normal
				CancelInvoke ("CreateCoin");

            }

        }
    }

    /// <summary>
    /// The maximum is raised by one because integer Random.Range excludes it: a MIN of 20 and MAX
    /// of 30 give 20 to 30 inclusive.
    /// </summary>
    private void InitNextMode()
    {
        _delayItemMode = Random.Range(int.Parse(config["ITEM_MODE_STEP_LAUNCH_MIN"]), int.Parse(config["ITEM_MODE_STEP_LAUNCH_MAX"]) + 1);
    }

    #region Supports Methods
    /// <summary>
    /// One pass of the support cycle: warn, hide after 2 seconds, show again after the upgrade
    /// duration, then warn again after 3 seconds if the round allows. With a zero upgrade duration
    /// the cycle ends here.
    /// </summary>
    private void WarningSupport()
    {
        if (_hideSupportDuration > 0) {

			// The index is drawn from 0 to 4, so supports needs at least five entries. The index
			// is shared with HideSupport and DisplaySupport, so one support is out at a time.
			_removedSupportId = Random.Range(0, 5);

	        SupportController supportController = supports[_removedSupportId].GetComponent<SupportController>();
	        supportController.Warning();

	        Invoke("HideSupport", 2);
			Singleton<SoundManager>.Instance.PlaySound2(soundSupportDisappear);
        }
    }

    /// <summary>
    /// Hides the support WarningSupport chose and schedules its return after _hideSupportDuration
    /// seconds.
    /// </summary>
    private void HideSupport()
    {
		if (_hideSupportDuration > 0) {
			SupportController supportController = supports[_removedSupportId].GetComponent<SupportController>();
			supportController.Hide();

			Invoke("DisplaySupport", _hideSupportDuration);
		}
    }

    /// <summary>
    /// Puts the removed support back, then re-arms the cycle when the current round allows support
    /// removal.
    /// </summary>
    private void DisplaySupport()
    {
		Singleton<SoundManager>.Instance.PlaySound2(soundSupportAppear);

        SupportController supportController = supports[_removedSupportId].GetComponent<SupportController>();
        supportController.Display(true);

        if (_roundData.Value.canRemoveSupport) Invoke("WarningSupport", 3);
    }

    /// <summary>
    /// Calls Display(false) on every support; used at game start, revive, round change and mode
    /// launch.
    /// </summary>
    private void ResetSupports()
    {
        foreach (GameObject item in supports)
        {
            SupportController supportController = item.GetComponent<SupportController>();
            supportController.Display(false);
        }
    }
    #endregion

    /// <summary>
    /// Ramps the tuning by one step per call while no mode runs. For example, with SPEED_ITEM_STEP
    /// 20 and a score of 60, _speedItem rises by 30 and is capped at SPEED_ITEM_MAXIMAL. The item
    /// delay moves by its step, plus -0.01 above score 20, and is floored at DELAY_ITEM_MINIMAL.
    /// </summary>
    public void UpdateCreateItemDatas(int score)
    {

        if (!_isFeverMode && !_isFurryMode)
        {

            // Speed Item +10
            int deltaSpeed = score > 50 ? 10 : 0;
			_speedItem += int.Parse(config["SPEED_ITEM_STEP"]) + deltaSpeed;
			if (_speedItem > int.Parse(config["SPEED_ITEM_MAXIMAL"])) _speedItem = int.Parse(config["SPEED_ITEM_MAXIMAL"]);

            // Delay Item -0.01
            float deltaDelay = score > 20 ? -0.01f : 0;
			_delayItem += float.Parse(config["DELAY_ITEM_STEP"]) + deltaDelay;
			if (_delayItem < float.Parse(config["DELAY_ITEM_MINIMAL"])) _delayItem = float.Parse(config["DELAY_ITEM_MINIMAL"]);

			// Percent Down Item
			if (_numItemCreated >= float.Parse(config["FIRST_ITEM_DOWN"])) {
	            if (_percentDownItem == 0) _percentDownItem = float.Parse(config["PERCENT_ITEM_DOWN_INITIAL"]);
				else _percentDownItem += float.Parse(config["PERCENT_ITEM_DOWN_STEP"]);
				if (_percentDownItem > float.Parse(config["PERCENT_ITEM_DOWN_MAXIMAL"])) _percentDownItem = float.Parse(config["PERCENT_ITEM_DOWN_MAXIMAL"]);
			}

			// Speed Coin
			_speedCoin += int.Parse(config ["SPEED_COIN_STEP"]);
			if (_speedCoin > int.Parse(config ["SPEED_COIN_MAXIMAL"])) _speedCoin = int.Parse(config ["SPEED_COIN_MAXIMAL"]);

			// Delay Coin
			_delayCoin += float.Parse(config ["DELAY_COIN_STEP"]);
			if (_delayCoin < float.Parse(config ["DELAY_COIN_MINIMAL"])) _delayCoin = float.Parse(config ["DELAY_COIN_MINIMAL"]);

			// Speed Bonus
			_speedBonus += int.Parse(config ["SPEED_BONUS_STEP"]);
			if (_speedBonus > int.Parse(config ["SPEED_BONUS_MAXIMAL"])) _speedBonus = int.Parse(config ["SPEED_BONUS_MAXIMAL"]);

			// Percent Indestructible Item
			if (_numItemCreated >= int.Parse(config ["FIRST_ITEM_INDESTRUCTIBLE"])) {
				if (_percentIndestructibleItem == 0) _percentIndestructibleItem = float.Parse(config ["PERCENT_ITEM_INDESTRUCTIBLE_INITIAL"]);
				else _percentIndestructibleItem += float.Parse(config ["PERCENT_ITEM_INDESTRUCTIBLE_STEP"]);
				if (_percentIndestructibleItem > float.Parse(config ["PERCENT_ITEM_INDESTRUCTIBLE_MAXIMAL"])) _percentIndestructibleItem = float.Parse(config ["PERCENT_ITEM_INDESTRUCTIBLE_MAXIMAL"]);
			}

        }

    }

    /// <summary>
    /// Hits items near the player on the attacked side. Offsets are measured from the character
    /// animation's position raised by 200 units, and the list is walked from its end.
    /// </summary>
    private void Attack(int direction)
    {

        _player.Attack(direction);
        
        if (_items != null)
        {

            float deltaX;
            float deltaY;

            CharacterAnimController anim = _player.GetComponentInChildren<CharacterAnimController>();

            for (int i = _items.Count - 1; i >= 0; i--)
            {

                ItemController itemController = _items[i] as ItemController;

				if (itemController != null) {

					deltaX = itemController.transform.position.x - anim.transform.position.x;
	            	deltaY = itemController.transform.position.y - (anim.transform.position.y + 200);

					if (Mathf.Abs (deltaX) < 700f && Mathf.Abs (deltaY) < 250f) {
		                // A negative direction hits items with a positive deltaX, and a positive
		                // direction those with a negative deltaX; an item exactly level in x is
		                // never hit.
		                if ((deltaX > 0 && direction < 0) || (deltaX < 0 && direction > 0))
		                {
		                    _player.AttackCollision(itemController.ItemType, itemController.transform.position);
		                    itemController.Break(true);
		                }
		            }
                }
            }
        }
    }

    /// <summary>
    /// Reports whether the support's GameObject is active; id must be a valid index into supports.
    /// </summary>
    public bool IsSupportIdActive(int id)
    {
        return supports[id].activeSelf;
    }

    /// <summary>
    /// Spawns the fever bonus on a random coin line at the round's coin speed, unless fever is
    /// already running.
    /// </summary>
    private void CreateFeverItem()
    {
        if (_isStarted && !_isEnded)
        {
            int direction = Random.Range(0, 5);
            if (!_isFeverMode)
            {
				GameObject item = Instantiate(prefabItemBonusFever);
                item.transform.SetParent(itemsContainer.transform);
                ItemController itemController = item.GetComponent<ItemController>();
                itemController.Initialization(ItemType.BonusFever, ItemDirection.Vertical, direction, 1, _roundData.Value.speedItemCoin);
                _items.Add(itemController);
            }
        }
    }

    /// <summary>
    /// Ignored while either mode runs. It clears supports and items, stops the normal spawners and
    /// starts the CreateCoin chain after 0.5 seconds. StopFeverMode is scheduled after
    /// _feverModeDuration seconds.
    /// </summary>
    public void LaunchFeverMode()
    {

        if (!_isFeverMode && !_isFurryMode)
        {
            _isFeverMode = true;
            _isFurryMode = false;
            _canInvokeSupport = true;
			_createBonus = false;
			hideWeather = true;
			isModeEnv = true;
			isModeEnded = false;

            // Background
            modeBackground.SetActive(true);
            // The same background is stretched tall and turned 90 degrees for fever;
            // LaunchFurryMode uses its own scale and no rotation.
            modeBackground.transform.localScale = new Vector3(5000f, 240f, 1f);
            modeBackground.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 90f));
            modeRenderer.sprite = rendererModeFever;

            feverTitle.SetActive(true);

            Invoke("StopFeverMode", _feverModeDuration);

            CancelInvoke("WarningSupport");
            CancelInvoke("HideSupport");
            CancelInvoke("DisplaySupport");
            ResetSupports();
            DestroyItemsOnScreen();

            CancelInvoke("CreateItem");
            CancelInvoke("DynamicItem");
            CancelInvoke("CreateCoin");
            Invoke("CreateCoin", 0.50f);

			Singleton<SoundManager>.Instance.PauseMusic();
			Singleton<SoundManager>.Instance.PlayBonus(musicGameFever);

			missionsController.AddValueForMission (19, 1);
			missionsController.AddValueForMission (20, 1);
		}
    }

	/// <summary>
	/// Ends fever and draws the next mode delay. The background and music wait another 1.8 seconds,
	/// and CreateCoin stops its own chain on its next call once the flag is clear.
	/// </summary>
	private void StopFeverMode()
	{

		if (_isFeverMode) {
			
			_isFeverMode = false;

			InitNextMode();

			Invoke ("DisableFeverBackground", 1.8f);

		}
	}

	/// <summary>
	/// Immediate end used by ClearEndGame: it restores music and background at once and restarts no
	/// spawner.
	/// </summary>
	private void CancelFeverMode()
	{

		if (_isFeverMode) {
			_isFeverMode = false;
			InitNextMode();
			Singleton<SoundManager>.Instance.StopBonus();
			Singleton<SoundManager>.Instance.UnPauseMusic();
			hideWeather = false;
			isModeEnded = true;
			modeBackground.SetActive(false);
		}
	}

	private void DisableFeverBackground()
	{
		if (!_isFeverMode)
		{
			Singleton<SoundManager>.Instance.StopBonus();
			Singleton<SoundManager>.Instance.UnPauseMusic();

			modeBackground.SetActive(false);
			hideWeather = false;
			isModeEnded = true;

            // Bonus coin après le fever
            _createBonus = true;
            // Stops whatever is left of the fever coin chain before DynamicItem takes over again.
            CancelInvoke("CreateCoin");

			// As at the round clip's end: no spawning after the game or while it waits paused.
			if (_items == null || _isPaused) return;
			DynamicItem();

			// _canInvokeSupport is set at mode launch and cleared when DynamicItem starts a new
			// round, whose clip end schedules WarningSupport itself.
			if (_canInvokeSupport) {
				if (_roundData.Value.canRemoveSupport)
					Invoke ("WarningSupport", 3);
			}
		}
	}

	/// <summary>
	/// Spawns the furry bonus on a random coin line at the round's coin speed, unless furry is
	/// already running.
	/// </summary>
	private void CreateFurryItem()
	{
		if (_isStarted && !_isEnded)
		{
			int direction = Random.Range(0, 5);
			if (!_isFurryMode)
			{
				GameObject item = Instantiate(prefabItemBonusFurry);
				item.transform.SetParent(itemsContainer.transform);
				ItemController itemController = item.GetComponent<ItemController>();
				itemController.Initialization(ItemType.BonusFurry, ItemDirection.Vertical, direction, 1, _roundData.Value.speedItemCoin);
				_items.Add(itemController);
			}
		}
	}

	/// <summary>
	/// Mirrors LaunchFeverMode, but schedules no stop of its own and starts the CreateItem chain
	/// after 1 second instead of coins. The mode ends through StopFurryMode or CancelFurryMode.
	/// </summary>
	public void LaunchFurryMode()
	{

		if (!_isFurryMode && !_isFeverMode)
		{
			_isFurryMode = true;
			_isFeverMode = false;
			_canInvokeSupport = true;
			hideWeather = true;
			isModeEnv = true;
			isModeEnded = false;

			// Background
			modeBackground.SetActive(true);
			modeBackground.transform.localScale = new Vector3(5000f, 150f, 1f);
			modeBackground.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
			modeRenderer.sprite = rendererModeFurry;

			furryTitle.SetActive(true);

			CancelInvoke("WarningSupport");
			CancelInvoke("HideSupport");
			CancelInvoke("DisplaySupport");
			ResetSupports();
			
			DestroyItemsOnScreen();

			CancelInvoke("CreateCoin");
			CancelInvoke("DynamicItem");
			CancelInvoke("CreateItem");
			Invoke ("CreateItem", 1);

			Singleton<SoundManager>.Instance.PauseMusic();
			Singleton<SoundManager>.Instance.PlayBonus(musicGameFurry, 2);
        
			missionsController.AddValueForMission (42, 1);
			missionsController.AddValueForMission (43, 1);

		}

	}

    /// <summary>
    /// Ends furry at once: it draws the next mode delay, breaks all items on screen and restores
    /// the background immediately, with no 1.8 second wait like fever. isComplete only decides
    /// whether the end title is shown.
    /// </summary>
    public void StopFurryMode(bool isComplete)
    {

        if (_isFurryMode)
        {

            _isFurryMode = false;

            InitNextMode();

			DestroyItemsOnScreen();

			DisableFurryBackground();

            if (isComplete)
            {
				furryTitleEnd.SetActive(true);
            }

        }

    }

	/// <summary>
	/// Immediate end used by ClearEndGame; it leaves items and spawners to ClearEndGame itself.
	/// </summary>
	private void CancelFurryMode()
	{

		if (_isFurryMode) {

			_isFurryMode = false;
			InitNextMode();
			Singleton<SoundManager>.Instance.StopBonus();
			Singleton<SoundManager>.Instance.UnPauseMusic();
			hideWeather = false;
			isModeEnded = true;
			modeBackground.SetActive(false);
		}
	}

    /// <summary>
    /// Runs only once the furry flag is clear. It cancels the CreateItem chain, resumes DynamicItem
    /// at once and re-arms the support cycle when allowed.
    /// </summary>
    private void DisableFurryBackground()
    {

        if (!_isFurryMode)
        {

            Singleton<SoundManager>.Instance.StopBonus();
            Singleton<SoundManager>.Instance.UnPauseMusic();
            modeBackground.SetActive(false);
			hideWeather = false;
			isModeEnded = true;

            CancelInvoke("CreateItem");
			DynamicItem();

			if (_canInvokeSupport) {
				if (_roundData.Value.canRemoveSupport)
					Invoke ("WarningSupport", 3);
            }

        }

    }
    #endregion
    /// <summary>
    /// Offers a mode bonus on a timer. Upgrade ids 1 and 2 decide which modes are owned; with both
    /// owned, each call picks one at random.
    /// </summary>
    private void SpawnMode()
    {
    	bool hasFever;
		bool hasFury;
        {
			int? feverLevel = UpgradeItemController.GetValueById(1);
			hasFever = feverLevel != null && feverLevel > 0;
			int? furyLevel = UpgradeItemController.GetValueById(2);
			hasFury = furyLevel != null && furyLevel > 0;
        }

        int randomMode = -1;
        _randModeDelay = _spawnerModeSeconds[Random.Range(0, _spawnerModeSeconds.Length)];

		if (hasFever && hasFury)
			randomMode = Random.Range (0, 2);
		else if (hasFever)
			randomMode = 0;
		else if (hasFury)
			randomMode = 1;

		// With neither upgrade owned the chain stops, since it reschedules only here. A bonus
		// spawns only when no mode runs, the game is not paused and the round allows that mode.
		if (randomMode != -1) {
			if (isModeEnded && !_isPaused) {
				if (randomMode == 0) {
						if (_roundData.Value.canGetFever)
							CreateFeverItem();
				} else {
					if (_roundData.Value.canGetFury) 
						CreateFurryItem();
				}
			}
            Invoke("SpawnMode", _randModeDelay);
        }
    }

    #endregion
    #endregion
    #region MISSION
    /// <summary>
    /// AddValueForMission and UpdateValueForMission forward to missionsController unchanged, so
    /// other components can report missions through this controller.
    /// </summary>
    public void AddValueForMission(int missionTypeId, int missionAddValue)
	{
		missionsController.AddValueForMission (missionTypeId, missionAddValue);
	}
	public void UpdateValueForMission(int missionTypeId, int newMissionValue)
	{
		missionsController.UpdateValueForMission (missionTypeId, newMissionValue);
	}
	#endregion

    #region TUTORIAL_SEQUENCE

    /// <summary>
    /// Locks all four buttons for the tutorial, hides pause and two background layers, then starts
    /// step 1 after 2 seconds.
    /// </summary>
    private void LaunchTutorialStepByStep()
    {

		btnRight.IsLockedForTuto = btnLeft.IsLockedForTuto = btnDown.IsLockedForTuto = btnUp.IsLockedForTuto = true;
		btnPause.SetActive(false);
        // Background
        BackgroundController background = GameObject.Find("game_background").GetComponent<BackgroundController>();
        background.background1_1.SetActive(false);
        background.background1_2.SetActive(false);

		Invoke("TutorialStep1", 2f);
	}

	/// <summary>
	/// Odd steps spawn a scripted item and schedule the next step. Even steps, and 9 to 13, freeze
	/// time and open one button. The pending Invoke then waits for the matching press, which
	/// restores time scale.
	/// </summary>
	private void TutorialStep1()
	{

		_tutorialStep = 1;

        int position = -1;

		GameObject item = Instantiate(prefabItemPanda);
		item.transform.SetParent(itemsContainer.transform);
        item.transform.localScale = new Vector3(position * item.transform.localScale.x, item.transform.localScale.y, 1);

		tutorial.Step = _tutorialStep;

		ItemController itemController = item.GetComponent<ItemController>();
        itemController.Initialization(ItemType.Panda, ItemDirection.Horizontal, 0, position, _speedItem);
        _items.Add(itemController);

		Invoke ("TutorialStep2", 1.9f);
    }


	private void TutorialStep2()
	{


		_tutorialStep = 2;
		btnUp.IsLockedForTuto = false;
		// Freezing time stops every Invoke, including the one scheduled next, until JumpClick
		// answers the step. Index 0 is the oldest live item, because Update removes finished ones.
		Time.timeScale = 0;
		tutorial.Step = _tutorialStep;
		(_items[0] as ItemController).IsTutorial = true;

		Invoke ("TutorialStep3", 1.2f);
	}

	private void TutorialStep3()
	{

		_tutorialStep = 3;

		GameObject item = Instantiate(prefabItemCoin);
		item.transform.SetParent(itemsContainer.transform);

		ItemController itemController = item.GetComponent<ItemController>();
		itemController.Initialization(ItemType.Coin, ItemDirection.Vertical, 2, 1, _speedCoin);
		_items.Add(itemController);

		Invoke("TutorialStep4", 1.4f);
    }

	private void TutorialStep4()
	{

		_tutorialStep = 4;
		btnUp.IsLockedForTuto = false;
		Time.timeScale = 0;
		tutorial.Step = _tutorialStep;
		(_items[0] as ItemController).IsTutorial = true;

		Invoke ("TutorialStep5", 1.2f);
	}

	private void TutorialStep5()
	{

		_tutorialStep = 5;

        int position = 1;

        GameObject item = Instantiate(prefabItemPanda);
        item.transform.SetParent(itemsContainer.transform);
        item.transform.localScale = new Vector3(position * item.transform.localScale.x, item.transform.localScale.y, 1);

        ItemController itemController = item.GetComponent<ItemController>();
        itemController.Initialization(ItemType.Panda, ItemDirection.Horizontal, 1, position, _speedItem);
        _items.Add(itemController);

		Invoke ("TutorialStep6", 1.3f);
    }

	/// <summary>
	/// No next step is scheduled here; JumpClick at step 6 schedules step 7 after the press.
	/// </summary>
	private void TutorialStep6()
	{
		_tutorialStep = 6;
		btnUp.IsLockedForTuto = false;
		Time.timeScale = 0;
        tutorial.Step = _tutorialStep;
		(_items[0] as ItemController).IsTutorial = true;
    }

	private void TutorialStep7()
	{

		_tutorialStep = 7;
		btnUp.IsLockedForTuto = false;
		Time.timeScale = 0;
		tutorial.Step = _tutorialStep;
		(_items[0] as ItemController).IsTutorial = true;

		Invoke("TutorialStep8", 1.5f);
    }

	private void TutorialStep8()
	{
        
        _tutorialStep = 8;

		int position = -1;

		GameObject item = Instantiate(prefabItemPanda);
		item.transform.SetParent(itemsContainer.transform);
		item.transform.localScale = new Vector3(position * item.transform.localScale.x, item.transform.localScale.y, 1);

		ItemController itemController = item.GetComponent<ItemController>();
		itemController.Initialization(ItemType.Panda, ItemDirection.Horizontal, 0, position, _speedItem);
		_items.Add(itemController);

        // The coin and the freeze are both due after 0.8 seconds, so the panda and the coin are on
        // screen together when step 9 stops them.
        Invoke("TutorialStep8Bis", 0.8f);
        Invoke("TutorialStep9", 0.8f);
	}

    private void TutorialStep8Bis()
    {
        
		GameObject item = Instantiate(prefabItemCoin);
		item.transform.SetParent(itemsContainer.transform);

		ItemController itemController = item.GetComponent<ItemController>();
        itemController.Initialization(ItemType.Coin, ItemDirection.Vertical, 1, 1, _speedCoin);
		_items.Add(itemController);
    }

	/// <summary>
	/// Stops both live items so they wait during the left-move lesson. LeftClick starts them again
	/// once the required presses are in.
	/// </summary>
	private void TutorialStep9()
	{
		_tutorialStep = 9;
        _tutoCountControl = 0;
        btnLeft.IsLockedForTuto = false;
		Time.timeScale = 0;
		tutorial.Step = _tutorialStep;
        ItemController itemController = _items[0] as ItemController;
        itemController.IsTutorial = true;
        itemController.IsMoving = false;
        itemController = _items[1] as ItemController;
        itemController.IsMoving = false;
    }

	private void TutorialStep10()
	{
		_tutorialStep = 10;
		btnUp.IsLockedForTuto = false;
		Time.timeScale = 0;
		tutorial.Step = _tutorialStep;
		(_items[1] as ItemController).IsTutorial = true;
    }

	private void TutorialStep11()
	{
		_tutorialStep = 11;
		btnUp.IsLockedForTuto = false;
		Time.timeScale = 0;
		tutorial.Step = _tutorialStep;
    }

	private void TutorialStep12()
	{
		_tutorialStep = 12;
        _tutoCountControl = 0;
        btnRight.IsLockedForTuto = false;
		Time.timeScale = 0;
		tutorial.Step = _tutorialStep;
		(_items[0] as ItemController).IsTutorial = true;
    }

	private void TutorialStep13()
	{
		_tutorialStep = 13;
		btnDown.IsLockedForTuto = false;
		Time.timeScale = 0;
		tutorial.Step = _tutorialStep;
		(_items[0] as ItemController).IsTutorial = true;
    }

	/// <summary>
	/// No button is opened at this step. The coroutine alone moves on to step 15 after its wait,
	/// while time scale is 0.
	/// </summary>
	private void TutorialStep14()
	{
		_tutorialStep = 14;
		tutorial.Step = _tutorialStep;
		(_items[0] as ItemController).IsTutorial = true;

		StartCoroutine(TutorialStep15(3f));

		Time.timeScale = 0;
    }



	/// <summary>
	/// Ends the freeze and unlocks every button. It restores the background layers hidden at the
	/// start and finishes the tutorial 2 seconds later.
	/// </summary>
	private IEnumerator TutorialStep15(float time)
	{
		yield return StartCoroutine (Utils.WaitForRealTime (time));

		_tutorialStep = 15;

		Time.timeScale = 1;
		tutorial.Hide();
		tutorial.Step = _tutorialStep;
        btnRight.IsLocked = btnLeft.IsLocked = btnDown.IsLocked = btnUp.IsLocked = false;

        // Background
        BackgroundController background = GameObject.Find("game_background").GetComponent<BackgroundController>();
        background.background1_1.SetActive(true);
        background.background1_2.SetActive(true);

		Invoke ("EndTutorialStep", 2f);


	}

	/// <summary>
	/// Storing 0 under ppKeyTutoStepByStep sends later games straight to the missions pop-up.
	/// DynamicItem starts here because StartRounds(true) left it unscheduled.
	/// </summary>
	private void EndTutorialStep()
	{
		btnPause.SetActive(true);
        _tutorialStep = 0;
        tutorial.Hide();
        PlayerPrefs.SetInt("ppKeyTutoStepByStep", 0);
		Invoke ("DynamicItem", 1.5f);
		Invoke ("HideControls", 3f);
    }



    #endregion

    #region ROUNDS

    /// <summary>
    /// Set by SkipRounds and cleared by StartLoader. It makes StartRounds start from a later round.
    /// </summary>
    bool _isRoundSkip;

    /// <summary>
    /// Available only once the best round for the current mode is at least 5. It charges 50 coins
    /// through EventManager, then follows the same path as PlayMissionsClicked.
    /// </summary>
    public void SkipRounds () {
    	
		if (PlayerPrefs.GetInt ("ppKeyBestRound" + PlayerPrefs.GetInt ("ppKeyCurrentGameModeId")) >= 5) {
			_isRoundSkip = true;
			EventManager.UpdateCoin(-50, true, UpdateCoinType.skipRound);
			HelperGameAnalytics.NewDesignEvent ("game:playGame:" + Constants.gameModes [PlayerPrefs.GetInt ("ppKeyCurrentGameModeId") - 1].modeName + ":skipRound");
			popupMissions.GetComponent<PopupMissions>().ClosePopup(true);
			uiGame.SetActive(true);
			_isPaused = false;
			StartRounds (false);
		}
    }

    /// <summary>
    /// Sets round, threshold and gauge, then starts DynamicItem after 1 second unless this is the
    /// tutorial. A skip picks round 5 for a best round of 5 to 9, round 10 for 10 to 14 and round
    /// 15 from 15 up.
    /// </summary>
    private void StartRounds(bool isTuto)
    {
		if (!_isRoundSkip) {
	        _currentRound = 1;
	        hudRound.text = _currentRound + "";

	        _roundData = GetRoundDatas(_currentRound);

	        _scoreRound = 0;
	        _scoreMaxRound = _roundData.Value.maxScore;
	        hudRoundJauge.fillAmount = (float)_scoreRound / (float)_scoreMaxRound;

	        missionsController.AddValueForMission(7, 1);
	        if (!isTuto) {
		        Invoke("HideControls", 3);
		        Invoke("DynamicItem", 1);
		    }
		} else {
			if (PlayerPrefs.GetInt ("ppKeyBestRound" + PlayerPrefs.GetInt ("ppKeyCurrentGameModeId")) >= 5 && PlayerPrefs.GetInt ("ppKeyBestRound" + PlayerPrefs.GetInt ("ppKeyCurrentGameModeId")) < 10) {

				_currentRound = 5;
		        hudRound.text = _currentRound + "";

		        // Thresholds are cumulative, so the player's score starts at the previous round's
		        // maxScore and the gauge spans the difference. ROUND_4 at 200 and ROUND_5 at 260
		        // give a score of 200 and a gauge of 0 out of 60.
		        _roundData = GetRoundDatas(_currentRound - 1);
		        _player.Score = _roundData.Value.maxScore;

		        _roundData = GetRoundDatas(_currentRound);

		        _scoreRound = 0;
		        _scoreMaxRound = _roundData.Value.maxScore - _player.Score;
		        hudRoundJauge.fillAmount = (float)_scoreRound / (float)_scoreMaxRound;

		        missionsController.AddValueForMission(7, 1);
		        if (!isTuto) {
			        Invoke("HideControls", 3);
			        Invoke("DynamicItem", 1);
			    }
			    StartCoroutine(SkipRoundAnim(1));

			}

	        if (PlayerPrefs.GetInt ("ppKeyBestRound" + PlayerPrefs.GetInt ("ppKeyCurrentGameModeId")) >= 10 && PlayerPrefs.GetInt ("ppKeyBestRound" + PlayerPrefs.GetInt ("ppKeyCurrentGameModeId")) < 15) {

				_currentRound = 10;
		        hudRound.text = _currentRound + "";

		        _roundData = GetRoundDatas(_currentRound - 1);
		        _player.Score = _roundData.Value.maxScore;

		        _roundData = GetRoundDatas(_currentRound);

		        _scoreRound = 0;
		        _scoreMaxRound = _roundData.Value.maxScore - _player.Score;
		        hudRoundJauge.fillAmount = (float)_scoreRound / (float)_scoreMaxRound;

		        missionsController.AddValueForMission(7, 1);
		        if (!isTuto) {
			        Invoke("HideControls", 3);
			        Invoke("DynamicItem", 1);
			    }

			    // The skip level passed here selects the frame range and resume sound in
			    // SkipRoundAnim.
			    StartCoroutine(SkipRoundAnim(2));

			}

	        if (PlayerPrefs.GetInt ("ppKeyBestRound" + PlayerPrefs.GetInt ("ppKeyCurrentGameModeId")) >= 15) {

				_currentRound = 15;
		        hudRound.text = _currentRound + "";

		        _roundData = GetRoundDatas(_currentRound - 1);
		        _player.Score = _roundData.Value.maxScore;

		        _roundData = GetRoundDatas(_currentRound);

		        _scoreRound = 0;
		        _scoreMaxRound = _roundData.Value.maxScore - _player.Score;
		        hudRoundJauge.fillAmount = (float)_scoreRound / (float)_scoreMaxRound;

		        missionsController.AddValueForMission(7, 1);
		        if (!isTuto) {
			        Invoke("HideControls", 3);
			        Invoke("DynamicItem", 1);
			    }

			    StartCoroutine(SkipRoundAnim(3));

			}
		}

		// Reports the start of whichever round play begins in.
		HelperGameAnalytics.NewProgressionEvent(GAProgressionStatus.Start, "round", "round" + _currentRound, string.Empty, 0);
    }

    /// <summary>
    /// Adds to the in-round score only; round changes are decided by DynamicItem from the player's
    /// total score.
    /// </summary>
    public void UpdateScore(int addPoints)
    {
        _scoreRound += addPoints;
        hudRoundJauge.fillAmount = (float)_scoreRound / (float)_scoreMaxRound;
    }

    /// <summary>
    /// Main spawner for normal play. Each call first checks for a round change, then, unless a
    /// round clip or a mode is running, spawns one item chosen by the round's percentages and
    /// schedules its next call. When it skips spawning it schedules nothing, and mode ends or
    /// EndNextRoundAnim restart it.
    /// </summary>
    private void DynamicItem()
    {

        int score = _player.Score;

        // Round thresholds are cumulative totals of player score, not per-round amounts. The gauge
        // therefore uses the difference between this round's and the previous round's maxScore.
        // Round 21 is the last: once reached, its threshold ends no round.
        if (score >= _roundData.Value.maxScore && _currentRound < 21)
        {

            if (_currentRound < 21)
            {
                NextRoundAnim();
                _canInvokeSupport = false;
                CancelInvoke("WarningSupport");
                CancelInvoke("HideSupport");
                CancelInvoke("DisplaySupport");
                ResetSupports();

                CancelInvoke("SpawnMode");

				_randModeDelay = _spawnerModeSeconds[Random.Range(0, _spawnerModeSeconds.Length)];
	            Invoke("SpawnMode", _randModeDelay);
            }
            // Reports the finished round with its duration, then records the current game time as
            // the start of the next one.
            HelperGameAnalytics.NewProgressionEvent(GAProgressionStatus.Complete, "round", "round"+_currentRound, string.Empty, (int)(_gameDuration - _lastGameDuration));
            _lastGameDuration = _gameDuration;
            _currentRound++;
            if (_currentRound > 21) _currentRound = 21;
            HelperGameAnalytics.NewProgressionEvent(GAProgressionStatus.Start, "round", "round" + _currentRound, string.Empty, 0);
            missionsController.AddValueForMission(7, 1);
            // Points beyond the gauge carry over. With _scoreRound 65 of 60, 5 remain; if the next
            // threshold is 330 after 260, the gauge becomes 5 out of 70.
            int restScore = _scoreRound - _scoreMaxRound;
            int oldMaxScoreRound = _roundData.Value.maxScore;

            _roundData = GetRoundDatas(_currentRound);
            _scoreRound = restScore;
            _scoreMaxRound = _roundData.Value.maxScore - oldMaxScoreRound;
            
            hudRoundJauge.fillAmount = (float)_scoreRound / (float)_scoreMaxRound;

        }

        if (!_isNextRoundPlaying && isModeEnded)
        {

            float rand = Random.Range(0f, 1f);
            float percentGood = _roundData.Value.percentItemGood;
            // The percentages are stacked into ranges: 40, 20, 10, 20, 5 and 5 give good below
            // 0.4, bad to 0.6, down to 0.7, coin to 0.9, diamond to 0.95 and bonus to 1.0.
            float percentBad = percentGood + _roundData.Value.percentItemBad;
            float percentDown = percentBad + _roundData.Value.percentItemDown;
            float percentCoin = percentDown + _roundData.Value.percentItemCoin;
            float percentDiamond = percentCoin + _roundData.Value.percentItemDiamond;
            float percentBonus = percentDiamond + _roundData.Value.percentBonus;

            int direction = Random.Range(0, 2);
            int position = Random.Range(0, 2) == 0 ? -1 : 1;
            int coinLine = Random.Range(0, 5);

            if (rand >= 0f && rand < percentGood)
            {

                // Panda Good
                ItemType itemType = ItemType.Panda;
                GameObject item = Instantiate(prefabItemPanda);
                item.transform.SetParent(itemsContainer.transform);
                item.transform.localScale = new Vector3((position > 0 ? 1 : -1) * item.transform.localScale.x, item.transform.localScale.y, 1);

                ItemController itemController = item.GetComponent<ItemController>();
                itemController.Initialization(itemType, ItemDirection.Horizontal, 0, position, _isFurryMode ? 2000 : _roundData.Value.speedItemGood);
                _items.Add(itemController);

                if (_isFurryMode)
                {
                    // Laisser ce Invoke (évite de rallentir au début)
                    Invoke("CreateItem", 0.90f);
                }
                else
                {
                    // Each branch waits its own round delay plus a symmetric jitter before the
                    // next call; the bad and down branches also count toward _createBonus.
                    float delta = Random.Range(-_roundData.Value.deltaDelayItemGood, _roundData.Value.deltaDelayItemGood);
                    Invoke("DynamicItem", _roundData.Value.delayItemGood + delta);
                }

            }
            else if (rand >= percentGood && rand < percentBad)
            {

                // Panda Bad
                ItemType itemType = ItemType.PandaBad;
                GameObject item = Instantiate(prefabItemPandaBad);
                item.transform.SetParent(itemsContainer.transform);
                item.transform.localScale = new Vector3((position > 0 ? 1 : -1) * item.transform.localScale.x, item.transform.localScale.y, 1);

                ItemController itemController = item.GetComponent<ItemController>();
                itemController.Initialization(itemType, ItemDirection.Horizontal, 0, position, _isFurryMode ? 2000 : _roundData.Value.speedItemBad);
                _items.Add(itemController);

                if (_isFurryMode)
                {
                    // Laisser ce Invoke (évite de rallentir au début)
                    Invoke("CreateItem", 0.90f);
                }
                else
                {
					float delta = Random.Range(-_roundData.Value.deltaDelayItemBad, _roundData.Value.deltaDelayItemBad);
                    Invoke("DynamicItem", _roundData.Value.delayItemBad + delta);

					// Nombre d'item créés
					if (++_numItemCreated % int.Parse (config ["NUM_ITEM_TO_CREATE_BONUS"]) == 0) {
						_createBonus = true;
					}
                }

            }
            else if (rand >= percentBad && rand < percentDown)
            {

                // Panda Down
                ItemType itemType = ItemType.PandaDown;
                GameObject item = Instantiate(prefabItemPandaDown);
                item.transform.SetParent(itemsContainer.transform);
                item.transform.localScale = new Vector3((position > 0 ? 1 : -1) * item.transform.localScale.x, item.transform.localScale.y, 1);

                ItemController itemController = item.GetComponent<ItemController>();
                itemController.Initialization(itemType, ItemDirection.Horizontal, 0, position, _isFurryMode ? 2000 : _roundData.Value.speedItemDown);
                _items.Add(itemController);

                if (_isFurryMode)
                {
                    // Laisser ce Invoke (évite de rallentir au début)
                    Invoke("CreateItem", 0.90f);
                }
                else
                {
                    float delta = Random.Range(-_roundData.Value.deltaDelayItemDown, _roundData.Value.deltaDelayItemDown);
                    Invoke("DynamicItem", _roundData.Value.delayItemDown + delta);

					// Nombre d'item créés
					if (++_numItemCreated % int.Parse (config ["NUM_ITEM_TO_CREATE_BONUS"]) == 0) {
						_createBonus = true;
					}
                }

            }
            else if (rand >= percentDown && rand < percentCoin)
            {

                // Coin
				ItemType itemType;
				GameObject item;
				// While the Coin X2 upgrade runs (_changeCoinValueDuration positive) coins are
				// CoinX2, otherwise plain. The same branch order appears in CreateCoin.
				if (_changeCoinValueDuration > 0) {
					itemType = ItemType.CoinX2;
					item = Instantiate (prefabItemCoinX2);
				} else {
					itemType = ItemType.Coin;
					item = Instantiate (prefabItemCoin);
				}
                item.transform.SetParent(itemsContainer.transform);

				// During fever a coin moves at the configured initial speed; otherwise it uses the
				// round's coin speed.
				int speedCoin = _isFeverMode ? int.Parse(config["SPEED_COIN_INITIAL"]) : _roundData.Value.speedItemCoin;
                
                ItemController itemController = item.GetComponent<ItemController>();
                itemController.Initialization(itemType, ItemDirection.Vertical, coinLine, 1, speedCoin);
                _items.Add(itemController);

                if (_isFeverMode)
                {
                    Invoke("CreateCoin", 0.25f);
                }
                else
                {
                    float delta = Random.Range(-_roundData.Value.deltaDelayItemCoin, _roundData.Value.deltaDelayItemCoin);
                    Invoke("DynamicItem", _roundData.Value.delayItemCoin + delta);
                }

				if (_player.isUsingMagnet || isMagnetOnScreen) {
					coins.Add (item);
				}

			}
            else if (rand >= percentCoin && rand < percentDiamond)
            {

                // Diamond
                ItemType itemType = ItemType.Coin2;
                GameObject item = Instantiate(prefabItemCoin2);
                item.transform.SetParent(itemsContainer.transform);

				int speedCoin = _isFeverMode ? int.Parse(config["SPEED_COIN_INITIAL"]) : _roundData.Value.speedItemDiamond;

                ItemController itemController = item.GetComponent<ItemController>();
                itemController.Initialization(itemType, ItemDirection.Vertical, coinLine, 1, speedCoin);
                _items.Add(itemController);

                if (_isFeverMode)
                {
                    Invoke("CreateCoin", 0.25f);
                }
                else
                {
                    float delta = Random.Range(-_roundData.Value.deltaDelayItemDiamond, _roundData.Value.deltaDelayItemDiamond);
                    Invoke("DynamicItem", _roundData.Value.delayItemDiamond + delta);
                }

				if (_player.isUsingMagnet || isMagnetOnScreen) {
					coins.Add (item);
				}

			}
            else if (rand >= percentDiamond && rand < percentBonus)
            {

				// A bonus slot that comes up within 5 seconds of the last shield or magnet spawns
				// nothing and only retries after 1 second.
				if (!_delayedBonus) {
					_delayedBonus = true;
					float bonusRandom = Random.Range (0f, 1f);
					float percentShield = _roundData.Value.percentBonusShield;
					float percentMagnet = percentShield + _roundData.Value.percentBonusMagnet;

	                if (bonusRandom >= 0f && bonusRandom < percentShield)
	                {
	                    GameObject item = Instantiate(prefabItemBonusShield);
	                    item.transform.SetParent(itemsContainer.transform);

	                    ItemController itemController = item.GetComponent<ItemController>();
	                    itemController.Initialization(ItemType.BonusShield, ItemDirection.Vertical, coinLine, 1, _roundData.Value.speedItemCoin);
	                    _items.Add(itemController);

						Invoke("DynamicItem", 1);

						Invoke("DelayedBonusInvoke", 5);

					}
	                else if (bonusRandom >= percentShield && bonusRandom < percentMagnet)
	                {
	                    GameObject item = Instantiate(prefabItemBonusMagnet);
	                    item.transform.SetParent(itemsContainer.transform);

	                    ItemController itemController = item.GetComponent<ItemController>();
	                    itemController.Initialization(ItemType.BonusMagnet, ItemDirection.Vertical, coinLine, 1, _roundData.Value.speedItemCoin);
	                    _items.Add(itemController);

						// Marks the magnet as on screen and adds every coin-type item already in
						// play to the magnet list; CreateCoin and the coin branches add later
						// ones.
						isMagnetOnScreen = true;
						foreach (ItemController itemOnScreen in _items) {
							if (itemOnScreen != null) {
								if (itemOnScreen.ItemType == ItemType.Coin || itemOnScreen.ItemType == ItemType.CoinX2 || itemOnScreen.ItemType == ItemType.Coin2) {
									coins.Add (itemOnScreen.gameObject);
								}
							}
						}

						Invoke("DynamicItem", 1);

						Invoke("DelayedBonusInvoke", 5);

	                } else {

						Invoke("DynamicItem", 1);
					}
				} else {
					Invoke("DynamicItem", 1);
				}

            }
            else
            {
                // Reached when the round's percentages sum below the roll. It logs the roll and
                // retries after 1 second.
                Debug.LogError("ERROR PCT : " + rand);
                Invoke("DynamicItem", 1);
            }

        }

    }
    
	/// <summary>
	/// Ends the 5 second block on bonuses set when a shield or magnet spawned.
	/// </summary>
	private void DelayedBonusInvoke()
    {
		_delayedBonus = false;
    }

    /// <summary>
    /// Plays the round clip from frame 0. _isNextRoundPlaying keeps DynamicItem from spawning until
    /// frame 58 clears it.
    /// </summary>
    private void NextRoundAnim()
    {
        _isNextRoundPlaying = true;
        prebabRound.SetActive(true);
		Singleton<SoundManager>.Instance.PlaySound(soundRound);
        GAFMovieClip clip = prebabRound.GetComponentInChildren<GAFMovieClip>();
        clip.gotoAndPlay(0);
		// The triggers fire at frame 25, which pops the HUD number, and at frame 58, which ends
		// the clip.
		clip.addTrigger((_clip) => AnimPop(_clip), 25);
        clip.addTrigger((_clip) => EndNextRoundAnim(_clip), 58);
    }

	/// <summary>
	/// _currentRound has already been incremented by DynamicItem when this frame fires, so the HUD
	/// shows the new round.
	/// </summary>
	private void AnimPop(GAFInternal.Core.GAFBaseClip clip)
    {
		hudRound.text = _currentRound + "";
		StartCoroutine (PopRound (0.2f, 1));
    }

    /// <summary>
    /// Frame 58 ends the round clip. This resumes spawning and support removal that DynamicItem
    /// cancelled when the round began, but not once ClearEndGame has ended the game (items null)
    /// nor while a game waits paused (the revive pop-up, the next game's start).
    /// </summary>
    private void EndNextRoundAnim(GAFInternal.Core.GAFBaseClip clip)
    {
		// Clears the frame triggers so the next round clip does not fire them twice.
		GAFMovieClip mclip = prebabRound.GetComponentInChildren<GAFMovieClip>();
		mclip.removeAllTriggers();
        _isNextRoundPlaying = false;
        prebabRound.SetActive(false);
        if (_items == null || _isPaused) return;
        Invoke("DynamicItem", 1);
        if (_roundData.Value.canRemoveSupport) Invoke("WarningSupport", 3);
    }

    /// <summary>
    /// Waits 0.1 seconds of scaled time, then plays the clip segment for the skip level with its
    /// matching sound and hides the clip at the segment's end frame.
    /// </summary>
    private IEnumerator SkipRoundAnim(int skip)
    {
		yield return new WaitForSeconds (0.1f);

		prebabRound.SetActive(true);
        uint startFrame = 0, endFrame = 0;
        if (skip == 1)
        {
			Singleton<SoundManager>.Instance.PlaySound(soundResume1);
            startFrame = 59;
            endFrame = 123;
        }
        if (skip == 2)
        {
			Singleton<SoundManager>.Instance.PlaySound(soundResume2);
            startFrame = 124;
            endFrame = 202;
        }
        if (skip == 3)
        {
			Singleton<SoundManager>.Instance.PlaySound(soundResume3);
            startFrame = 203;
            endFrame = 292;
        }
        GAFMovieClip clip = prebabRound.GetComponentInChildren<GAFMovieClip>();
        clip.gotoAndPlay(startFrame);
		clip.addTrigger((_clip) => EndSkipRoundAnim(_clip), endFrame);
	}

	/// <summary>
	/// Clears the segment's trigger and hides the round clip.
	/// </summary>
	private void EndSkipRoundAnim(GAFInternal.Core.GAFBaseClip clip)
    {
		GAFMovieClip mclip = prebabRound.GetComponentInChildren<GAFMovieClip>();
		mclip.removeAllTriggers();
		prebabRound.SetActive(false);
    }

	
    /// <summary>
    /// Parses config entry ROUND_n, eleven fields split by '|' with lists split by ';'. Lists are
    /// ordered good, bad, down, coin and diamond, and the percent list adds a sixth value for
    /// bonus. Integer percents are scaled by 0.01, so "40" becomes 0.4, and flags read false only
    /// for "0".
    /// </summary>
    private RoundData? GetRoundDatas(int roundID)
    {

        if (config.ContainsKey("ROUND_" + roundID))
        {
            string[] strRound = config["ROUND_" + roundID].Split('|');
            int id = int.Parse(strRound[0]);
            int maxScore = int.Parse(strRound[1]);
            int removeSupport = int.Parse(strRound[2]);
            string[] strGetBonus = strRound[3].Split(';');
            string[] strPercentBonus = strRound[4].Split(';');
            string[] strPercentItem = strRound[5].Split(';');
            string[] strSpeedItem = strRound[6].Split(';');
            string[] strDelayItem = strRound[7].Split(';');
            string[] strDeltaDelayItem = strRound[8].Split(';');
            string[] strLines = strRound[9].Split(';');
            string[] strCols = strRound[10].Split(';');
			

			return new RoundData
            {
                roundID = id,
                maxScore = maxScore,
                canRemoveSupport = removeSupport == 0 ? false : true,
                canGetFever = strGetBonus[0] == "0" ? false : true,
                canGetFury = strGetBonus[1] == "0" ? false : true,
                percentBonusShield = int.Parse(strPercentBonus[0]) * 0.01f,
                percentBonusMagnet = int.Parse(strPercentBonus[1]) * 0.01f,
                percentItemGood = int.Parse(strPercentItem[0]) * 0.01f,
                speedItemGood = int.Parse(strSpeedItem[0]),
                delayItemGood = float.Parse(strDelayItem[0]),
                deltaDelayItemGood = float.Parse(strDeltaDelayItem[0]),
                percentItemBad = int.Parse(strPercentItem[1]) * 0.01f,
                speedItemBad = int.Parse(strSpeedItem[1]),
                delayItemBad = float.Parse(strDelayItem[1]),
                deltaDelayItemBad = float.Parse(strDeltaDelayItem[1]),
                percentItemDown = int.Parse(strPercentItem[2]) * 0.01f,
                speedItemDown = int.Parse(strSpeedItem[2]),
                delayItemDown = float.Parse(strDelayItem[2]),
                deltaDelayItemDown = float.Parse(strDeltaDelayItem[2]),
                percentItemCoin = int.Parse(strPercentItem[3]) * 0.01f,
                speedItemCoin = int.Parse(strSpeedItem[3]),
                delayItemCoin = float.Parse(strDelayItem[3]),
                deltaDelayItemCoin = float.Parse(strDeltaDelayItem[3]),
                percentItemDiamond = int.Parse(strPercentItem[4]) * 0.01f,
                speedItemDiamond = int.Parse(strSpeedItem[4]),
                delayItemDiamond = float.Parse(strDelayItem[4]),
                deltaDelayItemDiamond = float.Parse(strDeltaDelayItem[4]),
                percentBonus = int.Parse(strPercentItem[5]) * 0.01f,
                lines = strLines.Select(n => System.Convert.ToInt32(n)).ToArray(),
                cols = strCols.Select(n => System.Convert.ToInt32(n)).ToArray()

            };
        }

        // A missing round entry gives null. Callers read .Value, which throws
        // InvalidOperationException on null, so rounds 1 to 21 all need entries.
        return null;
    }

    /// <summary>
    /// Step 1 runs for 0.2 seconds: it grows the round number to three times its size, spins it
    /// from -180 degrees back to upright and tints it. Step 2 then runs for 0.4 seconds back to
    /// normal size and white.
    /// </summary>
    IEnumerator PopRound(float time, int step)
    {
		GameObject roundObject = hudRound.gameObject;
		Vector3 originalScale = roundObject.transform.localScale;
		Vector3 targetScale = step == 1 ? new Vector3(3, 3, 1) : new Vector3(1, 1, 1);
		Quaternion originalRotation = Quaternion.Euler(0, 0, 0);
		Quaternion targetRotation = step == 1 ? Quaternion.Euler(0,0, -180) : Quaternion.Euler(0, 0, 0);
		Text roundTxt = hudRound.GetComponent<Text>();
		Color originalColor = roundTxt.color;
		Color targetColor = step == 1 ? new Color(0.18f,0.9f,1f,1f) : new Color(1f,1f,1f,1f);
		float originalTime = time;
		while(time > 0.0f)
		{
			time -= Time.deltaTime;
			// time/originalTime falls from 1 to 0, so scale and color move from their original
			// toward their target. Rotation takes its arguments in the other order, so it starts
			// at the target and ends at zero.
			roundObject.transform.localScale = Vector3.Lerp(targetScale, originalScale, time/originalTime);
			roundObject.transform.localRotation = Quaternion.Lerp(originalRotation, targetRotation, time/originalTime);
			roundTxt.color = Color.Lerp(targetColor, originalColor, time/originalTime);
			yield return null;
		}
		// After the loop time is zero or slightly negative, so this wait is about 0.1 seconds:
		// ending at -0.01 waits 0.09 seconds.
		yield return new WaitForSeconds(time + 0.1f);
		if (step == 1)
			StartCoroutine (PopRound (0.4f, 2));
    }

    #endregion
}

/*
 * Runs the missions panel. It builds one MissionController for each mission of the saved group,
 * lays them out and tracks their progress. Once every mission of the group is done, it moves on to
 * the next group and missions level and plays the reward sequence. Progress is kept in PlayerPrefs
 * as three values: the group, the level, and an id:value list covering all missions. A paid click
 * in MissionClicked that finishes the group shows the reward badge. ValidGroupMissions advances
 * the group through NextGroupMissions, and the EndAnimCollect, AnimCloseMissions and
 * AnimCloseCompleted coroutines pay out coins and rebuild the panel for the new group.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System;

public class MissionsController : MonoBehaviour 
{

	#region members

    public Text title;
	public GameObject prefab;
	public CoinsCounterController coinsCounter;
	public GameObject missionsContainer;
	public Text missionsCompleted;
	public Text missionsCost;
    public GameObject popupNoCoin;

	/// <summary>
	/// When true, a click on a mission buys it with coins, and any unfinished non-continuous
	/// mission is reset each time the panel is enabled. The value is also copied into each
	/// MissionController that gets created.
	/// </summary>
	public bool areMissionsUnlockable;

	/// <summary>
	/// The group whose missions are currently built. OnEnable compares it with the saved group to
	/// decide whether to rebuild.
	/// </summary>
	private int _currentGroupID;
	private List<MissionController> _missions;
	/// <summary>
	/// Coins to pay out when the reward sequence closes. The badge sets it to 0, and only a coin
	/// reward sets it to the group reward.
	/// </summary>
	private int _missionsEarningCoins;
    public CanvasGroup canvasGroup;
    public GameObject buttonEarning;

    public GameObject earningCoin;
    public GameObject earningUpgrade;
    public GameObject earningCustomization;
    public GameObject animMissionsEarning;

    public ShopCustomizationController shopCustomizationController;

	/// <summary>
	/// Set once a click has scheduled the completion badge, so later clicks don't schedule it
	/// again. AnimCloseCompleted clears it.
	/// </summary>
	private bool _lock = false;
    /// <summary>
    /// Set by ValidGroupMissions and cleared at the end of EndAnimCollect, so only one collect
    /// sequence runs at a time.
    /// </summary>
    private bool _lockCollect = false;

    public AudioClip soundMissionCompleted;

    #endregion

    #region variables

	private bool _isInitialized = false;
	private HelperTexts _helperTexts;

	#endregion

	#region methods

    public bool IsInitialized
    {
        get {return _isInitialized;}
    }

	////////////////////////////////////////
	// UNITY
	////////////////////////////////////////

    void Awake()
	{ 
        // Initialize runs here so the PlayerPrefs defaults exist and the missions are built before
        // OnEnable, which Unity calls after Awake, reads the saved group.
        Initialize();
	}

	void OnEnable()
	{
		UpdateTexts();

        int groupID = PlayerPrefs.GetInt("ppKeyMissionsGroup");

		// A mismatch means the saved group changed since these missions were built, so they are
		// rebuilt for it. Otherwise the existing missions are only laid out again and their texts
		// refreshed.
		if(_currentGroupID != groupID)
		{
			DestroyCurrentMissions();
			CreateCurrentMissions();
			Positioning();
		}
        else
        {
            Positioning();
            if (_helperTexts) _helperTexts.UpdateAllTexts();
        }

		UpdateMissionsCompleteText();

        // The 200 here matches the cost charged in MissionClicked.
        if (missionsCost) missionsCost.text = Localization.GetTextWithValues("ui.missionsCost", 200);

		if(areMissionsUnlockable)
		{
			CheckContinousMissions();
		}

		// The handler is added on enable and removed in OnDisable. Clicks are therefore handled
		// only while the panel is active, and re-enabling never adds a second handler.
		EventManager.OnClickMissionAction += MissionClicked;
	}

	void OnDisable()
	{
		EventManager.OnClickMissionAction -= MissionClicked;
	}

    #region public methods

    public void Initialize()
    {
        // The flag makes repeat calls do nothing, so calling this public method before Awake
        // doesn't build the missions twice.
        if (!_isInitialized)
        {
            _isInitialized = true;

            // Defaults are written only for missing keys: every mission at 0, group 1, level 1.
            // They must exist before CreateCurrentMissions reads the group.
            if (!PlayerPrefs.HasKey("ppKeyMissionsValues")) { PlayerPrefs.SetString("ppKeyMissionsValues", GetDefaultMissionsValues()); }
            if (!PlayerPrefs.HasKey("ppKeyMissionsGroup")) { PlayerPrefs.SetInt("ppKeyMissionsGroup", 1); }
            if (!PlayerPrefs.HasKey("ppKeyMissionsLevel")) { PlayerPrefs.SetInt("ppKeyMissionsLevel", 1); }

            CreateCurrentMissions();
            Positioning ();
        }
    }

	public void Synchronize()
	{
        foreach (MissionController currentMission in _missions)
        {
            currentMission.Synchronize ();				
        }
	}

	/// <summary>
	/// Builds one "id:0" entry per mission, joined by '#'. For ids 1, 2 and 3 the loop gives
	/// "1:0#2:0#3:0#", and Remove drops the trailing '#' to give "1:0#2:0#3:0".
	/// </summary>
	private string GetDefaultMissionsValues()
	{
		string values = string.Empty;

		foreach(MissionData data in Constants.missions)
		{
			values += data.missionID + ":0#";
		}

		return values.Remove(values.Length - 1);
	}
		
	/// <summary>
	/// Stacks the missions top to bottom as anchor bands running from 5% to 95% of the width, with
	/// a 0.06 gap above, between and below them. With 3 missions each band is (1 - 4 * 0.06) / 3 ≈
	/// 0.253 high, so the bands span 0.94–0.687, 0.627–0.373 and 0.313–0.06.
	/// </summary>
	private void Positioning()
	{
        if (_missions != null)
        {
            int index = _missions.Count - 1;

            float initialPos = 1f;
            float spacing = 0.06f;

            float missionHeight = (1f - ((_missions.Count + 1) * spacing)) / _missions.Count;

            float yPos = 20.0f;

            foreach (MissionController mission in _missions)
            {
                RectTransform rt = mission.GetComponent<RectTransform>();
                rt.anchoredPosition = new Vector3(-158,yPos + (index-- * 50));
                rt.offsetMax = new Vector2(0,0);
                rt.offsetMin = new Vector2(0,0);
                rt.localScale = Vector3.one;

                initialPos -= spacing;
                rt.anchorMax = new Vector2(0.95f, initialPos);
                initialPos -= missionHeight;
                rt.anchorMin = new Vector2(0.05f, initialPos);

                mission.Synchronize ();
            }
        }
	}

	/// <summary>
	/// Instantiates the prefab for each mission whose groupID equals the saved group, in
	/// Constants.missions order. Each description text is registered in HelperTexts at the
	/// mission's index, which has three slots, one per mission of a group. _missions is replaced,
	/// so callers destroy the old list first.
	/// </summary>
	private void CreateCurrentMissions()
	{
		int index = 0;

		if(!_helperTexts) _helperTexts = GetComponent<HelperTexts>();
		_helperTexts.texts = new Text[3];

		_missions = new List<MissionController>();

		_currentGroupID = PlayerPrefs.GetInt("ppKeyMissionsGroup");

		foreach(MissionData data in Constants.missions)
		{
			if(data.groupID == _currentGroupID)
			{
				GameObject obj = Instantiate(prefab) as GameObject;
				obj.transform.SetParent(missionsContainer.transform);
				MissionController mission = obj.GetComponent<MissionController>();
				mission.IsUnlockable = areMissionsUnlockable;
				mission.Mission = data;
                mission.Index = index;
				_missions.Add(mission);
				
                _helperTexts.texts[index] = mission.UITextDescription;

				index ++;
			}
		}

		// Texts are refreshed here only while the object is active. Otherwise the next OnEnable
		// refreshes them.
		if(gameObject.activeSelf) _helperTexts.UpdateAllTexts();
	}
	
	/// <summary>
	/// Sets _missions to null after destroying the objects. Positioning and
	/// AreAllCurrentMissionsCompleted then treat the panel as empty until CreateCurrentMissions
	/// runs again.
	/// </summary>
	private void DestroyCurrentMissions()
	{
        if (_missions != null)
        {
            foreach (MissionController currentMission in _missions)
            {
                Destroy(currentMission.gameObject);
            }
            _missions.Clear();
            _missions = null;
        }
	}

	/// <summary>
	/// Counts the missions of every group, not just the current one, whose saved value reaches
	/// their target. A mission with no saved entry counts as 0. Each entry must hold two integers,
	/// or Int32.Parse throws.
	/// </summary>
	private int GetNumMissionsCompleted()
	{
		int missionsCompleted = 0;

		string values = PlayerPrefs.GetString("ppKeyMissionsValues");
		string[] missions = values.Split('#');

		foreach(MissionData data in Constants.missions)
		{
			int currentValue = 0;
			foreach(string savedMission in missions)
			{
				string[] idAndValue = savedMission.Split(':');
				if(Int32.Parse(idAndValue[0]) == data.missionID) 
				{
					currentValue = Int32.Parse(idAndValue[1]);
					break;
				}
			}
			
			if(currentValue >= data.missionValue) missionsCompleted++;
		}

		return missionsCompleted;
	}

	private void UpdateTexts()
	{
		if(title)
			title.text = Localization.GetText("ui.missionsTitle").ToUpper();
	}

	private void UpdateMissionsCompleteText()
	{
		// Shows completed over total; for example "7/30" when 7 of 30 saved values reach their
		// targets.
		if(missionsCompleted)
			missionsCompleted.text = Localization.GetText("ui.missionsCompleted").ToUpper() + " " + GetNumMissionsCompleted() + "/" + Constants.missions.Length;
	}

	/// <summary>
	/// Rebuilds the panel from the currently saved group and values.
	/// </summary>
	public void ExternalUpdateMissions()
	{
		DestroyCurrentMissions();
		CreateCurrentMissions();
		Positioning();
	}

	#region Specific missions

	public bool[] GetMissionsWinInTheGame()
	{
		// Holds each mission's IsMissionWinInTheGame in list order. The array always has three
		// slots, one per mission of a group.
		bool[] missionsWin = new bool[3]; 

		int index = 0;
		foreach (MissionController mission in _missions) 
		{
			missionsWin[index++] = mission.IsMissionWinInTheGame;
		}

		return missionsWin;
	}

	public void SetMissionsWinInTheGame(bool[] locked)
	{
		// Writes the flags back by list position, so locked needs at least one entry for each
		// built mission.
		int index = 0;

        foreach (MissionController mission in _missions)
		{
			mission.IsMissionWinInTheGame = locked[index++];
		}
	}

	#endregion

	public void AddValueForMission(int missionTypeID, int value)
	{
        foreach (MissionController mission in _missions)
        {
            // Matches on mission type, not mission id, so every current mission of that type gets
            // the value.
            if (mission.Mission.missionTypeID == missionTypeID)
            {
                mission.AddValueMission(value);
            }
        }
	}

	public void UpdateValueForMission(int missionTypeID, int value)
	{
		foreach (MissionController mission in _missions) 
		{
			// Matches the same way as AddValueForMission, but calls UpdateValueMission on each
			// match.
			if(mission.Mission.missionTypeID == missionTypeID)
			{
				mission.UpdateValueMission(value);
			}
		}
	}

    public bool AreAllCurrentMissionsCompleted()
    {
        // Returns false before any missions are built. An empty list counts as all completed.
        if (_missions == null) return false;

        foreach (MissionController mission in _missions)
        {
            if (!mission.IsMissionCompleted())
            {
                return false;
            }
        }
        return true;
    }

	////////////////////////////////////////
	// COMPLETED MISSIONS BADGE
	////////////////////////////////////////

	private IEnumerator DisplayMissionsCompleteBadge(float time)
	{
        // After the delay, shows the reward button and dims the panel to 30% alpha, which
        // EndAnimCollect restores. Both level labels show a preview of the next level (saved level
        // + 1, capped at 99), but it isn't saved; NextGroupMissions saves it. The menu stays
        // locked until AnimCloseCompleted unlocks it.
        yield return StartCoroutine(Utils.WaitForRealTime(time));

        if (buttonEarning)
        {
            buttonEarning.SetActive(true);
            buttonEarning.GetComponentsInChildren<Text>()[0].text = Localization.GetText("ui.missionRewardOpen").ToUpper();
            canvasGroup.alpha = 0.3f;

            // Clears any earlier payout so that a non-coin reward pays nothing.
            _missionsEarningCoins = 0;

            int newMissionsLevel = PlayerPrefs.GetInt("ppKeyMissionsLevel") + 1;
            if (newMissionsLevel > 99) newMissionsLevel = 99;

            earningCoin.SetActive(false);
            earningUpgrade.SetActive (false);
            earningCustomization.SetActive (false);

            buttonEarning.GetComponent<Animator>().SetTrigger("EarningMissionsOpen");

            MissionsLevelController mlc = buttonEarning.GetComponentInChildren<MissionsLevelController>();
            if (mlc != null)
            {
                mlc.UpdateLevelWithValue(newMissionsLevel);
            }
            mlc = GetComponentInChildren<MissionsLevelController>();
            if (mlc != null)
            {
                mlc.UpdateLevelWithValue(newMissionsLevel);
            }

            GameObject myPanel = GameObject.Find("canvas_ui_menu");
            MenuController myPanelScript = myPanel.GetComponent<MenuController>();
            myPanelScript.IsLock = true;
        }
    }

    public bool IsMissionCompletedById(int id)
    {
        // Looks only at the first current mission whose type matches id. Returns false when none
        // match or the missions aren't built.
        if (_missions == null) return false;

        foreach (MissionController mission in _missions)
        {
            MissionData data = mission.Mission;
            if (data.missionTypeID == id)
            {
                return mission.IsMissionCompleted();
            }
        }
        return false;
    }
    #endregion

    #region NEW GROUP
    ///////////////////////////////////////
    // NEW GROUP SCRIPT
    ///////////////////////////////////////

    int NextGroupMissions(bool anim)
    {
        // Advances to the next group and level, saves both, and picks one reward for the new
        // level. Groups hold three missions, so 30 missions give 10 groups. Moving past the last
        // group wraps to 1 and resets every saved value to 0.
        buttonEarning.GetComponentsInChildren<Text>()[0].text = Localization.GetText("ui.missionRewardOpen").ToUpper();

        int oldGroup = _currentGroupID;

        int numMissionGroup = Constants.missions.Length / 3;
        if (++_currentGroupID > numMissionGroup)
        {
            _currentGroupID = 1;
            PlayerPrefs.SetString("ppKeyMissionsValues", GetDefaultMissionsValues());
        }
        PlayerPrefs.SetInt("ppKeyMissionsGroup", _currentGroupID);

        // The level rises by one, capped at 99. Going from 98 to 99 sends the analytics event; 99
        // stays 99 and sends none.
        int newMissionLevel = PlayerPrefs.GetInt("ppKeyMissionsLevel");
        if (++newMissionLevel > 99) 
        {
            newMissionLevel = 99;
        }
        else
        {
            HelperGameAnalytics.NewDesignEvent("missions:level:level" + newMissionLevel, newMissionLevel);
        }
        PlayerPrefs.SetInt("ppKeyMissionsLevel", newMissionLevel);

        //customi
        if (shopCustomizationController != null)
        {
            shopCustomizationController.CheckUnlockCustoByLevel();
        } 

        // The group stays the same only when wrapping lands back on it, as with a single group of
        // three missions. In that case no reward is shown and the collect animation doesn't start.
        if (_currentGroupID != oldGroup)
        {   
            //unlock customization
            bool rewardValid = false;
            // Reward priority is a customization unlocked at exactly this level, else an upgrade
            // unlocked at it, else the coins of the group just completed. Only the first match is
            // shown.
            foreach (CustomizationData custo in Constants.customizations)
            {
                if (custo.unlockData.type == UnlockCustoType.level && custo.unlockData.value == newMissionLevel)
                {
                    earningCoin.SetActive (false);
                    earningUpgrade.SetActive (false);
                    earningCustomization.SetActive (true);

                    Sprite graph = null;
                    // Only these levels have their own icon. For any other matching level, the
                    // image keeps its previous sprite.
                    if (newMissionLevel == 2) {
                        HelperAtlas.instance.AllSprites.TryGetValue ("octopus-ico", out graph);
                        earningCustomization.transform.GetChild (0).GetComponent<Image> ().sprite = graph;
                    }
                    if (newMissionLevel == 10) {
                        HelperAtlas.instance.AllSprites.TryGetValue ("gaz-ico", out graph);
                        earningCustomization.transform.GetChild (0).GetComponent<Image> ().sprite = graph;
                    }
                    if (newMissionLevel == 20) {
                        HelperAtlas.instance.AllSprites.TryGetValue ("imperatus-ico", out graph);
                        earningCustomization.transform.GetChild (0).GetComponent<Image> ().sprite = graph;
                    }
                    if (newMissionLevel == 30) {
                        HelperAtlas.instance.AllSprites.TryGetValue ("bonnet-ico", out graph);
                        earningCustomization.transform.GetChild (0).GetComponent<Image> ().sprite = graph;
                    }
                    if (newMissionLevel == 40) {
                        HelperAtlas.instance.AllSprites.TryGetValue ("bling-ico", out graph);
                        earningCustomization.transform.GetChild (0).GetComponent<Image> ().sprite = graph;
                    }

                    buttonEarning.GetComponentsInChildren<Text>()[0].text = Localization.GetText("ui.missionRewardCustomization").ToUpper();

                    EventManager.MenuNotif("ppKeyMenuShopNotif", true);
                    rewardValid = true;
                    break;
                }
            }
            //unlock upgrade
            if (!rewardValid)
            {
                foreach (UpgradeData upgrade in Constants.upgrades)
                {
                    if (upgrade.unlockLevel == newMissionLevel)
                    {
                        earningCoin.SetActive (false);
                        earningUpgrade.SetActive (true);
                        earningCustomization.SetActive (false);

                        Sprite graph = null;
                        if (newMissionLevel == 5) {
                            HelperAtlas.instance.AllSprites.TryGetValue ("upgrade-icon-2", out graph);
                            earningUpgrade.transform.GetChild (0).GetComponent<Image> ().sprite = graph;
                        }
                        if (newMissionLevel == 15) {
                            HelperAtlas.instance.AllSprites.TryGetValue ("upgrade-icon-6", out graph);
                            earningUpgrade.transform.GetChild (0).GetComponent<Image> ().sprite = graph;
                        }
                        if (newMissionLevel == 25) {
                            HelperAtlas.instance.AllSprites.TryGetValue ("upgrade-icon-3", out graph);
                            earningUpgrade.transform.GetChild (0).GetComponent<Image> ().sprite = graph;
                        }
                        if (newMissionLevel == 35) {
                            HelperAtlas.instance.AllSprites.TryGetValue ("upgrade-icon-4", out graph);
                            earningUpgrade.transform.GetChild (0).GetComponent<Image> ().sprite = graph;
                        }

                        buttonEarning.GetComponentsInChildren<Text>()[0].text = Localization.GetText("ui.missionRewardUpgrade").ToUpper();

                        EventManager.MenuNotif("ppKeyMenuUpgradesNotif", true);

                        rewardValid = true;
                        break;
                    }
                }
            }
            //coins
            if (!rewardValid)
            {
                earningCoin.SetActive (true);
                earningUpgrade.SetActive (false);
                earningCustomization.SetActive (false);

                // The coin reward is the one of the group just completed.
                buttonEarning.GetComponentsInChildren<Text>()[0].text = "+" + Constants.missionsGroupReward[oldGroup];
                buttonEarning.GetComponentsInChildren<Text>()[1].text = Localization.GetText("ui.missionRewardCoin").ToUpper();

                // Only the coin reward sets a non-zero payout, which EndAnimCollect uses to pick
                // the coin animation.
                _missionsEarningCoins = Constants.missionsGroupReward[oldGroup];
                rewardValid = true;
            }

            buttonEarning.GetComponent<Animator>().SetTrigger("EarningMissionsCollect");

            // EndAnimCollect runs 2.2 s after the collect trigger.
            StartCoroutine(EndAnimCollect(2.2f, anim));
        }

        return _currentGroupID;
    }

    IEnumerator EndAnimCollect(float delay, bool anim)
    {
        yield return new WaitForSeconds(delay);

        buttonEarning.GetComponentsInChildren<Text>()[1].text = Localization.GetText("ui.missionRewardOpen").ToUpper();
        buttonEarning.SetActive(false);
        canvasGroup.alpha = 1.0f;

        // A coin reward plays the coin animation, which closes the missions after 3.5 s. Other
        // rewards close after 0.5 s, or after 0.01 s without animation.
        if (_missionsEarningCoins != 0)
        {
            AnimMissionsEarningCoins (anim);
        }
        else
        {
            if (anim) StartCoroutine(AnimCloseMissions(0.5f, anim));
            else StartCoroutine(AnimCloseMissions(0.01f, anim));
        }

        // Clearing this lets ValidGroupMissions start the next collect.
        _lockCollect = false;
    }

    public void CheckContinousMissions()
    {
        // Resets each non-continuous mission below its target through ResetMission. Continuous and
        // finished missions are left as they are.
        foreach (MissionController mission in _missions)
        {
            if (!mission.Mission.isContinuous)
            {
                if (mission.CurrentValue < mission.Mission.missionValue)
                {
                    mission.ResetMission();
                }
            }
        }
    }

    public void ValidGroupMissions(bool anim = true)
    {
        // Runs only when every current mission is done and no collect is in progress.
        if (AreAllCurrentMissionsCompleted() && !_lockCollect)
        {
            _lockCollect = true;

            NextGroupMissions(anim);
        }
    }

    private void MissionClicked(MissionData datas)
    {
        // Buys completion of the clicked mission for 200 coins if the saved balance allows it;
        // finished missions are not charged. Whenever the balance suffices, it also checks whether
        // the group is now complete and, once per sequence, schedules the badge for 0.75 s later.
        if (areMissionsUnlockable)
        {
            int costMission = 200;
            if (PlayerPrefs.GetInt("ppKeyCoins") >= costMission)
            {           
                foreach (MissionController mission in _missions)
                {
                    if (mission.Mission.missionID == datas.missionID)
                    {
                        if (mission.Mission.missionValue > mission.CurrentValue)
                        {
                            EventManager.UpdateCoin(-costMission, true, UpdateCoinType.mission);
                            mission.CompleteMission();
                            UpdateMissionsCompleteText();
                        }
                    }
                }

                if (!_lock)
                {
                    if (AreAllCurrentMissionsCompleted())
                    {
                        StartCoroutine(DisplayMissionsCompleteBadge(0.75f));
                        _lock = true;
                    }
                }
            }
            else
            {
                // With fewer than 200 coins, only the no-coin popup opens.
                popupNoCoin.SetActive(true);
            }
        }
    }

    #endregion

    #region ANIMATIONS
    public void AnimOpenCompleted(bool anim)
    {
        if (_missions != null)
        {
            int index = 0;
            // Opens the missions staggered by 0.1 s each (0, 0.1 and 0.2 s for three), or all at
            // 0.01 s without animation.
            for (index = 0; index < _missions.Count; index++)
            {
                StartCoroutine(_missions[index].AnimOpen(anim?(index * 0.1f):0.01f, anim));
            }

            if (AreAllCurrentMissionsCompleted())
            {
                // GetMissionsWinInTheGame always returns three slots, so this is 2.0 s. With three
                // missions and animation, the badge appears at 0.3 + 2.0 = 2.3 s.
                float timeToOpenEarning = GetMissionsWinInTheGame().Length > 0?2.0f:0.75f;
                StartCoroutine(DisplayMissionsCompleteBadge(anim?(index * 0.1f) + timeToOpenEarning:0.01f));
            }
        }
    }

    public void AnimCompleted()
    {
        if (_missions != null)
        {
            for (int index = 0; index < _missions.Count; index++)
            {
                // Ends every mission's open state almost at once, after 0.0001 s.
                StartCoroutine(_missions[index].EndOpen(0.0001f));
            }
        }
    }


    private void AnimMissionsEarningCoins(bool anim)
    {
        // Plays the coin win animation and sound, then closes the missions after 3.5 s, or after
        // 0.01 s without animation.
        animMissionsEarning.SetActive(true);
        animMissionsEarning.GetComponent<Animator> ().SetTrigger ("WinCoin");
        Singleton<SoundManager>.Instance.PlaySound(soundMissionCompleted);

        if (anim) StartCoroutine(AnimCloseMissions(3.5f, anim));
        else StartCoroutine(AnimCloseMissions(0.01f, anim));
    }

    private void DelayedSound()
    {
        Singleton<SoundManager>.Instance.PlaySound(soundMissionCompleted);
    }


    IEnumerator AnimCloseMissions(float time, bool anim)
    {
        // Pays out _missionsEarningCoins, which is 0 for non-coin rewards. The missions then close
        // with the same stagger as AnimOpenCompleted. AnimCloseCompleted follows after the last
        // one plus 0.3 s, which is 0.6 s for three missions.
        yield return new WaitForSeconds(time);

        animMissionsEarning.SetActive(false);
        EventManager.UpdateCoin(_missionsEarningCoins, true, UpdateCoinType.mission);

        int index = 0;
        for (index = 0; index < _missions.Count; index++)
        {
            StartCoroutine(_missions[index].AnimClose(anim?(index * 0.1f):0.01f, anim));
        }
        StartCoroutine(AnimCloseCompleted(anim?(index * 0.1f) + 0.3f:0.01f, anim));
    }

    IEnumerator AnimCloseCompleted(float time, bool anim)
    {
        yield return new WaitForSeconds(time);

        // Clears the click lock and unlocks the menu that the badge locked, then rebuilds the
        // panel for the newly saved group and opens it.
        _lock = false;

        GameObject myPanel = GameObject.Find("canvas_ui_menu");
        MenuController myPanelScript = myPanel.GetComponent<MenuController>();
        myPanelScript.IsLock = false;

        DestroyCurrentMissions();
        CreateCurrentMissions();

        Positioning();
        AnimOpenCompleted(anim);
    }

	#endregion

	public int? GetMissionValueByID ( int id)
	{
		// Returns the target value of the first current mission whose type matches id, or null
		// when none does.
		foreach (MissionController mission in _missions) 
		{
            MissionData data = mission.Mission;
			if (data.missionTypeID == id)
			{
                return data.missionValue;
			}
		}
		return null;
	}

	#endregion
}

/*
 * Runs the home screen: on enable it writes default preferences for any missing keys, including
 * per-mode score counters, fills the best-score and games-played labels for the selected game
 * mode, and checks for a free reward after one second. Each frame the "tap to play" label pulses
 * in alpha. Tapping starts the game loader and switches the menu to the game view.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

using Supersonic;

public class HomeController : MonoBehaviour {
    public GameObject starterPack;
    public Text bestScore;
    public Text gamesPlayed;
    
    public Text tapToPlay;
    
    /// <summary>
    /// Found in a parent object during Awake; TapToPlayClicked relies on it.
    /// </summary>
    private MenuController _menu;
    
    private float _time;
    
    
    void Awake () {
        Agent.initRewardedVideo(HelperSupersonic.appKey, HelperSupersonic.uniqueUserId);
        
        _menu = GetComponentInParent<MenuController>();

        // check for first launch
        if (PlayerPrefs.GetInt("ppKeyIsFirstLaunch", 1) == 1) {
            PlayerPrefs.SetInt("ppKeyIsFirstLaunch", 0);
        }
    }
    
    void OnEnable () {
        // with default values ?
        if (!PlayerPrefs.HasKey("ppKeyCurrentGameModeId")) PlayerPrefs.SetInt("ppKeyCurrentGameModeId", 1);
        if (!PlayerPrefs.HasKey("ppKeyMusic")) { PlayerPrefs.SetInt("ppKeyMusic", 1); Singleton<SoundManager>.Instance.SetMusicMute(false); }
        if (!PlayerPrefs.HasKey("ppKeySound")) { PlayerPrefs.SetInt("ppKeySound", 1); Singleton<SoundManager>.Instance.SetSoundMute(false); }
        if (!PlayerPrefs.HasKey("ppKeyUpgradesValues")) PlayerPrefs.SetString("ppKeyUpgradesValues", ShopUpgradesController.GetDefaultUpgradesValues());
        if (!PlayerPrefs.HasKey("ppKeyLanguage")) PlayerPrefs.SetString("ppKeyLanguage", SystemLanguage.English.ToString());
        
        // variables ppKeyBestScore, ppKeyLastScore and ppKeyGamesPlayed for each game mode
        foreach (GameModeData gameMode in Constants.gameModes) {
            if (!PlayerPrefs.HasKey("ppKeyBestScore" + gameMode.modeID)) {
                PlayerPrefs.SetInt("ppKeyBestScore" + gameMode.modeID, 0);
            }
            if (!PlayerPrefs.HasKey("ppKeyLastScore" + gameMode.modeID)) {
                PlayerPrefs.SetInt("ppKeyLastScore" + gameMode.modeID, 0);
            }
            if (!PlayerPrefs.HasKey("ppKeyLastRound" + gameMode.modeID)) {
                PlayerPrefs.SetInt("ppKeyLastRound" + gameMode.modeID, 0);
            }
            if (!PlayerPrefs.HasKey("ppKeyLastCoins" + gameMode.modeID)) {
                PlayerPrefs.SetInt("ppKeyLastCoins" + gameMode.modeID, 0);
            }
            if (!PlayerPrefs.HasKey("ppKeyGamesPlayed" + gameMode.modeID)) {
                PlayerPrefs.SetInt("ppKeyGamesPlayed" + gameMode.modeID, 0);
            }
            if (!PlayerPrefs.HasKey("ppKeyBestRound" + gameMode.modeID)) {
                PlayerPrefs.SetInt("ppKeyBestRound" + gameMode.modeID, 0);
            }
        }

        tapToPlay.text = Localization.GetText("ui.homeTapToPlay").ToUpper();
        // The selected mode id is read again to build the key; with mode 1 this shows the values
        // of "ppKeyBestScore1" and "ppKeyBestRound1".
        bestScore.text = Localization.GetText("ui.homeBestScore") + " : " + PlayerPrefs.GetInt("ppKeyBestScore" + PlayerPrefs.GetInt("ppKeyCurrentGameModeId")) + " (" + Localization.GetText("game.round") + " " + PlayerPrefs.GetInt("ppKeyBestRound" + PlayerPrefs.GetInt("ppKeyCurrentGameModeId")) + ")";
        gamesPlayed.text = Localization.GetText("ui.homeGamesPlayed") + " : " + PlayerPrefs.GetInt("ppKeyGamesPlayed" + PlayerPrefs.GetInt("ppKeyCurrentGameModeId"));
       
        // Started on every enable, so each return to the home screen repeats the reward check.
        StartCoroutine(CheckFreeReward(1f));
    }
    
    void Update() {
        _time += 0.015f;
        
        if (_time % 1f == 0) {
            _time = 0;
        }
        
        if (tapToPlay.enabled) {
            // The sine is shifted and halved into the range 0 to 1; at 0.015 per frame, one fade
            // cycle of 2π/6 takes about 70 frames.
            float alpha = (Mathf.Sin(_time * 6) + 1.0f) / 2.0f;
            Color transparentColor = new Color(tapToPlay.color.r, tapToPlay.color.g, tapToPlay.color.b, alpha);
            
            tapToPlay.color = transparentColor;
        }
    }
    
    public void TapToPlayClicked() {
        // The loader is started on the game canvas before the menu switches to it.
        GameObject.Find("canvas_game_2").GetComponent<GameController>().StartLoader();

        _menu.DisplayGame();
    }
    
    // ------------------------------------------------------
    // coroutines
    // ------------------------------------------------------

    private void DisplayStarterPackPopup() {
        if (starterPack != null) {
            starterPack.SetActive(true);
        }
    }
    
    /// <summary>
    /// Waits the given delay before the check, one second when called from OnEnable.
    /// </summary>
    IEnumerator CheckFreeReward(float delay) {
        yield return new WaitForSeconds(delay);

        ShopFreeCoinsController.CheckFreeReward();
    }
}

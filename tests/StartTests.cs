/*
 * Boots the game in its start states and checks the home screen, the loaded config, menu
 * navigation, options and coin updates through the Play helpers and PlayerPrefs. Most tests call
 * Play.Boot and may preset prefs in its beforeStart callback. One test steps GameLoader.LoadGame
 * by hand to show that the menu waits for both the config and billing. The ButtonImage extension
 * gives the options test a short way to read a button's sprite.
 */
using System.Collections;
using GameAnalyticsSDK;
using PlayFab;
using TuneSDK;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void OfflineStartLoadsTheDefaultConfigAndShowsTheHome()
    {
        Play.Boot();

        // Offline, the default config gives 3 games before the starter pack. The online test reads
        // 5 from the backend, which is how the source of the config is told apart.
        Assert.Equal("3", GameController.config["GAMES_BEFORE_STARTERPACK"]);
        Assert.True(GameController.config.ContainsKey("ROUND_21"));
        Assert.Equal("TAP TO PLAY", Play.Text("tap_to_play"));
        Assert.Equal("Best score : 0 (Round 0)", Play.Text("best_score"));
        Assert.Equal("Games played : 0", Play.Text("games_played"));
        Assert.Equal("CLASSIC", Play.Text("game_mode(Clone)"));
        // GetInt's default of 1 means this assertion only passes if the first-launch flag was
        // written as 0.
        Assert.Equal(0, PlayerPrefs.GetInt("ppKeyIsFirstLaunch", 1));
        Assert.True(PlayerPrefs.HasKey("ppKeyUpgradesValues"));
        Play.NoScriptException();
    }

    [Fact]
    public void TheExamplesOnlineArgumentTakesTheConfigAndStoreFromTheBackend()
    {
        // Starts through the program entry with the online argument instead of through Play.Boot.
        Program.Start(new[] { "online" });

        Assert.Equal("5", GameController.config["GAMES_BEFORE_STARTERPACK"]);
        Assert.True(StoreItemsManager.instance.isStoreInited);
        Assert.Equal(4, StoreItemsManager.instance.items.Count);
        Assert.True(HelperPlayFab.instance.playfabItems.ContainsKey(HelperPlayFab.instance.starterPackInstance.starterPackId));
        Assert.True(Play.Shown("panel_home"));

        int before = PlayFabTitle.virtualCurrency["CO"];
        // A +30 offerwall and a -10 revive, both passing true, must move the backend balance by
        // the net 20.
        EventManager.UpdateCoin(30, true, UpdateCoinType.offerwall);
        EventManager.UpdateCoin(-10, true, UpdateCoinType.revive);
        Assert.Equal(before + 20, PlayFabTitle.virtualCurrency["CO"]);
        Play.NoScriptException();
    }

    [Fact]
    public void TheLoaderWaitsForBothTheConfigAndTheBilling()
    {
        // Steps one frame so the loader exists, sets its flags and deactivates its object, then
        // drives LoadGame by hand.
        Scenes.Start();
        Host.Step(Program.Frame);
        GameLoader loader = Object.FindObjectOfType<GameLoader>();
        loader.uiCanvasMenu.SetActive(false);
        loader.isConnectedToInternet = true;
        loader.isBillingLoaded = true;
        loader.isConfigPlayFabLoaded = false;
        loader.gameObject.SetActive(false);

        IEnumerator loading = loader.LoadGame();
        // Three steps with billing ready but no config must keep the menu hidden. Once the config
        // flag is set, running the enumerator to its end shows the menu.
        for (int i = 0; i < 3; i++) Assert.True(loading.MoveNext());
        Assert.False(loader.uiCanvasMenu.activeSelf);

        loader.isConfigPlayFabLoaded = true;
        while (loading.MoveNext()) { }
        Assert.True(loader.uiCanvasMenu.activeSelf);
    }

    [Fact]
    public void TheFreeRewardOfASocialLinkIsPaidOnce()
    {
        // A stored like reward of 50 is counted at start, so 200 + 50 = 250. A trip through
        // options must not add it again.
        Play.Boot(beforeStart: () => PlayerPrefs.SetInt("ppKeyFbReward", 50));
        Assert.Equal(250, PlayerPrefs.GetInt("ppKeyCoins"));
        Assert.Equal("250", Play.Text("coins"));

        Play.Tap("bt_options");
        Play.Tap("bt_options_back");
        Play.Wait(1.5f);
        Assert.Equal(250, PlayerPrefs.GetInt("ppKeyCoins"));
        Play.NoScriptException();
    }

    [Fact]
    public void GameModeArrowsStopAtTheEndsAndTheHomeFollowsTheMode()
    {
        // The best score for mode 3 is preset to 42 so the home text can show it once mode 3 is
        // selected.
        Play.Boot(beforeStart: () => PlayerPrefs.SetInt("ppKeyBestScore3", 42));

        // Pressing previous on mode 1 stays at 1, and three presses of next stop at 3. The scroll
        // snap counts from zero, so mode 3 is component 2.
        Play.Tap("bt_mode_previous");
        Assert.Equal(1, PlayerPrefs.GetInt("ppKeyCurrentGameModeId"));
        Play.Tap("bt_mode_next");
        Play.Tap("bt_mode_next");
        Play.Tap("bt_mode_next");
        Assert.Equal(3, PlayerPrefs.GetInt("ppKeyCurrentGameModeId"));
        Assert.Equal(2, Object.FindObjectOfType<HomeGameModeController>().GetComponentInParent<ScrollRectSnap>().GetCurrentComponentId());

        // After a trip through options, the home text must show mode 3's best score of 42.
        Play.Tap("bt_options");
        Play.Tap("bt_options_back");
        Assert.Equal("Best score : 42 (Round 0)", Play.Text("best_score"));
        Play.NoScriptException();
    }

    [Fact]
    public void TheCoinsCounterCountsToTheBalanceAndOpensTheCoinsShop()
    {
        Play.Boot();
        Assert.Equal("200", Play.Text("coins"));

        // The counter animates. At 0.1 s it has not reached 1,200; by 0.6 s it has, and the pref
        // holds 1200.
        EventManager.UpdateCoin(1000, false, UpdateCoinType.offerwall);
        Play.Wait(0.1f);
        Assert.NotEqual("1,200", Play.Text("coins"));
        Play.Wait(0.5f);
        Assert.Equal("1,200", Play.Text("coins"));
        Assert.Equal(1200, PlayerPrefs.GetInt("ppKeyCoins"));

        // Tapping the counter opens the coins page rather than the skins page and logs a shop
        // open.
        Play.Tap("coins_counter");
        Assert.True(Play.Shown("shop_coins"));
        Assert.False(Play.Shown("shop_skins"));
        Assert.Contains(Tune.log, e => e.Contains("OPEN_SHOP"));
        Play.NoScriptException();
    }

    [Fact]
    public void MenuNavigationShowsOneMenuAtATime()
    {
        Play.Boot();

        // Each menu replaces home. Going back from the shop and then opening options must still
        // leave home hidden until options closes.
        Play.Tap("bt_shop");
        Assert.True(Play.Shown("shop_skins"));
        Assert.False(Play.Shown("panel_home"));
        Play.Tap("bt_shop_upgrades");
        Assert.True(Play.Shown("shop_upgrades"));
        Play.Tap("bt_shop_back");
        Play.Tap("bt_options");
        Assert.True(Play.Shown("panel_options"));
        Assert.False(Play.Shown("panel_home"));
        Play.Tap("bt_options_back");
        Assert.True(Play.Shown("panel_home"));
        Play.NoScriptException();
    }

    [Fact]
    public void OptionsToggleAndTheLanguageCyclesThroughEveryText()
    {
        Play.Boot();
        Play.Tap("bt_options");
        Assert.Equal("VERSION : 1.0", Play.Text("version"));

        // Each toggle starts at 1, and one tap writes 0 to its pref. The music button also swaps
        // its sprite.
        Play.Tap("bt_music");
        Assert.Equal(0, PlayerPrefs.GetInt("ppKeyMusic"));
        Assert.Equal("bt-music-off", Object.FindObjectOfType<OptionsController>().btMusic.image().sprite.name);
        Play.Tap("bt_controls");
        Assert.Equal(0, PlayerPrefs.GetInt("ppKeyControls"));
        Play.Tap("bt_tuto");
        Assert.Equal(0, PlayerPrefs.GetInt("ppKeyTutoStepByStep"));

        // The language button alternates between French and English, and every text must follow
        // it, including home after leaving options.
        Play.Tap("bt_lang");
        Assert.Equal("French", PlayerPrefs.GetString("ppKeyLanguage"));
        Assert.Equal("MUSIQUE", Play.Text("bt_music_label"));
        Play.Tap("bt_options_back");
        Assert.Equal("TOUCHEZ POUR JOUER", Play.Text("tap_to_play"));
        Play.Tap("bt_options");
        Play.Tap("bt_lang");
        Assert.Equal("English", PlayerPrefs.GetString("ppKeyLanguage"));
        Assert.Equal("MUSIC", Play.Text("bt_music_label"));
        Play.NoScriptException();
    }

    [Fact]
    public void ResetStartsAgainAsAFirstLaunchWith10000Coins()
    {
        // Non-default prefs and a language change are set first so the reset can be seen to
        // restore them: 10,000 coins, missions group and level 1, music 1 and English texts.
        Play.Boot(beforeStart: () =>
        {
            PlayerPrefs.SetInt("ppKeyMissionsGroup", 3);
            PlayerPrefs.SetInt("ppKeyMissionsLevel", 3);
            PlayerPrefs.SetInt("ppKeyMusic", 0);
            PlayerPrefs.SetInt("ppKeyTutoStepByStep", 0);
        });
        Play.Tap("bt_options");
        Play.Tap("bt_lang");
        Play.Tap("bt_reset");
        Play.Wait(2f);

        Assert.Equal("10,000", Play.Text("coins"));
        Assert.Equal(1, PlayerPrefs.GetInt("ppKeyMissionsGroup"));
        Assert.Equal("1", Play.Text("home_missions_level_value"));
        Assert.Equal(1, PlayerPrefs.GetInt("ppKeyMusic"));
        Assert.Equal("TAP TO PLAY", Play.Text("tap_to_play"));
        // After the reset, a revive spend logs exactly one Tune entry, counted from the log length
        // noted just before.
        int logged = Tune.log.Count;
        EventManager.UpdateCoin(-100, false, UpdateCoinType.revive);
        Assert.Single(Tune.log.GetRange(logged, Tune.log.Count - logged));
        // After 3 s the game has started and shows the tutorial message, since the reset also set
        // the step-by-step tutorial back on.
        Play.Tap("bt_play");
        Play.Wait(3f);
        Assert.True(Object.FindObjectOfType<GameController>().IsStarted);
        Assert.Equal("A panda is coming!", Play.Text("tutorial_message"));
        Play.NoScriptException();
    }

    [Fact]
    public void SwipingTheTutorialPagesReportsTheLastPageOnce()
    {
        Play.Boot();
        Play.Tap("bt_options");

        // The first three left swipes must succeed and reach the coins page. The extra left, right
        // and left swipes move around the end of the pages, yet only one completion event may be
        // logged.
        for (int i = 0; i < 3; i++) Assert.True(Program.Swipe("tuto_panel", "left"));
        Assert.Equal("COLLECT COINS AND BONUSES", Play.Text("tuto_description"));
        Program.Swipe("tuto_panel", "left");
        Program.Swipe("tuto_panel", "right");
        Assert.Equal("STOMP THE PANDAS COMING FROM BELOW", Play.Text("tuto_description"));
        Program.Swipe("tuto_panel", "left");
        Assert.Single(GameAnalytics.events, e => e.Contains("options:tutoCompleted"));
        Play.NoScriptException();
    }

    [Fact]
    public void TapToPlayHandsOverToTheGame()
    {
        Play.Boot();
        // A single tap starts the game at once and shows the HUD and the game loader instead of
        // home.
        Play.Tap("bt_play");

        GameController game = Object.FindObjectOfType<GameController>();
        Assert.True(game.IsStarted);
        Assert.True(Play.Shown("hud"));
        Assert.False(Play.Shown("panel_home"));
        Assert.True(Play.Shown("game_loader"));
        Play.NoScriptException();
    }
}

static class ButtonImage
{
    /// <summary>
    /// Short way to reach a button's Image so a test can read the sprite it shows.
    /// </summary>
    public static UnityEngine.UI.Image image(this UnityEngine.UI.Button button)
    {
        return button.GetComponent<UnityEngine.UI.Image>();
    }
}

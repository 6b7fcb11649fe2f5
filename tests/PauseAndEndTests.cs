/*
 * Plays games through the taps a user makes and checks several screens and rules. It covers
 * pausing, reviving after a loss and the end panel's scores, coins, gift video and sharing. It
 * also covers interstitial and starter-pack pacing, and how the end buttons wait for coins and
 * missions to be collected. Boot clears the tutorial flag before the boot's frames and seeds the
 * random generator with 5 after them. StartGame goes from the home through the loader to the
 * missions pop-up's play, and Lose ends a game and declines any revive. Rewarded videos are
 * simulated by setting Supersonic.Agent.videoAvailable and raising the Supersonic events by hand,
 * and a finally turns videos off again for later tests.
 */
using UnityEngine;
using Xunit;

public class PauseAndEndTests
{
    private static GameController Game()
    {
        return Object.FindObjectOfType<GameController>();
    }

    /// <summary>From the home: the loader, then play from the missions pop-up (no tutorial).</summary>
    private static void StartGame()
    {
        Play.Tap("bt_play");
        Play.Wait(2f);
        Play.Tap("bt_missions_play");
        Play.Wait(1f);
    }

    private static void Boot(System.Action beforeStart = null)
    {
        Play.Boot(beforeStart: () =>
        {
            // Set inside beforeStart so that the flag is in place before the boot's two seconds of
            // frames run.
            PlayerPrefs.SetInt("ppKeyTutoStepByStep", 0);
            beforeStart?.Invoke();
        });
        // Seeded after the boot, so that the games each test plays draw the same random sequence
        // on every run.
        Random.InitState(5);
    }

    /// <summary>The player loses with that score and coins, and declines a revive: the end panel opens.</summary>
    private static void Lose(int score, int coins)
    {
        Game().LoseGame(score, coins);
        // The revive pop-up does not always appear; after two revives, for example, it is not
        // offered. The 0.6 s wait lets the end panel open.
        if (Play.Shown("popup_revive")) Play.Tap("bt_revive_no");
        Play.Wait(0.6f);
    }

    [Fact]
    public void PauseStopsTheGameAndEachButtonLeavesIt()
    {
        Boot();
        StartGame();
        Play.Tap("bt_pause");
        // Pausing freezes time, shows the ad banner, and lists the current missions, here group
        // one's first row.
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Object.FindObjectOfType<HelperAdMob>().IsBannerShown);
        Assert.Equal("CURRENT MISSIONS", Play.Text("pause_current_missions"));
        Assert.Equal("PLAY 3 GAMES", Play.Text("mission_description"));
        // The pause panel's music button saves 0 for music, and its language button switches the
        // saved language to French.
        Play.Tap("bt_pause_music");
        Assert.Equal(0, PlayerPrefs.GetInt("ppKeyMusic"));
        Play.Tap("bt_pause_lang");
        Assert.Equal("FRENCH", PlayerPrefs.GetString("ppKeyLanguage").ToUpper());
        // Resume restores timeScale within a frame and closes the panel, leaving the game started
        // and not paused.
        Play.Tap("bt_resume");
        Play.Wait(0.1f);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Play.Shown("panel_pause"));
        Assert.True(Game().IsStarted && !Game().IsPaused);

        Play.Tap("bt_pause");
        // Replay from the pause closes the pause panel and shows the loader, and two seconds later
        // the missions pop-up appears.
        Play.Tap("bt_pause_replay");
        Play.Wait(0.5f);
        Assert.False(Play.Shown("panel_pause"));
        Assert.True(Play.Shown("game_loader"));
        Play.Wait(2f);
        Assert.True(Play.Shown("popup_missions"));

        Play.Tap("bt_missions_play");
        Play.Tap("bt_pause");
        Play.Tap("bt_pause_home");
        // Home asks for confirmation first. Answering no keeps the pause panel open, while yes, a
        // few lines below, returns to the home, ends the game and restores timeScale to 1.
        Play.Tap("bt_quit_no");
        Play.Wait(0.1f);
        Assert.False(Play.Shown("popup_quit"));
        Assert.True(Play.Shown("panel_pause"));
        Play.Tap("bt_pause_home");
        Play.Tap("bt_quit_yes");
        Play.Wait(0.1f);
        Assert.True(Play.Shown("panel_home"));
        Assert.False(Play.Shown("panel_pause"));
        Assert.True(Game().IsEnded);
        Assert.Equal(1f, Time.timeScale);
        Play.NoScriptException();
    }

    [Fact]
    public void ReviveGoesOnForItsCostOrAfterAVideoAtMostTwice()
    {
        Boot(() => PlayerPrefs.SetInt("ppKeyCoins", 400));
        StartGame();
        // The first revive costs 100 coins. With no video available, the video button cannot be
        // tapped at all.
        Game().LoseGame(10, 3);
        Assert.Equal("CONTINUE FOR 100 COINS", Play.Text("bt_revive_coins_label"));
        Assert.False(Program.Tap("bt_revive_video"));
        // Paying drops the balance from 400 to 300 and the game goes on, neither ended nor paused.
        Play.Tap("bt_revive_coins");
        Assert.Equal(300, PlayerPrefs.GetInt("ppKeyCoins"));
        Assert.False(Play.Shown("popup_revive"));
        Assert.False(Game().IsEnded || Game().IsPaused);

        Supersonic.Agent.videoAvailable = true;
        try
        {
            // The second revive is priced at 250. The video pauses the game until both the
            // rewarded and closed events are raised, and then play resumes with the coins still at
            // 300.
            Game().LoseGame(20, 4);
            Assert.Equal("CONTINUE FOR 250 COINS", Play.Text("bt_revive_coins_label"));
            Play.Tap("bt_revive_video");
            Play.Wait(1f);
            Assert.True(Game().IsPaused);
            SupersonicEvents.RaiseRewardedVideoAdRewarded();
            SupersonicEvents.RaiseRewardedVideoAdClosed();
            Assert.False(Game().IsEnded || Game().IsPaused);
            Assert.Equal(300, PlayerPrefs.GetInt("ppKeyCoins"));

            // After the coin revive and the video revive, a third loss offers no revive and goes
            // straight to the end panel.
            Lose(30, 5);
            Assert.False(Play.Shown("popup_revive"));
            Assert.True(Play.Shown("panel_end"));

            // A video closed before its end is no revive: the game ends.
            Play.Wait(1f);
            Play.Tap("bt_end_replay");
            Play.Wait(2f);
            Play.Tap("bt_missions_play");
            // A new game offers the revive again, this time taken by video.
            Game().LoseGame(40, 6);
            Play.Tap("bt_revive_video");
            SupersonicEvents.RaiseRewardedVideoAdClosed();
            Play.Wait(0.6f);
            Assert.True(Game().IsEnded);
            Assert.True(Play.Shown("panel_end"));
        }
        finally
        {
            Supersonic.Agent.videoAvailable = false;
        }
        Play.NoScriptException();
    }

    [Fact]
    public void NoThanksEndsTheGameWithItsScoreAndCoins()
    {
        Boot(() => PlayerPrefs.SetInt("ppKeyCoins", 100));
        StartGame();
        Game().LoseGame(10, 3);
        // Declining the revive opens the end panel with the score. The 3 coins won are credited
        // only a second later, taking the balance from 100 to 103.
        Play.Tap("bt_revive_no");
        Play.Wait(0.6f);
        Assert.True(Play.Shown("panel_end"));
        Assert.Equal("Score : 10", Play.Text("end_score"));
        Assert.Equal(100, PlayerPrefs.GetInt("ppKeyCoins"));
        Play.Wait(1f);
        Assert.Equal(103, PlayerPrefs.GetInt("ppKeyCoins"));
        Play.NoScriptException();
    }

    [Fact]
    public void TheEndPanelShowsTheScoresCreditsTheCoinsAndCountsTheGame()
    {
        // The best score is seeded at 20, so a score of 21 is a new best and shows the best icon.
        Boot(() => PlayerPrefs.SetInt("ppKeyBestScore1", 20));
        StartGame();
        Lose(21, 7);
        Assert.Equal("Score : 21", Play.Text("end_score"));
        Assert.Equal("Best score : 21", Play.Text("end_best_score"));
        Assert.True(Play.Shown("end_best_icon"));
        // The best round, 1, is saved, and the game is counted as played.
        Assert.Equal(1, PlayerPrefs.GetInt("ppKeyBestRound1"));
        Assert.Equal(1, PlayerPrefs.GetInt("ppKeyGamesPlayed1"));
        // Without an available video, the end panel shows no gift button.
        Assert.False(Play.Shown("bt_end_gift"));
        // The label first shows the old balance of 200. The 7 coins are saved after one second,
        // and the label reaches 207 a second later.
        Assert.Equal("200", Play.Text("coins"));
        Play.Wait(1f);
        Assert.Equal(207, PlayerPrefs.GetInt("ppKeyCoins"));
        Play.Wait(1f);
        Assert.Equal("207", Play.Text("coins"));

        Play.Tap("bt_end_replay");
        Play.Wait(2f);
        Assert.False(Play.Shown("panel_end"));
        Assert.True(Play.Shown("popup_missions"));
        Play.Tap("bt_missions_play");
        // Scoring 21 again equals the best, which keeps the best score but hides the new-best
        // icon.
        Lose(21, 0);
        Assert.Equal("Best score : 21", Play.Text("end_best_score"));
        Assert.False(Play.Shown("end_best_icon"));
        Play.Wait(1f);
        Play.Tap("bt_end_home");
        Play.Wait(0.1f);
        Assert.True(Play.Shown("panel_home"));
        // Back on the home, the games-played text counts both games.
        Assert.Equal("Games played : 2", Play.Text("games_played"));
        Play.NoScriptException();
    }

    [Fact]
    public void TheGiftVideoGives50CoinsWhenItClosesAndShareWaitsForTheCoins()
    {
        Boot();
        StartGame();
        Supersonic.Agent.videoAvailable = true;
        try
        {
            Lose(0, 0);
            HelperSharing.lastShare = null;
            // The first share tap does nothing while the coins are still being credited. The same
            // tap a second later shares the score and a screenshot without a link.
            Play.Tap("bt_end_share");
            Assert.Null(HelperSharing.lastShare);
            Play.Wait(1f);
            Play.Tap("bt_end_share");
            Assert.Equal("share url:False score:True screenshot:True", HelperSharing.lastShare);
            // The gift button hides as soon as it is tapped. Its 50 coins, taking the balance from
            // 200 to 250, arrive only after the video is both rewarded and closed.
            Play.Tap("bt_end_gift");
            Assert.False(Play.Shown("bt_end_gift"));
            Assert.Equal(200, PlayerPrefs.GetInt("ppKeyCoins"));
            SupersonicEvents.RaiseRewardedVideoAdRewarded();
            SupersonicEvents.RaiseRewardedVideoAdClosed();
            Assert.Equal(250, PlayerPrefs.GetInt("ppKeyCoins"));
            Assert.True(Play.Shown("end_earning_coins"));
        }
        finally
        {
            Supersonic.Agent.videoAvailable = false;
        }
        Play.NoScriptException();
    }

    [Fact]
    public void EveryFifthGameShowsAnInterstitialAndTheStarterPackShowsOnce()
    {
        Boot(() =>
        {
            // Three games already played this session, so the loop plays session games 4 to 7.
            PlayerPrefs.SetInt("ppKeyGamesPlayed1", 1);
            PlayerPrefs.SetInt("ppKeyGamesPlayedInSession", 3);
        });
        HelperAdMob adMob = Object.FindObjectOfType<HelperAdMob>();
        for (int game = 4; game <= 7; game++)
        {
            if (game == 4) StartGame();
            else
            {
                Play.Tap("bt_end_replay");
                Play.Wait(2f);
                Play.Tap("bt_missions_play");
            }
            Lose(1, 0);
            Play.Wait(1.5f);
            // interstitialsShown stays 0 after game 4 and is 1 from game 5 on, so exactly one
            // interstitial shows among games 4 to 7, at game 5.
            Assert.Equal(game >= 5 ? 1 : 0, adMob.interstitialsShown);
            // The starter pack appears only after game 6. It is closed there so that the next game
            // starts as usual.
            Assert.Equal(game == 6, Play.Shown("popup_starter_pack"));
            if (game == 6) Play.Tap("bt_starter_pack_close");
        }
        Play.NoScriptException();
    }

    [Fact]
    public void TheEndButtonsWaitForTheCoinsAndForTheMissionsToBeCollected()
    {
        // Row 1 is seeded at 2 of its 3 games and rows 2 and 3 at 20 (full), so the game played
        // here completes group one.
        Boot(() => PlayerPrefs.SetString("ppKeyMissionsValues", "1:2#2:20#3:20"));
        StartGame();
        Lose(1, 0);
        // While the missions badge waits to be collected, the home, replay and shop buttons all
        // leave the end panel open.
        Play.Tap("bt_end_home");
        Play.Wait(2.5f);
        Assert.True(Play.Shown("end_missions_badge"));
        Play.Tap("bt_end_replay");
        Play.Tap("bt_end_shop");
        Assert.True(Play.Shown("panel_end"));

        // Collecting the badge unlocks group one's skin in an unlock pop-up. Its OK button closes
        // both the pop-up and the end panel and opens the shop's skins.
        Play.Tap("end_missions_badge");
        Play.Wait(5f);
        Assert.Equal("NEW SKIN", Play.Text("popup_unlock_title"));
        Play.Tap("bt_unlock_ok");
        Play.Wait(0.5f);
        Assert.True(Play.Shown("shop_skins"));
        Assert.False(Play.Shown("panel_end") || Play.Shown("popup_unlock"));
        Play.NoScriptException();
    }

    [Fact]
    public void TheShopButtonOpensTheSkinsAfterAnUpgradeUnlockLedToTheUpgrades()
    {
        Boot(() =>
        {
            PlayerPrefs.SetInt("ppKeyMissionsGroup", 4);
            PlayerPrefs.SetInt("ppKeyMissionsLevel", 4);
            // Group 4 at level 4 is seeded with values such that the single game played here
            // completes it, bringing the missions badge to the end panel.
            PlayerPrefs.SetString("ppKeyMissionsValues", "10:1#11:100#12:2");
        });
        StartGame();
        Lose(1, 0);
        Play.Wait(2.5f);
        Play.Tap("end_missions_badge");
        Play.Wait(5f);
        Assert.Equal("NEW UPGRADE", Play.Text("popup_unlock_title"));
        Play.Tap("bt_unlock_ok");
        Play.Wait(0.5f);
        // An upgrade unlock opens the shop on its upgrades tab instead of the skins.
        Assert.True(Play.Shown("shop_upgrades"));

        Play.Tap("bt_shop_back");
        StartGame();
        Lose(1, 0);
        Play.Wait(1f);
        // In the next game's end panel, the shop button opens the skins again, not the upgrades
        // tab shown before.
        Play.Tap("bt_end_shop");
        Assert.True(Play.Shown("shop_skins"));
        Assert.False(Play.Shown("shop_upgrades") || Play.Shown("panel_end"));
        Play.NoScriptException();
    }
}

/*
 * Plays the game frame by frame, as a finger would, to check the main game flow. It covers the
 * loader and missions pop-up, lane and jump controls, creatures and coins meeting the player,
 * fever and furry modes, and supports that hide. It also covers the tutorial, the results saved on
 * losing, round thresholds, the coin-doubling upgrade and round skipping. StartPlaying seeds the
 * random generator with 5 and clears the tutorial flag before the boot's frames run. Defend reacts
 * each frame to creatures near the player, and Drop places item prefabs right by the player, so a
 * test chooses exactly what the player meets.
 */
using System.Collections.Generic;
using System.Linq;
using GAF.Core;
using UnityEngine;
using Xunit;

public class PlayTests
{
    private static GameController Game { get { return Object.FindObjectOfType<GameController>(); } }
    private static PlayerController Player { get { return Game.playerObject.GetComponent<PlayerController>(); } }

    /// <summary>Boots seeded with the tutorial done and taps play, then, past the loader, the missions pop-up's play.</summary>
    private static void StartPlaying(System.Action before = null, bool tapPlay = true, float wait = 2f)
    {
        // Everything is set inside beforeStart, so the seed and the flag are in place before the
        // boot's two seconds of frames.
        Play.Boot(beforeStart: () => { Random.InitState(5); PlayerPrefs.SetInt("ppKeyTutoStepByStep", 0); before?.Invoke(); });
        Play.Tap("bt_play");
        Play.Wait(wait);
        // tapPlay false leaves the missions pop-up open, for tests that inspect it or tap skip
        // instead.
        if (tapPlay) Play.Tap("bt_missions_play");
    }

    private static void Press(string control)
    {
        // A press is a down followed by an up, and each half must find the control.
        Assert.True(Program.Press(control, true) && Program.Press(control, false), "nothing to press: " + control);
    }

    /// <summary>Plays as a finger would, for seconds or until done: jumps over a creature coming close, stomps a PandaDown.</summary>
    private static void Defend(float seconds, System.Func<bool> done = null)
    {
        // done is checked before every frame, and each pass advances exactly one Program.Frame, so
        // the loop stops at the first frame where done holds or once the seconds are spent.
        for (float t = 0; t < seconds && (done == null || !done()); t += Program.Frame)
        {
            // Takes a copy of Game.Items so a press cannot change the list being walked. A null
            // Items list gives no items.
            foreach (ItemController item in Game.Items?.Cast<ItemController>().ToList() ?? new List<ItemController>())
            {
                // Types after PandaFurry are coins and bonuses (see the prefab order in Drop), so
                // only the four creatures are defended against.
                if (!item || item.IsFinished || item.ItemType > ItemType.PandaFurry) continue;
                float dx = Mathf.Abs(item.transform.position.x - Player.transform.position.x);
                // A PandaDown within 100 units is stomped, and any other creature within 150 units
                // is jumped if the player is on the ground. The break allows at most one press per
                // frame.
                if (item.ItemType == ItemType.PandaDown && dx < 100f) { Press("bt_down"); break; }
                if (item.ItemType != ItemType.PandaDown && dx < 150f && !Player.IsInAir) { Press("bt_up"); break; }
            }
            Host.Step(Program.Frame);
        }
    }

    /// <summary>Spawns items as the game does, set just short of the player so that they meet in the next frames.</summary>
    private static void Drop(ItemType type, int count = 1)
    {
        GameController g = Game;
        // The array follows ItemType's order, so prefabs[(int)type] picks the right prefab only
        // while the enum keeps Panda, PandaBad, PandaDown and PandaFurry first.
        GameObject[] prefabs = { g.prefabItemPanda, g.prefabItemPandaBad, g.prefabItemPandaDown, g.prefabItemPandaFurry, g.prefabItemCoin,
            g.prefabItemCoin2, g.prefabItemCoinX2, g.prefabItemBonusFever, g.prefabItemBonusFurry, g.prefabItemBonusShield, g.prefabItemBonusMagnet };
        bool creature = type <= ItemType.PandaFurry;
        for (int i = 0; i < count; i++)
        {
            GameObject item = Object.Instantiate(prefabs[(int)type]);
            item.transform.SetParent(g.itemsContainer.transform);
            ItemController controller = item.GetComponent<ItemController>();
            // Creatures move horizontally and other items vertically, both in the player's current
            // lane.
            controller.Initialization(type, creature ? ItemDirection.Horizontal : ItemDirection.Vertical, Player.Lane, -1, 500);
            Vector3 player = Player.transform.position;
            // A creature starts 70 units to the player's left at ground level, and any other item
            // 10 units above the player, so they meet within the next frames.
            item.transform.position = creature ? new Vector3(player.x - 70f, 0f, 0f) : new Vector3(player.x, player.y + 10f, 0f);
            // Added to Game.Items so that Defend and the tests' checks on the item list see it.
            g.Items.Add(controller);
        }
    }

    /// <summary>The support now warning that it will hide, or null.</summary>
    private static GameObject Warned()
    {
        // A support counts as warned while it is active and the last trigger set on its Animator
        // is SupportWarning.
        return Game.supports.FirstOrDefault(s => s.activeSelf && s.GetComponent<Animator>().triggers.LastOrDefault() == "SupportWarning");
    }

    private static void MoveTo(GameObject support)
    {
        // The support's index in Game.supports is taken as its lane, and the player steps one lane
        // per press toward it.
        int lane = System.Array.IndexOf(Game.supports, support);
        while (Player.Lane != lane) Press(Player.Lane < lane ? "bt_right" : "bt_left");
    }

    [Fact]
    public void TapToPlayGoesThroughLoaderAndMissionsThenTheRoundRisesWithTheScore()
    {
        // After a 1 s wait the loader still shows; 0.3 s later it has gone, and the missions
        // pop-up appears 0.7 s after that, pausing the game.
        StartPlaying(tapPlay: false, wait: 1f);
        Assert.True(Play.Shown("game_loader"));
        Play.Wait(0.3f);
        Assert.False(Play.Shown("game_loader"));
        Assert.False(Play.Shown("popup_missions"));
        Play.Wait(0.7f);
        Assert.True(Play.Shown("popup_missions"));
        Assert.True(Game.IsPaused);

        Play.Tap("bt_missions_play");
        Assert.False(Game.IsPaused);
        Assert.Equal("1", Play.Text("hud_round"));
        // Defends for up to 60 s until the HUD reads round 2, and the game must not have ended on
        // the way.
        Defend(60f, () => Play.Text("hud_round") == "2");
        Assert.Equal("2", Play.Text("hud_round"));
        Assert.False(Game.IsEnded);
        Play.NoScriptException();
    }

    [Fact]
    public void ControlsMoveJumpAndStompThePlayer()
    {
        StartPlaying();
        Press("bt_left");
        Assert.Equal(1, Player.Lane);
        for (int i = 0; i < 4; i++) Press("bt_right");
        Assert.Equal(4 * ItemController.LaneWidth, Player.transform.position.x);

        // A tap sets the player at JumpHeight at once, and the player lands within a second.
        Press("bt_up");
        Assert.Equal(PlayerController.JumpHeight, Player.transform.position.y);
        Play.Wait(1f);
        Assert.False(Player.IsInAir);

        // Holding up keeps the player in the air past a second, and releasing it lands the player
        // within 0.1 s.
        Program.Press("bt_up", true);
        Play.Wait(1f);
        Assert.True(Player.IsInAir);
        Program.Press("bt_up", false);
        Play.Wait(0.1f);
        Assert.False(Player.IsInAir);

        // Down while in the air drops the player to y = 0 at once and plays the stomp sequence of
        // its GAF clip.
        Press("bt_up");
        Press("bt_down");
        Assert.False(Player.IsInAir);
        Assert.Equal(0f, Player.transform.position.y);
        GAFMovieClip clip = Player.GetComponentInChildren<GAFMovieClip>();
        Assert.Equal("stomp", clip.sequenceIndexToName(clip.getCurrentSequenceIndex()));
        Play.NoScriptException();
    }

    [Fact]
    public void FeverAndFurryBonusesStartTheirModeWhichEnds()
    {
        StartPlaying();
        // A fever bonus shows its title and background. Three seconds in, every item is Coin or
        // Coin2, and by 12 s after the drop (1 + 3 + 8) the mode has ended.
        Drop(ItemType.BonusFever);
        Defend(1f);
        Assert.True(Play.Shown("fever_title"));
        Assert.True(Play.Shown("mode_background"));
        Defend(3f);
        Assert.All(Game.Items.Cast<ItemController>(), i => Assert.Contains(i.ItemType, new[] { ItemType.Coin, ItemType.Coin2 }));
        Defend(8f);
        Assert.False(Play.Shown("mode_background"));

        // Furry mode sets the furry sprite and spawns PandaFurry creatures, which die on contact.
        // Over FurryModeDuration the score therefore rises, and then the end title shows and the
        // background goes.
        Drop(ItemType.BonusFurry);
        Defend(3f);
        Assert.Equal(Game.rendererModeFurry, Game.modeRenderer.sprite);
        Assert.True(Play.Shown("mode_background"));
        Assert.Contains(Game.Items.Cast<ItemController>(), i => i.ItemType == ItemType.PandaFurry);
        int score = Player.Score;
        Defend(Game.FurryModeDuration);
        Assert.True(Player.Score > score);
        Assert.True(Play.Shown("furry_title_end"));
        Assert.False(Play.Shown("mode_background"));
        Assert.False(Game.IsEnded);
        Play.NoScriptException();
    }

    [Fact]
    public void SupportsWarnHideAndComeBackAndThePlayerOnAHiddenOneFalls()
    {
        // A best round of 5 and 60 coins allow the skip, which costs 50 and, as the skip test
        // shows, starts at round 5 with a score of 70.
        StartPlaying(() => { PlayerPrefs.SetInt("ppKeyBestRound1", 5); PlayerPrefs.SetInt("ppKeyCoins", 60); }, false);
        Play.Tap("bt_missions_skip");
        // Furry creatures score one point each on contact, so dropping 100 minus the score (30
        // after the skip) brings the score to 100, which the HUD shows as round 6.
        Drop(ItemType.PandaFurry, 100 - Player.Score);
        Defend(8f, () => Warned() != null);
        Assert.Equal("6", Play.Text("hud_round"));
        GameObject warned = Warned();
        Assert.NotNull(warned);
        // If the player stands on the warned support, one step left moves it off before the
        // support hides.
        if (Player.transform.position.x == warned.transform.position.x) Press("bt_left");
        // 2.1 s after the warning the support is hidden, and 5 s later it is active again with
        // SupportAppear as its last trigger.
        Defend(2.1f);
        Assert.False(warned.activeSelf);
        Defend(5f);
        Assert.True(warned.activeSelf);
        Assert.Equal("SupportAppear", warned.GetComponent<Animator>().triggers.Last());

        Defend(4f, () => Warned() != null);
        warned = Warned();
        Assert.NotNull(warned);
        // This time the player stands on the warned support. The game is still running when the
        // support hides and ends within the following second.
        MoveTo(warned);
        Defend(2.5f, () => !warned.activeSelf);
        Assert.False(Game.IsEnded);
        Defend(1f, () => Game.IsEnded);
        Assert.True(Game.IsEnded);
        Play.NoScriptException();
    }

    [Fact]
    public void TheFirstGameIsTheTutorialWhichWaitsForEachControlAndSwitchesItselfOff()
    {
        // The tutorial flag is not seeded, so this first play runs the tutorial.
        Play.Boot(beforeStart: () => Random.InitState(5));
        Play.Tap("bt_play");
        HelperTutorial tutorial = Game.tutorial;
        // Each tuple gives the tutorial step, the control it waits for and how many presses it
        // takes; step 9 needs five left presses.
        foreach ((int step, string control, int presses) in new[] { (2, "bt_up", 1), (4, "bt_up", 1), (6, "bt_up", 1), (7, "bt_up", 1),
            (9, "bt_left", 5), (10, "bt_up", 1), (11, "bt_up", 1), (12, "bt_right", 1), (13, "bt_down", 1) })
        {
            // Steps up to 300 frames until the tutorial reaches the step and has frozen time.
            for (int i = 0; i < 300 && !(tutorial.Step == step && Time.timeScale == 0); i++) Host.Step(Program.Frame);
            Assert.Equal(step, tutorial.Step);
            // A second later time is still frozen, the tutorial shows and the pause button is
            // hidden, so the tutorial waits for the control.
            Play.Wait(1f);
            Assert.Equal(0f, Time.timeScale);
            Assert.True(Play.Shown("tutorial"));
            Assert.False(Play.Shown("bt_pause"));
            for (int i = 0; i < presses; i++)
            {
                Assert.Equal(step, tutorial.Step);
                Press(control);
                // After each press, no tutorial item is left in Game.Items.
                Assert.DoesNotContain(Game.Items.Cast<ItemController>(), item => item && item.IsTutorial);
                if (i < presses - 1) Play.Wait(0.6f);
            }
            Assert.False(Play.Shown("tutorial"));
        }
        // Eight seconds after the last step, time runs, the flag is saved as 0 (the read's default
        // is 1, so 0 means it was written), pause is back and items are spawning.
        Play.Wait(8f);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(0, PlayerPrefs.GetInt("ppKeyTutoStepByStep", 1));
        Assert.True(Play.Shown("bt_pause"));
        Assert.False(Play.Shown("tutorial"));
        Assert.NotEmpty(Game.Items);
        Assert.False(Game.IsEnded);
        Play.NoScriptException();
    }

    [Fact]
    public void LosingEndsTheGameOnceWithScoreCoinsAndRoundSavedForTheEndPanel()
    {
        StartPlaying(() => PlayerPrefs.SetInt("ppKeyCoins", 0));
        int coins = 0;
        // Adds up every coin value the game reports through OnAddCoin during this test.
        EventManager.OnAddCoin += value => coins += value;
        // One Coin2 and 25 s of defending must earn both points and coins before the loss.
        Drop(ItemType.Coin2);
        Defend(25f);
        int score = Player.Score;
        string round = Play.Text("hud_round");
        Assert.True(score > 0 && coins > 0);

        // Play.Wait runs frames with no presses, so the player stops dodging and the game ends
        // within 10 s.
        Play.Wait(10f);
        Assert.True(Game.IsEnded);
        Assert.True(Play.Shown("panel_end"));
        // The score, coins and round at the time of the loss are saved under the Last keys, and
        // totalGames counts 1.
        Assert.Equal(score, PlayerPrefs.GetInt("ppKeyLastScore1"));
        Assert.Equal(coins, PlayerPrefs.GetInt("ppKeyLastCoins1"));
        Assert.Equal(round, PlayerPrefs.GetInt("ppKeyLastRound1").ToString());
        Assert.Equal(1, PlayerPrefs.GetInt("totalGames"));
        Play.NoScriptException();
    }

    [Fact]
    public void AGameLostDuringTheRoundClipSpawnsNoMoreAndItsReplayReachesTheMissionsPopup()
    {
        StartPlaying(() => PlayerPrefs.SetInt("ppKeyCoins", 0));
        // Twelve furry kills pass round one's threshold and start the round clip, which the Defend
        // call waits for.
        Drop(ItemType.PandaFurry, 12);
        Defend(4f, () => Play.Shown("round"));
        // A Panda met on the ground during the clip ends the game, and no round clip is left
        // showing.
        Drop(ItemType.Panda);
        Play.Wait(3.5f);
        Assert.True(Game.IsEnded);
        Assert.False(Play.Shown("round"));

        // Replay from that game reaches the missions pop-up with a fresh game that has not ended.
        Play.Tap("bt_end_replay");
        Play.Wait(3f);
        Assert.True(Play.Shown("popup_missions"));
        Assert.False(Game.IsEnded);
        Play.NoScriptException();
    }

    [Theory]
    [InlineData(ItemType.Panda, "ground", "lose")]
    [InlineData(ItemType.Panda, "air", "kill")]
    [InlineData(ItemType.Panda, "stomp", "lose")]
    [InlineData(ItemType.PandaDown, "ground", "lose")]
    [InlineData(ItemType.PandaDown, "air", "lose")]
    [InlineData(ItemType.PandaDown, "stomp", "kill")]
    [InlineData(ItemType.PandaBad, "ground", "lose")]
    [InlineData(ItemType.PandaBad, "air", "pass")]
    [InlineData(ItemType.PandaBad, "stomp", "lose")]
    [InlineData(ItemType.PandaFurry, "ground", "kill")]
    [InlineData(ItemType.PandaFurry, "air", "kill")]
    [InlineData(ItemType.Panda, "shield", "saved")]
    [InlineData(ItemType.PandaBad, "shield", "saved")]
    public void ACreatureMeetingThePlayerDiesKillsOrPasses(ItemType type, string state, string outcome)
    {
        StartPlaying(() => PlayerPrefs.SetInt("ppKeyCoins", 0));
        // The shield is dropped first and taken during the 0.1 s wait, before the creature
        // arrives.
        if (state == "shield") Drop(ItemType.BonusShield);
        Play.Wait(0.1f);
        // The jump or stomp is pressed before the creature is dropped 70 units away, so the player
        // meets it in that state within the 0.15 s.
        if (state == "air") Press("bt_up");
        if (state == "stomp") Press("bt_down");
        Drop(type);
        Play.Wait(0.15f);

        // A kill scores one point, a loss ends the game, and pass or saved do neither.
        Assert.Equal(outcome == "kill" ? 1 : 0, Player.Score);
        Assert.Equal(outcome == "lose", Game.IsEnded);
        if (outcome == "saved")
        {
            // A second later the shield has gone, so the same creature now ends the game.
            Play.Wait(1f);
            Assert.Null(Player.GetComponentInChildren<BonusShieldController>());
            Drop(type);
            Play.Wait(0.15f);
            Assert.True(Game.IsEnded);
        }
        Play.NoScriptException();
    }

    [Theory]
    [InlineData(ItemType.Coin, 1)]
    [InlineData(ItemType.CoinX2, 2)]
    [InlineData(ItemType.Coin2, 7)]
    [InlineData(ItemType.BonusMagnet, 0)]
    public void ATakenCoinPaysItsValueAndAMagnetIsWorn(ItemType type, int coins)
    {
        // With these upgrade values, the test expects a Coin to pay 1, a CoinX2 to pay 2 and a
        // Coin2 to pay 7.
        StartPlaying(() => PlayerPrefs.SetString("ppKeyUpgradesValues", "1:8#2:8#3:7#4:5#5:10#6:0"));
        int taken = 0;
        EventManager.OnAddCoin += value => taken += value;
        Drop(type);
        Play.Wait(0.1f);

        Assert.Equal(coins, taken);
        Assert.Equal(0, Player.Score);
        // Only the magnet sets isUsingMagnet and adds a BonusMagnetController to the player, and
        // no item adds to the score.
        Assert.Equal(type == ItemType.BonusMagnet, Player.isUsingMagnet);
        Assert.Equal(type == ItemType.BonusMagnet, Player.GetComponentInChildren<BonusMagnetController>() != null);
        Play.NoScriptException();
    }

    [Fact]
    public void PointsPastARoundThresholdCarryIntoTheNextRoundsGauge()
    {
        StartPlaying();
        // Twelve points with round one ending at 10 leave 2 carried into round two's 15-point
        // gauge, giving 2/15. Fifteen more make 27, which passes 10 + 15 = 25, so 2 carry into
        // round three's 20-point gauge, giving 2/20.
        Drop(ItemType.PandaFurry, 12);
        Defend(4f, () => Play.Text("hud_round") == "2");
        Assert.Equal("2", Play.Text("hud_round"));
        Assert.Equal(2f / 15f, Game.hudRoundJauge.fillAmount, 3);

        Drop(ItemType.PandaFurry, 15);
        Defend(5f, () => Play.Text("hud_round") == "3");
        Assert.Equal("3", Play.Text("hud_round"));
        Assert.Equal(2f / 20f, Game.hudRoundJauge.fillAmount, 3);
        Play.NoScriptException();
    }

    [Theory]
    [InlineData(0, ItemType.Coin)]
    [InlineData(30, ItemType.CoinX2)]
    [InlineData(-1, ItemType.CoinX2)]
    public void TheCoinX2UpgradeMakesEverySpawnedCoinCountDouble(int coinX2, ItemType expected)
    {
        // Only entry 6 varies: at 0 spawned coins are plain Coin, while at 30 or -1 they are
        // CoinX2.
        StartPlaying(() => PlayerPrefs.SetString("ppKeyUpgradesValues", "1:8#2:8#3:5#4:5#5:10#6:" + coinX2));
        var seen = new HashSet<ItemType>();
        // Records every item type seen and stops as soon as a Coin or a CoinX2 appears.
        System.Func<bool> coinSeen = () =>
        {
            foreach (ItemController item in Game.Items) seen.Add(item.ItemType);
            return seen.Contains(ItemType.Coin) || seen.Contains(ItemType.CoinX2);
        };
        Defend(15f, coinSeen);
        Assert.Contains(expected, seen);

        seen.Clear();
        // Fever mode spawns coins as well, and these too must be only the expected kind.
        Game.LaunchFeverMode();
        Defend(2f, coinSeen);
        Assert.Contains(expected, seen);
        Assert.DoesNotContain(expected == ItemType.Coin ? ItemType.CoinX2 : ItemType.Coin, seen);
        Play.NoScriptException();
    }

    [Theory]
    [InlineData(5, 30, false, 1, 0)]
    [InlineData(5, 60, true, 5, 70)]
    public void SkippingRoundsNeedsFiftyCoinsAndStartsAtTheRoundSkippedTo(int bestRound, int coins, bool skips, int round, int score)
    {
        StartPlaying(() => { PlayerPrefs.SetInt("ppKeyBestRound1", bestRound); PlayerPrefs.SetInt("ppKeyCoins", coins); }, false);
        Assert.True(Play.Shown("bt_missions_skip"));

        // With 60 coins the skip goes through, takes 50 and starts round 5 at a score of 70 with
        // an empty gauge. With 30 the tap fails, and play starts at round 1 with the coins
        // untouched.
        Assert.Equal(skips, Program.Tap("bt_missions_skip"));
        if (!skips) Play.Tap("bt_missions_play");
        Assert.False(Game.IsPaused);
        Assert.Equal(round.ToString(), Play.Text("hud_round"));
        Assert.Equal(score, Player.Score);
        Assert.Equal(0f, Game.hudRoundJauge.fillAmount);
        Assert.Equal(skips ? coins - 50 : coins, PlayerPrefs.GetInt("ppKeyCoins"));
        Play.NoScriptException();
    }
}

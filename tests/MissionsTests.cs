/*
 * Drives the missions list as a user would, with taps and waits, and checks the list's three rows
 * per group and the rows' progress. Rows cost 200 coins each to buy outright, and collecting a
 * finished group pays its reward: a skin, an upgrade or coins. Collecting also moves the group and
 * the level on, and the per-mission values are kept in the ppKeyMissionsValues pref. Every test
 * boots afresh, with PlayerPrefs seeded in beforeStart before the boot's frames run, and ends by
 * asserting that no script threw. The second class checks the missions pop-up shown before a game.
 */
using UnityEngine;
using Xunit;

public class MissionsTests
{
    private static MissionsController HomeList()
    {
        return GameObject.Find("home_missions").GetComponent<MissionsController>();
    }

    /// <summary>Buys the three rows of the home list, then collects the group's reward.</summary>
    private static void CompleteGroup()
    {
        // Rows are found by their clone name plus #1 to #3. Buying all three at 200 each costs
        // 600, which is why the tests that complete a group seed 600 coins.
        for (int row = 1; row <= 3; row++) Play.Tap("mission_row(Clone)#" + row);
        Play.Wait(2f);
        // Tapping the home badge collects the reward of the group the three purchases just
        // completed.
        Play.Tap("home_missions_badge");
    }

    private static void ReopenHome()
    {
        // Leaves the home for the options and comes back, so that the rows are read again only
        // after this round trip.
        Play.Tap("bt_options");
        Play.Tap("bt_options_back");
    }

    [Fact]
    public void TheListShowsTheGroupsRowsProgressAndLevel()
    {
        Play.Boot();

        // 24 is 8 groups of 3 rows, group 8 being the last before the wrap back to group one. A
        // fresh boot starts at group one, level 1, whose first row asks for three games.
        Assert.Equal("MISSIONS COMPLETED 0/24", Play.Text("home_missions_completed"));
        Assert.Equal("PLAY 3 GAMES", Play.Text("mission_description"));
        Assert.Equal("0/3", Play.Text("mission_progress"));
        Assert.Equal("1", Play.Text("home_missions_level_value"));
        Play.NoScriptException();
    }

    [Fact]
    public void ProgressFromPlayMovesTheMatchingRowAndOneGameMissionsRestart()
    {
        // Group 2 is seeded before any frame runs. Its first row counts to 3 and its second to 5.
        Play.Boot(beforeStart: () => PlayerPrefs.SetInt("ppKeyMissionsGroup", 2));
        GameController game = Object.FindObjectOfType<GameController>();

        // Two values are added, but after the home is reopened only one shows: the first row still
        // reads 0/3 while the second reads 1/5.
        game.AddValueForMission(7, 2);
        game.AddValueForMission(8, 1);
        ReopenHome();
        Assert.Equal("0/3", Program.Find<MissionController>()[0].textProgress.text);
        Assert.Equal("1/5", Program.Find<MissionController>()[1].textProgress.text);
        Play.NoScriptException();
    }

    [Fact]
    public void BuyingAMissionTakes200CoinsOrOpensTheNoCoinPopup()
    {
        Play.Boot();
        // With the default balance, buying row 2 fills it to 20/20 and leaves 0 coins, so the
        // default balance is one purchase of 200.
        Play.Tap("mission_row(Clone)#2");
        Assert.Equal("20/20", Program.Find<MissionController>()[1].textProgress.text);
        Assert.Equal(0, PlayerPrefs.GetInt("ppKeyCoins"));

        // With no coins left, tapping row 3 opens popup_no_coin and leaves its progress at 0/20.
        Play.Tap("mission_row(Clone)#3");
        Assert.True(Play.Shown("popup_no_coin"));
        Assert.Equal("0/20", Program.Find<MissionController>()[2].textProgress.text);
        Play.NoScriptException();
    }

    [Fact]
    public void CompletingGroupOneUnlocksTheLevelTwoSkin()
    {
        Play.Boot(beforeStart: () => PlayerPrefs.SetInt("ppKeyCoins", 600));
        CompleteGroup();
        // Collecting the reward plays the pop_level clip on one of the SoundManager's audio
        // sources.
        Assert.Contains(SoundManager.Instance.gameObject.GetComponentsInChildren<AudioSource>(), a => a.clip != null && a.clip.name == "pop_level");
        // Group one's reward moves both the level and the group to 2 and unlocks skin 3. The badge
        // label then reads NEW SKIN.
        Assert.Equal(2, PlayerPrefs.GetInt("ppKeyMissionsLevel"));
        Assert.Equal(2, PlayerPrefs.GetInt("ppKeyMissionsGroup"));
        Assert.True(ShopCustomizationController.IsUnlocked(3));
        Assert.True(Play.Shown("home_missions_earning_skin"));
        Assert.Equal("NEW SKIN", Play.Text("home_missions_badge_label"));

        // Four seconds later the badge has gone and the list shows group two's first row. The 600
        // coins were all spent on the rows, and the skin reward paid none back.
        Play.Wait(4f);
        Assert.False(Play.Shown("home_missions_badge"));
        Assert.Equal("REACH ROUND 3 IN ONE GAME", Play.Text("mission_description"));
        Assert.Equal(0, PlayerPrefs.GetInt("ppKeyCoins"));
        Play.NoScriptException();
    }

    [Fact]
    public void AGroupWithNoSkinOrUpgradePaysItsOwnCoins()
    {
        // Group 2 at level 2 gives neither a skin nor an upgrade, so its reward is
        // missionsGroupReward[2] in coins. The badge shows that amount with a plus sign, and after
        // seven seconds the balance, 0 after the three purchases, equals that reward.
        Play.Boot(beforeStart: () =>
        {
            PlayerPrefs.SetInt("ppKeyMissionsGroup", 2);
            PlayerPrefs.SetInt("ppKeyMissionsLevel", 2);
            PlayerPrefs.SetInt("ppKeyCoins", 600);
        });
        CompleteGroup();

        Assert.Equal("+" + Constants.missionsGroupReward[2], Play.Text("home_missions_badge_label"));
        Play.Wait(7f);
        Assert.Equal(Constants.missionsGroupReward[2], PlayerPrefs.GetInt("ppKeyCoins"));
        Assert.Equal(3, PlayerPrefs.GetInt("ppKeyMissionsGroup"));
        Play.NoScriptException();
    }

    [Fact]
    public void TheLevelFourGroupUnlocksAnUpgradeBeforeCoins()
    {
        // Group 4 at level 4 shows the upgrade earning, and seven seconds later the balance is
        // still 0, so no coins were paid for this group.
        Play.Boot(beforeStart: () =>
        {
            PlayerPrefs.SetInt("ppKeyMissionsGroup", 4);
            PlayerPrefs.SetInt("ppKeyMissionsLevel", 4);
            PlayerPrefs.SetInt("ppKeyCoins", 600);
        });
        CompleteGroup();

        Assert.True(Play.Shown("home_missions_earning_upgrade"));
        Play.Wait(7f);
        Assert.Equal(0, PlayerPrefs.GetInt("ppKeyCoins"));
        Play.NoScriptException();
    }

    [Fact]
    public void TheLastGroupWrapsToGroupOneWithProgressResetAndTheLevelStopsAt99()
    {
        // Group 8 is the last group, so completing it wraps to group 1. The saved values 3 and 5
        // for missions 1 and 2 go back to 0, and the level, already 99, stays at 99.
        Play.Boot(beforeStart: () =>
        {
            PlayerPrefs.SetInt("ppKeyMissionsGroup", 8);
            PlayerPrefs.SetInt("ppKeyMissionsLevel", 99);
            PlayerPrefs.SetInt("ppKeyCoins", 600);
            PlayerPrefs.SetString("ppKeyMissionsValues", "1:3#2:5#3:0");
        });
        CompleteGroup();
        Play.Wait(7f);

        Assert.Equal(1, PlayerPrefs.GetInt("ppKeyMissionsGroup"));
        Assert.Equal(99, PlayerPrefs.GetInt("ppKeyMissionsLevel"));
        // StartsWith is used because entries for other missions may follow the first three.
        Assert.StartsWith("1:0#2:0#3:0", PlayerPrefs.GetString("ppKeyMissionsValues"));
        Assert.Equal("0/3", Play.Text("mission_progress"));
        Play.NoScriptException();
    }

    [Fact]
    public void AGameAfterGroupOneIsCompletedCountsIntoGroupTwo()
    {
        // With the tutorial flag cleared, bt_play leads to the missions pop-up rather than the
        // tutorial.
        Play.Boot(beforeStart: () => { PlayerPrefs.SetInt("ppKeyCoins", 600); PlayerPrefs.SetInt("ppKeyTutoStepByStep", 0); });
        CompleteGroup();
        Play.Wait(4f);
        Play.Tap("bt_play");
        Play.Wait(2f);
        Play.Tap("bt_missions_play");
        // The game is lost with a score and coins of 0. Once the end panel shows, group two's
        // second row reads 1/5, counted from this game.
        Object.FindObjectOfType<GameController>().LoseGame(0, 0);
        Play.Wait(2f);

        Assert.True(Play.Shown("panel_end"));
        Assert.Equal("FINISH 5 GAMES", Program.Find<MissionController>()[1].textDescription.text);
        Assert.Equal("1/5", Program.Find<MissionController>()[1].textProgress.text);
        Play.NoScriptException();
    }

    [Fact]
    public void SavedValuesKeepEveryOtherMission()
    {
        // Values are id:value pairs joined by #. The call with 35 raises entry 1 from 2 to 3,
        // while entry 2 and entry 5 (outside group one's rows 1 to 3) keep their values.
        Play.Boot(beforeStart: () => PlayerPrefs.SetString("ppKeyMissionsValues", "1:2#2:7#5:4"));
        GameController game = Object.FindObjectOfType<GameController>();
        game.AddValueForMission(35, 1);

        Assert.Equal("1:3#2:7#5:4", PlayerPrefs.GetString("ppKeyMissionsValues"));
        Play.NoScriptException();
    }
}

public class MissionsPopupTests
{
    [Fact]
    public void TheMissionsPopupBeforeAGameListsTheCurrentGroup()
    {
        Play.Boot(beforeStart: () => PlayerPrefs.SetInt("ppKeyTutoStepByStep", 0));
        Play.Tap("bt_play");
        Play.Wait(2f);

        Assert.True(Play.Shown("popup_missions"));
        Assert.Equal("MISSIONS COMPLETED 0/24", Play.Text("popup_missions_list_completed"));
        Assert.Equal("1", Play.Text("popup_missions_list_level_value"));
        // The rows container holds one child per mission of the current group, three for group
        // one.
        Assert.Equal(3, GameObject.Find("popup_missions_list_rows").transform.childCount);
        Play.NoScriptException();
    }
}

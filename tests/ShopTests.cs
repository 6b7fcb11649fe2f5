/*
 * Drives the shop screens through the Play helpers, then checks UI texts, PlayerPrefs keys and the
 * logs kept by the store, ad and analytics classes. Each test boots its own session, taps named
 * buttons in a fixed order and waits where an animation or popup has to finish, so the order of
 * taps is part of what is checked. The coin balance is always read back from the same prefs key
 * the game writes. ShopRulesTests holds the cases where money changes hands, switching the billing
 * answers to paid for one test and back in a finally block.
 */
using System.Collections.Generic;
using System.Linq;
using Facebook.Unity;
using GameAnalyticsSDK;
using PlayFab;
using Prime31;
using TuneSDK;
using UnityEngine;
using Xunit;

public class ShopTests
{
    /// <summary>
    /// The tests index this result by position, as packs one to four, so they depend on the order
    /// Program.Find returns.
    /// </summary>
    private static CoinsItemController[] Packs()
    {
        return Program.Find<CoinsItemController>();
    }

    /// <summary>
    /// Reads the balance straight from PlayerPrefs, which is the value the assertions treat as the
    /// real coin count, rather than the animated counter text.
    /// </summary>
    private static int Coins()
    {
        return PlayerPrefs.GetInt("ppKeyCoins");
    }

    [Fact]
    public void CoinPacksAreListedThenPricedByTheStoreAndAnUnpaidTapCreditsNothing()
    {
        Play.Boot();
        Play.Tap("bt_shop");
        Play.Tap("bt_shop_coins");
        // Before the store answers, the price is the pack's own text. After going online the same
        // pack shows a no-break space, so the two spellings tell which source filled the field.
        Assert.Equal("1,99€", Packs()[0].priceValue.text);
        Assert.Equal("-20%", Packs()[1].priceTagValue.text);
        Assert.Equal("BEST BUY", Packs()[1].bestOfferLabel.text);
        Assert.Equal("BEST OFFER", Packs()[2].bestOfferLabel.text);
        Assert.Equal("COINS x2", Packs()[3].coinsValue.text);
        // Tapping pack 1 while offline must show the no-internet popup instead of starting a
        // purchase.
        Play.Tap("coins_pack#1");
        Assert.True(Play.Shown("popup_no_internet"));

        // Reachability is switched mid-test so the next tap starts the store. The loader, the
        // store init and the refreshed texts are all checked after that one tap.
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        Play.Tap("coins_pack#2");
        Assert.True(Play.Shown("store_loader"));
        Assert.True(StoreItemsManager.instance.isStoreInited);
        Assert.Equal("+200", Packs()[0].coinsValue.text);
        Assert.Equal(new[] { "1,99\u00A0€", "4,99\u00A0€", "9,99\u00A0€", "2,99\u00A0€" }, Packs().Select(p => p.priceValue.text));

        // Captures the backend balance so the test can show that an unpaid purchase changes
        // neither the local 200 coins nor the backend currency.
        int playFab = PlayFabTitle.virtualCurrency["CO"];
        Play.Tap("coins_pack#1");
        Play.Wait(1f);
        Assert.Equal(200, Coins());
        Assert.Equal(playFab, PlayFabTitle.virtualCurrency["CO"]);
        Play.NoScriptException();
    }

    [Fact]
    public void TheStarterPackShowsItsOwnPriceBeforeTheStoreAnswers()
    {
        Play.Boot();
        Play.Tap("bt_shop");
        Play.Tap("skin_tile(Clone)#9");
        // The regular space here, against the no-break space in the online test below, shows that
        // this price is the popup's own text and not one from the store.
        Assert.Equal("3,99 €", Play.Text("starter_pack_new_cost"));
        Play.NoScriptException();
    }

    [Fact]
    public void TheStarterPackOpensFromItsSkinWithItsTextsAndAnUnpaidBuyCloses()
    {
        Play.Boot(online: true);
        Play.Tap("bt_shop");
        Play.Tap("skin_tile(Clone)#9");

        Assert.Equal("3,99\u00A0€", Play.Text("starter_pack_new_cost"));
        Assert.Equal("STARTER PACK", Play.Text("starter_pack_title"));
        Assert.Equal("1000 coins", Play.Text("starter_pack_4"));
        Assert.Equal("SPECIAL OFFER", Play.Text("starter_pack_offer"));
        // Without paid answers the buy still closes the popup, but coins stay at the starting 200
        // and the premium flag stays 0.
        Play.Tap("bt_starter_pack_buy");
        Play.Wait(0.5f);
        Assert.False(Play.Shown("popup_starter_pack"));
        Assert.Equal(200, Coins());
        Assert.Equal(0, PlayerPrefs.GetInt("ppKeyIsPremium"));
        Play.NoScriptException();
    }

    [Fact]
    public void FreeCoinsEntriesOpenTheirLinksOnlineAndTheNoInternetPopupOffline()
    {
        Play.Boot(online: true);
        Play.Tap("bt_shop");
        Play.Tap("bt_shop_coins");
        Assert.Equal("free", Play.Text("shop_free_title"));
        Assert.Equal("LIKE US", Play.Text("free_coins_action"));

        // The 1.5 s wait gives time for both links to be opened and the 50-coin like reward to be
        // stored before they are checked.
        Play.Tap("free_coins_item(Clone)#1");
        Play.Wait(1.5f);
        Assert.Equal(new[] { "fb://page/000000000000000", "https://www.facebook.com/samplestudiogames" }, Application.openedURLs);
        Assert.Equal(50, PlayerPrefs.GetInt("ppKeyFbReward"));
        Play.Tap("free_coins_item(Clone)#4");
        Assert.Equal("share url:False score:False screenshot:False", HelperSharing.lastShare);
        Play.Tap("free_coins_item(Clone)#6");
        Assert.Equal("showOfferwall DefaultOfferWall", Supersonic.Agent.log.Last());

        // Only the last tap is made offline, to check that it neither opens anything nor records a
        // reward.
        Application.internetReachability = NetworkReachability.NotReachable;
        Play.Tap("free_coins_item(Clone)#2");
        Assert.True(Play.Shown("popup_no_internet"));
        Assert.Equal(0, PlayerPrefs.GetInt("ppKeyTwitterReward"));
        Play.NoScriptException();
    }

    [Fact]
    public void SkinsShowTheirLocksAndABoughtSkinCanBeWorn()
    {
        // Level 10 and 600 coins are set before start. 600 covers the 500-coin skin once but
        // leaves 100, which is too little for the next skin.
        Play.Boot(beforeStart: () => { PlayerPrefs.SetInt("ppKeyMissionsLevel", 10); PlayerPrefs.SetInt("ppKeyCoins", 600); });
        // Runs the level unlock check directly so the tiles reflect level 10 before the shop
        // opens.
        GameObject.Find("canvas_ui_menu").GetComponent<MenuController>().shopPages[0].GetComponent<ShopCustomizationController>().CheckUnlockCustoByLevel();
        Play.Tap("bt_shop");
        CustomizationItemController[] tiles = Program.Find<CustomizationItemController>();
        Assert.Equal("500", tiles[1].coinValue.text);
        Assert.Equal("LEVEL 20", tiles[5].levelValue.text);
        Assert.True(tiles[4].iconBig.enabled && !tiles[4].panelLevel.activeSelf);
        // The tinted color marks the worn tile. After skin 2 is worn, the check further down
        // expects this tile to be white.
        Assert.Equal(new Color(1f, 0.8f, 0.6f, 1f), tiles[0].GetComponent<UnityEngine.UI.Image>().color);

        // The first tap buys: 600 - 500 = 100 coins, and id 1 is unlocked. The second tap on the
        // same tile wears it, which sets the current id to 1.
        Play.Tap("skin_tile(Clone)#2");
        Assert.Equal(100, Coins());
        Assert.True(ShopCustomizationController.IsUnlocked(1));
        Play.Wait(1.5f);
        Assert.False(tiles[1].GetComponent<Animator>().enabled);
        Play.Tap("skin_tile(Clone)#2");
        Assert.Equal(1, PlayerPrefs.GetInt("ppKeyCurrentCustomizationId"));
        Assert.Equal(new Color(1f, 1f, 1f, 1f), tiles[0].GetComponent<UnityEngine.UI.Image>().color);

        // Tile 3 costs more than the remaining 100, so the no-coin popup shows and nothing else
        // changes.
        Play.Tap("skin_tile(Clone)#3");
        Assert.True(Play.Shown("popup_no_coin"));
        Assert.False(ShopCustomizationController.IsUnlocked(2));
        Assert.Equal(100, Coins());

        Assert.False(tiles[0].panelCoin.activeSelf);
        // Tile 1 has no coin panel, so wearing it costs nothing; the balance stays 100 and the
        // current id goes back to 0.
        Play.Tap("skin_tile(Clone)#1");
        Assert.Equal(0, PlayerPrefs.GetInt("ppKeyCurrentCustomizationId"));
        Assert.Equal(100, Coins());
        Play.NoScriptException();
    }

    [Fact]
    public void TheUpgradesPageListsEachUpgradeLockedUntilItsLevel()
    {
        // An active level panel marks a locked row. At level 5 the third, fourth and sixth rows
        // show one, and raising the level to 15 clears the sixth.
        Play.Boot(beforeStart: () => PlayerPrefs.SetInt("ppKeyMissionsLevel", 5));
        Play.Tap("bt_shop");
        Play.Tap("bt_shop_upgrades");
        UpgradeItemController[] rows = Program.Find<UpgradeItemController>();
        Assert.Equal(new[] { "FEVER MODE", "FURRY MODE", "DIAMOND POINT", "HIDE SUPPORT", "MAGNET", "COIN X2" }, rows.Select(r => r.nameValue.text));
        Assert.Equal(new[] { "8", "8", "5", "5", "10", "0" }, rows.Select(r => r.upgradeValue.text));
        Assert.Equal("upgrade-icon-3", rows[2].icon.sprite.name);
        Assert.Equal(new[] { false, false, true, true, false, true }, rows.Select(r => r.panelLevel.activeSelf));
        Assert.Equal("LEVEL 15", rows[5].levelValue.text);

        // After the level is raised, the page is left and reopened so the rows are read again with
        // the new value.
        PlayerPrefs.SetInt("ppKeyMissionsLevel", 15);
        Play.Tap("bt_shop_skins");
        Play.Tap("bt_shop_upgrades");
        Assert.False(rows[5].panelLevel.activeSelf);
        Play.NoScriptException();
    }

    [Fact]
    public void TheNoCoinPopupLeadsToTheCoinsPackOrAVideoAndTheNoInternetPopupCloses()
    {
        Play.Boot();
        Play.Tap("bt_shop");
        // With the starting 200 coins the 500-coin skin is out of reach, so each tap on tile 2
        // opens the no-coin popup.
        Play.Tap("skin_tile(Clone)#2");
        Play.Tap("bt_no_coin_later");
        Play.Wait(0.5f);
        Assert.False(Play.Shown("popup_no_coin"));

        Play.Tap("skin_tile(Clone)#2");
        // With no video available, the video button closes the popup and the last log entry is a
        // rewarded-video init.
        Play.Tap("bt_no_coin_video");
        Play.Wait(0.5f);
        Assert.False(Play.Shown("popup_no_coin"));
        Assert.StartsWith("initRewardedVideo", Supersonic.Agent.log.Last());
        // The finally resets the availability flag so later tests see no ready video, even if an
        // assertion fails.
        try
        {
            Supersonic.Agent.videoAvailable = true;
            Play.Tap("skin_tile(Clone)#2");
            Play.Tap("bt_no_coin_video");
            Assert.Equal("showRewardedVideo No_Coins", Supersonic.Agent.log.Last());
            // Closing without a reward event keeps coins at 200 and leaves the popup up. The
            // reward event plus a close afterward adds 50, giving 250.
            SupersonicEvents.RaiseRewardedVideoAdClosed();
            Assert.Equal(200, Coins());
            Assert.True(Play.Shown("popup_no_coin"));
            Play.Tap("bt_no_coin_video");
        }
        finally
        {
            Supersonic.Agent.videoAvailable = false;
        }
        SupersonicEvents.RaiseRewardedVideoAdRewarded();
        SupersonicEvents.RaiseRewardedVideoAdClosed();
        Play.Wait(0.5f);
        Assert.Equal(250, Coins());
        Assert.False(Play.Shown("popup_no_coin"));

        Play.Tap("skin_tile(Clone)#2");
        // The buy button moves to the coins shop. Because this boot is offline, the no-internet
        // popup appears and its OK button closes it.
        Play.Tap("bt_no_coin_buy");
        Assert.True(Play.Shown("shop_coins"));
        Assert.Equal("NO INTERNET", Play.Text("no_internet_title"));
        Play.Tap("bt_no_internet_ok");
        Play.Wait(0.5f);
        Assert.False(Play.Shown("popup_no_internet"));
        Play.NoScriptException();
    }

    [Fact]
    public void SessionsShopVisitsAndSpentCreditsReachTheAnalytics()
    {
        int before = 0;
        // This callback runs before start. Clearing the package name and noting the log length
        // lets the session line be picked from this boot only, and 500 coins pay exactly for skin
        // 2.
        Play.Boot(online: true, beforeStart: () => { Tune.packageName = null; before = Tune.log.Count; PlayerPrefs.SetInt("ppKeyCoins", 500); });
        Assert.Equal("session com.example.tanoojump", Tune.log.Skip(before).First(e => e.StartsWith("session")));
        Assert.Equal("event LOGIN", Tune.log.Last());
        Play.Tap("bt_shop");
        Assert.Equal("event OPEN_SHOP", Tune.log.Last());
        Play.Tap("skin_tile(Clone)#2");
        // One 500-coin purchase must reach all three analytics logs with the same amount and
        // content type.
        Assert.Equal("event SPENT_CREDITS quantity=500 contentType=customization", Tune.log.Last());
        Assert.Equal("event fb_mobile_spent_credits 500 fb_content_type=customization", FB.events.Last());
        Assert.Contains("resource Sink coins 500 customization id", GameAnalytics.events);
        Play.NoScriptException();
    }

    [Fact]
    public void TheRateDialogIsShownInTheSavedLanguage()
    {
        Play.Boot(beforeStart: () => PlayerPrefs.SetString("ppKeyLanguage", "French"));
        // Counts the dialogs shown beforehand so the assertion checks exactly one more, whatever
        // earlier tests left behind.
        int shown = NPBinding.Utility.RateMyApp.dialogsShown;

        Object.FindObjectOfType<Rating>().AskToRateIfWeCan();
        Assert.Equal(shown + 1, NPBinding.Utility.RateMyApp.dialogsShown);
        Assert.Equal(Localization.GetText("dialog.rateTitle"), NPBinding.Utility.RateMyApp.title);
        // The title must be the localized text for the saved language, not the English string.
        Assert.NotEqual("Rate the game", NPBinding.Utility.RateMyApp.title);
        Play.NoScriptException();
    }
}

/// <summary>
/// Cases where coins are really paid or credited, each checking that a credit lands exactly once.
/// </summary>
public class ShopRulesTests
{
    [Fact]
    public void PaidPurchasesCreditOnceTheDoublerAndTheStarterPackGiveTheirs()
    {
        try
        {
            // Paid answers are switched on for this test only. The finally switches them off so
            // other tests still see unpaid purchases.
            GoogleIAB.testAnswersPaid = true;
            Play.Boot(online: true);
            int playFab = PlayFabTitle.virtualCurrency["CO"];
            Play.Tap("bt_shop");
            Play.Tap("bt_shop_coins");
            Play.Tap("coins_pack#1");
            Play.Wait(1f);
            // Paying for pack 1 adds 200 to the starting 200, and the backend balance rises by the
            // same 200.
            Assert.Equal(400, PlayerPrefs.GetInt("ppKeyCoins"));
            Assert.Equal(playFab + 200, PlayFabTitle.virtualCurrency["CO"]);
            Assert.Contains(GameAnalytics.events, e => e.StartsWith("business") && e.Contains("CoinsPack com.privavel.tanoo.coinspack1full store"));
            Assert.StartsWith("event PURCHASE", Tune.log.Last());
            Assert.StartsWith("purchase 1.99 EUR", FB.events.Last());

            // Pack 4 stores a coins doubler of 2 before the starter pack is bought.
            Play.Tap("coins_pack#4");
            Assert.Equal(2, PlayerPrefs.GetInt("ppKeyCoinsDoubler"));
            Play.Tap("bt_shop_skins");
            Play.Tap("skin_tile(Clone)#9");
            Play.Tap("bt_starter_pack_buy");
            Play.Wait(1f);
            // 1400 is the 400 held before plus the 1000 coins the starter pack lists. The pack
            // also sets premium and unlocks skin id 8, which is the ninth tile tapped.
            Assert.Equal(1400, PlayerPrefs.GetInt("ppKeyCoins"));
            Assert.Equal(1, PlayerPrefs.GetInt("ppKeyIsPremium"));
            Assert.True(ShopCustomizationController.IsUnlocked(8));
            Assert.Contains(GameAnalytics.events, e => e.Contains("StarterPack com.privavel.tanoo.starterpack1"));
        }
        finally
        {
            GoogleIAB.testAnswersPaid = false;
        }
        Play.NoScriptException();
    }

    [Fact]
    public void AFreeCoinsRewardAndAnOfferwallCreditArePaidOnce()
    {
        Play.Boot(online: true);
        Play.Tap("bt_shop");
        Play.Tap("bt_shop_coins");
        // The same free item is tapped twice and a 30-credit offerwall event is raised. The end
        // balance of 280 is the starting 200, one 50 reward and the 30 credits, not two rewards.
        Play.Tap("free_coins_item(Clone)#2");
        Play.Tap("free_coins_item(Clone)#2");
        SupersonicEvents.RaiseOfferwallAdCredited(new Dictionary<string, object> { { "credits", 30 }, { "totalCredits", 30 } });
        Play.Tap("bt_shop_back");
        Play.Wait(1.5f);
        Assert.Equal(280, PlayerPrefs.GetInt("ppKeyCoins"));

        // Leaving home and coming back must not pay any reward again, so the balance stays 280.
        Play.Tap("bt_options");
        Play.Tap("bt_options_back");
        Play.Wait(1.5f);
        Assert.Equal(280, PlayerPrefs.GetInt("ppKeyCoins"));
        Play.NoScriptException();
    }
}

/*
 * Builds the intro scene and the game scene in code for the host, creating each object under the
 * name the scripts look it up by and filling the scripts' inspector fields. Start clears the host,
 * static delegate fields and the static config, then registers the two builders and loads scene 0;
 * scene 1 is built only once something loads it. BuildGame creates the SDK helpers, the hidden
 * menu and game canvases and the loader, then calls the other builders in a fixed order. That
 * order matters because later builders read what earlier ones stored, such as the menu's home
 * panel, the coins counter and the starter pack.
 */
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The host's part: builds scene 0 (the intro, StartVideo) and scene 1 (the loader, the menus and
/// the game) in code, with the objects the scripts look up by name and their inspector fields wired.
/// </summary>
public static partial class Scenes
{
    /// <summary>A new run, as a fresh start of the app: no saved values, no listeners left from an earlier run.</summary>
    public static void Start()
    {
        // Host.Reset runs first, so a second Start in the same process begins with none of the
        // objects or values of the run before.
        Host.Reset();
        // Every type in the game's assembly is scanned, and each static field holding a delegate
        // (a static event or callback) is set to null. Handlers subscribed by objects of an
        // earlier run would otherwise still fire in this one.
        foreach (Type type in typeof(GameController).Assembly.GetTypes())
        {
            foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
            {
                // Constant fields are skipped because reflection can't assign them; SetValue on a
                // literal field throws.
                if (typeof(Delegate).IsAssignableFrom(field.FieldType) && !field.IsLiteral) field.SetValue(null, null);
            }
        }
        // The static config is cleared so that it is not carried over from an earlier run.
        GameController.config = null;
        // As the project's Script Execution Order: the missions lists are built before the panels
        // that read their rows when they open (EndGameController).
        Host.ExecutionOrder[typeof(MissionsController)] = -100;
        // These lines only register the builders; LoadScene(0) runs BuildIntro now, and BuildGame
        // runs only when scene 1 is loaded.
        Host.Scenes[0] = BuildIntro;
        Host.Scenes[1] = BuildGame;
        Host.LoadScene(0);
    }

    private static void BuildIntro()
    {
        // StartVideo sits at the root, and its transition and loader panels are children of it, so
        // hiding StartVideo hides them too; the percent text and the loader image sit inside the
        // loader panel.
        StartVideo video = Build.Add<StartVideo>("start_video");
        video.canvasTransition = Build.Panel("canvas_transition", video.gameObject);
        video.canvasLoader = Build.Panel("canvas_loader", video.gameObject);
        video.percentText = Build.Label("percent", video.canvasLoader);
        video.loaderImage = Build.Picture("loader", video.canvasLoader);
    }

    /// <summary>
    /// Creates scene 1. The menu, both game canvases and the game controller start inactive, and
    /// the loader holds a reference to each of them in its fields. The builders called below depend
    /// on one another in the order they are called.
    /// </summary>
    private static void BuildGame()
    {
        // The SDK helper objects are active root objects whose names are the ones the scripts look
        // them up by.
        Build.Obj("_helpers").AddComponent<HelperAtlas>();
        Build.Obj("_sdk_tune").AddComponent<HelperTune>();
        Build.Obj("_sdk_admob").AddComponent<HelperAdMob>();
        Build.Obj("_sdk_NPBinding").AddComponent<Rating>();
        // The PlayFab helper is kept because the starter pack built later is also handed to it.
        HelperPlayFab playFab = Build.Obj("_sdk_playfab").AddComponent<HelperPlayFab>();

        // The menu, game UI, game canvas and game controller are all built inactive; nothing shows
        // until a script turns them on.
        MenuController menu = Build.Add<MenuController>("canvas_ui_menu", null, false);
        GameObject uiGame = Build.Panel("canvas_ui_game", null, false);
        GameObject canvasGame = Build.Panel("canvas_game", null, false);
        GameController game = Build.Add<GameController>("canvas_game_2", null, false);
        menu.game = game;
        menu.uiCanvasGame = uiGame;

        GameLoader loader = Build.Add<GameLoader>("loader");
        loader.canvasLoader = Build.Panel("canvas_loader", loader.gameObject);
        loader.animLoader = Build.Panel("anim_loader", loader.gameObject);
        // One no-internet pop-up serves both the loader and the store (see the store's assignment
        // below).
        loader.noInternetPopup = Build.Panel("popup_no_internet", loader.gameObject, false);
        loader.uiCanvasMenu = menu.gameObject;
        loader.uiCanvasGame = uiGame;
        loader.canvasGame = canvasGame;
        loader.canvasGame2 = game.gameObject;
        loader.sdkNotifications = Build.Panel("_sdk_notifications", null, false);

        // BuildMenu must come first: it sets menu.panelHome, which BuildPlay searches for the home
        // missions list. BuildGameplay must follow BuildPlay, because it places controls in
        // game.uiGame and fills game.tutorial, both of which BuildPlay creates.
        BuildMenu(menu);
        BuildPlay(game, menu, uiGame, canvasGame);
        BuildGameplay(game, uiGame, canvasGame, menu);

        // The store manager and the platform manager share the _store object; the store's own
        // loader starts hidden.
        StoreItemsManager store = Build.Obj("_store").AddComponent<StoreItemsManager>();
        store.gameObject.AddComponent<StorePlatformManager>();
        store.loader = Build.Panel("store_loader", store.gameObject, false);
        store.noInternetPopup = loader.noInternetPopup;
        // A single StarterPackManager, parented under the menu canvas, is shared by the store and
        // the PlayFab helper.
        store.starterpackManager = playFab.starterPackInstance = StarterPack(menu.gameObject);
        BuildShop(menu, loader, store);
        BuildPause(menu);
        // The searches pass true to include inactive objects, which is needed because the menu
        // canvas is still inactive. The first MissionsController under panelHome is home_missions,
        // and the first CoinsCounterController under the menu is the counter that BuildMenu
        // creates first.
        BuildEnd(menu, menu.panelHome.GetComponentInChildren<MissionsController>(true), menu.GetComponentInChildren<CoinsCounterController>(true), store.starterpackManager.gameObject);
    }

    private static StarterPackManager StarterPack(GameObject parent)
    {
        // The starter pack pop-up starts hidden; the event on its close clip calls
        // PopupQuitFirstFrame.
        StarterPackManager pack = Build.Add<StarterPackManager>("popup_starter_pack", parent, false);
        pack.gameObject.AddComponent<Animator>().AddEvent("PopupStarterPackClose", "PopupQuitFirstFrame");
        GameObject p = pack.gameObject;
        pack.title = Build.Label("starter_pack_title", p);
        pack.pack1 = Build.Label("starter_pack_1", p);
        pack.pack2 = Build.Label("starter_pack_2", p);
        pack.pack3 = Build.Label("starter_pack_3", p);
        pack.pack4 = Build.Label("starter_pack_4", p);
        pack.buyOldCost = Build.Label("starter_pack_old_cost", p);
        pack.buyNewCost = Build.Label("starter_pack_new_cost", p);
        pack.buyMessageButton = Build.Label("starter_pack_buy", p);
        pack.buyOffer = Build.Label("starter_pack_offer", p);
        // There are two buttons: buy goes to the purchase handler, and close calls
        // ClosePopup(true).
        Build.Btn("bt_starter_pack_buy", p, pack.PurchaseStarterPackOnClick);
        Build.Btn("bt_starter_pack_close", p, () => pack.ClosePopup(true));
        return pack;
    }

    private static void BuildMenu(MenuController menu)
    {
        GameObject m = menu.gameObject;
        // The coins counter is an Image with the counter script and a plain Button added directly,
        // not through Build.Btn, so it has no child label besides "coins". A tap opens shop page
        // 2, the coins page in the shopPages order below.
        CoinsCounterController counter = Build.Add<Image>("coins_counter", m).gameObject.AddComponent<CoinsCounterController>();
        counter.textCoins = Build.Label("coins", counter.gameObject);
        counter.gameObject.AddComponent<Button>().onClick.AddPersistentListener(() => counter.OpenShop(2));

        // home
        HomeController home = Build.Add<HomeController>("panel_home", m);
        // panelHome is stored on the menu before anything reads it; BuildPlay and BuildGame find
        // the home missions list through it.
        menu.panelHome = home.gameObject;
        home.tapToPlay = Build.Label("tap_to_play", home.gameObject);
        home.bestScore = Build.Label("best_score", home.gameObject);
        home.gamesPlayed = Build.Label("games_played", home.gameObject);
        Build.Btn("bt_play", home.gameObject, home.TapToPlayClicked);
        Build.Btn("bt_options", home.gameObject, menu.OptionsClicked);
        Build.Btn("bt_shop", home.gameObject, () => menu.ShopClicked(0));

        // The game-mode carousel is a ScrollRectSnap with its own pagination dots. The content
        // controller gets a game_mode prefab carrying a Text and a GameModeController, and the
        // previous and next arrows sit on the home panel, outside the carousel.
        ScrollRectSnap modes = Build.Add<ScrollRectSnap>("game_modes", home.gameObject);
        modes.pagination = Pagination("game_modes_pagination", modes.gameObject);
        HomeGameModeController modesContent = Build.Add<HomeGameModeController>("game_modes_content", modes.gameObject);
        modesContent.prefab = Build.Prefab("game_mode");
        modesContent.prefab.AddComponent<Text>();
        modesContent.prefab.AddComponent<GameModeController>();
        Build.Btn("bt_mode_previous", home.gameObject, modesContent.PreviousArrowClicked);
        Build.Btn("bt_mode_next", home.gameObject, modesContent.NextArrowClicked);

        // Page 0, the skins page, is created here under the menu, before the shop panel exists,
        // because the no-coin pop-up and the home missions list need its
        // ShopCustomizationController now; it is moved into the shop further down.
        menu.shopPages = new GameObject[3];
        menu.shopPages[0] = Build.Add<ShopCustomizationController>("shop_skins", m, false).gameObject;
        PopupNoCoin noCoin = PopupNoCoin(m, menu);
        // The home list is unlockable, so it gets a cost label, and it leaves collect null, so its
        // badge calls ValidGroupMissions(true).
        MissionsList("home_missions", home.gameObject, noCoin, menu.shopPages[0].GetComponent<ShopCustomizationController>(), counter, true);

        // options
        OptionsController options = Build.Add<OptionsController>("panel_options", m, false);
        // The options panel carries HelperTexts on the same object as OptionsController.
        menu.panelOptions = options.gameObject;
        options.gameObject.AddComponent<HelperTexts>();
        options.title = Build.Label("options_title", options.gameObject);
        // The starting sprite names are the "on" and English states of the music, sound, language
        // and tutorial buttons.
        options.btMusic = Build.Btn("bt_music", options.gameObject, options.MusicClicked, "bt-music-on");
        options.btSound = Build.Btn("bt_sound", options.gameObject, options.SoundClicked, "bt-sound-on");
        options.btLang = Build.Btn("bt_lang", options.gameObject, options.LangClicked, "bt-lang-english");
        options.btTutoGame = Build.Btn("bt_tuto", options.gameObject, options.TutoGameClicked, "bt-tuto-on");
        options.btControls = Build.Btn("bt_controls", options.gameObject, options.ControlsGameClicked);
        options.btRestore = Build.Btn("bt_restore", options.gameObject, options.RestoreClicked);
        Build.Btn("bt_reset", options.gameObject, options.ResetClicked);
        Build.Btn("bt_options_back", options.gameObject, menu.HomeClicked);
        options.version = Build.Label("version", options.gameObject);
        // The tutorial carousel has its own pagination. Each tuto_page prefab holds an image and a
        // description label, and the pages go into tuto_content.
        ScrollRectSnap tuto = Build.Add<ScrollRectSnap>("tuto_panel", options.gameObject);
        tuto.pagination = Pagination("tuto_pagination", tuto.gameObject);
        options.tutoPanel = tuto.gameObject;
        options.tutoPanelContent = Build.Add<HelperTexts>("tuto_content", tuto.gameObject).gameObject;
        options.tutoComponentPrefab = Build.Prefab("tuto_page");
        Build.Picture("tuto_image", options.tutoComponentPrefab);
        Build.Label("tuto_description", options.tutoComponentPrefab);

        // shop: 0 skins, 1 upgrades, 2 coins
        GameObject shop = Build.Panel("panel_shop", m, false);
        // Shop pages are indexed 0 skins, 1 upgrades, 2 coins, and the three tab buttons pass the
        // same indices to ShopClicked.
        menu.panelShop = shop;
        // This reparents the skins page, built inactive earlier, into the shop panel.
        menu.shopPages[0].transform.SetParent(shop.transform);
        menu.shopPages[1] = Build.Panel("shop_upgrades", shop);
        menu.shopPages[2] = Build.Panel("shop_coins", shop);
        Build.Btn("bt_shop_skins", shop, () => menu.ShopClicked(0));
        Build.Btn("bt_shop_upgrades", shop, () => menu.ShopClicked(1));
        Build.Btn("bt_shop_coins", shop, () => menu.ShopClicked(2));
        Build.Btn("bt_shop_back", shop, menu.HomeClicked);

    }

    /// <summary>A missions list with its rows, completed count, level, reward badge and reward animations.</summary>
    public static MissionsController MissionsList(string name, GameObject parent, PopupNoCoin noCoin,
        ShopCustomizationController skins, CoinsCounterController counter, bool unlockable, UnityAction collect = null)
    {
        // Every child name starts with the list's own name. Program.Tap takes the first button
        // matching a name, so the home list and the pop-up list must not share names. HelperTexts
        // and MissionsController share the list object.
        MissionsController missions = Build.Add<HelperTexts>(name, parent).gameObject.AddComponent<MissionsController>();
        GameObject list = missions.gameObject;
        missions.areMissionsUnlockable = unlockable;
        missions.title = Build.Label(name + "_title", list);
        missions.missionsCompleted = Build.Label(name + "_completed", list);
        // Only unlockable lists get a cost label; the pop-up list passes false, so its
        // missionsCost stays unassigned.
        if (unlockable) missions.missionsCost = Build.Label(name + "_cost", list);
        missions.missionsContainer = Build.Panel(name + "_rows", list);
        missions.prefab = MissionRow();
        // The pop-up list passes null for the no-coin pop-up, so popupNoCoin stays null for it.
        missions.popupNoCoin = noCoin?.gameObject;
        missions.coinsCounter = counter;
        missions.shopCustomizationController = skins;
        // The CanvasGroup covers the whole list. Program.Tap skips any button under a group that
        // is not interactable or has alpha 0, and Show skips texts under alpha 0, so this group
        // can hide or lock every row at once.
        missions.canvasGroup = list.AddComponent<CanvasGroup>();
        MissionsLevel(name + "_level", list);

        // The badge runs the given collect action, or by default ValidGroupMissions(true); both
        // lists built here leave collect null.
        Button badge = Build.Btn(name + "_badge", list, collect ?? (() => missions.ValidGroupMissions(true)));
        // The badge starts inactive, so Tap ignores it until a script shows it.
        badge.gameObject.SetActive(false);
        Build.Label(name + "_badge_reward", badge.gameObject);
        MissionsLevel(name + "_badge_level", badge.gameObject);
        Animator animator = badge.gameObject.AddComponent<Animator>();
        // Animation events are placed at seconds into each clip. Collecting plays sounds 3, 4 and
        // 5 at 0.2, 0.6 and 1 s, then stops sound 5 at 2 s, one second after it started.
        animator.AddEvent("EarningMissionsOpen", "PlaySound1", 0.2f);
        animator.AddEvent("EarningMissionsOpen", "PlaySound2", 0.5f);
        animator.AddEvent("EarningMissionsCollect", "PlaySound3", 0.2f);
        animator.AddEvent("EarningMissionsCollect", "PlaySound4", 0.6f);
        animator.AddEvent("EarningMissionsCollect", "PlaySound5", 1f);
        animator.AddEvent("EarningMissionsCollect", "StopSound5", 2f);
        MissionsEarningController sounds = badge.gameObject.AddComponent<MissionsEarningController>();
        sounds.popBadgeSound = new AudioClip { name = "pop_badge" };
        sounds.popLevelSound = new AudioClip { name = "pop_level" };
        sounds.moveSound = new AudioClip { name = "move" };
        sounds.collectSound = new AudioClip { name = "collect" };
        sounds.shakeSound = new AudioClip { name = "shake" };
        // There is one inactive reward object for each kind: coins, upgrade and skin. The upgrade
        // and skin objects each carry an icon.
        missions.buttonEarning = badge.gameObject;
        missions.earningCoin = Build.Panel(name + "_earning_coin", badge.gameObject, false);
        missions.earningUpgrade = Build.Panel(name + "_earning_upgrade", badge.gameObject, false);
        Build.Picture("icon", missions.earningUpgrade);
        missions.earningCustomization = Build.Panel(name + "_earning_skin", badge.gameObject, false);
        Build.Picture("icon", missions.earningCustomization);

        missions.soundMissionCompleted = new AudioClip { name = "mission_completed" };
        // The win-coins animation object starts hidden, and its WinCoin clip calls EndAnimation at
        // 3 s.
        missions.animMissionsEarning = Build.Add<Animator>(name + "_win_coins", list, false).gameObject;
        missions.animMissionsEarning.GetComponent<Animator>().AddEvent("WinCoin", "EndAnimation", 3f);
        missions.animMissionsEarning.AddComponent<AnimWinCoinsController>();
        // The earning-coins child is switched on here, so it appears as soon as the hidden
        // animation object is activated.
        EarningCoins(name + "_earning_coins", missions.animMissionsEarning).SetActive(true);
        return missions;
    }

    private static void MissionsLevel(string name, GameObject parent)
    {
        // A level widget is a title label plus a value label. Each list uses two of them: one in
        // the list itself and one inside the badge.
        MissionsLevelController level = Build.Add<MissionsLevelController>(name, parent);
        level.title = Build.Label(name + "_title", level.gameObject);
        level.level = Build.Label(name + "_value", level.gameObject);
    }

    private static PopupNoCoin PopupNoCoin(GameObject parent, MenuController menu)
    {
        // The no-coin pop-up starts hidden, and its close clip calls PopupNoCoinFirstFrame.
        PopupNoCoin popup = Build.Add<Animator>("popup_no_coin", parent, false).gameObject.AddComponent<PopupNoCoin>();
        GameObject p = popup.gameObject;
        p.GetComponent<Animator>().AddEvent("PopupNotEnoughCoinsClose", "PopupNoCoinFirstFrame");
        popup.menuController = menu;
        popup.title = Build.Label("no_coin_title", p);
        popup.message = Build.Label("no_coin_message", p);
        // Build.Btn puts the Image and Button on one object and the Text on a child, so
        // GetComponentInChildren reaches the button's label. Passing true lets it look inside the
        // still-inactive pop-up.
        popup.buyLabelButton = Build.Btn("bt_no_coin_buy", p, popup.BuyClicked).GetComponentInChildren<Text>(true);
        popup.buyValueButton = Build.Label("no_coin_buy_value", p);
        popup.videoLabelButton = Build.Btn("bt_no_coin_video", p, popup.VideoClicked).GetComponentInChildren<Text>(true);
        popup.videoValueButton = Build.Label("no_coin_video_value", p);
        popup.laterButton = Build.Btn("bt_no_coin_later", p, popup.LaterClicked).GetComponentInChildren<Text>(true);
        popup.earningCoins = Build.Panel("no_coin_earning", p, false);
        return popup;
    }

    private static Pagination Pagination(string name, GameObject parent)
    {
        // The dots are laid out by a GridLayoutGroup on the pagination object, and each nav_dot
        // prefab is a bare Image.
        Pagination pagination = Build.Add<GridLayoutGroup>(name, parent).gameObject.AddComponent<Pagination>();
        pagination.prefab = Build.Prefab("nav_dot");
        pagination.prefab.AddComponent<Image>();
        return pagination;
    }

    private static void BuildPlay(GameController game, MenuController menu, GameObject uiGame, GameObject canvasGame)
    {
        // The HUD, pause button, loaders and tutorial go under the game UI canvas, the title goes
        // under the game canvas, and the resources manager and item container go under the game
        // controller's own object.
        GameObject g = game.gameObject;
        game.hud = Build.Panel("hud", uiGame, false);
        game.hudRoundLabel = Build.Label("hud_round_label", game.hud);
        game.hudRound = Build.Label("hud_round", game.hud);
        game.hudRoundJauge = Build.Picture("hud_round_gauge", game.hud);
        game.title = Build.Panel("title", canvasGame);
        game.uiGame = Build.Panel("ui_game", uiGame, false);
        // The pause button sits inside ui_game, which starts hidden, so it can't be tapped until
        // ui_game is shown.
        game.btnPause = Build.Btn("bt_pause", game.uiGame, game.SetPause).gameObject;
        game.canvasLoader = Build.Panel("game_loader", uiGame, false);
        game.birdLoader = Build.Panel("bird_loader", uiGame, false);
        game.tutorial = Build.Add<HelperTutorial>("tutorial", uiGame, false);
        game.tutorial.message = Build.Label("tutorial_message", game.tutorial.gameObject);
        game.resManager = Build.Obj("resources_manager", g, false);
        game.itemsContainer = Build.Obj("items", g);
        game.popupMissions = PopupMissions(uiGame, game, menu);
        // The game counts into the home list, the one the end panel reads and rebuilds.
        game.missionsController = menu.panelHome.GetComponentInChildren<MissionsController>(true);
    }

    /// <summary>
    /// The playing field: controls, player, supports, background, item prefabs, the round clip, the
    /// mode objects, the tutorial's step objects and the revive pop-up.
    /// </summary>
    private static void BuildGameplay(GameController game, GameObject uiGame, GameObject canvasGame, MenuController menu)
    {
        // The four direction controls go into game.uiGame, set by BuildPlay. They have no Button,
        // so Program.Press reaches them and Tap does not.
        game.btnLeft = Control("bt_left", game.uiGame, Controls.Direction.Left);
        game.btnRight = Control("bt_right", game.uiGame, Controls.Direction.Right);
        game.btnUp = Control("bt_up", game.uiGame, Controls.Direction.Up);
        game.btnDown = Control("bt_down", game.uiGame, Controls.Direction.Down);

        // The player: its character clip, and the shield and magnet it wears, which throw debris.
        game.playerObject = Build.Obj("game_player", canvasGame, false);
        PlayerController player = game.playerObject.AddComponent<PlayerController>();
        GameObject character = Build.Obj("character", game.playerObject);
        character.AddComponent<CharacterAnimController>();
        // Frame ranges are inclusive and follow one another: idle 0–29 loops, jump 30–49 loops,
        // and stomp 50–59 and dead 60–89 play once.
        Clip(character, ("idle", 0, 29, true), ("jump", 30, 49, true), ("stomp", 50, 59, false), ("dead", 60, 89, false));
        // One dead prefab is shared by the shield and the magnet. It holds three piece sprites for
        // each, named with indices 0 to 2.
        GameObject dead = Build.Prefab("dead");
        dead.AddComponent<SpriteRenderer>();
        DeadController deadController = dead.AddComponent<DeadController>();
        deadController.shieldPieces = Sprites("shield_piece", 3);
        deadController.magnetPieces = Sprites("magnet_piece", 3);
        player.prefabShield = Build.Prefab("bonus_shield");
        BonusShieldController shield = player.prefabShield.AddComponent<BonusShieldController>();
        shield.prefabDead = dead;
        shield.shieldOffSound = new AudioClip { name = "shield_off" };
        Clip(Build.Obj("clip", player.prefabShield), ("collect", 0, 14, false), ("idle", 15, 44, true), ("broken", 45, 59, false));
        player.prefabMagnet = Build.Prefab("bonus_magnet");
        BonusMagnetController magnet = player.prefabMagnet.AddComponent<BonusMagnetController>();
        magnet.prefabDead = dead;
        magnet.magnetOffSound = new AudioClip { name = "magnet_off" };
        Clip(Build.Obj("clip", player.prefabMagnet), ("idle", 0, 29, true), ("broken", 60, 75, false));

        // Five supports are created, with support i placed at x = i × LaneWidth; for example,
        // support_3 sits at 3 × LaneWidth, so a support's index matches its lane.
        game.supports = new GameObject[5];
        for (int i = 0; i < 5; i++)
        {
            game.supports[i] = Build.Obj("support_" + i, canvasGame, false);
            game.supports[i].transform.position = new Vector3(i * ItemController.LaneWidth, 0f, 0f);
            game.supports[i].AddComponent<Animator>();
            game.supports[i].AddComponent<SupportController>();
        }

        BackgroundController background = Build.Obj("game_background", canvasGame).AddComponent<BackgroundController>();
        // The background uses two sprite layers and four weather prefabs.
        background.background1_1 = Build.Obj("background1_1", background.gameObject);
        background.background1_1.AddComponent<SpriteRenderer>();
        background.background1_2 = Build.Obj("background1_2", background.gameObject);
        background.background1_2.AddComponent<SpriteRenderer>();
        background.rainPrefab = Build.Prefab("rain_env");
        background.snowPrefab = Build.Prefab("snow_env");
        background.candyPrefab = Build.Prefab("candy_env");
        background.fireflyPrefab = Build.Prefab("firefly_env");

        game.prefabItemCoin = Item("item_coin");
        game.prefabItemCoinX2 = Item("item_coin_x2");
        // The field prefabItemCoin2 holds the diamond item.
        game.prefabItemCoin2 = Item("item_diamond");
        game.prefabItemPanda = Item("item_panda");
        game.prefabItemPandaDown = Item("item_panda_down");
        game.prefabItemPandaBad = Item("item_panda_bad");
        game.prefabItemPandaFurry = Item("item_panda_furry");
        game.prefabItemBonusShield = Item("item_bonus_shield");
        game.prefabItemBonusMagnet = Item("item_bonus_magnet");
        game.prefabItemBonusFever = Item("item_bonus_fever");
        game.prefabItemBonusFurry = Item("item_bonus_furry");

        // The round clip: the next round (its number pops on frame 25, play resumes on 58), then
        // the three skip segments.
        game.prebabRound = Build.Obj("round", uiGame, false);
        // The four sequences cover one run of frames with no gaps: round 0–58, skip5 59–123,
        // skip10 124–202 and skip15 203–292, and none of them loops.
        Clip(Build.Obj("clip", game.prebabRound), ("round", 0, 58, false), ("skip5", 59, 123, false), ("skip10", 124, 202, false), ("skip15", 203, 292, false));

        game.modeBackground = Build.Obj("mode_background", canvasGame, false);
        game.modeRenderer = game.modeBackground.AddComponent<SpriteRenderer>();
        game.rendererModeFever = new Sprite { name = "mode_fever" };
        game.rendererModeFurry = new Sprite { name = "mode_furry" };
        game.feverTitle = Build.Panel("fever_title", uiGame, false);
        game.furryTitle = Build.Panel("furry_title", uiGame, false);
        game.furryTitleEnd = Build.Panel("furry_title_end", uiGame, false);

        HelperTutorial tutorial = game.tutorial;
        // Only some tutorial step numbers have an object; each one starts hidden under the
        // tutorial.
        tutorial.step2 = Build.Panel("tutorial_step2", tutorial.gameObject, false);
        tutorial.step4 = Build.Panel("tutorial_step4", tutorial.gameObject, false);
        tutorial.step6 = Build.Panel("tutorial_step6", tutorial.gameObject, false);
        tutorial.step7 = Build.Panel("tutorial_step7", tutorial.gameObject, false);
        tutorial.step10 = Build.Panel("tutorial_step10", tutorial.gameObject, false);
        tutorial.step12 = Build.Panel("tutorial_step12", tutorial.gameObject, false);
        tutorial.step13 = Build.Panel("tutorial_step13", tutorial.gameObject, false);
        tutorial.step14 = Build.Panel("tutorial_step14", tutorial.gameObject, false);

        // The revive pop-up.
        game.popupRevive = Build.Panel("popup_revive", menu.gameObject, false);
        GameObject pr = game.popupRevive;
        PopupRevive revive = pr.AddComponent<PopupRevive>();
        pr.AddComponent<HelperTexts>();
        pr.AddComponent<Animator>().AddEvent("PopupReviveClose", "PopupReviveFirstFrame");
        revive.message = Build.Label("popup_revive_message", pr);
        revive.yesButtonVideo = Build.Btn("bt_revive_video", pr, game.ReviveVideoAccepted).GetComponentInChildren<Text>(true);
        // A label's parent is its button object. A CanvasGroup on the video and coins buttons lets
        // code hide or lock each one, and Program.Tap respects that.
        revive.yesButtonVideo.transform.parent.gameObject.AddComponent<CanvasGroup>();
        revive.yesButtonCoins = Build.Btn("bt_revive_coins", pr, game.ReviveCoinsAccepted).GetComponentInChildren<Text>(true);
        revive.yesButtonCoins.transform.parent.gameObject.AddComponent<CanvasGroup>();
        revive.noButton = Build.Btn("bt_revive_no", pr, game.ReviveCancelled).GetComponentInChildren<Text>(true);
    }

    private static Controls Control(string name, GameObject parent, Controls.Direction direction)
    {
        // A control is an Image carrying a Controls script with its direction.
        Controls control = Build.Picture(name, parent).gameObject.AddComponent<Controls>();
        control.direction = direction;
        return control;
    }

    /// <summary>An item prefab: its ItemController and the mark shown while the tutorial points at it.</summary>
    private static GameObject Item(string name)
    {
        GameObject item = Build.Prefab(name);
        // Each item has an inactive highlight child, which ItemController reaches through its
        // highlight field.
        item.AddComponent<ItemController>().highlight = Build.Obj("highlight", item, false);
        return item;
    }

    private static void Clip(GameObject go, params (string name, uint first, uint last, bool loop)[] sequences)
    {
        GAF.Core.GAFMovieClip clip = go.AddComponent<GAF.Core.GAFMovieClip>();
        // Each tuple becomes one named sequence with its inclusive first and last frames and its
        // loop flag, registered in the order given.
        foreach (var s in sequences) clip.RegisterSequence(s.name, s.first, s.last, s.loop);
    }

    private static Sprite[] Sprites(string name, int count)
    {
        // The sprites are named name_0 to name_{count−1}; for example, Sprites("shield_piece", 3)
        // gives shield_piece_0 to shield_piece_2.
        Sprite[] sprites = new Sprite[count];
        for (int i = 0; i < count; i++) sprites[i] = new Sprite { name = name + "_" + i };
        return sprites;
    }

    private static GameObject PopupMissions(GameObject parent, GameController game, MenuController menu)
    {
        // The missions pop-up starts hidden under the game UI, and its close clip calls
        // PopupUnlockFirstFrame.
        PopupMissions popup = Build.Add<Animator>("popup_missions", parent, false).gameObject.AddComponent<PopupMissions>();
        GameObject p = popup.gameObject;
        p.GetComponent<Animator>().AddEvent("PopupMissionsClose", "PopupUnlockFirstFrame");
        popup.menuController = menu;
        popup.title = Build.Label("popup_missions_title", p);
        popup.btn_play = Build.Btn("bt_missions_play", p, game.PlayMissionsClicked).gameObject;
        popup.playButton = popup.btn_play.GetComponentInChildren<Text>(true);
        popup.btn_skip = Build.Btn("bt_missions_skip", p, game.SkipRounds).gameObject;
        popup.skipRoundButton = popup.btn_skip.GetComponentInChildren<Text>(true);
        // The skip button carries a second label for the starting round, added after Btn's own
        // label.
        popup.skipStartRoundButton = Build.Label("missions_skip_start", popup.btn_skip);
        Build.Btn("bt_missions_home", p, popup.QuitToHome);
        popup.transitionImage = Build.Picture("missions_transition", p);
        // The transition image starts hidden.
        popup.transitionImage.gameObject.SetActive(false);
        // The pop-up gets its own locked list with no no-coin pop-up, skins page or coins counter.
        // The game itself counts into the home list, not this one.
        popup.missionsController = MissionsList("popup_missions_list", p, null, null, null, false);
        return p;
    }

    private static GameObject MissionRow()
    {
        // A mission row is a prefab whose Button calls MissionClicked on the row's own
        // MissionController. It holds a description, a progress label and a hidden completed mark.
        GameObject row = Build.Prefab("mission_row");
        MissionController mission = row.AddComponent<MissionController>();
        row.AddComponent<Button>().onClick.AddPersistentListener(mission.MissionClicked);
        mission.textDescription = Build.Label("mission_description", row);
        mission.textProgress = Build.Label("mission_progress", row);
        mission.completedMark = Build.Panel("mission_completed", row, false);
        return row;
    }
}

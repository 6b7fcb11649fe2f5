/*
 * Builds the pause and end screens of the menu in code, with their pop-ups, and gives each
 * controller its labels, buttons, animation events and sounds. BuildPause and BuildEnd each create
 * a panel under the menu, register it on the MenuController and then fill its controller. Each
 * pop-up's buttons call methods on the panel controller that owns it, and that controller keeps a
 * reference back to the pop-up. BuildEnd needs the home missions list, the coins counter and the
 * starter pack to exist already.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's part of scene 1 around a game's stops: the pause panel with its quit pop-up, the end
/// panel with its unlock pop-up and the transition panel.
/// </summary>
public static partial class Scenes
{
    private static void BuildPause(MenuController menu)
    {
        // PauseGameController, HelperTexts and the Animator share one object, so Unity delivers
        // the animation events below to the scripts on that object.
        PauseGameController pause = Build.Add<PauseGameController>("panel_pause", menu.gameObject, false);
        GameObject p = pause.gameObject;
        menu.panelPause = p;
        p.AddComponent<HelperTexts>();
        Animator animator = p.AddComponent<Animator>();
        // Opening and closing both call the same handler.
        animator.AddEvent("PauseOpen", "PanelPauseAnimFirstFrame");
        animator.AddEvent("PauseClose", "PanelPauseAnimFirstFrame");
        pause.title = Build.Label("pause_title", p);
        pause.titleMissions = Build.Label("pause_current_missions", p);
        Build.Btn("bt_resume", p, pause.PlayClicked);
        pause.btMusic = Build.Btn("bt_pause_music", p, pause.MusicClicked, "bt-music-on");
        pause.btSound = Build.Btn("bt_pause_sound", p, pause.SoundClicked, "bt-sound-on");
        pause.btLang = Build.Btn("bt_pause_lang", p, pause.LangClicked, "bt-lang-english");
        pause.btHome = Build.Btn("bt_pause_home", p, pause.HomeClicked);
        pause.btReplay = Build.Btn("bt_pause_replay", p, pause.ReplayClicked);
        // Unlike the end screen's list, this one gets no no-coin pop-up, shop or coins counter,
        // and it gets the false flag.
        pause.missionsController = MissionsList("pause_missions", p, null, null, null, false);

        // The quit pop-up is a child of the pause panel.
        PopupQuit quit = Build.Add<PopupQuit>("popup_quit", p, false);
        GameObject q = quit.gameObject;
        q.AddComponent<Animator>().AddEvent("PopupQuitConfirmClose", "PopupQuitFirstFrame");
        quit.title = Build.Label("popup_quit_title", q);
        quit.message = Build.Label("popup_quit_message", q);
        // Yes and No are handled by the pause controller. The pop-up keeps only each button's
        // Text, which is looked up among inactive children too.
        quit.yesButton = Build.Btn("bt_quit_yes", q, pause.HomeClickedConfirm).GetComponentInChildren<Text>(true);
        quit.noButton = Build.Btn("bt_quit_no", q, pause.HomeClickedCancel).GetComponentInChildren<Text>(true);
        quit.popupSound = new AudioClip { name = "popup" };
        // Gives the pause controller the quit pop-up whose Yes and No buttons call its methods.
        pause.popupQuitConfirm = q;
    }

    /// <summary>
    /// homeMissions.popupNoCoin must already be set, because the missions list below calls
    /// GetComponent on it and a null reference throws.
    /// </summary>
    private static void BuildEnd(MenuController menu, MissionsController homeMissions, CoinsCounterController counter, GameObject starterPack)
    {
        EndGameController end = Build.Add<EndGameController>("panel_end", menu.gameObject, false);
        GameObject e = end.gameObject;
        menu.panelEnd = e;
        Animator animator = e.AddComponent<Animator>();
        animator.AddEvent("EndOpen", "PanelEndAnimFirstFrame");
        animator.AddEvent("EndClose", "PanelEndAnimFirstFrame");
        end.title = Build.Label("end_title", e);
        end.subtitle = Build.Label("end_subtitle", e);
        end.scoreText = Build.Label("end_score", e);
        end.bestScoreText = Build.Label("end_best_score", e);
        // The best-score icon sits inside its own animated object, end_best, apart from the
        // panel's Animator.
        end.bestIcon = Build.Panel("end_best_icon", Build.Add<Animator>("end_best", e).gameObject, false);
        end.bestScoreSound = new AudioClip { name = "best_score" };
        end.coinsCounter = counter;
        end.menuMissionsController = homeMissions;
        // This list uses the home list's no-coin pop-up and shop controller and the same coins
        // counter as the end screen. It reports back through MissionsCompleteClicked.
        end.missionsController = MissionsList("end_missions", e, homeMissions.popupNoCoin.GetComponent<PopupNoCoin>(),
            homeMissions.shopCustomizationController, counter, true, end.MissionsCompleteClicked);
        Build.Btn("bt_end_replay", e, end.ReplayClicked);
        Build.Btn("bt_end_home", e, end.HomeClicked);
        // ShopClicked takes a bool, so a lambda passes false to it. The notification badge is a
        // child of the shop button.
        end.shopNotif = Build.Panel("end_shop_notif", Build.Btn("bt_end_shop", e, () => end.ShopClicked(false)).gameObject, false);
        Build.Btn("bt_end_share", e, end.ShareClicked);
        end.buttonVideoGift = Build.Btn("bt_end_gift", e, end.GiftVideoClicked).gameObject;
        end.earningCoins = EarningCoins("end_earning_coins", e);
        end.starterPack = starterPack;

        // The unlock pop-up is parented to the menu, not to the end panel, yet the two are linked
        // both ways below.
        PopupUnlock unlock = Build.Add<PopupUnlock>("popup_unlock", menu.gameObject, false);
        GameObject u = unlock.gameObject;
        u.AddComponent<Animator>().AddEvent("PopupUnlockClose", "PopupUnlockFirstFrame");
        unlock.title = Build.Label("popup_unlock_title", u);
        unlock.message = Build.Label("popup_unlock_message", u);
        unlock.image = Build.Picture("popup_unlock_image", u);
        // No listener is attached here. The button is stored whole and its Text is read from it
        // next.
        unlock.button = Build.Btn("bt_unlock_ok", u, null);
        unlock.buttonLabel = unlock.button.GetComponentInChildren<Text>(true);
        unlock.popupSound = new AudioClip { name = "popup" };
        unlock.endGameController = end;
        end.popupUnlock = u;
        // The transition panel also hangs under the menu and is stored only on the end controller.
        end.panelTransition = Build.Add<TransitionController>("panel_transition", menu.gameObject, false);
    }

    /// <summary>A "+coins" animation that hides itself at its last frame.</summary>
    private static GameObject EarningCoins(string name, GameObject parent)
    {
        // The controller goes on the object that Build.Add gave the Animator, so the LastFrame
        // event of MissionsCoinsOpen reaches it.
        EarningCoinsController earning = Build.Add<Animator>(name, parent, false).gameObject.AddComponent<EarningCoinsController>();
        earning.GetComponent<Animator>().AddEvent("MissionsCoinsOpen", "LastFrame", 2.5f);
        earning.rewardSound = new AudioClip { name = "reward" };
        return earning.gameObject;
    }
}

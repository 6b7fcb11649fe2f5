using UnityEngine;

/// <summary>
/// Navigation between the menus, the game, the pause and the end screen (canvas_ui_menu).
/// The menus (home, options, shop) are shown one at a time; the game runs on canvas_game_2.
/// </summary>
public class MenuController : MonoBehaviour
{
    public GameObject panelHome;
    public GameObject panelOptions;
    public GameObject panelShop;
    /// <summary>
    /// Shop pages: 0 skins, 1 upgrades, 2 coins.
    /// </summary>
    public GameObject[] shopPages;
    public GameObject panelPause;
    public GameObject panelEnd;
    public GameSocleController game;
    /// <summary>
    /// The game's own UI (canvas_ui_game), which a lost game hides.
    /// </summary>
    public GameObject uiCanvasGame;

    private int _shopPage;

    public bool IsHome { get; set; }
    public bool IsLock { get; set; }

    void Awake()
    {
        IsHome = true;
    }

    /// <summary>
    /// The menus can be left only while they are shown and no animation holds them.
    /// </summary>
    public bool IsNavigationEnable()
    {
        return IsHome && !IsLock;
    }

    #region menus

    public void HomeClicked()
    {
        DisplayMenu(panelHome);
    }

    public void OptionsClicked()
    {
        DisplayMenu(panelOptions);
    }

    public void CoinsClicked()
    {
        ShopClicked(2);
    }

    public void ShopClicked(int page)
    {
        for (int i = 0; i < shopPages.Length; i++)
        {
            shopPages[i].SetActive(i == page);
        }
        DisplayMenu(panelShop);
        HelperTune.OpenShop();
    }

    private void DisplayMenu(GameObject panel)
    {
        IsHome = true;
        panelHome.SetActive(panel == panelHome);
        panelOptions.SetActive(panel == panelOptions);
        panelShop.SetActive(panel == panelShop);
    }

    #endregion

    #region game

    public void DisplayGame()
    {
        panelHome.SetActive(false);
        panelOptions.SetActive(false);
        panelShop.SetActive(false);
        uiCanvasGame.SetActive(true);
        game.Show();
    }

    public void DisplayPause()
    {
        panelPause.SetActive(true);
    }

    public void DisplayEndGame()
    {
        panelEnd.SetActive(true);
    }

    #endregion

    #region pause

    public void QuitPauseToGame()
    {
        panelPause.SetActive(false);
        game.QuitPause();
    }

    public void QuitPauseToHomeStart()
    {
    }

    public void QuitPauseToHomeFinish()
    {
        panelPause.SetActive(false);
        game.QuitPause();
        game.Hide();
        DisplayMenu(panelHome);
    }

    public void QuitPauseToRestartGame()
    {
        panelPause.SetActive(false);
        game.Restart();
    }

    #endregion

    #region end

    /// <summary>
    /// Brings the home back behind the end panel (or the missions pop-up's fade), which the finish
    /// step then closes.
    /// </summary>
    public void QuitEndToHomeStart()
    {
        game.Hide();
        DisplayMenu(panelHome);
    }

    public void QuitEndToHomeFinish()
    {
        panelEnd.SetActive(false);
    }

    public void QuitEndToReplayGameStart()
    {
        uiCanvasGame.SetActive(true);
    }

    public void QuitEndToReplayGameFinish()
    {
        panelEnd.SetActive(false);
        game.Replay();
    }

    /// <summary>
    /// Keeps the page asked for; the finish step opens the shop on it.
    /// </summary>
    public void QuitEndToShopStart(int page)
    {
        _shopPage = page;
    }

    public void QuitEndToShopFinish()
    {
        panelEnd.SetActive(false);
        game.Hide();
        ShopClicked(_shopPage);
    }

    #endregion
}

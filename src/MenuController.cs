using UnityEngine;

/// <summary>
/// Navigation between the menus, the game, the pause and the end screen (canvas_ui_menu).
/// </summary>
public class MenuController : MonoBehaviour
{
    public bool IsHome { get; set; }
    public bool IsLock { get; set; }

    public bool IsNavigationEnable()
    {
        throw new System.NotImplementedException();
    }

    public void CoinsClicked()
    {
        throw new System.NotImplementedException();
    }

    public void ShopClicked(int page)
    {
        throw new System.NotImplementedException();
    }

    public void DisplayGame()
    {
        throw new System.NotImplementedException();
    }

    public void DisplayPause()
    {
        throw new System.NotImplementedException();
    }

    public void DisplayEndGame()
    {
        throw new System.NotImplementedException();
    }

    public void QuitPauseToGame()
    {
        throw new System.NotImplementedException();
    }

    public void QuitPauseToHomeStart()
    {
        throw new System.NotImplementedException();
    }

    public void QuitPauseToHomeFinish()
    {
        throw new System.NotImplementedException();
    }

    public void QuitPauseToRestartGame()
    {
        throw new System.NotImplementedException();
    }

    public void QuitEndToHomeStart()
    {
        throw new System.NotImplementedException();
    }

    public void QuitEndToHomeFinish()
    {
        throw new System.NotImplementedException();
    }

    public void QuitEndToReplayGameStart()
    {
        throw new System.NotImplementedException();
    }

    public void QuitEndToReplayGameFinish()
    {
        throw new System.NotImplementedException();
    }

    public void QuitEndToShopStart(int page)
    {
        throw new System.NotImplementedException();
    }

    public void QuitEndToShopFinish()
    {
        throw new System.NotImplementedException();
    }
}

/*
 * Drives the startup of the game scene. Start records the singleton, samples network reachability
 * and then runs LoadGame. LoadGame either starts PlayFab initialization with a timeout guard or,
 * when offline, falls back to the default config. It then polls two flags, isBillingLoaded and
 * isConfigPlayFabLoaded, every frame and calls GameLoaded once both are true, which hides the
 * loader objects and shows the menu and game canvases. Within this class those flags are only set
 * by the offline branch and by TimeOut, so any other completion path has to set the public fields
 * from outside.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Main gameloader 
/// </summary>
public class GameLoader : MonoBehaviour
{
    #region Variable

    /// <summary>
    /// Assigned in Start, so scripts reading it before this object's Start has run get null.
    /// </summary>
    public static GameLoader instance;
    public GameObject noInternetPopup;
    public GameObject canvasLoader;
    public GameObject animLoader;
    public GameObject uiCanvasMenu;
    public GameObject uiCanvasGame;
    public GameObject canvasGame;
    public GameObject canvasGame2;
    public GameObject sdkNotifications;
    public bool isConnectedToInternet;
    public bool isBillingLoaded;
    public bool isConfigPlayFabLoaded;
    public bool isConfigurationLoaded = true;
    /// <summary>
    /// Seconds TimeOut waits before forcing any flag that is still false to true.
    /// </summary>
    private float durationTimeout = 20f;

    #endregion

    /// <summary>
    /// Use this for initialization
    /// </summary>
    public void Start()
    {
        instance = this;
        // Must run before LoadGame starts, because LoadGame reads isConnectedToInternet once, at
        // its first step, to choose the online or offline path.
        CheckInternetConnection();
        StartCoroutine(LoadGame());
    }

    /// <summary>
    /// Game loaded
    /// </summary>
    public void GameLoaded()
    {
        //gameobject deactivate
        canvasLoader.SetActive(false);
        animLoader.SetActive(false);

        //gameobject activate
        uiCanvasMenu.SetActive(true);
        uiCanvasGame.SetActive(true);
        canvasGame.SetActive(true);
        canvasGame2.SetActive(true);
        sdkNotifications.SetActive(true);
    }

    /// <summary>
    /// Loading the game
    /// </summary>
    /// <returns></returns>
    public IEnumerator LoadGame()
    {
        if (isConnectedToInternet)
        {
            //Initialisation and check of the products pur
            StartCoroutine(InitializeBilling());
            // Guarantees the wait loop below ends within about durationTimeout seconds even if
            // neither flag is ever set by the billing or config side.
            StartCoroutine(TimeOut(durationTimeout));
        }
        else
        {
            Debug.Log("      _Sample Studio GAMELOADER >>> No internet connexion, load default config");
            // Offline, both flags are set at once, so the wait loop finishes after a single frame.
            HelperPlayFab.instance.LoadDefaultConfig();
            isBillingLoaded = true;
            isConfigPlayFabLoaded = true;
        }

        // Waits for both the config and the billing answer.
        while (!isBillingLoaded || !isConfigPlayFabLoaded)
        {
            yield return new WaitForEndOfFrame();
        }
        // One extra frame passes after both flags are true before the canvases are switched.
        yield return new WaitForEndOfFrame();
        GameLoaded();
    }

    public IEnumerator InitializeBilling()
    {
        Debug.Log("      _Sample Studio GAMELOADER >>> InitializeBilling");
        HelperPlayFab.instance.Initialize();
        yield return new WaitForEndOfFrame();
    }

    public IEnumerator TimeOut(float timer)
    {
        yield return new WaitForSeconds(durationTimeout);

        if (!isBillingLoaded)
        {
            isBillingLoaded = true;
            Debug.LogWarning("TimeOut billing");
        }

        // If the config has not arrived in time, the default config is loaded so the game still
        // starts with usable values.
        if (!isConfigPlayFabLoaded)
        {
            isConfigPlayFabLoaded = true;
            HelperPlayFab.instance.LoadDefaultConfig();
            Debug.LogWarning("TimeOut config");
        }
    }

    /// <summary>
    /// Check internet connexion
    /// </summary>
    /// <returns></returns>
    public bool CheckInternetConnection()
    {
        isConnectedToInternet = false;
        // Either LAN or carrier data reachability counts as connected; NotReachable leaves the
        // result false.
        if ((Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork))
        {
            isConnectedToInternet = true;
        }
        if ((Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork))
        {
            isConnectedToInternet = true;
        }
        return isConnectedToInternet;
    }

}

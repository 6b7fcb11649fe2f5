/*
 * Plays an intro movie on launch and then loads the next scene asynchronously. Start records the
 * singleton and starts PlayVideoCoroutine, which plays intro.mp4 full screen, hides the transition
 * canvas after a frame and starts LoadNextLevel. That coroutine yields every frame until the scene
 * at build index 1 has finished loading.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Start video with the reader and loader 
/// </summary>
public class StartVideo : MonoBehaviour
{
    #region Variable

    public static StartVideo instance;
    private bool launchLoader;
    public GameObject canvasTransition;
    public GameObject canvasLoader;
    public GameObject cameraScene;
    public GameObject eventSystem;
    public Text percentText;
    private AsyncOperation loadLevel;
    private float y;
    public Image loaderImage;

    #endregion

    void Start()
    {
        Debug.LogWarning("      _Sample Studio GAMELOADER >>> You can find the README.txt in Assets/StreamingAssets");
        instance = this;
        StartCoroutine (PlayVideoCoroutine());
    }

    void Update()
    {
    }

    /// <summary>
    /// Play the video before launching the game
    /// </summary>
    /// <returns></returns>
    IEnumerator PlayVideoCoroutine()
    {

        // CancelOnInput lets a touch skip the movie, and AspectFill scales it to cover the whole
        // screen, cropping edges when aspect ratios differ.
        Handheld.PlayFullScreenMovie("intro.mp4", Color.black, FullScreenMovieControlMode.CancelOnInput, FullScreenMovieScalingMode.AspectFill);
        yield return new WaitForEndOfFrame();
        canvasTransition.SetActive(false);
        launchLoader = true;
        StartCoroutine(LoadNextLevel());
    }

    /// <summary>
    /// Testing purposes
    /// </summary>
    /// <returns></returns>
    IEnumerator WaitForTest()
    {

        yield return new WaitForEndOfFrame();
        canvasTransition.SetActive(false);
        StartCoroutine(LoadNextLevel());
    }

    /// <summary>
    /// Loading the next scene
    /// </summary>
    /// <returns></returns>
    IEnumerator LoadNextLevel()
    {
        // Starts loading the scene at build index 1 in the background; isDone becomes true once it
        // has loaded and been activated.
        loadLevel = Application.LoadLevelAsync(1);
        while (!loadLevel.isDone)
        {
            yield return null;
        }
        launchLoader = false;
        yield return loadLevel;
    }
}

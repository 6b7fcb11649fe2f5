/*
 * Builds one page per game mode inside a snapping scroll view, lays the pages side by side one
 * screen width apart, and opens on the mode saved in preferences. The arrow buttons move one page
 * left or right, clamped at both ends, and save the new choice. Saved mode ids start at 1, while
 * page indices start at 0.
 */
using UnityEngine;

public class HomeGameModeController : MonoBehaviour {
    public GameObject prefab;
    public GameObject pagination;
    
    private GameObject[] _components;
    private ScrollRectSnap _scrollSnap;
    private int _currentComponentId;
    
    void Awake () {
        // default game mode
        if (!PlayerPrefs.HasKey("ppKeyCurrentGameModeId")) PlayerPrefs.SetInt("ppKeyCurrentGameModeId", 1);
        
        // init
        int i = 0;
        _components = new GameObject[Constants.gameModes.Length];
        
        foreach (GameModeData gameMode in Constants.gameModes) {
            // Page i is shifted by i screen widths, so the third mode (i = 2) sits at 2 ×
            // Constants.width.
            GameObject go               = Instantiate(prefab);
            go.transform.SetParent(this.transform);
            
            GameModeController component = go.GetComponent<GameModeController>();
            component.InitWithName(Localization.GetText("ui.homeGameMode" + gameMode.modeID));
            
            RectTransform rectTransform = go.GetComponent<RectTransform>();
            rectTransform.offsetMax     = new Vector2(i * Constants.width, 0);
            rectTransform.offsetMin     = new Vector2(i * Constants.width, 0);
            rectTransform.localScale    = Vector3.one;
            
            _components.SetValue(go, i);
            i++;
        }
        
        // start on gamemode
        int currentGameModeId       = PlayerPrefs.GetInt("ppKeyCurrentGameModeId");

        _scrollSnap                 = this.gameObject.GetComponentInParent<ScrollRectSnap>();
        _scrollSnap.InitWithComponents(_components);
        // The saved id is 1-based, so id 1 opens page 0.
        _scrollSnap.GoToComponentId(currentGameModeId - 1);
    }
    
    /// <summary>
    /// Runs after Awake has filled _components, and renames each page so a language change shows on
    /// the next enable.
    /// </summary>
    private void OnEnable() {
        for (int i = 0, length = Constants.gameModes.Length; i < length; i++) {
            GameModeController component = _components[i].GetComponent<GameModeController>();
            component.InitWithName(Localization.GetText("ui.homeGameMode" + Constants.gameModes[i].modeID));
        }
    }

    // ------------------------------------------------------
    // receivers
    // ------------------------------------------------------

    public void PreviousArrowClicked() {
        _currentComponentId = _scrollSnap.GetCurrentComponentId();
        
        // Clamped at 0: on the first page, the previous arrow stays there but still saves id 1.
        if (--_currentComponentId < 0) {
            _currentComponentId = 0;
        }
        
        _scrollSnap.MoveToComponentId(_currentComponentId);
        
        PlayerPrefs.SetInt("ppKeyCurrentGameModeId", _currentComponentId + 1);
    }
    
    public void NextArrowClicked() {
        _currentComponentId = _scrollSnap.GetCurrentComponentId();

        // With three modes, pressing next on index 2 keeps index 2 and saves id 3.
        if (++_currentComponentId >= Constants.gameModes.Length) {
            _currentComponentId = Constants.gameModes.Length -1;
        }
        
        _scrollSnap.MoveToComponentId(_currentComponentId);
        
        PlayerPrefs.SetInt("ppKeyCurrentGameModeId", _currentComponentId + 1);
    }
    
}

using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the missions level label. OnEnable fills in the title and the saved level, UpdateLevel
/// re-reads the saved level, and UpdateLevelWithValue shows any value given; MissionsController
/// uses it to preview a level before saving it.
/// </summary>
public class MissionsLevelController : MonoBehaviour {

    public Text title;
    public Text level;
    
    #region unity
    void OnEnable()
    {
        title.text = Localization.GetText("ui.homeMissionsLevel").ToUpper();
        level.text = PlayerPrefs.GetInt("ppKeyMissionsLevel").ToString();
    }
    #endregion

    public void UpdateLevelWithValue(int value)
    {
        level.text = value.ToString();
    }

    public void UpdateLevel()
    {
        UpdateLevelWithValue(PlayerPrefs.GetInt("ppKeyMissionsLevel"));
    }
}

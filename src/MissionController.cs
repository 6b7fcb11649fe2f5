using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// One mission row of the missions screen. Its progress is the mission's entry in
/// ppKeyMissionsValues ("id:value#id:value...", as MissionsController writes it).
/// </summary>
public class MissionController : MonoBehaviour
{
    #region members

    public Text textDescription;
    public Text textProgress;
    public GameObject completedMark;

    #endregion

    #region variables

    private int _currentValue;

    #endregion

    #region methods

    public MissionData Mission { get; set; }
    public int Index { get; set; }
    public bool IsUnlockable { get; set; }

    /// <summary>
    /// Set when the mission reaches its target through AddValueMission or UpdateValueMission; cleared
    /// by Synchronize, which runs when a game starts.
    /// </summary>
    public bool IsMissionWinInTheGame { get; set; }

    public int CurrentValue
    {
        get { return _currentValue; }
    }

    public Text UITextDescription
    {
        get { return textDescription; }
    }

    /// <summary>
    /// Reloads the saved value and shows the description and the progress.
    /// </summary>
    public void Synchronize()
    {
        if (Mission == null) return;

        IsMissionWinInTheGame = false;

        int value;
        _currentValue = Utils.ParseValues(PlayerPrefs.GetString("ppKeyMissionsValues")).TryGetValue(Mission.missionID, out value) ? value : 0;

        UpdateDisplay();
    }

    public bool IsMissionCompleted()
    {
        return _currentValue >= Mission.missionValue;
    }

    public void AddValueMission(int value)
    {
        if (IsMissionCompleted()) return;

        SetValue(_currentValue + value);

        if (IsMissionCompleted()) IsMissionWinInTheGame = true;
    }

    public void UpdateValueMission(int value)
    {
        if (IsMissionCompleted()) return;

        SetValue(value);

        if (IsMissionCompleted()) IsMissionWinInTheGame = true;
    }

    /// <summary>
    /// Bought with coins, so it is not counted as won in the game.
    /// </summary>
    public void CompleteMission()
    {
        SetValue(Mission.missionValue);
    }

    public void ResetMission()
    {
        SetValue(0);
    }

    // button

    public void MissionClicked()
    {
        if (IsUnlockable && !IsMissionCompleted())
        {
            EventManager.ClickMission(Mission);
        }
    }

    // values

    /// <summary>
    /// The value never goes past the target, so the progress reads e.g. "20/20".
    /// </summary>
    private void SetValue(int value)
    {
        _currentValue = Mathf.Clamp(value, 0, Mission.missionValue);

        Dictionary<int, int> values = Utils.ParseValues(PlayerPrefs.GetString("ppKeyMissionsValues"));
        values[Mission.missionID] = _currentValue;
        PlayerPrefs.SetString("ppKeyMissionsValues", Utils.FormatValues(values));

        UpdateDisplay();
    }

    // display

    private void UpdateDisplay()
    {
        if (textDescription) textDescription.text = Localization.GetTextWithValues("mission.type" + Mission.missionTypeID, Mission.missionValue).ToUpper();
        if (textProgress) textProgress.text = _currentValue + "/" + Mission.missionValue;
        if (completedMark) completedMark.SetActive(IsMissionCompleted());
    }

    private void Show()
    {
        gameObject.SetActive(true);
        if (Mission != null) UpdateDisplay();
    }

    #region animations

    // These run as coroutines of MissionsController, on real time so they also end while the game
    // is paused; the row may be destroyed while they wait.

    /// <summary>
    /// Shows the row after delay. With anim the row is hidden until then, and a mission won in the
    /// game gets its completed mark a moment after the row.
    /// </summary>
    public IEnumerator AnimOpen(float delay, bool anim)
    {
        // Read now: the screen's OnEnable synchronizes the rows before the delay is over.
        bool winInTheGame = IsMissionWinInTheGame;

        if (anim) gameObject.SetActive(false);

        yield return Utils.WaitForRealTime(delay);
        if (!this) yield break;

        Show();

        if (anim && winInTheGame && completedMark && IsMissionCompleted())
        {
            completedMark.SetActive(false);

            yield return Utils.WaitForRealTime(0.5f);
            if (!this) yield break;

            completedMark.SetActive(true);
        }
    }

    /// <summary>
    /// Shows the row in its final state after delay.
    /// </summary>
    public IEnumerator EndOpen(float delay)
    {
        yield return Utils.WaitForRealTime(delay);
        if (!this) yield break;

        Show();
    }

    /// <summary>
    /// Hides the row after delay.
    /// </summary>
    public IEnumerator AnimClose(float delay, bool anim)
    {
        yield return Utils.WaitForRealTime(delay);
        if (!this) yield break;

        gameObject.SetActive(false);
    }

    #endregion

    #endregion
}

using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// One mission row of the missions screen.
/// </summary>
public class MissionController : MonoBehaviour
{
    public MissionData Mission { get; set; }
    public int Index { get; set; }
    public bool IsUnlockable { get; set; }
    public bool IsMissionWinInTheGame { get; set; }
    public int CurrentValue { get; private set; }
    public Text UITextDescription { get; private set; }

    public void Synchronize()
    {
        throw new System.NotImplementedException();
    }

    public bool IsMissionCompleted()
    {
        throw new System.NotImplementedException();
    }

    public void AddValueMission(int value)
    {
        throw new System.NotImplementedException();
    }

    public void UpdateValueMission(int value)
    {
        throw new System.NotImplementedException();
    }

    public void CompleteMission()
    {
        throw new System.NotImplementedException();
    }

    public void ResetMission()
    {
        throw new System.NotImplementedException();
    }

    public IEnumerator AnimOpen(float delay, bool anim)
    {
        throw new System.NotImplementedException();
    }

    public IEnumerator EndOpen(float delay)
    {
        throw new System.NotImplementedException();
    }

    public IEnumerator AnimClose(float delay, bool anim)
    {
        throw new System.NotImplementedException();
    }
}

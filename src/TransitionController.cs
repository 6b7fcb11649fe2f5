using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// Full-screen transition panel: calls middle once the screen is covered, end once it is done.
/// </summary>
public class TransitionController : MonoBehaviour
{
    /// <summary>
    /// Seconds to cover the screen, and again to uncover it.
    /// </summary>
    public float halfDuration = 0.5f;

    public void StartTransition(Action middle, Action end)
    {
        StartCoroutine(Transition(middle, end));
    }

    private IEnumerator Transition(Action middle, Action end)
    {
        yield return StartCoroutine(Utils.WaitForRealTime(halfDuration));
        middle();
        yield return StartCoroutine(Utils.WaitForRealTime(halfDuration));
        end();
    }
}

using UnityEngine;
using System;

/// <summary>
/// Full-screen transition panel: calls middle once the screen is covered, end once it is done.
/// </summary>
public class TransitionController : MonoBehaviour
{
    public void StartTransition(Action middle, Action end)
    {
        throw new NotImplementedException();
    }
}

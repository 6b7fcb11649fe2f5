// Stand-in for Voxel Busters Native Plugins' NPBinding: the rate-my-app dialog is not shown but
// recorded (the texts of the last one shown, and how many were shown) and printed.
using UnityEngine;

public static class NPBinding
{
    private static readonly NPUtilityShell _utility = new NPUtilityShell();

    public static NPUtilityShell Utility
    {
        get { return _utility; }
    }
}

public class NPUtilityShell
{
    private readonly NPRateMyAppShell _rateMyApp = new NPRateMyAppShell();

    public NPRateMyAppShell RateMyApp
    {
        get { return _rateMyApp; }
    }
}

public class NPRateMyAppShell
{
    // The texts of the last dialog shown, and how many were shown.
    public string title;
    public string message;
    public string laterButton;
    public string rateItButton;
    public string neverButton;
    public int dialogsShown;

    private string[] _texts = new string[5];

    public void SetTextValues(string title, string message, string laterButton, string rateItButton, string neverButton)
    {
        _texts = new[] { title, message, laterButton, rateItButton, neverButton };
    }

    public void AskForReviewNow()
    {
        title = _texts[0];
        message = _texts[1];
        laterButton = _texts[2];
        rateItButton = _texts[3];
        neverButton = _texts[4];
        dialogsShown++;
        Debug.Log("Rate dialog: " + title + " | " + message + " | [" + laterButton + "] [" + rateItButton + "] [" + neverButton + "]");
    }
}

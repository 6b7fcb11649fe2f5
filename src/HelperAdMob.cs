using UnityEngine;

/// <summary>
/// Ads stand-in on _sdk_admob: no ad is shown here, the banner state and the interstitials asked
/// for are kept and printed.
/// </summary>
public class HelperAdMob : MonoBehaviour
{
    public int interstitialsShown;

    public bool IsBannerShown { get; private set; }

    public void DisplayBanner(bool show)
    {
        IsBannerShown = show;
        Debug.Log("AdMob banner " + (show ? "shown" : "hidden"));
    }

    public void ShowInterstitial()
    {
        interstitialsShown++;
        Debug.Log("AdMob interstitial asked");
    }
}

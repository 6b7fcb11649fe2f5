// Stand-in for the Supersonic SDK's SupersonicEvents: the ad events the game listens to. The SDK
// raises them from native code; here a test raises them with the Raise... methods (a video watched
// to its end is rewarded before it closes).
using System;
using System.Collections.Generic;

public static class SupersonicEvents
{
    public static event Action onRewardedVideoAdRewardedEvent;
    public static event Action onRewardedVideoAdClosedEvent;
    public static event Action onOfferwallInitSuccessEvent;
    public static event Action onOfferwallOpenedEvent;
    public static event Action onOfferwallClosedEvent;
    public static event Action<Dictionary<string, object>> onOfferwallAdCreditedEvent;
    public static event Action<SupersonicError> onOfferwallInitFailEvent;
    public static event Action<SupersonicError> onOfferwallShowFailEvent;
    public static event Action<SupersonicError> onGetOfferwallCreditsFailEvent;

    /// <summary>
    /// Each Raise method calls the event's subscribers at once, inside the caller's own call, and
    /// does nothing when none subscribed.
    /// </summary>
    public static void RaiseRewardedVideoAdRewarded()
    {
        if (onRewardedVideoAdRewardedEvent != null) onRewardedVideoAdRewardedEvent();
    }

    public static void RaiseRewardedVideoAdClosed()
    {
        if (onRewardedVideoAdClosedEvent != null) onRewardedVideoAdClosedEvent();
    }

    public static void RaiseOfferwallInitSuccess()
    {
        if (onOfferwallInitSuccessEvent != null) onOfferwallInitSuccessEvent();
    }

    public static void RaiseOfferwallOpened()
    {
        if (onOfferwallOpenedEvent != null) onOfferwallOpenedEvent();
    }

    public static void RaiseOfferwallClosed()
    {
        if (onOfferwallClosedEvent != null) onOfferwallClosedEvent();
    }

    public static void RaiseOfferwallAdCredited(Dictionary<string, object> credits)
    {
        if (onOfferwallAdCreditedEvent != null) onOfferwallAdCreditedEvent(credits);
    }

    public static void RaiseOfferwallInitFail(SupersonicError error)
    {
        if (onOfferwallInitFailEvent != null) onOfferwallInitFailEvent(error);
    }

    public static void RaiseOfferwallShowFail(SupersonicError error)
    {
        if (onOfferwallShowFailEvent != null) onOfferwallShowFailEvent(error);
    }

    public static void RaiseGetOfferwallCreditsFail(SupersonicError error)
    {
        if (onGetOfferwallCreditsFailEvent != null) onGetOfferwallCreditsFailEvent(error);
    }
}

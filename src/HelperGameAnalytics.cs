/*
 * Forwards analytics calls unchanged to the GameAnalytics SDK's static methods of the same names,
 * one wrapper for each SDK overload in use. Callers therefore go through this static class instead
 * of calling the SDK directly.
 */
using GameAnalyticsSDK;

/// <summary>
/// Hands the game's analytics events on to the GameAnalytics SDK.
/// </summary>
public static class HelperGameAnalytics
{
    public static void NewDesignEvent(string eventName)
    {
        GameAnalytics.NewDesignEvent(eventName);
    }

    public static void NewDesignEvent(string eventName, float eventValue)
    {
        GameAnalytics.NewDesignEvent(eventName, eventValue);
    }

    public static void NewProgressionEvent(GAProgressionStatus status, string progression01, string progression02, string progression03, int score)
    {
        GameAnalytics.NewProgressionEvent(status, progression01, progression02, progression03, score);
    }

    public static void NewResourceEvent(GAResourceFlowType flowType, string currency, float amount, string itemType, string itemId)
    {
        GameAnalytics.NewResourceEvent(flowType, currency, amount, itemType, itemId);
    }

    /// <summary>
    /// The receipt and signature are passed through as given, with no checking or conversion here.
    /// </summary>
    public static void NewBusinessEvent(string currency, int amount, string itemType, string itemId, string cartType, string receipt, string signature)
    {
        GameAnalytics.NewBusinessEvent(currency, amount, itemType, itemId, cartType, receipt, signature);
    }
}

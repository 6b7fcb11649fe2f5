// Stand-in for the GameAnalytics Unity SDK: the two enums the game names, and a GameAnalytics class
// that keeps every event it is sent, one readable entry each, in events.
using System.Collections.Generic;

namespace GameAnalyticsSDK
{
    public enum GAProgressionStatus
    {
        Undefined,
        Start,
        Complete,
        Fail
    }

    public enum GAResourceFlowType
    {
        Undefined,
        Source,
        Sink
    }

    public static class GameAnalytics
    {
        public static readonly List<string> events = new List<string>();

        /// <summary>
        /// Any event name is kept here, while the SDK checks names and drops an event whose name it
        /// does not accept.
        /// </summary>
        public static void NewDesignEvent(string eventName)
        {
            events.Add("design " + eventName);
        }

        public static void NewDesignEvent(string eventName, float eventValue)
        {
            events.Add("design " + eventName + " " + eventValue);
        }

        public static void NewProgressionEvent(GAProgressionStatus progressionStatus, string progression01, string progression02, string progression03, int score)
        {
            events.Add("progression " + progressionStatus + " " + progression01 + ":" + progression02
                + (string.IsNullOrEmpty(progression03) ? "" : ":" + progression03) + " " + score);
        }

        /// <summary>
        /// Any currency and item type are kept here, while the SDK drops a resource event whose
        /// currency or item type is not listed in its settings.
        /// </summary>
        public static void NewResourceEvent(GAResourceFlowType flowType, string currency, float amount, string itemType, string itemId)
        {
            events.Add("resource " + flowType + " " + currency + " " + amount + " " + itemType + " " + itemId);
        }

        public static void NewBusinessEvent(string currency, int amount, string itemType, string itemId, string cartType, string receipt, string signature)
        {
            events.Add("business " + currency + " " + amount + " " + itemType + " " + itemId + " " + cartType + " " + receipt + " " + signature);
        }
    }
}

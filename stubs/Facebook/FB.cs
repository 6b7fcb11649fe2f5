// Stand-in for the Facebook Unity SDK's FB app events: keeps every event it is sent, one readable
// entry each, in events.
using System.Collections.Generic;

namespace Facebook.Unity
{
    public static class FB
    {
        public static readonly List<string> events = new List<string>();

        /// <summary>
        /// Unlike the SDK, which needs FB.Init first and sends the event to Facebook, this stub
        /// asks for no set-up and sends nothing.
        /// </summary>
        public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
        {
            events.Add("event " + logEvent + (valueToSum.HasValue ? " " + valueToSum.Value : "") + Describe(parameters));
        }

        public static void LogPurchase(float logPurchase, string currency = null, Dictionary<string, object> parameters = null)
        {
            events.Add("purchase " + logPurchase + " " + currency + Describe(parameters));
        }

        private static string Describe(Dictionary<string, object> parameters)
        {
            string text = "";
            if (parameters == null) return text;
            foreach (KeyValuePair<string, object> parameter in parameters)
            {
                text += " " + parameter.Key + "=" + parameter.Value;
            }
            return text;
        }
    }
}

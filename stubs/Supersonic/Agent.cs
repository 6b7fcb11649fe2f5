// Stand-in for the Supersonic (ironSource) ads SDK's agent: no rewarded video is available unless
// a test sets videoAvailable. Showing a video or the offerwall only records and prints what was
// asked; the test then raises the SDK's events itself (SupersonicEvents.Raise...).
using System.Collections.Generic;
using UnityEngine;

namespace Supersonic
{
    public static class Agent
    {
        public static bool videoAvailable;
        public static readonly List<string> log = new List<string>();

        public static bool isRewardedVideoAvailable()
        {
            return videoAvailable;
        }

        public static void initRewardedVideo(string appKey, string userId)
        {
            Record("initRewardedVideo " + appKey + " " + userId);
        }

        public static void showRewardedVideo(string placement)
        {
            Record("showRewardedVideo " + placement);
        }

        public static void showOfferwall(string placement)
        {
            Record("showOfferwall " + placement);
        }

        private static void Record(string entry)
        {
            log.Add(entry);
            Debug.Log("Supersonic: " + entry);
        }
    }
}

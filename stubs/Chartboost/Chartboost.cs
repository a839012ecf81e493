// Stand-in for the Chartboost ad network SDK (not the SDK itself): nothing loads over the network, so an ad is cached
// only after a test's own TestLoadInterstitial / TestLoadRewardedVideo; showing a cached ad plays it through at once
// (the user watches to the end and closes it) and raises the SDK's events.
using System;
using System.Collections.Generic;

namespace ChartboostSDK {
    public class CBLocation {
        public static readonly CBLocation Default = new CBLocation("Default");

        readonly string name;

        CBLocation(string name) {
            this.name = name;
        }

        public override string ToString() {
            return name;
        }
    }

    public static class Chartboost {
        static readonly HashSet<string> interstitials = new HashSet<string>();
        static readonly HashSet<string> rewardedVideos = new HashSet<string>();

        public static event Action<CBLocation> didDismissInterstitial;
        public static event Action<CBLocation, int> didCompleteRewardedVideo;
        public static event Action<CBLocation> didDismissRewardedVideo;

        /// <summary>Counts of cache requests and of ads shown, for tests.</summary>
        public static int CacheRequests { get; private set; }
        public static int InterstitialsShown { get; private set; }
        public static int RewardedVideosShown { get; private set; }

        public static bool hasInterstitial(CBLocation location) {
            return interstitials.Contains(location.ToString());
        }

        public static bool hasRewardedVideo(CBLocation location) {
            return rewardedVideos.Contains(location.ToString());
        }

        public static void cacheInterstitial(CBLocation location) {
            CacheRequests++;
        }

        public static void cacheRewardedVideo(CBLocation location) {
            CacheRequests++;
        }

        public static void showInterstitial(CBLocation location) {
            if (!interstitials.Remove(location.ToString()))
                return;
            InterstitialsShown++;
            if (didDismissInterstitial != null)
                didDismissInterstitial(location);
        }

        public static void showRewardedVideo(CBLocation location) {
            if (!rewardedVideos.Remove(location.ToString()))
                return;
            RewardedVideosShown++;
            if (didCompleteRewardedVideo != null)
                didCompleteRewardedVideo(location, 1);
            if (didDismissRewardedVideo != null)
                didDismissRewardedVideo(location);
        }

        /// <summary>Test hook: an interstitial is cached at the location.</summary>
        public static void TestLoadInterstitial(CBLocation location) {
            interstitials.Add(location.ToString());
        }

        /// <summary>Test hook: a rewarded video is cached at the location.</summary>
        public static void TestLoadRewardedVideo(CBLocation location) {
            rewardedVideos.Add(location.ToString());
        }

        /// <summary>Test hook: no ads, no listeners, counters cleared.</summary>
        public static void TestReset() {
            interstitials.Clear();
            rewardedVideos.Clear();
            didDismissInterstitial = null;
            didCompleteRewardedVideo = null;
            didDismissRewardedVideo = null;
            CacheRequests = 0;
            InterstitialsShown = 0;
            RewardedVideosShown = 0;
        }
    }
}

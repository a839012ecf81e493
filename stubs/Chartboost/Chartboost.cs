// Stand-in for the Chartboost ad network SDK (not the SDK itself): nothing loads over the network, so an interstitial
// is cached only after a test's own TestLoadInterstitial and a rewarded video never is; showing a cached interstitial
// plays it through at once (the user closes it) and raises the SDK's dismiss event.
using System;

namespace ChartboostSDK {
    public class CBLocation {
        public static readonly CBLocation Default = new CBLocation();
    }

    public static class Chartboost {
        static bool interstitial;

        public static event Action<CBLocation> didDismissInterstitial;
        public static event Action<CBLocation, int> didCompleteRewardedVideo { add { } remove { } }
        public static event Action<CBLocation> didDismissRewardedVideo { add { } remove { } }

        /// <summary>Interstitials shown, for tests.</summary>
        public static int InterstitialsShown { get; private set; }

        public static bool hasInterstitial(CBLocation location) {
            return interstitial;
        }

        public static bool hasRewardedVideo(CBLocation location) {
            return false;
        }

        public static void cacheInterstitial(CBLocation location) {
        }

        public static void cacheRewardedVideo(CBLocation location) {
        }

        public static void showInterstitial(CBLocation location) {
            if (!interstitial)
                return;
            interstitial = false;
            InterstitialsShown++;
            if (didDismissInterstitial != null)
                didDismissInterstitial(location);
        }

        public static void showRewardedVideo(CBLocation location) {
        }

        /// <summary>Test hook: an interstitial is cached.</summary>
        public static void TestLoadInterstitial(CBLocation location) {
            interstitial = true;
        }

        /// <summary>Test hook: no ads, no listeners, counter cleared.</summary>
        public static void TestReset() {
            interstitial = false;
            didDismissInterstitial = null;
            InterstitialsShown = 0;
        }
    }
}

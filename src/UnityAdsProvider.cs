using System;
using UnityEngine.Advertisements;

/// <summary>
/// Unity Ads through its default placements; the SDK loads the next ad by itself.
/// </summary>
public class UnityAdsProvider : IAdProvider {
    private const string INTERSTITIAL_PLACEMENT = "video";
    private const string REWARDED_PLACEMENT = "rewardedVideo";

    public AdsProvider Provider() {
        return AdsProvider.UnityAds;
    }

    public bool HasRewardedVdo() {
        return Advertisement.IsReady(REWARDED_PLACEMENT);
    }

    /// <summary>
    /// Only a video watched to the end counts.
    /// </summary>
    public void ShowRewardedVideo(Action<bool> callback) {
        Advertisement.Show(REWARDED_PLACEMENT, new ShowOptions { resultCallback = result => callback(result == ShowResult.Finished) });
    }

    public bool HasInterstitial() {
        return Advertisement.IsReady(INTERSTITIAL_PLACEMENT);
    }

    /// <summary>
    /// A skipped interstitial was still shown.
    /// </summary>
    public void ShowInterstitial(Action<bool> callback) {
        Advertisement.Show(INTERSTITIAL_PLACEMENT, new ShowOptions { resultCallback = result => callback(result != ShowResult.Failed) });
    }
}

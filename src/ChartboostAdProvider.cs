/*
 * Wraps the static Chartboost SDK behind IAdProvider. The constructor subscribes to the SDK's
 * dismiss and video-completion events. Each Show method stores the caller's callback in a field,
 * and the matching dismiss handler takes it, clears it and calls it. An interstitial reports true
 * on dismiss, while a video reports whether its completion event fired before the dismiss.
 */
using System;
using ChartboostSDK;

/// <summary>
/// Chartboost ads at the default location. An ad is cached at start and again after each show.
/// </summary>
public class ChartboostAdProvider : IAdProvider {
    /// <summary>
    /// Only one callback can be pending, so a second show before the dismiss replaces the first.
    /// </summary>
    private Action<bool> _onInterstitialDone;
    private Action<bool> _onVideoDone;
    /// <summary>
    /// Cleared on each video show and set by the completion event, so a video closed early reports
    /// false.
    /// </summary>
    private bool _videoCompleted;

    public ChartboostAdProvider() {
        Chartboost.didDismissInterstitial += OnInterstitialDismissed;
        Chartboost.didCompleteRewardedVideo += OnVideoCompleted;
        Chartboost.didDismissRewardedVideo += OnVideoDismissed;

        Chartboost.cacheInterstitial(CBLocation.Default);
        Chartboost.cacheRewardedVideo(CBLocation.Default);
    }

    public AdsProvider Provider() {
        return AdsProvider.Chartboost;
    }

    public bool HasRewardedVdo() {
        return Chartboost.hasRewardedVideo(CBLocation.Default);
    }

    public void ShowRewardedVideo(Action<bool> callback) {
        // With no video ready the callback gets false at once and nothing is stored.
        if(!HasRewardedVdo()) {
            callback(false);
            return;
        }
        _onVideoDone = callback;
        _videoCompleted = false;
        Chartboost.showRewardedVideo(CBLocation.Default);
    }

    public bool HasInterstitial() {
        return Chartboost.hasInterstitial(CBLocation.Default);
    }

    public void ShowInterstitial(Action<bool> callback) {
        if(!HasInterstitial()) {
            callback(false);
            return;
        }
        _onInterstitialDone = callback;
        Chartboost.showInterstitial(CBLocation.Default);
    }

    private void OnInterstitialDismissed(CBLocation location) {
        Chartboost.cacheInterstitial(location);
        var callback = _onInterstitialDone;
        // Cleared before the call, so a later dismiss without a new show calls nothing.
        _onInterstitialDone = null;
        if(callback != null) {
            callback(true);
        }
    }

    private void OnVideoCompleted(CBLocation location, int reward) {
        _videoCompleted = true;
    }

    private void OnVideoDismissed(CBLocation location) {
        Chartboost.cacheRewardedVideo(location);
        var callback = _onVideoDone;
        _onVideoDone = null;
        if(callback != null) {
            callback(_videoCompleted);
        }
    }
}

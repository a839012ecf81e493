using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds one ad provider per AdsProvider and shows interstitials from the first one that has an ad.
/// </summary>
public class AdsManager : MSingleton<AdsManager> {
    public List<IAdProvider> Providers { get; private set; }

    public override void Awake() {
        base.Awake();

        Providers = new List<IAdProvider>();
        foreach(AdsProvider provider in Enum.GetValues(typeof(AdsProvider))) {
            Providers.Add(CreateProvider(provider));
        }
    }

    private static IAdProvider CreateProvider(AdsProvider provider) {
        switch(provider) {
            case AdsProvider.Chartboost:
                return new ChartboostAdProvider();
            default:
                return new UnityAdsProvider();
        }
    }

    /// <summary>
    /// Returns true when an ad was shown; false when no provider had one ready.
    /// </summary>
    public bool TryToShowInterstitial(string placement) {
        var provider = Providers.Find(o => o.HasInterstitial());
        if(provider == null) {
            return false;
        }

        provider.ShowInterstitial(delegate(bool shown) {
            Debug.Log("Interstitial " + placement + " from " + provider.Provider() + " shown: " + shown);
        });
        return true;
    }
}

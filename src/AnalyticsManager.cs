using UnityEngine;

/// <summary>
/// Game analytics events.
/// </summary>
public static class AnalyticsManager {

    public static void LogOnIapPurchasedEvent(string shortCode) {
        Debug.Log("Analytics: iap_purchased " + shortCode);
    }
}

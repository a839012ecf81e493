using UnityEngine;

namespace PribeNex {
    /// <summary>
    /// Analytics events shared by the studio's games.
    /// </summary>
    public static class CoreAnalytics {

        public static void CrossPlatformClick(string productName) {
            Debug.Log("Analytics: cross_platform_click " + productName);
        }
    }
}

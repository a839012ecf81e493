// Stand-in for the Unity Ads SDK (not the SDK itself): no placement is ready unless a test's own TestMakeReady readies
// it; showing a ready placement plays it to the end at once and reports Finished, otherwise Failed.
using System;
using System.Collections.Generic;

namespace UnityEngine.Advertisements {
    public enum ShowResult {
        Failed,
        Finished,
    }

    public class ShowOptions {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement {
        static readonly HashSet<string> ready = new HashSet<string>();

        /// <summary>Placements shown so far, for tests.</summary>
        public static readonly List<string> Shown = new List<string>();

        public static bool IsReady(string placementId) {
            return ready.Contains(placementId);
        }

        public static void Show(string placementId, ShowOptions options) {
            var result = ShowResult.Failed;
            if (ready.Remove(placementId)) {
                Shown.Add(placementId);
                result = ShowResult.Finished;
            }
            if (options != null && options.resultCallback != null)
                options.resultCallback(result);
        }

        /// <summary>Test hook: an ad is ready for the placement.</summary>
        public static void TestMakeReady(string placementId) {
            ready.Add(placementId);
        }

        /// <summary>Test hook: nothing ready, nothing shown.</summary>
        public static void TestReset() {
            ready.Clear();
            Shown.Clear();
        }
    }
}

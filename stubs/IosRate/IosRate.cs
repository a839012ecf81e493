// Stand-in for the iOS review-prompt plugin (not the plugin itself): RateRequest records that the prompt was asked for.
public static class IosRate {
    /// <summary>How many times the review prompt was requested.</summary>
    public static int RequestCount { get; private set; }

    public static void RateRequest() {
        RequestCount++;
    }

    /// <summary>Test hook: no requests recorded.</summary>
    public static void TestReset() {
        RequestCount = 0;
    }
}

// Stand-in for the device vendor's haptics plugin (not the plugin itself): the device says whether it has haptics
// and records each feedback call in Calls.
using System.Collections.Generic;

public enum ImpactFeedback {
    Light,
    Medium,
}

public static class HapticManager {
    static bool supported = true;

    /// <summary>Feedback calls made so far: "Impact:Medium", "Selection".</summary>
    public static readonly List<string> Calls = new List<string>();

    public static bool IsSupported() {
        return supported;
    }

    public static void Impact(ImpactFeedback feedback) {
        Calls.Add("Impact:" + feedback);
    }

    public static void Selection() {
        Calls.Add("Selection");
    }

    /// <summary>Test hook: a device with or without haptics.</summary>
    public static void TestSetSupported(bool value) {
        supported = value;
    }

    /// <summary>Test hook: haptics supported, no calls recorded.</summary>
    public static void TestReset() {
        supported = true;
        Calls.Clear();
    }
}

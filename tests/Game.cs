// Starts the game the way the example does (its scenes, the engine stand-in's frames), with every
// static stand-in reset first; the tests then drive it through clicks, keys and frames.
using System.Linq;
using ChartboostSDK;
using Facebook.Unity;
using GameSparks.Core;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Game
{
    /// <summary>Resets the engine and every stand-in, registers the example's scenes and loads scene 0.</summary>
    public static void Boot(string serverJson = null, float seconds = 6f)
    {
        EngineHost.Reset();
        EngineHost.LogToConsole = false;
        GS.Reset();
        if (serverJson != null) GS.UseServerData(serverJson);
        FB.TestReset();
        Chartboost.TestReset();
        Advertisement.TestReset();
        HapticManager.TestReset();
        IosRate.TestReset();
        TutorialManager.IS_IN_TUTORIAL = false;
        Scenes.Register();
        SceneManager.LoadScene(0);
        EngineHost.Advance(seconds);
    }

    public static string Screen() { return ScreenView.Describe(); }

    public static void Click(string name) { Assert.True(EngineHost.Click(name), "nothing to click: " + name); EngineHost.Frame(); }

    public static T Find<T>() where T : Component { return EngineHost.FindObjectsOfType<T>().First(); }

    public static void NoExceptions() { Assert.Empty(EngineHost.Exceptions); }
}

using UnityEngine;

/// <summary>
/// Tutorial state. While IS_IN_TUTORIAL is set, InteractiveManager places the tutorial pattern
/// once, starting the tutorial here.
/// </summary>
public class TutorialManager : MSingleton<TutorialManager>
{
    public static bool IS_IN_TUTORIAL;

    public bool tutorialInitialized;

    public void InitializeTutorial()
    {
        tutorialInitialized = true;
        GlobalMessenger.OnTutorialStarted();
    }
}

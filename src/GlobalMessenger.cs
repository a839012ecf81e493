/*
 * Initialize assigns each field with =, so any handler added with += before it is lost; Initialize
 * must therefore run before subscribers attach. Destroy sets every field to null, which drops all
 * subscribers. Invoking a field directly after Destroy, without a fresh Initialize, throws.
 */
using System;

/// <summary>
/// Game-wide events. Callers subscribe with += and invoke the fields directly, so Initialize
/// gives each one a starting handler. The events that Message.cs mirrors also send their
/// QuickCall message, which is how IGameEventListner objects hear the game flow.
/// </summary>
public static class GlobalMessenger
{
    public static Action OnStartRun;
    public static Action OnResetAndLoadMainScreen;
    public static Action OnRevive;
    public static Action OnTutorialStarted;
    public static Action OnTutorialDone;
    public static Action OnQualityProfileChanged;
    public static Action OnBaseCurrenciesUpdated;
    public static Action OnTotalScoreUpdated;
    public static Action OnScoreMultiplayersChanged;
    /// <summary>
    /// The flag is true when pausing and false when resuming, and MsgPauseGame carries the same
    /// value.
    /// </summary>
    public static Action<bool> OnPauseGame;
    public static Action<int> OnPlayerKilled;
    public static Action<int> OnRocketActivated;
    public static Action<int> OnRocketDeactivated;
    public static Action<PowerupType> OnPowerupActivated;
    public static Action<GetTournamentResponseData> OnTournamentDataDownloaded;

    public static void Initialize()
    {
        // Each call builds a new message object, so listeners never share one instance.
        OnStartRun = () => QuickCall<MsgStartRun>.Invoke(new MsgStartRun());
        OnResetAndLoadMainScreen = () => QuickCall<MsgResetAndLoadMainScreen>.Invoke(new MsgResetAndLoadMainScreen());
        OnRevive = () => QuickCall<MsgRevive>.Invoke(new MsgRevive());
        OnTutorialStarted = () => QuickCall<OnTutorialStarted>.Invoke(new OnTutorialStarted());
        OnTutorialDone = () => QuickCall<OnTutorialDone>.Invoke(new OnTutorialDone());
        // These fields start with empty handlers, so invoking them is safe even with no
        // subscribers. Only handlers added with += react, because these events send no QuickCall
        // message.
        OnQualityProfileChanged = () => { };
        OnBaseCurrenciesUpdated = () => QuickCall<OnCurrenciesUpdated>.Invoke(new OnCurrenciesUpdated());
        OnTotalScoreUpdated = () => QuickCall<OnTotalScoreUpdated>.Invoke(new OnTotalScoreUpdated());
        OnScoreMultiplayersChanged = () => QuickCall<OnScoreMultiplayersChanged>.Invoke(new OnScoreMultiplayersChanged());
        OnPauseGame = isPaused => QuickCall<MsgPauseGame>.Invoke(new MsgPauseGame(isPaused));
        OnPlayerKilled = playerID => QuickCall<MsgOnPlayerKilled>.Invoke(new MsgOnPlayerKilled(playerID));
        OnRocketActivated = worldIndex => { };
        OnRocketDeactivated = worldIndex => { };
        OnPowerupActivated = powerupType => { };
        OnTournamentDataDownloaded = data => { };
    }

    /// <summary>
    /// Clears every field, including subscriptions of objects that are still alive, so they must
    /// subscribe again after the next Initialize.
    /// </summary>
    public static void Destroy()
    {
        OnStartRun = null;
        OnResetAndLoadMainScreen = null;
        OnRevive = null;
        OnTutorialStarted = null;
        OnTutorialDone = null;
        OnQualityProfileChanged = null;
        OnBaseCurrenciesUpdated = null;
        OnTotalScoreUpdated = null;
        OnScoreMultiplayersChanged = null;
        OnPauseGame = null;
        OnPlayerKilled = null;
        OnRocketActivated = null;
        OnRocketDeactivated = null;
        OnPowerupActivated = null;
        OnTournamentDataDownloaded = null;
    }
}

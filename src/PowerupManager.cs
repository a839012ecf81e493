using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Knows which power-ups are running: each one raised through GlobalMessenger.OnPowerupActivated
/// lasts POWERUP_UPGRADE_DURATIONS[0] seconds of game time. The main screen ends them all.
/// </summary>
public class PowerupManager : MonoBehaviour
{
    private readonly Dictionary<PowerupType, float> _activeUntil = new Dictionary<PowerupType, float>();

    private void Awake()
    {
        GlobalMessenger.OnPowerupActivated += OnPowerupActivated;
        GlobalMessenger.OnResetAndLoadMainScreen += OnResetAndLoadMainScreen;
    }

    private void OnDestroy()
    {
        GlobalMessenger.OnPowerupActivated -= OnPowerupActivated;
        GlobalMessenger.OnResetAndLoadMainScreen -= OnResetAndLoadMainScreen;
    }

    public bool isPowerupActivated(PowerupType type)
    {
        float until;
        return _activeUntil.TryGetValue(type, out until) && Time.time < until;
    }

    private void OnPowerupActivated(PowerupType type)
    {
        _activeUntil[type] = Time.time + ConstData.POWERUP_UPGRADE_DURATIONS[0];
    }

    private void OnResetAndLoadMainScreen()
    {
        _activeUntil.Clear();
    }
}

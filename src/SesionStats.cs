using UnityEngine;

/// <summary>
/// What one run has gathered: distance, seconds, coins, revives and opened mystery boxes. Everything goes
/// back to zero when a run starts and on the main screen.
/// </summary>
public class SesionStats : MonoBehaviour
{
    private float _startZ;
    private float _startTime;
    private int _coins;
    private int _revives;
    private int _mysteryBoxesOpened;

    public int Coins
    {
        get { return _coins; }
    }

    /// <summary>
    /// How far the PlayerContainer has moved along z since the run started.
    /// </summary>
    public int Distance
    {
        get { return Mathf.RoundToInt(MSingleton<Fasade>.Instance.playerController.transform.position.z - _startZ); }
    }

    /// <summary>
    /// Game time since the run started, in whole seconds.
    /// </summary>
    public int Seconds
    {
        get { return Mathf.RoundToInt(Time.time - _startTime); }
    }

    private void Awake()
    {
        GlobalMessenger.OnStartRun += OnStartRun;
        GlobalMessenger.OnResetAndLoadMainScreen += ResetStats;
        GlobalMessenger.OnRevive += OnRevive;
    }

    private void OnDestroy()
    {
        GlobalMessenger.OnStartRun -= OnStartRun;
        GlobalMessenger.OnResetAndLoadMainScreen -= ResetStats;
        GlobalMessenger.OnRevive -= OnRevive;
    }

    public void AddCoins(int amount)
    {
        _coins += amount;
    }

    /// <summary>
    /// Each call that answers true counts as one box opened, so the result screen's loop ends once
    /// MB_MAX_PER_SESSION boxes were given in the run.
    /// </summary>
    public bool IsMysteryBoxAvailable()
    {
        if (_mysteryBoxesOpened >= ConstData.MB_MAX_PER_SESSION)
            return false;

        _mysteryBoxesOpened++;
        return true;
    }

    /// <summary>
    /// Starts at INITIAL_REVIVE_COST and doubles with each revive of the run.
    /// </summary>
    public int GetCurrentReviveCost()
    {
        return ConstData.INITIAL_REVIVE_COST << _revives;
    }

    public int GetNumberOfReviwesInCurrentSession()
    {
        return _revives;
    }

    private void OnStartRun()
    {
        ResetStats();
        _startZ = MSingleton<Fasade>.Instance.playerController.transform.position.z;
        _startTime = Time.time;
    }

    private void OnRevive()
    {
        _revives++;
    }

    private void ResetStats()
    {
        _coins = 0;
        _revives = 0;
        _mysteryBoxesOpened = 0;
    }
}

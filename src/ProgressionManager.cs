using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Raises the run's progression from 0 to 1 over a random PROGRESSION_TIME_MIN..MAX seconds and
/// hands it every frame to the IProgressionObject components on progressionObjects. It stops while
/// the player is dead; a zero time scale holds it during a pause.
/// </summary>
public class ProgressionManager : MonoBehaviour
{
    public GameObject[] progressionObjects;

    private readonly List<IProgressionObject> _objects = new List<IProgressionObject>();
    private float _runTime;
    private float _progressionTime;
    private bool _isRunning;

    private void Awake()
    {
        foreach (GameObject go in progressionObjects)
        {
            _objects.AddRange(go.GetComponents<IProgressionObject>());
        }

        GlobalMessenger.OnStartRun += OnStartRun;
        GlobalMessenger.OnResetAndLoadMainScreen += OnResetAndLoadMainScreen;
        GlobalMessenger.OnPlayerKilled += OnPlayerKilled;
        GlobalMessenger.OnRevive += OnRevive;
    }

    private void OnDestroy()
    {
        GlobalMessenger.OnStartRun -= OnStartRun;
        GlobalMessenger.OnResetAndLoadMainScreen -= OnResetAndLoadMainScreen;
        GlobalMessenger.OnPlayerKilled -= OnPlayerKilled;
        GlobalMessenger.OnRevive -= OnRevive;
    }

    private void Update()
    {
        if (!_isRunning)
            return;

        _runTime += Time.deltaTime;
        float progression = Mathf.Clamp01(_runTime / _progressionTime);

        for (var i = 0; i < _objects.Count; i++)
        {
            _objects[i].ApplyProgression(progression);
        }
    }

    private void OnStartRun()
    {
        _runTime = 0f;
        _progressionTime = Random.Range((float)RemoteData.PROGRESSION_TIME_MIN, RemoteData.PROGRESSION_TIME_MAX);
        _isRunning = true;
    }

    private void OnPlayerKilled(int playerID)
    {
        _isRunning = false;
    }

    private void OnRevive()
    {
        _isRunning = true;
    }

    private void OnResetAndLoadMainScreen()
    {
        _isRunning = false;
        _runTime = 0f;
    }
}

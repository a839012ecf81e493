using UnityEngine;

/// <summary>
/// Sits on the PlayerContainer (tagged "PlayerContainer"). Moves it forward along z while a run goes
/// on and one of the five lanes left or right on a swipe. Its own collider consumes coins and dies
/// on obstacles; its child colliders tagged "Activator" (ahead) and "Deactivator" (behind) wake and
/// put away the track objects.
/// </summary>
public class PlayerController : MonoBehaviour
{
    public float speed = 20f;
    public float laneChangeSpeed = 25f;

    /// <summary>
    /// The lanes' x positions, the same ones Obstacle_Rocket names.
    /// </summary>
    private static readonly float[] _lanes = { -5f, -2.5f, 0f, 2.5f, 5f };
    private const int MIDDLE_LANE = 2;

    private int _lane = MIDDLE_LANE;
    private bool _isRunning;
    private bool _isKilled;
    private Vector3 _startPosition;

    private void Awake()
    {
        _startPosition = transform.position;

        GlobalMessenger.OnStartRun += OnStartRun;
        GlobalMessenger.OnResetAndLoadMainScreen += OnResetAndLoadMainScreen;
        GlobalMessenger.OnPauseGame += OnPauseGame;
        GlobalMessenger.OnPlayerKilled += OnPlayerKilled;
        GlobalMessenger.OnRevive += OnRevive;
    }

    private void Start()
    {
        MSingleton<SwipeDetector>.Instance.onSwipeLeft += OnSwipeLeft;
        MSingleton<SwipeDetector>.Instance.onSwipeRight += OnSwipeRight;
    }

    private void OnDestroy()
    {
        GlobalMessenger.OnStartRun -= OnStartRun;
        GlobalMessenger.OnResetAndLoadMainScreen -= OnResetAndLoadMainScreen;
        GlobalMessenger.OnPauseGame -= OnPauseGame;
        GlobalMessenger.OnPlayerKilled -= OnPlayerKilled;
        GlobalMessenger.OnRevive -= OnRevive;

        MSingleton<SwipeDetector>.Instance.onSwipeLeft -= OnSwipeLeft;
        MSingleton<SwipeDetector>.Instance.onSwipeRight -= OnSwipeRight;
    }

    private void Update()
    {
        if (!_isRunning)
            return;

        var position = transform.position;
        position.z += speed * Time.deltaTime;
        position.x = Mathf.MoveTowards(position.x, _lanes[_lane], laneChangeSpeed * Time.deltaTime);
        transform.position = position;
    }

    private void OnSwipeLeft()
    {
        if (_isRunning && _lane > 0)
            _lane--;
    }

    private void OnSwipeRight()
    {
        if (_isRunning && _lane < _lanes.Length - 1)
            _lane++;
    }

    /// <summary>
    /// A coin is consumed; an obstacle or a rocket's missile kills, once per life.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        if (_isKilled)
            return;

        var interactive = other.GetComponent<IInteractiveObject>();
        if (interactive != null && interactive.Type == InteractiveObjectType.Coin)
        {
            interactive.Consume();
        }
        else if ((interactive != null && interactive.Type == InteractiveObjectType.Obstacle) ||
                 other.GetComponent<ObstacleRocketMissle>() != null)
        {
            _isKilled = true;
            MSingleton<Fasade>.Instance.gamePlayManager.OnPlayerKilled(0);
        }
    }

    /// <summary>
    /// Animation event at the end of the kill animation.
    /// </summary>
    public void OnKilledAnimationDone()
    {
        MSingleton<Fasade>.Instance.gamePlayManager.OnKilledAnimationDone();
    }

    private void OnStartRun()
    {
        _isKilled = false;
        _isRunning = true;
    }

    private void OnPauseGame(bool isPaused)
    {
        if (!_isKilled)
            _isRunning = !isPaused;
    }

    private void OnPlayerKilled(int playerID)
    {
        _isRunning = false;
    }

    private void OnRevive()
    {
        _isKilled = false;
        _isRunning = true;
    }

    private void OnResetAndLoadMainScreen()
    {
        _isRunning = false;
        _isKilled = false;
        _lane = MIDDLE_LANE;
        transform.position = _startPosition;
    }
}

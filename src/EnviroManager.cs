/*
 * Streams scenery ahead of the player from pools of EnviroWorld blocks. Awake initializes every
 * world and resets the spawn counters, and Update places a new block one block length further
 * ahead each time the player's z passes a threshold. A run start switches to the Town world and
 * starts a repeating timer that toggles which world supplies later blocks. The main screen event
 * returns all blocks to their pools and stops that timer.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Rendering;

public class EnviroManager : MSingleton<EnviroManager>
{
    public List<EnviroWorld> worlds = new List<EnviroWorld>();
    
    public Color cameraBckColor;
    public Color fogColor;

    public float fogStart;
    public float fogEnd;

    public Texture texture;
    public Color ambientColor;

    private float lastSpawnPosition = 66;
    private float blockSize = 192;
    private float spawnPositionCheck = 2;
    private Transform _player;
    
    private EnviroWorld _currentWorld;

    public override void Awake()
    {
        base.Awake();

        _player = GameObject.FindGameObjectWithTag("PlayerContainer").transform;

        foreach (var enviroWorld in worlds)
        {
            enviroWorld.Initialize();
        }

        OnResetAndLoadMainScreen();

        GlobalMessenger.OnStartRun += OnStartRun;
        GlobalMessenger.OnResetAndLoadMainScreen += OnResetAndLoadMainScreen;
    }

    private void Start()
    {
        ApplyThemeSettings();
    }

    public void ApplyThemeSettings()
    {
        Camera.main.backgroundColor = this.cameraBckColor;
        RenderSettings.fogColor = this.fogColor;

        RenderSettings.fogStartDistance = this.fogStart;
        RenderSettings.fogEndDistance = this.fogEnd;

        RenderSettings.ambientMode = AmbientMode.Trilight;
        RenderSettings.ambientGroundColor = this.ambientColor;
        RenderSettings.ambientEquatorColor = this.ambientColor;
        RenderSettings.ambientSkyColor = this.ambientColor;
    }

    private void Update()
    {
        var playerPos = _player.position.z;

        // At most one block is placed per frame. After a reset the check is 3 and the last spawn
        // is 27: at z 3 the check becomes 195 and a block goes to z 219, then at z 195 the next
        // one goes to z 411.
        if (playerPos >= spawnPositionCheck)
        {
            spawnPositionCheck += blockSize;
            _currentWorld.PutNewBlockAt(new Vector3(0, 0, lastSpawnPosition + blockSize));
            lastSpawnPosition += blockSize;
        }
    }

    public void SwitchWorldQuiet()
    {
        if (_currentWorld.Type == EnviroWorldType.Town)
        {
            _currentWorld = worlds.SingleOrDefault(o => o.Type == EnviroWorldType.Village);
        }
        else
        {
            _currentWorld = worlds.SingleOrDefault(o => o.Type == EnviroWorldType.Town);
        }
    }

    /// <summary>
    /// Keeps the layout across a world change: the old world's block positions are read before
    /// Reset empties it, and the new world fills the same spots. Asking for the current type
    /// returns at once, and with no current world nothing is placed.
    /// </summary>
    public void AvtivateWorld(EnviroWorldType worldType)
    {
        var positions = new List<Vector3>(); 
        
        if (_currentWorld != null)
        {
            if (worldType == _currentWorld.Type)
            {
                return;
            }

            positions = _currentWorld.GetCuttentSpawnedPositions();
            _currentWorld.Reset();
        }
        
        _currentWorld = worlds.SingleOrDefault(o => o.Type == worldType);

        foreach (var position in positions)
        {
            _currentWorld.PutNewBlockAt(position);
        }
    }

    private void AutoSwitchTheme()
    {
        SwitchWorldQuiet();

        // Reschedules itself, so during a run the world toggles every ENVIRO_SWITCH_TIME seconds
        // until CancelInvoke stops it.
        Invoke("AutoSwitchTheme", RemoteData.ENVIRO_SWITCH_TIME);
    }

    private void OnStartRun()
    {
        CancelInvoke("AutoSwitchTheme");
        Invoke("AutoSwitchTheme", RemoteData.ENVIRO_SWITCH_TIME);
        AvtivateWorld(EnviroWorldType.Town);
    }

    private void OnResetAndLoadMainScreen()
    {
        // Clearing the current world means the next AvtivateWorld has no positions to carry over.
        CancelInvoke("AutoSwitchTheme");

        foreach (var enviroWorld in worlds)
        {
            enviroWorld.Reset();
        }
        
        _currentWorld = null;

        lastSpawnPosition = 27;
        blockSize = 192;
        spawnPositionCheck = 3;
    }

    private void OnDestroy()
    {
        GlobalMessenger.OnStartRun -= OnStartRun;
        GlobalMessenger.OnResetAndLoadMainScreen -= OnResetAndLoadMainScreen;
    }
}

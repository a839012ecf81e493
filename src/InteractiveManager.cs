/*
 * Spawns the track's obstacle, coin, powerup, tutorial and unique-item blocks from pools loaded
 * out of Resources, and keeps a short queue of live blocks ahead of the player. Awake loads every
 * collection once and parks the instances off to the side. Update places a new block each time the
 * player's z passes a moving check point, and PutNewBlockAt recycles the oldest live block before
 * drawing a new one. GetInteractiveBlock picks the block type by priority and then by a weighted
 * roll over the current ProgressionSet, which ApplyProgression advances as progress grows. A
 * separate jet mode draws from the JetPack pool on its own spacing while it is active, and the
 * run-start and reset events restore the spawn state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using PribeNex;
using System.Linq;
using UnityEngine;

public class InteractiveManager : MonoBehaviour,IProgressionObject
{
    /// <summary>
    /// spawnPoint, currentInterval and spawnPositionCheck move together: with the defaults,
    /// reaching z = 2 places a block at z = 115 and moves the next check to 52, so each block
    /// appears one interval beyond its check. The reset handler writes these same starting values
    /// back.
    /// </summary>
    private float spawnPoint = 65;
    private float currentInterval = 50;
    private float spawnPositionCheck = 2;
    /// <summary>
    /// This is the x position for the next pooled instance, and each loaded prefab is parked 30
    /// units further along x than the one before.
    /// </summary>
    private float _spawnOffset = 100;
    /// <summary>
    /// These are the minimum and maximum rocket speeds. ApplyProgression sets Obstacle_Rocket.Speed
    /// linearly between them, so progress 0.5 gives 21 + 0.5 × 16 = 29.
    /// </summary>
    private Vector2 carSpeedRange = new Vector2(21, 37);

    [NonSerialized] public bool ignoreProgression;

    public Transform container;
    public Transform player;

    /// <summary>
    /// PowerupSpawner sets this after a random delay, and it is cleared when the next block is
    /// drawn as a powerup.
    /// </summary>
    private bool spawnPowerupPattern = false;

    /// <summary>
    /// x is the block spacing at progress 0 and y is the spacing at progress 1.
    /// </summary>
    public Vector2 intervalRange;

    public List<ProgressionSet> gameProgression = new List<ProgressionSet>();
    private int _currentProgressionLvl;
    public ProgressionSet currentBalance;
    public List<PladeHolderData> placeHolderData = new List<PladeHolderData>();

    public List<CollectionData> collections = new List<CollectionData>();
    /// <summary>
    /// Live blocks are kept in placement order, so index 0 is the oldest and the first to go back
    /// to its pool.
    /// </summary>
    public List<InteractiveBlock> used = new List<InteractiveBlock>();


    private float _jetInterval = 45f;
    private float _jetSpawnCheck;
    private float _jetSpawnPoint;
    /// <summary>
    /// Live jet blocks are kept in placement order, and CreateNewJetPrefab recycles the oldest once
    /// there are more than five.
    /// </summary>
    private readonly List<InteractiveBlock> _usedJetPatters = new List<InteractiveBlock>();
    private CollectionData _jetCollectionData;
    /// <summary>
    /// This counts down with each jet block placed, and JetModeUpdate stops placing blocks once it
    /// reaches zero.
    /// </summary>
    private int _jetPatternsToSpawn;
    private bool _isInJetMode;

    /// <summary>
    /// This stays true while the UniqueItemCooldown coroutine runs, which blocks another unique
    /// item draw.
    /// </summary>
    private bool uniqueItemCooldown = false;
    private void Awake()
    {
        GlobalMessenger.OnStartRun += OnStartRun;
        GlobalMessenger.OnResetAndLoadMainScreen += OnResetAndLoadMainScreen;

        InitColection("Collections/ObstaclesEasy", InteractiveBlockType.ObstaclesEasy);
        InitColection("Collections/ObstacleMedium", InteractiveBlockType.ObstacleMedium);
        InitColection("Collections/ObstacleHard", InteractiveBlockType.ObstacleHard);
        InitColection("Collections/Coins", InteractiveBlockType.Coins);
        InitColection("Collections/Powerups", InteractiveBlockType.Powerup);
        InitColection("Collections/JetPatterns", InteractiveBlockType.JetPack);
        InitColection("Collections/Tutorial", InteractiveBlockType.Tutorial);
        InitColection("Collections/UniqueItems", InteractiveBlockType.UniqueItem);

        // ApplyProgression steps through levels by index, so the list must be in ascending
        // precentage order.
        gameProgression = gameProgression.OrderBy(o => o.precentage).ToList();
        // The pool is cached so jet mode can draw from it without searching collections each time.
        _jetCollectionData = collections.SingleOrDefault(o => o.type == InteractiveBlockType.JetPack);
    }

    private void InitColection(string path, InteractiveBlockType type)
    {
        // Every asset under the path is instantiated, parented to the container, initialized with
        // this manager and placed in the pool's available list.
        var objects = Resources.LoadAll(path);
        var data = new CollectionData(type);
        foreach (var o in objects)
        {
            var newBlock = Instantiate(o, new Vector3(_spawnOffset, 0, 0), Quaternion.identity) as GameObject;
            newBlock.transform.SetParent(container);
            var interactive = newBlock.GetComponent<InteractiveBlock>();
            data.available.Add(interactive);
            interactive.Init(this);

            _spawnOffset += 30;
        }

        collections.Add(data);
    }

    private void Update()
    {
        var posZ = player.position.z;

        // This places at most one block per frame, so if the player passes several checks at once,
        // the rest are caught up over the following frames.
        if (posZ >= spawnPositionCheck)
        {
            spawnPositionCheck += currentInterval;
            spawnPoint += currentInterval;
            PutNewBlockAt(new Vector3(0, 0, spawnPoint));
        }
        if (_isInJetMode)
        {
            JetModeUpdate(posZ);
        }
    }

    IEnumerator PowerupSpawner()
    {
        // The coroutine waits a random time between the remote minimum and maximum before a
        // powerup block may be drawn.
        yield return new WaitForSeconds(UnityEngine.Random.Range(RemoteData.POWERUP_TIME_TO_GET_MIN, RemoteData.POWERUP_TIME_TO_GET_MAX));
        
        spawnPowerupPattern = true;
    }
    
    public void PutNewBlockAt(Vector3 pos)
    {
        // With four or more blocks live, the oldest is returned first, so after the add there are
        // at most four.
        if (used.Count > 3)
        {
            PutBack(used[0]);
        }

        var prefab = GetInteractiveBlock();
        // Null means no block this time, yet Update has already moved the spawn point, so that
        // slot of track stays empty.
        if (prefab == null) return;
        used.Add(prefab);
        prefab.transform.position = pos;
        prefab.ActivateBlock();
    }

    private InteractiveBlock GetInteractiveBlock()
    {
        InteractiveBlockType typeToGenerate = InteractiveBlockType.Nothing;
        // The priority order is the tutorial first, then a unique item, then a pending powerup,
        // then the weighted roll.
        if (TutorialManager.IS_IN_TUTORIAL)
        {
            // The tutorial block is drawn only once. After that, every call returns null for as
            // long as the tutorial flag stays set.
            if (!MSingleton<TutorialManager>.Instance.tutorialInitialized)
            {
                MSingleton<TutorialManager>.Instance.InitializeTutorial();
                typeToGenerate = InteractiveBlockType.Tutorial;
            }
            else
            {
                return null;
            }
        }
        else if (!uniqueItemCooldown && MSingleton<SkinManager>.Instance.IsAnyUniqueSkinAvailableToUnlock() && UnityEngine.Random.Range(0, 101) < RemoteData.UNIQUE_ITEM_CHANCE)
        {
            // Range(0, 101) yields 0 to 100, so the remote chance acts as a percent. The cooldown
            // coroutine is stopped before it starts again so that only one timer runs.
            typeToGenerate = InteractiveBlockType.UniqueItem;
            uniqueItemCooldown = true;
            StopCoroutine("UniqueItemCooldown");
            StartCoroutine("UniqueItemCooldown");
        }
        else if (spawnPowerupPattern)
        {
            typeToGenerate = InteractiveBlockType.Powerup;
            spawnPowerupPattern = false;
            // Restarting the timer makes the next powerup come a fresh random delay after this
            // one.
            StartCoroutine("PowerupSpawner");
        }
        else
        {
            // The weights become cumulative thresholds. With coins 30, easy 40, medium 20 and hard
            // 10, the thresholds are 30, 70, 90 and 100, and a roll of 75 picks medium.
            int coinsBarier = currentBalance.balance.coins;
            int easyBarier = coinsBarier + currentBalance.balance.easy;
            int medBarier = easyBarier + currentBalance.balance.medium;
            int hardBarier = medBarier + currentBalance.balance.hard;

            currentBalance.spawnedPatterns++;

            // The roll runs from 1 to 100. If the weights sum to less than 100, a roll above the
            // hard threshold leaves the type as Nothing and no block is placed.
            int rand = UnityEngine.Random.Range(1, 101);

            if (rand <= coinsBarier)
            {
                typeToGenerate = InteractiveBlockType.Coins;
            }
            else if (rand <= easyBarier)
            {
                typeToGenerate = InteractiveBlockType.ObstaclesEasy;
            }
            else if (rand <= medBarier)
            {
                typeToGenerate = InteractiveBlockType.ObstacleMedium;
            }
            else if (rand <= hardBarier)
            {
                typeToGenerate = InteractiveBlockType.ObstacleHard;
            }
        }

        if (typeToGenerate == InteractiveBlockType.Nothing)
        {
            Debug.Log("nothing");
            return null;
        }

        // The chosen block leaves the available list, so it can't be drawn again until PutBack
        // returns it.
        var collection = collections.SingleOrDefault(o => o.type == typeToGenerate);

        if (collection.available.Count > 0)
        {
            var prefab = collection.available[UnityEngine.Random.Range(0, collection.available.Count)];
            collection.available.Remove(prefab);

            return prefab;
        }
        Debug.LogError("Not enough patterns!");
        return null;
    }

    private IEnumerator UniqueItemCooldown()
    {
        yield return new WaitForSeconds(RemoteData.UNIQUE_ITEM_COOLDOWN);
        uniqueItemCooldown = false;
    }

    /// <summary>
    /// The block goes back to the pool matching its own type and is deactivated, and it is removed
    /// from used as well.
    /// </summary>
    public void PutBack(InteractiveBlock prefab)
    {
        used.Remove(prefab);
        var collection = collections.SingleOrDefault(o => o.type == prefab.type);
        collection.available.Add(prefab);
        prefab.DeactivateBlock();
    }

    /// <summary>
    /// This looks up the prefab registered in the Inspector list for a placeholder type, and a
    /// missing type is logged by name.
    /// </summary>
    public GameObject GetPrefab(PlaceHolderType placeholderType)
    {
        PladeHolderData holderData = placeHolderData.SingleOrDefault(o => o.type == placeholderType);

        if (holderData == null)
        {
            Debug.LogError(placeholderType.ToString());
        }

        return holderData.prefab;
    }

    /// <summary>
    /// Each call advances at most one level, once progress reaches the next set's precentage, and
    /// then interpolates spacing and rocket speed. For example, with intervalRange (40, 60) and
    /// progress 0.25, the spacing becomes 45.
    /// </summary>
    public void ApplyProgression(float currentProgression)
    {
        if (ignoreProgression)
            return;
        
        // The bound check stops at the last level, and a large jump in progress is caught up one
        // level per call.
        if (_currentProgressionLvl + 1 < gameProgression.Count && currentProgression >=  gameProgression[_currentProgressionLvl+1].precentage)
        {
            _currentProgressionLvl++;
            currentBalance = gameProgression[_currentProgressionLvl];                   
        }

        float dif = intervalRange.y - intervalRange.x;
        currentInterval = intervalRange.x + currentProgression * dif;

        dif = carSpeedRange.y - carSpeedRange.x;
        // Speed is static, so every rocket picks up the new value at once.
        Obstacle_Rocket.Speed = carSpeedRange.x + currentProgression * dif;
    }

    private void JetModeUpdate(float playerZPos)
    {
        if (playerZPos >= _jetSpawnCheck && _jetPatternsToSpawn > 0)
        {       
            _jetSpawnCheck += _jetInterval;
            _jetSpawnPoint += _jetInterval;
            CreateNewJetPrefab();     
        }
    }

    /// <summary>
    /// This takes a random free jet block, places it at the current jet spawn point and moves it
    /// from the pool to the live list.
    /// </summary>
    private void CreateNewJetPrefab()
    {
        _jetPatternsToSpawn--;
        var prefab = _jetCollectionData.available[UnityEngine.Random.Range(0, _jetCollectionData.available.Count)];
        prefab.transform.position = new Vector3(0, 0, _jetSpawnPoint);
        prefab.ActivateBlock();
        _jetCollectionData.available.Remove(prefab);
        _usedJetPatters.Add(prefab);
        if (_usedJetPatters.Count > 5)
        {
            PutBackJetPrefab(_usedJetPatters[0]);
        }
    }

    private void PutBackJetPrefab(InteractiveBlock jetBlock)
    {
        _usedJetPatters.Remove(jetBlock);
        _jetCollectionData.available.Add(jetBlock);
        jetBlock.DeactivateBlock();
    }

    /// <summary>
    /// With the player at z = 0, the first two blocks go to 55 and 100 and the next check is at 45.
    /// Both placements count against patternsToSpawn.
    /// </summary>
    public void StartJetSpawning(int patternsToSpawn)
    {
        _jetPatternsToSpawn = patternsToSpawn;
        _jetSpawnCheck = player.position.z + _jetInterval;
        _jetSpawnPoint = player.position.z + _jetInterval+10;
        CreateNewJetPrefab();
        _jetSpawnPoint += _jetInterval;
        CreateNewJetPrefab();
        _isInJetMode = true;  
    }

    public void StopJetSpawning()
    {
        _isInJetMode = false;
    }

    /// <summary>
    /// Every live jet block goes back to the jet pool and is deactivated. The jet-mode flag is left
    /// as it is, so the reset handler clears it separately.
    /// </summary>
    public void ClearJetSpawning()
    {
        _usedJetPatters.ForEach(o =>
        {
            _jetCollectionData.available.Add(o);
        });
        _usedJetPatters.ForEach(o => { o.DeactivateBlock();});
        _usedJetPatters.Clear();
    }
    
    /// <summary>
    /// Each run starts at the lowest progression level and restarts the powerup timer.
    /// </summary>
    void OnStartRun()
    {
        _currentProgressionLvl = 0;
        currentBalance = gameProgression[_currentProgressionLvl];
        spawnPowerupPattern = false;
        StopCoroutine("PowerupSpawner");
        StartCoroutine("PowerupSpawner");
    }

    void OnResetAndLoadMainScreen()
    {
        ClearJetSpawning();
        _isInJetMode = false;
        
        uniqueItemCooldown = false;
        StopCoroutine("UniqueItemCooldown");
        //put back used
        foreach (var interactiveBlock in Helpers.Reverse(used))
        {
            PutBack(interactiveBlock);
        }

        // These restore the starting spacing, so the next run's first block again lands at 115
        // once z reaches 2.
        spawnPoint = 65;
        currentInterval = 50;
        spawnPositionCheck = 2;
        _spawnOffset = 100;
        spawnPowerupPattern = false;
        StopCoroutine("PowerupSpawner");
    }

    /// <summary>
    /// Unsubscribing from the static messenger stops later events from reaching this destroyed
    /// manager.
    /// </summary>
    private void OnDestroy()
    {
        GlobalMessenger.OnStartRun -= OnStartRun;
        GlobalMessenger.OnResetAndLoadMainScreen -= OnResetAndLoadMainScreen;
    }
}

/// <summary>
/// Maps a placeholder type to the prefab that GetPrefab returns for it.
/// </summary>
[Serializable]
public class PladeHolderData
{
    public PlaceHolderType type;
    public GameObject prefab;
}

/// <summary>
/// Each block type has one pool, and available holds the instances that are not currently placed.
/// </summary>
[Serializable]
public class CollectionData
{
    public InteractiveBlockType type;
    public List<InteractiveBlock> available = new List<InteractiveBlock>();

    public CollectionData(InteractiveBlockType type)
    {
        this.type = type;
        available = new List<InteractiveBlock>();
    }
}

/// <summary>
/// These are weights for the four block kinds, which GetInteractiveBlock reads as percentages
/// against its 1 to 100 roll.
/// </summary>
[Serializable]
public class ObstacleBalanceData
{
    public int coins;
    public int easy;
    public int medium;
    public int hard;
}

/// <summary>
/// A difficulty level that becomes current once progress reaches precentage.
/// </summary>
[Serializable]
public class ProgressionSet
{
    public string name;
    public float precentage;
    public ObstacleBalanceData balance;

    /// <summary>
    /// This counts the blocks rolled while this set is current, and it is left out of
    /// serialization.
    /// </summary>
    [NonSerialized] public int spawnedPatterns;

    public override string ToString()
    {
        return String.Format("{0} c:{1} e:{2} m:{3} h{4}", name, balance.coins, balance.easy, balance.medium,
            balance.hard);
    }
}

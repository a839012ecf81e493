// The endless world, the pattern stream and the track objects, over runs of the example's game scene.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using B = InteractiveBlockType;

public class WorldTests
{
    // Starts a run; a ghost player's own collider is off (its Activator/Deactivator still work); a quiet stream spawns nothing.
    static InteractiveManager Run(bool ghost = true, bool quiet = true, string server = null)
    {
        Game.Boot(server);
        Game.Click("Play");
        Game.Find<PlayerController>().GetComponent<BoxCollider>().enabled = !ghost;
        var im = Game.Find<InteractiveManager>();
        // Zero weights for coins, easy and medium mean the stream places no patterns.
        if (quiet) im.currentBalance = Balance(0, 0, 0);
        return im;
    }

    /// <summary>
    /// Sets only the coins, easy and medium weights. Every other field of the set keeps its
    /// default.
    /// </summary>
    static ProgressionSet Balance(int coins, int easy, int medium) =>
        new ProgressionSet { balance = new ObstacleBalanceData { coins = coins, easy = easy, medium = medium } };

    // Takes a pattern from its pool and activates it at (x, 0, z), as PutNewBlockAt does.
    static InteractiveBlock Place(InteractiveManager im, B type, float x, float z)
    {
        // Single requires exactly one collection per block type.
        var pool = im.collections.Single(o => o.type == type).available;
        var block = pool[0];
        // Taking the block out of its pool mirrors a normal spawn, so later pool counts stay
        // right.
        pool.Remove(block);
        block.transform.position = new Vector3(x, 0, z);
        block.ActivateBlock();
        return block;
    }

    static float PlayerZ => Game.Find<PlayerController>().transform.position.z;
    /// <summary>
    /// Loads the main screen, then runs one frame.
    /// </summary>
    static void MainScreen() { Fasade.Instance.gamePlayManager.LoadMainScreen(); EngineHost.Frame(); }
    /// <summary>
    /// Finds an instantiated copy of a prefab by its clone name.
    /// </summary>
    static GameObject Fx(string name) => EngineHost.Find(name + "(Clone)");

    [Fact]
    public void EnviroManager_BlockEvery192_ThreePerWorld_SwitchesTownVillage_ResetsOnMainScreen()
    {
        Run();
        var blocks = EngineHost.FindObjectsOfType<EnviroBlock>();
        // Z positions of one world's blocks that are on the track at x 0. Blocks off the track are
        // parked elsewhere, at x -500.
        float[] placed(string world) => blocks.Where(b => b.name.StartsWith(world) && b.transform.position.x == 0)
            .Select(b => b.transform.position.z).OrderBy(z => z).ToArray();
        // Each block has a building spawned under its first spawn point.
        Assert.All(blocks, b => Assert.Contains(b.spawnPoints[0].spawnPoint.GetComponentsInChildren<Transform>(), o => o.name == "Building(Clone)"));

        EngineHost.Advance(24);
        // Blocks are 192 apart: 219, 219 + 192 = 411, and 411 + 192 = 603. Each world owns three.
        Assert.Equal(new[] { 219f, 411f, 603f }, placed("Town"));
        Assert.Empty(placed("Village"));
        EngineHost.Advance(25);   // switched to Village at 25 s; Town's blocks stay where they are
        Assert.Equal(new[] { 795f, 987f, 1179f }, placed("Village"));
        Assert.Equal(new[] { 219f, 411f, 603f }, placed("Town"));
        EngineHost.Advance(10);   // Town again at 50 s: its oldest block is recycled
        // The recycled Town block goes to 1179 + 192 = 1371, after Village's last block.
        Assert.Equal(new[] { 411f, 603f, 1371f }, placed("Town"));

        MainScreen();
        // The main screen parks every block at x -500, and a new run starts placing from 219
        // again.
        Assert.All(blocks, b => Assert.Equal(-500, b.transform.position.x));
        Game.Click("Play");
        EngineHost.Advance(1);
        Assert.Equal(new[] { 219f }, placed("Town"));
        Game.NoExceptions();
    }

    [Fact]
    public void EnviroTriger_ActivatesCarPerPass_CarHonksAndDestroysObstacle_NothingDuringPowerup()
    {
        var im = Run();
        var town = EnviroManager.Instance.worlds.Single(o => o.Type == EnviroWorldType.Town);
        town.PutNewBlockAt(Vector3.zero);        // trigger at z 96, car at x -7.5
        var car = EngineHost.FindObjectsOfType<EnviroBlock>().Single(b => b.transform.position.x == 0 && b.transform.position.z == 0).GetComponentsInChildren<EnviroCar>(true)[0];
        // The obstacle sits in the car's lane at x -7.5, at the trigger's z of 96.
        var obstacle = Place(im, B.ObstaclesEasy, -7.5f, 96).GetComponentsInChildren<Obstacle>()[0];

        EngineHost.Advance(3.5f);
        Assert.True(car.gameObject.activeSelf);
        Assert.False(obstacle.gameObject.activeSelf);
        // Passing the trigger activates the car. The car destroys the obstacle in its lane and
        // leaves a DestroyFx.
        Assert.NotNull(Fx("DestroyFx"));
        EngineHost.Advance(1);
        Assert.Contains(EngineHost.AudioPlayed, a => a.ClipName == "CarHorn");
        EngineHost.Advance(1.5f);                // Deactivator passed
        Assert.False(car.gameObject.activeSelf);

        town.PutNewBlockAt(new Vector3(0, 0, 100));
        var car2 = EngineHost.FindObjectsOfType<EnviroBlock>().Single(b => b.transform.position.z == 100).GetComponentsInChildren<EnviroCar>(true)[0];
        // With the Jet powerup active, the second car stays off even after its trigger is passed.
        GlobalMessenger.OnPowerupActivated(PowerupType.Jet);
        EngineHost.Advance(3);                   // trigger at 196 passed
        Assert.True(PlayerZ > 160);
        Assert.False(car2.gameObject.activeSelf);
        Game.NoExceptions();
    }

    [Fact]
    public void EnviroTriger_QualityRenderersOnlyOnHigh()
    {
        Game.Boot();
        var details = EngineHost.FindObjectsOfType<EnviroTriger>().SelectMany(o => o.qualityProfiledObjecrs).ToList();
        Assert.All(details, r => Assert.True(r.enabled));
        // Changing the quality profile toggles the listed renderers at once, without a frame: on
        // for High, off for Medium.
        QualityManager.Instance.curerentQualityProfile = QualityProfile.Medium;
        Assert.All(details, r => Assert.False(r.enabled));
        QualityManager.Instance.curerentQualityProfile = QualityProfile.High;
        Assert.All(details, r => Assert.True(r.enabled));
    }

    [Fact]
    public void InteractiveManager_FourPatternsOnTrack_RecycledToOwnPool_ResetOnMainScreen()
    {
        var im = Run(quiet: false);
        EngineHost.Advance(20);
        // With the default balance, four patterns are on the track, ordered by z, and the farthest
        // is more than 40 ahead of the player.
        Assert.Equal(4, im.used.Count);
        var zs = im.used.Select(o => o.transform.position.z).ToList();
        Assert.Equal(zs.OrderBy(z => z), zs);
        Assert.True(zs[3] > PlayerZ + 40);
        Assert.All(im.collections, c => Assert.All(c.available, b => Assert.Equal(c.type, b.type)));
        // Blocks are only moved between the pools and the used list, so all 29 are always
        // accounted for.
        Assert.Equal(29, im.collections.Sum(c => c.available.Count) + im.used.Count);

        MainScreen();
        Assert.Empty(im.used);
        Assert.Equal(29, im.collections.Sum(c => c.available.Count));
        // Returning to the main screen sends every block back to its pool, parks it at x 100 or
        // more, and turns off every interactive object.
        Assert.All(im.container.GetComponentsInChildren<InteractiveBlock>(true), b => Assert.True(b.transform.position.x >= 100));
        Assert.All(im.container.GetComponentsInChildren<BaseInteractiveObject>(true), o => Assert.False(o.gameObject.activeSelf));
        Game.Click("Play");
        EngineHost.Advance(0.2f);
        // The first pattern of a new run is at z 115, compared to one decimal place.
        Assert.Equal(115, im.used.Single().transform.position.z, 1);
        Game.NoExceptions();
    }

    [Fact]
    public void InteractiveManager_WeightsAreCumulativeThresholds_ZeroWeightsGiveNothing()
    {
        var im = Run();
        // The weights act as cumulative thresholds, so the zero weight for easy never wins. Twelve
        // placements give only coins and medium.
        im.currentBalance = Balance(50, 0, 50);
        var types = new HashSet<B>();
        for (int i = 0; i < 12; i++)
        {
            im.PutNewBlockAt(new Vector3(0, 0, 1000 + 50 * i));
            types.Add(im.used.Last().type);
        }
        Assert.True(types.SetEquals(new[] { B.Coins, B.ObstacleMedium }));
        // No more than four patterns stay in use: each placement beyond four recycles the oldest.
        // The set still counts all twelve spawns.
        Assert.Equal(4, im.used.Count);
        Assert.Equal(12, im.currentBalance.spawnedPatterns);

        im.currentBalance = Balance(0, 0, 0);
        im.PutNewBlockAt(new Vector3(0, 0, 2000));
        // With every weight at zero, the oldest is still recycled but nothing replaces it, so four
        // become three and "nothing" is logged.
        Assert.Equal(3, im.used.Count);          // oldest recycled, nothing placed
        Assert.Contains("nothing", EngineHost.Logs);
    }

    [Fact]
    public void InteractiveManager_TutorialBeforeUniqueItem_UniqueItemBeforeBalance_ThenCooldown()
    {
        Game.Boot(WithSkinCurrency(5));          // the unique skin stays locked, so unique items may spawn
        // A chance of 101 makes the unique item come up at its first opportunity here.
        EngineHost.SetRemoteSetting("UNIQUE_ITEM_CHANCE", 101);
        EngineHost.UpdateRemoteSettings();
        TutorialManager.IS_IN_TUTORIAL = true;
        Game.Click("Play");
        var im = Game.Find<InteractiveManager>();
        for (int i = 0; i < 4; i++)
        {
            // The tutorial flag is on for the first two placements and off from the third. The
            // expected order is Tutorial, UniqueItem, then a balance pattern, so the unique item
            // does not repeat at once.
            if (i == 2) TutorialManager.IS_IN_TUTORIAL = false;
            im.PutNewBlockAt(new Vector3(0, 0, 100 + 50 * i));
        }
        Assert.True(TutorialManager.Instance.tutorialInitialized);
        Assert.Equal(new[] { B.Tutorial, B.UniqueItem }, im.used.Take(2).Select(o => o.type));
        Assert.Contains(im.used[2].type, new[] { B.Coins, B.ObstaclesEasy });
        Game.NoExceptions();
    }

    /// <summary>
    /// Rewrites the _CUR_SKIN_16 amount in the server data. Replace needs the exact text
    /// "_CUR_SKIN_16": 12, or the data boots unchanged at 12.
    /// </summary>
    static string WithSkinCurrency(int amount) =>
        System.IO.File.ReadAllText(System.IO.Path.Combine(System.AppContext.BaseDirectory, "GameSparks", "server-data.json"))
            .Replace("\"_CUR_SKIN_16\": 12", "\"_CUR_SKIN_16\": " + amount);

    [Fact]
    public void InteractiveManager_StartJetSpawning_PlacesRequestedCountThenStops()
    {
        var im = Run();
        var jets = im.collections.Single(o => o.type == B.JetPack).available;
        float z0 = PlayerZ;
        im.StartJetSpawning(3);
        // The jet pool holds six blocks. It is at four right after the call and at three after 5
        // s, when three jets stand 45 apart, at 55, 100 and 145 ahead of the start.
        Assert.Equal(4, jets.Count);
        EngineHost.Advance(5);
        Assert.Equal(3, jets.Count);
        var placed = EngineHost.FindObjectsOfType<InteractiveBlock>().Where(o => o.type == B.JetPack && o.transform.position.x == 0);
        Assert.Equal(new[] { 55, 100, 145 }, placed.Select(o => Mathf.RoundToInt(o.transform.position.z - z0)).OrderBy(z => z));

        MainScreen();
        Assert.Equal(6, jets.Count);
        // placed is a deferred query, so it is re-run here and finds no jet on the track once the
        // main screen has reset the blocks.
        Assert.Empty(placed);
        Game.NoExceptions();
    }

    [Fact]
    public void Coin_SpinsAfterActivator_ConsumedByPlayer_HiddenByDeactivator()
    {
        // The player's own collider is on, so coins in its lane at x 0 are collected.
        var im = Run(ghost: false);
        var taken = Place(im, B.Coins, 0, 50).GetComponentsInChildren<Coin>();
        var passed = Place(im, B.Coins, 5, 60).GetComponentsInChildren<Coin>();
        EngineHost.Advance(2);
        var y = passed[0].icon.localEulerAngles.y;
        EngineHost.Advance(0.5f);                // one turn a second
        // One turn a second makes half a second about 180°. Adding 360 before the modulo keeps the
        // angle difference positive across the wrap at 360.
        Assert.InRange((passed[0].icon.localEulerAngles.y - y + 360) % 360, 165, 195);
        EngineHost.Advance(0.5f);
        // The three coins in the player's lane are collected, each with its own CoinFx, while the
        // coins at x 5 stay shown until the Deactivator hides them a second later.
        Assert.Equal(3, Fasade.Instance.sesionStats.Coins);
        Assert.All(taken, o => Assert.False(o.gameObject.activeSelf));
        Assert.Equal(3, EngineHost.FindAll("CoinFx(Clone)").Count);
        Assert.Contains(EngineHost.AudioPlayed, a => a.ClipName == "Coin3");
        Assert.All(passed, o => Assert.True(o.gameObject.activeSelf));
        EngineHost.Advance(1);
        Assert.All(passed, o => Assert.False(o.gameObject.activeSelf));
        Game.NoExceptions();
    }

    [Fact]
    public void Obstacle_OneRandomSkin_DynamicAnimatesAfterActivator_DestroyLeavesFx()
    {
        var im = Run();
        var obstacle = Place(im, B.ObstacleMedium, -5, 60).GetComponentsInChildren<Obstacle>().Single(o => o.isDynamic);
        // Exactly one of the obstacle's skins is active. Its animator has no state until the
        // Activator has been passed for 1.6 s.
        var skin = obstacle.skins.Single(o => o.activeSelf).GetComponent<Animator>();
        EngineHost.Advance(2);
        Assert.Null(skin.CurrentState);
        EngineHost.Advance(1);                   // 1.6 s after the Activator
        Assert.Equal("Activate", skin.CurrentState);

        obstacle.Destroy();
        // Destroying the obstacle places the effect at its fx slot and turns off the obstacle and
        // all its skins.
        Assert.Equal(obstacle.onDestroyFxSlot.position, Fx("DestroyFx").transform.position);
        Assert.False(obstacle.gameObject.activeSelf);
        Assert.All(obstacle.skins, o => Assert.False(o.activeSelf));
    }

    [Fact]
    public void ObstacleMoving_MovesAfterActivator_StopsOnKill_GoesOnAfterRevive_DestroysObstacleItTouches()
    {
        var im = Run();
        var moving = Place(im, B.ObstacleHard, -10, 120).GetComponentsInChildren<ObstacleMoving>()[0];
        // The dynamic obstacle stands 6 ahead of the moving one in the same lane, so the mover
        // reaches it after the revive.
        var victim = Place(im, B.ObstacleMedium, -10, 114).GetComponentsInChildren<Obstacle>().Single(o => o.isDynamic);
        EngineHost.Advance(3.5f);
        Assert.Equal(120, moving.transform.position.z);
        EngineHost.Advance(1);
        float z = moving.transform.position.z;
        Assert.True(z < 120);

        Fasade.Instance.gamePlayManager.OnPlayerKilled(0);
        EngineHost.Advance(1);
        // While the player is dead, the mover holds its place and goes Idle. After the revive it
        // moves on in the Loop state.
        Assert.Equal(z, moving.transform.position.z);
        Assert.Equal("Idle", moving.animator.CurrentState);
        Fasade.Instance.gamePlayManager.Revive();
        EngineHost.Advance(1);
        Assert.True(moving.transform.position.z < z);
        Assert.Equal("Loop", moving.animator.CurrentState);

        Assert.True(victim.gameObject.activeSelf);
        EngineHost.Advance(1);
        Assert.False(victim.gameObject.activeSelf);
        Assert.NotNull(Fx("DestroyFx"));
        moving.Destroy();
        // The touched obstacle and the mover each leave one effect.
        Assert.Equal(2, EngineHost.FindAll("DestroyFx(Clone)").Count);   // one effect each
        Game.NoExceptions();
    }

    [Fact]
    public void Rocket_LaneIndex_LaunchesAtActivator_DestroyedOnPlayerDeathAndBoost_NotSetUpDuringBoost()
    {
        var im = Run();
        var launched = new List<int>();
        var landed = new List<int>();
        GlobalMessenger.OnRocketActivated += launched.Add;
        GlobalMessenger.OnRocketDeactivated += landed.Add;
        var rocket = Place(im, B.ObstacleMedium, -5, 60).GetComponentsInChildren<Obstacle_Rocket>()[0];   // lane x 2.5
        Assert.False(rocket.missle.gameObject.activeSelf);
        EngineHost.Advance(2);
        // The launch event reports lane index 3. The missile becomes active, within 100 along its
        // local z and raised above its parent.
        Assert.Equal(new[] { 3 }, launched);
        Assert.True(rocket.missle.gameObject.activeSelf);
        Assert.True(rocket.missle.localPosition.z < 100);
        Assert.True(rocket.missleLocalObject.localPosition.y > 0);
        // Placed far ahead, this rocket is never reached by the Activator and stays unlaunched.
        var parked = Place(im, B.ObstacleMedium, -5, 400).GetComponentsInChildren<Obstacle_Rocket>()[0];

        Fasade.Instance.gamePlayManager.OnPlayerKilled(0);
        Assert.False(rocket.gameObject.activeSelf);
        Assert.False(rocket.missle.gameObject.activeSelf || parked.gameObject.activeSelf);
        Assert.Equal(new[] { 3 }, landed);
        // Death turns off every rocket on the track, but only the missile in flight reports
        // landing and leaves an effect at its position.
        Assert.Equal(rocket.missle.position, EngineHost.FindAll("DestroyFx(Clone)").Single().transform.position);   // only the missile in flight

        Fasade.Instance.gamePlayManager.Revive();
        var second = Place(im, B.ObstacleMedium, -5, 200).GetComponentsInChildren<Obstacle_Rocket>()[0];
        Assert.True(second.gameObject.activeSelf);
        GlobalMessenger.OnPowerupActivated(PowerupType.SpeedBoost);
        // The speed boost destroys the active rocket, with one more effect, and no landing is
        // reported.
        Assert.False(second.gameObject.activeSelf);
        Assert.Equal(2, EngineHost.FindAll("DestroyFx(Clone)").Count);   // one effect for the destroyed rocket
        Assert.Equal(new[] { 3 }, landed);       // it never launched
        // The true argument is needed because a rocket placed during the boost stays inactive.
        var third = Place(im, B.ObstacleMedium, -5, 300).GetComponentsInChildren<Obstacle_Rocket>(true)[0];
        Assert.False(third.gameObject.activeSelf);
        Game.NoExceptions();
    }
}

// The scenes the engine would load, made in code: blank placeholders holding only the objects and
// fields the game's scripts use. Scenes.Register() registers the builders, the prefabs and the
// Resources collections; SceneManager.LoadScene(0) then starts the game.
//
// Scene 0 "Preload": Preload (PreloadController).
// Scene 1 "Login": GameData (kept root: GameData, GsController, FBProxy, managers, RemoteData,
//   PermanentObject, ScreenShoot key F12; children DailyBonusCounter, SkinSlots/SkinSlot0..1),
//   SoundManager (kept), LoginController (+ Sky animator), Canvas (per-scene UI below).
// Scene 2 "Game": Canvas (per-scene UI + TopBar, ChangeLog, BalanceHelper, UI_GamePlayManager panels),
//   Main Camera, PlayerContainer (+ Activator, Deactivator), Input (SwipeDetector, LeanTouch),
//   Fasade (Fasade, GamePlayManager, FxController, ProgressionManager, PowerupManager, SesionStats),
//   InteractiveManager (+ Patterns), EnviroManager (Town0..2, Village0..2 blocks with EnviroTriger + Car),
//   SkinSelection (skin preview).
// Scene 3 "Theme" (additive): EnviroTheme (EnviroThemeController), Directional Light, Sky, GameEventManager, Clouds.
//
// Per-scene UI (scenes 1 and 2), under Canvas: PopupManager with one inactive view per PopupType,
//   named after it ("ErrorPopup", "SetNamePopup", "UpdatePopup", "DailyBonusPopup", "MysteryBoxPopup",
//   "FacebookConnectPopup", "RateUsPopup", "RevivePopup", "Msg_NewHighscorePopup"), Fade (+ FadeOverlay),
//   Tooltip (TooltipManager; its hide animation event: send Tooltip OnHided).
//
// Buttons (click NAME):
//   popups: ErrorClose, NameConfirm (a test first sets the InputField.text of "NameInput"), UpdateOpen, DailyBonusClose,
//     MysteryOpen, MysteryClose, FacebookConnect, FacebookClose, Rate, RateLater, Revive, ReviveCancel,
//     HighscoreClose
//   main menu: Play, Skins, Mute        in game: Pause, PauseArea (collider: CollisionPauseBtn)
//   pause: Resume, Cancel               result screen: ResultBack
//   skins panel: Next, Previous, Switch, Select, Buy, Back (Escape too)
//   top bar: Settings (no action)       change log: ChangeLogClose
// Animation events (send NAME METHOD): send PlayerContainer OnKilledAnimationDone, send Tooltip OnHided.
using System;
using System.Collections.Generic;
using System.Linq;
using Lean.Touch;
using PribeNex;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Scenes
{
    // Assets (prefabs, sprites) made by Register; they survive scene loads.
    static GameObject _coinFx, _destroyFx, _comfetti, _building;
    /// <summary>
    /// Built once in Register and reused by every scene built later; scenes receive ToList copies
    /// of the lists, so each scene's list is its own while the entries are shared.
    /// </summary>
    static UI_WaitingScreen _waitingScreen;
    static List<PladeHolderData> _placeHolders;
    static List<SkinData> _skins;
    static List<IconData> _icons;

    /// <summary>
    /// The scene builders are only stored here and run later, on load. The assets, patterns and
    /// Resources collections are created now, so they exist before any scene asks for them.
    /// </summary>
    public static void Register()
    {
        EngineHost.RegisterScene(0, () => Obj("Preload").AddComponent<PreloadController>(), "Preload");
        EngineHost.RegisterScene(1, Login, "Login");
        EngineHost.RegisterScene(2, Game, "Game");
        // The theme scene's build index is the integer value of ThemeScene.Night.
        EngineHost.RegisterScene((int)ThemeScene.Night, Theme, "Theme");

        _coinFx = Prefab("CoinFx");
        _destroyFx = Prefab("DestroyFx");
        _comfetti = Prefab("Comfetti");
        _building = Prefab("Building");
        _waitingScreen = Prefab("WaitingScreen").AddComponent<UI_WaitingScreen>();
        // Each id becomes a 1×1 sprite of that name, e.g. "_COIN".
        _icons = new[] { "_DEFAULT", "_COIN", "_TOKEN", "_CUR_SKIN_16" }.Select(id => new IconData { id = id, icon = Spr(id) }).ToList();
        // Four skins; only "_SKIN_01" carries an ability.
        _skins = new List<SkinData> {
            Skin("_DEFAULT", "__SKIN_DEFAULT", SkinAbility.None), Skin("_SKIN_01", "__SKIN_01", SkinAbility.scoreX2Miltipler),
            Skin("_SKIN_02", "__SKIN_02", SkinAbility.None), Skin("_SKIN_16", "__SKIN_16", SkinAbility.None) };

        // Track objects put into the patterns' placeholders.
        var coin = Prefab("Coin");
        // A unit trigger box, with an icon child that the Coin component holds.
        Box(coin, Vector3.one);
        coin.AddComponent<Coin>().icon = Obj("CoinIcon", coin).transform;
        // The rocket's missile is a child with its own trigger box and a model child. The curve
        // goes 0 → 3 at the midpoint → 0 at the end.
        var rocket = ObstaclePrefab<Obstacle_Rocket>("Rocket", new Vector3(2, 5, 2));
        var missle = Obj("Missle", rocket);
        Box(missle, Vector3.one);
        rocket.missleInteractive = missle.AddComponent<ObstacleRocketMissle>();
        rocket.missle = missle.transform;
        rocket.missleLocalObject = Obj("MissleModel", missle).transform;
        rocket.curve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.5f, 3), new Keyframe(1, 0));
        // This plain Obstacle with isDynamic set serves Pattern_1x2, while Pattern_1x2_Dynamic
        // uses the ObstacleMoving prefab below.
        var dynamic = ObstaclePrefab<Obstacle>("Obstacle1x2", new Vector3(4, 5, 2));
        dynamic.isDynamic = true;
        var moving = ObstaclePrefab<ObstacleMoving>("ObstacleMoving", new Vector3(4, 5, 2));
        moving.animator = moving.gameObject.AddComponent<Animator>();
        // One prefab per placeholder type, seven entries; every placeholder used by the blocks
        // below has a match here.
        _placeHolders = new List<PladeHolderData> {
            Holder(PlaceHolderType.Coin, coin), Holder(PlaceHolderType.Collectable_Item, Prefab("PowerupItem")),
            Holder(PlaceHolderType.UniqueItem, Prefab("UniqueItem")),
            Holder(PlaceHolderType.Pattern_1x1, ObstaclePrefab<Obstacle>("Obstacle1x1", new Vector3(2, 5, 2)).gameObject),
            Holder(PlaceHolderType.Rocket, rocket.gameObject), Holder(PlaceHolderType.Pattern_1x2, dynamic.gameObject),
            Holder(PlaceHolderType.Pattern_1x2_Dynamic, moving.gameObject) };

        // Resources/Collections: pattern prefabs (x = lane, z = along the track).
        for (int i = 0; i < 5; i++)
        {
            Block("ObstaclesEasy", InteractiveBlockType.ObstaclesEasy, (PlaceHolderType.Pattern_1x1, 0, 0), (PlaceHolderType.Coin, 2.5f, 0));
            Block("ObstacleMedium", InteractiveBlockType.ObstacleMedium, (PlaceHolderType.Pattern_1x2, 0, 0), (PlaceHolderType.Rocket, 2.5f, 10));
            // ObstacleHard holds three items: a moving obstacle at lane 0, a rocket at x -2.5 ten
            // units on, and a 1x1 obstacle at x 5, z 5.
            Block("ObstacleHard", InteractiveBlockType.ObstacleHard, (PlaceHolderType.Pattern_1x2_Dynamic, 0, 0),
                (PlaceHolderType.Rocket, -2.5f, 10), (PlaceHolderType.Pattern_1x1, 5, 5));
            Block("Coins", InteractiveBlockType.Coins, (PlaceHolderType.Coin, 0, 0), (PlaceHolderType.Coin, 0, 3), (PlaceHolderType.Coin, 0, 6));
        }
        for (int i = 0; i < 6; i++)
        {
            Block("JetPatterns", InteractiveBlockType.JetPack, (PlaceHolderType.Coin, 0, 0), (PlaceHolderType.Coin, 0, 5));
        }
        Block("Powerups", InteractiveBlockType.Powerup, (PlaceHolderType.Collectable_Item, 0, 0));
        Block("Tutorial", InteractiveBlockType.Tutorial, (PlaceHolderType.Pattern_1x1, -2.5f, 0), (PlaceHolderType.Coin, 0, 0));
        Block("UniqueItems", InteractiveBlockType.UniqueItem, (PlaceHolderType.UniqueItem, 0, 0));
    }

    // ------------------------------------------------------------ scene 1: login
    static void Login()
    {
        var root = Obj("GameData");
        var gameData = root.AddComponent<GameData>();
        gameData.icons = _icons.ToList();
        gameData.flags = new List<Sprite> { Spr("US"), Spr("PL") };
        gameData.defaultProfileAvatar = new Texture2D(128, 128) { name = "DefaultAvatar" };
        gameData.gameTips = new List<TipData> { new TipData { tip = "Swipe to change lanes." }, new TipData { tip = "Coins buy skins." } };
        // Each component is added with its default field values; none of these is configured here.
        foreach (var t in new[] { typeof(GsController), typeof(FBProxy), typeof(AchievementManager), typeof(MissionManager),
            typeof(DailyChallengeManager), typeof(WeeklyChallengeManager), typeof(AdsManager), typeof(VideoAddManager),
            typeof(QualityManager), typeof(TutorialManager), typeof(RemoteData), typeof(PermanentObject) })
        {
            root.AddComponent(t);
        }
        root.AddComponent<ScreenShoot>().key = KeyCode.F12;
        var counter = Obj("DailyBonusCounter", root).AddComponent<DailyBonusCounter>();
        // The counter's Text sits on the counter's own object.
        counter.counterLabel = counter.gameObject.AddComponent<Text>();

        var skins = root.AddComponent<SkinManager>();
        var anchors = Obj("SkinSlots", root).AddComponent<SkinAnimationController>();
        // Two slots, the second 1.5 units to the right of the first in SkinSlots' local space.
        anchors.slots = new[] { Obj("SkinSlot0", anchors).transform, Obj("SkinSlot1", anchors, null, new Vector3(1.5f, 0, 0)).transform };
        skins.animationController = anchors;
        // One SkinContainer per slot, in the same order as anchors.slots.
        skins.slots = anchors.slots.Select(o => new SkinContainer { skinStot = o }).ToArray();
        skins.skinManagement = new SkinManagement {
            skinData = _skins.ToList(), zombieMaterialA = new Material(Shader.Find("ZombieA")), zombieMaterialB = new Material(Shader.Find("ZombieB")) };

        var sound = Obj("SoundManager").AddComponent<SoundManager>();
        sound.sfxSource = Obj("Sfx", sound).AddComponent<AudioSource>();
        sound.musicSource = Obj("Music", sound).AddComponent<AudioSource>();
        // One clip per Sfx_Single value, each named after its value, so the list covers the whole
        // enum.
        sound.singleSfx = Enum.GetValues(typeof(Sfx_Single)).Cast<Sfx_Single>().Select(o => new SingleSfxClip { type = o, clip = AudioClip.Make(o.ToString()) }).ToList();
        sound.mainMusic = new List<MainMusicClip> { new MainMusicClip { type = Sfx_MainMusic.Menu, clip = AudioClip.Make("MenuMusic") } };
        sound.sequences = new List<SfxSequence> { new SfxSequence { type = Sfx_Sequence.carHorn, clips = { AudioClip.Make("CarHorn") } } };
        sound.randomSfx = new List<RandomSfxClips> { new RandomSfxClips { type = E_SfxRandomType.PopupShowHide, clips = { AudioClip.Make("Slide1"), AudioClip.Make("Slide2") } } };
        // These three clips are appended to coinSequence's existing list rather than replacing it.
        sound.coinSequence.clips.AddRange(new[] { AudioClip.Make("Coin1"), AudioClip.Make("Coin2"), AudioClip.Make("Coin3") });

        // Login gets the same popups, fade and tooltip as the game scene, built before the
        // LoginController.
        Canvas();
        Obj("LoginController").AddComponent<LoginController>().skyAnimator = Obj("Sky").AddComponent<Animator>();
    }

    // Popups, fade and tooltip: every scene with UI has its own.
    static Transform Canvas()
    {
        var canvas = Obj("Canvas", null, null, new Vector3(0, -1000, 0)).transform;   // UI colliders kept away from the track
        // Each popup view below is an inactive child named "<type>Popup", with its labels as
        // children and buttons wired to the view's own handlers.
        var popups = Obj("PopupManager", canvas).AddComponent<PopupManager>();
        popups.waitingScreenPrefab = _waitingScreen;

        var error = View<ErrorPopup>(popups, PopupType.Error);
        error.messageLabel = Label("messageLabel", error);
        Btn("ErrorClose", error, error.OnButtonClose);
        var setName = View<SetNamePopup>(popups, PopupType.SetName);
        setName.titleLabel = Label("titleLabel", setName);
        setName.nameInput = Obj("NameInput", setName).AddComponent<InputField>();
        Btn("NameConfirm", setName, setName.OnButtonConfirm);
        var update = View<UpdatePopup>(popups, PopupType.Update);
        update.messageLabel = Label("messageLabel", update);
        Btn("UpdateOpen", update, update.OnButtonUpdate);
        var bonus = View<DailyBonusPopup>(popups, PopupType.DailyBonus);
        bonus.titleLabel = Label("titleLabel", bonus);
        bonus.multiplierLabel = Label("multiplierLabel", bonus);
        Btn("DailyBonusClose", bonus, bonus.OnButtonClose);
        var box = View<MysteryBoxPopup>(popups, PopupType.MysteryBox);
        box.titleLabel = Label("titleLabel", box);
        box.rewardLabel = Label("rewardLabel", box);
        Btn("MysteryOpen", box, box.OnButtonOpen);
        Btn("MysteryClose", box, box.OnButtonClose);
        var facebook = View<FacebookConnectPopup>(popups, PopupType.FacebookConnect);
        facebook.messageLabel = Label("messageLabel", facebook);
        Btn("FacebookConnect", facebook, facebook.OnButtonConnect);
        Btn("FacebookClose", facebook, facebook.OnButtonClose);
        var rate = View<RateUsPopup>(popups, PopupType.RateUs);
        rate.messageLabel = Label("messageLabel", rate);
        Btn("Rate", rate, rate.OnButtonRate);
        Btn("RateLater", rate, rate.OnButtonLater);
        var revive = View<RevivePopup>(popups, PopupType.Revive);
        revive.priceLabel = Label("priceLabel", revive);
        revive.revivesLabel = Label("revivesLabel", revive);
        Btn("Revive", revive, revive.OnButtonRevive);
        Btn("ReviveCancel", revive, revive.OnButtonCancel);
        var highscore = View<MessagePopup_NewHighscore>(popups, PopupType.Msg_NewHighscore);
        highscore.rankLabel = Label("rankLabel", highscore);
        highscore.addedPointsLabel = Label("addedPointsLabel", highscore);
        Btn("HighscoreClose", highscore, highscore.OnButtonClose);

        // The fade controller draws with an Image child.
        var fade = Obj("Fade", canvas).AddComponent<FadeScreenController>();
        fade.overlay = Img("FadeOverlay", fade);
        // The Tooltip object is left active; ScreenView prints its label whenever it is active in
        // the hierarchy.
        var tooltip = Obj("Tooltip", canvas).AddComponent<TooltipManager>();
        tooltip.label = Label("tooltipLabel", tooltip);
        tooltip.icon = Img("tooltipIcon", tooltip);
        tooltip.animator = tooltip.gameObject.AddComponent<Animator>();
        return canvas;
    }

    // ------------------------------------------------------------ scene 2: the game
    static void Game()
    {
        // The shared popups, fade and tooltip come first; the game-only UI is added to the same
        // canvas.
        var canvas = Canvas();
        var top = Obj("TopBar", canvas).AddComponent<UiTopBar>();
        top.background = Obj("TopBarBackground", top);
        top.coins = Obj("TopBarCoins", top);
        top.tokens = Obj("TopBarTokens", top);
        top.totalScore = Obj("TopBarTotalScore", top);
        top.multiplier = Obj("TopBarMultiplier", top);
        // A null action makes Btn skip AddListener, so clicking Settings changes nothing.
        top.settingsButton = Btn("Settings", top, null).gameObject;
        var changeLog = Obj("ChangeLog", canvas).AddComponent<ChangeLogController>();
        changeLog.changeLogWindow = Obj("ChangeLogWindow", changeLog);
        changeLog.changeLogLabel = Label("changeLogLabel", changeLog.changeLogWindow);
        Btn("ChangeLogClose", changeLog.changeLogWindow, changeLog.OnButtonClose);
        // Hidden after its children are built, so its label and close button stay out of
        // ScreenView until the window is activated.
        changeLog.changeLogWindow.SetActive(false);

        // World.
        var camera = Obj("Main Camera", null, "MainCamera", new Vector3(0, 6, -8));
        camera.AddComponent<Camera>();
        var player = Obj("PlayerContainer", null, "PlayerContainer");
        Box(player, new Vector3(1, 2, 1));
        var playerController = player.AddComponent<PlayerController>();
        // Both triggers are children of the player, so they move with it: Activator 40 units ahead
        // and Deactivator 10 behind, each 20 wide, 10 high and 1 deep.
        Box(Obj("Activator", player, "Activator", new Vector3(0, 0, 40)), new Vector3(20, 10, 1));
        Box(Obj("Deactivator", player, "Deactivator", new Vector3(0, 0, -10)), new Vector3(20, 10, 1));
        var input = Obj("Input");
        input.AddComponent<SwipeDetector>();
        input.AddComponent<LeanTouch>();

        var interactive = Obj("InteractiveManager").AddComponent<InteractiveManager>();
        interactive.container = Obj("Patterns", interactive).transform;
        interactive.player = player.transform;
        interactive.intervalRange = new Vector2(50, 35);
        interactive.placeHolderData = _placeHolders.ToList();
        // The arguments are name, progress fraction, then coins, easy, medium and hard. For
        // example, Middle starts at 0.3 with coins 30, easy 30, medium 40 and hard 0.
        interactive.gameProgression = new List<ProgressionSet> { Set("Start", 0f, 40, 60, 0, 0), Set("Middle", 0.3f, 30, 30, 40, 0), Set("End", 0.6f, 20, 20, 30, 30) };

        var enviro = Obj("EnviroManager").AddComponent<EnviroManager>();
        enviro.cameraBckColor = new Color(0.5f, 0.7f, 0.9f);
        enviro.fogColor = new Color(0.6f, 0.7f, 0.8f);
        enviro.fogStart = 80;
        enviro.fogEnd = 300;
        enviro.ambientColor = Color.gray;
        // Three blocks per world type, placed at x -500 and z = 200·(i + 3·type). For type value 1
        // and i = 2 that gives 200·5 = 1000, so no two blocks share a z position.
        foreach (EnviroWorldType type in Enum.GetValues(typeof(EnviroWorldType)))
        {
            var world = new EnviroWorld { Type = type };
            for (int i = 0; i < 3; i++)
            {
                var block = Obj(type + "" + i, enviro, null, new Vector3(-500, 0, 200 * (i + 3 * (int)type))).AddComponent<EnviroBlock>();
                block.spawnPoints = new List<SpawnPoint> { new SpawnPoint { prefab = _building, spawnPoint = Obj("SpawnPoint", block, null, new Vector3(-9, 0, 20)).transform } };
                var trigger = Obj("EnviroTriger", block, null, new Vector3(0, 0, 96));
                Box(trigger, new Vector3(1, 10, 1));
                // The car sits beside the trigger at the same z of 96 and starts inactive.
                var car = Obj("Car", block, null, new Vector3(-7.5f, 0, 96));
                Box(car, new Vector3(2, 2, 4));
                car.SetActive(false);
                // The trigger holds the car as its interactive object and a Detail renderer as its
                // quality-profiled object.
                var triger = trigger.AddComponent<EnviroTriger>();
                triger.interactiveObjects = new BaseInteractiveObject[] { car.AddComponent<EnviroCar>() };
                triger.qualityProfiledObjecrs = new Renderer[] { Obj("Detail", block).AddComponent<Renderer>() };
                world.availablePatterns.Add(block);
            }
            enviro.worlds.Add(world);
        }

        // All gameplay managers live on the Fasade object and are wired by direct references, not
        // looked up.
        var fasade = Obj("Fasade").AddComponent<Fasade>();
        var gamePlay = fasade.gamePlayManager = fasade.gameObject.AddComponent<GamePlayManager>();
        fasade.playerController = playerController;
        fasade.fxController = fasade.gameObject.AddComponent<FxController>();
        fasade.fxController.coinFx = _coinFx;
        fasade.fxController.onDestroyFx = _destroyFx;
        fasade.fxController.uiComfetti = _comfetti;
        // The world animator is added to the EnviroManager object and the camera animator to the
        // Main Camera.
        fasade.fxController.worldAnimator = enviro.gameObject.AddComponent<Animator>();
        fasade.fxController.cameraAnimator = camera.AddComponent<Animator>();
        fasade.progressionManager = fasade.gameObject.AddComponent<ProgressionManager>();
        fasade.powerupManager = fasade.gameObject.AddComponent<PowerupManager>();
        fasade.interactiveManager = interactive;
        fasade.sesionStats = fasade.gameObject.AddComponent<SesionStats>();
        fasade.sky = new Material(Shader.Find("Sky"));

        var balance = Obj("BalanceHelper", canvas).AddComponent<BalanceHelper>();
        balance.interactiveManager = interactive;
        balance.label = Label("balanceLabel", balance);
        balance.progresslabel = Label("progressLabel", balance);
        balance.spawnedPatteernslabel = Label("spawnedPatternsLabel", balance);
        balance.distance = Label("distanceLabel", balance);
        balance.bar = Img("progressBar", balance);
        // The progression manager gets the pattern spawner and the balance overlay as its
        // progression objects.
        fasade.progressionManager.progressionObjects = new[] { interactive.gameObject, balance.gameObject };

        // Panels.
        var ui = fasade.uiManager = Obj("UI_GamePlayManager", canvas).AddComponent<UI_GamePlayManager>();
        var menu = Panel(ui, UIGamePlayPanel.MainMenu);
        // Play starts the run through GamePlayManager and also gets a feedback component with its
        // click sound enabled.
        var play = Btn("Play", menu, gamePlay.StartGame).gameObject.AddComponent<UI_Button_Feedback>();
        play.clickSfxEnabled = true;
        // Zombies is the skins panel built at the end of this method; its object is named
        // "Zombies" too.
        Btn("Skins", menu, () => ui.SwitchPanel(UIGamePlayPanel.Zombies));
        // No click listener is wired here; the MuteButton gets an icon with two sprites (off, on)
        // and a label.
        var mute = Btn("Mute", menu, null).gameObject.AddComponent<MuteButton>();
        mute.icon = Img("muteIcon", mute);
        mute.sprites = new[] { Spr("SoundOff"), Spr("SoundOn") };
        mute.label = Label("muteLabel", mute);

        // Added straight to ui.panels rather than through Panel, so no panelType is set on it
        // here.
        var inGame = Obj("InGame", ui).AddComponent<UI_Panel_InGame>();
        ui.panels.Add(inGame);
        var pause = Btn("Pause", inGame, inGame.OnButtonPause);
        // This collider is a plain, non-trigger BoxCollider with default size, since Box is not
        // used.
        var pauseArea = Obj("PauseArea", inGame);
        pauseArea.AddComponent<BoxCollider>();
        pauseArea.AddComponent<CollisionPauseBtn>().inGamePanel = inGame;
        // The pause button is listed among the objects hidden during the tutorial.
        ui.hidedDuringTutorial.Add(pause.gameObject);
        var paused = Panel(ui, UIGamePlayPanel.Pause);
        Btn("Resume", paused, ui.ResumePausedGame);
        Btn("Cancel", paused, ui.CancelPausedGame);
        // The Empty panel has no children.
        Panel(ui, UIGamePlayPanel.Empty);
        var result = Obj("ResultScreen", ui).AddComponent<UI_Panel_Result>();
        ui.panels.Add(result);
        result.scoreLabel = Label("scoreLabel", result);
        result.bestLabel = Label("bestLabel", result);
        Btn("ResultBack", result, gamePlay.LoadMainScreen);

        var skins = Obj("Zombies", ui).AddComponent<UI_Panel_Zombies>();
        ui.panels.Add(skins);
        skins.uiManager = ui;
        // Kept outside the canvas, at z -500, away from the track. It is deactivated only after
        // its previews exist, which hides them all together.
        skins.skinSelectionObject = Obj("SkinSelection", null, null, new Vector3(0, 0, -500));
        skins.previewCamera = Obj("PreviewCamera", skins.skinSelectionObject).transform;
        // Entry i pairs with containers[i]: Preview0 at x 0 with yaw -20, and Preview1 at x 3 with
        // yaw +20, both at z 5.
        skins.slotLookEulers = new[] { new Vector3(0, -20, 0), new Vector3(0, 20, 0) };
        skins.containers = new[] { 0, 1 }.Select(i => new SkinContainer { skinStot = Obj("Preview" + i, skins.skinSelectionObject, null, new Vector3(3 * i, 0, 5)).transform }).ToArray();
        skins.skinSelectionObject.SetActive(false);
        skins.skinNameLabel = Label("skinNameLabel", skins);
        skins.abilityLabel = Label("abilityLabel", skins);
        skins.collectableStats = Obj("CollectableStats", skins);
        skins.collectableStatsPrice = Label("collectablePrice", skins.collectableStats);
        skins.collectableStatsCurrency = Img("collectableCurrency", skins.collectableStats);
        var buy = Btn("Buy", skins, skins.OnButtonBuy);
        skins.btnBuy = buy.gameObject;
        skins.btnBuyPrice = Label("buyPrice", buy);
        skins.btnBuyCurrency = Img("buyCurrency", buy);
        skins.btnSelect = Btn("Select", skins, skins.OnButtonSelect).gameObject;
        // The "Selected" state is a label, stored by its GameObject.
        skins.btnSelected = Label("selectedLabel", skins, "Selected").gameObject;
        Btn("Next", skins, skins.OnButtonNext);
        Btn("Previous", skins, skins.OnButtonPrevious);
        Btn("Switch", skins, skins.OnButtonSwitch);
        Btn("Back", skins, skins.OnButtonBack);
    }

    // ------------------------------------------------------------ scene 3: theme (additive)
    static void Theme()
    {
        var controller = Obj("EnviroTheme").AddComponent<EnviroThemeController>();
        controller.mainLight = Obj("Directional Light").AddComponent<Light>();
        // When Game has already built its tagged camera, the theme controller reuses it; otherwise
        // a ThemeCamera is created in this scene.
        var camera = Camera.main;
        controller.mainCamera = camera != null ? camera : Obj("ThemeCamera").AddComponent<Camera>();
        controller.sky = Obj("Sky").AddComponent<ParticleSystem>();
        controller.cloudMaterial = new Material(Shader.Find("Clouds"));
        controller.themes = new List<EnvitoTheme> {
            Look(EnviroThemeType.InitGame, 0.8f, new Color(0.2f, 0.2f, 0.4f)), Look(EnviroThemeType.InGame, 1f, new Color(0.3f, 0.3f, 0.5f)),
            Look(EnviroThemeType.OnKilled, 0.5f, new Color(0.5f, 0.1f, 0.1f)), Look(EnviroThemeType.Jetpack, 1.2f, new Color(0.1f, 0.4f, 0.6f)),
            Look(EnviroThemeType.SpeedBoost, 1.4f, new Color(0.6f, 0.4f, 0.1f)) };
        // The controller's object is the only listener reference given.
        Obj("GameEventManager").AddComponent<GameEventManager>().listnerReferences = new[] { controller.gameObject };
        var clouds = Obj("Clouds").AddComponent<CloudFx>();
        clouds.startY = 0;
        clouds.endY = 10;
    }

    // ------------------------------------------------------------ helpers
    static Transform Tr(Object o) { return o is GameObject go ? go.transform : ((Component)o).transform; }

    /// <summary>
    /// The parent is set with worldPositionStays false before localPosition is assigned, so
    /// position is always relative to the parent (zero by default). Objects without a parent keep
    /// it as world position.
    /// </summary>
    static GameObject Obj(string name, Object parent = null, string tag = null, Vector3 position = default(Vector3))
    {
        var go = new GameObject(name);
        if (tag != null) go.tag = tag;
        if (parent != null) go.transform.SetParent(Tr(parent), false);
        go.transform.localPosition = position;
        return go;
    }

    static Text Label(string name, Object parent, string text = "")
    {
        var label = Obj(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    static Image Img(string name, Object parent) { return Obj(name, parent).AddComponent<Image>(); }

    /// <summary>
    /// With a null action the button gets no listener.
    /// </summary>
    static Button Btn(string name, Object parent, UnityAction action)
    {
        var button = Obj(name, parent).AddComponent<Button>();
        if (action != null) button.onClick.AddListener(action);
        return button;
    }

    /// <summary>
    /// Every box made here is a trigger.
    /// </summary>
    static void Box(GameObject go, Vector3 size)
    {
        var box = go.AddComponent<BoxCollider>();
        box.size = size;
        box.isTrigger = true;
    }

    /// <summary>
    /// A fresh 1×1 texture per sprite, pivot at the corner.
    /// </summary>
    static Sprite Spr(string name)
    {
        var sprite = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero);
        sprite.name = name;
        return sprite;
    }

    static GameObject Prefab(string name) { return EngineHost.MakePrefab(new GameObject(name)); }

    /// <summary>
    /// The name is the type plus "Popup", e.g. PopupType.Error gives "ErrorPopup". The view starts
    /// inactive and joins manager.popups, the list ScreenView reads.
    /// </summary>
    static T View<T>(PopupManager manager, PopupType type) where T : BasePopup
    {
        var view = Obj(type + "Popup", manager).AddComponent<T>();
        view.popupType = type;
        view.gameObject.SetActive(false);
        manager.popups.Add(view);
        return view;
    }

    /// <summary>
    /// The panel object is named after its type and registered in ui.panels.
    /// </summary>
    static UI_Panel_Basic Panel(UI_GamePlayManager ui, UIGamePlayPanel type)
    {
        var panel = Obj(type.ToString(), ui).AddComponent<UI_Panel_Basic>();
        panel.panelType = type;
        ui.panels.Add(panel);
        return panel;
    }

    /// <summary>
    /// For id "_SKIN_01" the prefab is "Skin_SKIN_01" and the textures are "_SKIN_01A" and
    /// "_SKIN_01B".
    /// </summary>
    static SkinData Skin(string id, string nameID, SkinAbility ability)
    {
        return new SkinData { skinID = id, nameID = nameID, ability = ability, prefab = Prefab("Skin" + id),
            skinTextureA = new Texture2D(1, 1) { name = id + "A" }, skinTextureB = new Texture2D(1, 1) { name = id + "B" } };
    }

    /// <summary>
    /// Tagged "Obstacle", with a trigger box of the given size and an FX slot one unit up. Two
    /// inactive skin children, each with an Animator, are added to obstacle.skins.
    /// </summary>
    static T ObstaclePrefab<T>(string name, Vector3 size) where T : Obstacle
    {
        var go = Prefab(name);
        go.tag = "Obstacle";
        Box(go, size);
        var obstacle = go.AddComponent<T>();
        obstacle.onDestroyFxSlot = Obj("FxSlot", go, null, Vector3.up).transform;
        for (int i = 0; i < 2; i++)
        {
            var skin = Obj("Skin" + i, go);
            skin.AddComponent<Animator>();
            skin.SetActive(false);
            obstacle.skins.Add(skin);
        }
        return obstacle;
    }

    static PladeHolderData Holder(PlaceHolderType type, GameObject prefab) { return new PladeHolderData { type = type, prefab = prefab }; }

    /// <summary>
    /// The block prefab is named after its collection; each item becomes a child named after its
    /// placeholder type at (x, 0, z). The prefab is then registered under "Collections/" plus the
    /// collection name.
    /// </summary>
    static void Block(string collection, InteractiveBlockType type, params (PlaceHolderType type, float x, float z)[] items)
    {
        var go = Prefab(collection);
        go.AddComponent<InteractiveBlock>().type = type;
        foreach (var item in items)
        {
            Obj(item.type.ToString(), go, null, new Vector3(item.x, 0, item.z)).AddComponent<InteractivePlaceHolder>().type = item.type;
        }
        EngineHost.RegisterResource("Collections/" + collection, go);
    }

    static ProgressionSet Set(string name, float precentage, int coins, int easy, int medium, int hard)
    {
        return new ProgressionSet { name = name, precentage = precentage, balance = new ObstacleBalanceData { coins = coins, easy = easy, medium = medium, hard = hard } };
    }

    /// <summary>
    /// Several values derive from light: fogStart = 60·light (InGame 1 gives 60, SpeedBoost 1.4
    /// gives 84) and skySpeed equals it. Fog and background share the colour, and clouds sit
    /// halfway between it and white.
    /// </summary>
    static EnvitoTheme Look(EnviroThemeType type, float light, Color color)
    {
        return new EnvitoTheme { name = type, lightIntensity = light, lightColor = Color.white, bckColor = color, fogColor = color,
            fogStart = 60 * light, skySpeed = light, cloudColor = Color.Lerp(color, Color.white, 0.5f) };
    }
}

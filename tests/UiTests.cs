// UI pieces and engine-side helpers, on the example's scenes or on small objects built here.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PribeNex;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class UiTests
{
    /// <summary>
    /// Creates a named GameObject, optionally parented without keeping its world position, and adds
    /// the requested component to it.
    /// </summary>
    static T Make<T>(string name, Component parent = null) where T : Component
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent.transform, false);
        return go.AddComponent<T>();
    }

    /// <summary>
    /// A 1×1 sprite, used only for checks on object identity.
    /// </summary>
    static Sprite Icon() { return Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero); }

    [Fact]
    public void HelpPopup_PagesThroughTheTips_AndWrapsAfterTheLast()
    {
        Game.Boot();
        // Five known tips replace the game data, so the counter reads n/5.
        MSingleton<GameData>.Instance.gameTips = Enumerable.Range(1, 5).Select(i => new TipData { tip = "tip" + i }).ToList();
        HelpPopup help = null;
        EngineHost.Build(() => {
            help = Make<HelpPopup>("HelpPopup", MSingleton<PopupManager>.Instance);
            help.tipLabel = Make<Text>("tip", help);
            help.counterLabel = Make<Text>("counter", help);
        });
        // Init shows the first tip.
        help.Init(new HelpPopupData(), MSingleton<PopupManager>.Instance);
        Assert.Equal("1/5", help.counterLabel.text);

        help.OnButtonNext();
        Assert.Equal("tip2", help.tipLabel.text);
        Assert.Equal("2/5", help.counterLabel.text);
        // Four more steps from tip 2 go 3, 4, 5 and then wrap to tip 1.
        for (int i = 0; i < 4; i++) help.OnButtonNext();
        Assert.Equal("tip1", help.tipLabel.text);
        Assert.Equal("1/5", help.counterLabel.text);

        help.OnButtonClose();
        Assert.False(help.gameObject.activeSelf);
    }

    [Fact]
    public void MuteButton_SwitchesSound_KeepsIt_AndRefreshesOnLanguageChange()
    {
        Game.Boot();
        Game.Click("Mute");
        Assert.Equal(0f, AudioListener.volume);
        Assert.Contains("muteLabel: OFF", Game.Screen());
        Assert.Equal("SoundOff", EngineHost.Find("muteIcon").GetComponent<Image>().sprite.name);

        // After a reload, the volume is forced back to 1. Six seconds later it is 0 again, so the
        // mute choice survives the reload and is reapplied.
        Fasade.Instance.gamePlayManager.ReloadGame();
        AudioListener.volume = 1f;
        EngineHost.Advance(6f);
        Assert.Equal(0f, AudioListener.volume);
        Assert.Contains("muteLabel: OFF", Game.Screen());

        // With the volume raised by hand, a language change refreshes the label from the current
        // volume, which now reads ON.
        AudioListener.volume = 1f;
        QuickCall<OnLanguageChanged>.Invoke(new OnLanguageChanged());
        Assert.Contains("muteLabel: ON", Game.Screen());
        Game.NoExceptions();
    }

    [Fact]
    public void TooltipManager_ShowsTextWithOrWithoutIcon_AndHidesOnTheAnimationEvent()
    {
        Game.Boot();
        var tooltip = MSingleton<TooltipManager>.Instance;
        var icon = Icon();
        tooltip.Show("Got it", icon);
        Assert.Contains("tooltip: Got it", Game.Screen());
        Assert.True(tooltip.icon.gameObject.activeSelf);
        Assert.Same(icon, tooltip.icon.sprite);

        // Showing without an icon hides the icon object. Each Show plays the "Show" animator state
        // again.
        tooltip.Show("Plain");
        Assert.Contains("tooltip: Plain", Game.Screen());
        Assert.False(tooltip.icon.gameObject.activeSelf);
        Assert.Equal(new[] { "Show", "Show" }, tooltip.animator.PlayedStates);

        tooltip.PlaySlideSound();
        Assert.StartsWith("Slide", EngineHost.AudioPlayed.Last().ClipName);
        // The hide arrives as an animation event message, and afterwards the tooltip is gone from
        // the screen.
        EngineHost.Find("Tooltip").SendMessage("OnHided");
        Assert.DoesNotContain("tooltip:", Game.Screen());
    }

    [Fact]
    public void ViewSubCategoryController_OpensTheDefaultTab_SwitchesTabs_AndHidesAll()
    {
        EngineHost.Reset();
        ViewSubCategoryController tabs = null;
        EngineHost.Build(() => {
            tabs = Make<ViewSubCategoryController>("Tabs");
            tabs.defaultSubcategory = "skins";
            // Each tab is a Button with an Animator and its own content object. The controller
            // finds tabs only through its subcategories list.
            foreach (var id in new[] { "skins", "boosts" })
            {
                var tab = Make<Button>(id, tabs).gameObject.AddComponent<ViewSubCategory>();
                tab.gameObject.AddComponent<Animator>();
                tab.id = id;
                tab.content = Make<Transform>(id + "Content", tabs).gameObject;
                tabs.subcategories.Add(tab);
            }
        });
        var skins = tabs.subcategories[0];
        var boosts = tabs.subcategories[1];

        // Activate opens the default tab: its content shows, its button is not interactable, and
        // its animator is in the Disabled state.
        tabs.Activate();
        Assert.True(skins.content.activeSelf);
        Assert.False(skins.GetComponent<Button>().interactable);
        Assert.Equal("Disabled", skins.GetComponent<Animator>().CurrentState);

        // Switching tabs hides the old content and makes the old button interactable again.
        tabs.ShowSubcategory("boosts");
        Assert.False(skins.content.activeSelf);
        Assert.True(skins.GetComponent<Button>().interactable);
        Assert.True(boosts.content.activeSelf);

        // After every tab is hidden, a tab can still be shown again.
        tabs.HideAllSubcategories();
        Assert.False(boosts.content.activeSelf);
        tabs.ShowSubcategory("boosts");
        Assert.True(boosts.content.activeSelf);
    }

    [Fact]
    public void MoreGamesButton_LogsTheClickThenOpensTheUrl()
    {
        EngineHost.Reset();
        UI_MoreGamesButton more = null;
        EngineHost.Build(() => {
            more = Make<Button>("MoreGames").gameObject.AddComponent<UI_MoreGamesButton>();
            more.banner = Make<Image>("banner", more);
        });
        var banner = Icon();
        more.Init(banner, "https://games.example/runner2", "Runner2");
        Assert.Same(banner, more.banner.sprite);

        Assert.True(EngineHost.Click(more.gameObject));
        Assert.Equal(new[] { "https://games.example/runner2" }, EngineHost.OpenedUrls);
        var analytics = EngineHost.Logs.IndexOf("Analytics: cross_platform_click Runner2");
        // The first part shows the analytics line was logged. FindIndex returns -1 when no OpenURL
        // line exists, which also fails the check, so the analytics line must come before the URL
        // is opened.
        Assert.True(analytics >= 0 && analytics < EngineHost.Logs.FindIndex(o => o.StartsWith("OpenURL")));
    }

    [Fact]
    public void WaitingPopup_IsClosedByTheActionItReturns()
    {
        Game.Boot();
        // The popup hands back the action that closes it. Passing false to FindObjectsOfType
        // counts only active screens, so exactly one is showing.
        var close = MSingleton<PopupManager>.Instance.CreateWaitingPopup("Wait", false);
        Assert.Single(EngineHost.FindObjectsOfType<UI_WaitingScreen>(false));

        close();
        EngineHost.Frame();
        Assert.Empty(EngineHost.FindObjectsOfType<UI_WaitingScreen>());
    }

    [Fact]
    public void LanguageAdjust_AppliesTheCurrentLanguagesFontAndSizes()
    {
        EngineHost.Reset();
        // The German entry comes first in the list, so the English values on the label show that
        // the entry is matched by language, not by position.
        var english = new LabelLocalizedData { language = SystemLanguage.English, font = new Font(), fontSize = 30, min = 12, max = 34 };
        Text label = null;
        EngineHost.Build(() => {
            label = Make<Text>("Label");
            label.gameObject.AddComponent<LanguageAdjust>().data = new List<LabelLocalizedData> {
                new LabelLocalizedData { language = SystemLanguage.German, font = new Font(), fontSize = 20 }, english };
        });

        Assert.Same(english.font, label.font);
        Assert.Equal(30, label.fontSize);
        Assert.Equal(12, label.resizeTextMinSize);
        Assert.Equal(34, label.resizeTextMaxSize);
    }

    [Fact]
    public void ButtonFeedback_GivesHapticsWhenSupported_AndTheClickSound()
    {
        Game.Boot();
        HapticManager.TestSetSupported(false);
        Game.Click("Play");
        // Without haptic support, a click makes no haptic call but still plays the Tap sound.
        Assert.Empty(HapticManager.Calls);
        Assert.Contains(EngineHost.AudioPlayed, o => o.ClipName == "Tap");
        // Pause and then Cancel lead back to a screen where Play can be clicked a second time.
        Game.Click("Pause");
        Game.Click("Cancel");

        HapticManager.TestSetSupported(true);
        Game.Click("Play");
        // Exactly one call, from the second Play click, so the first click added none.
        Assert.Equal(new[] { "Impact:Light" }, HapticManager.Calls);
    }

    [Fact]
    public void SwipeDetector_ReportsLeftOrRight_OnlyForHorizontalSwipes()
    {
        Game.Boot();
        var swipes = new List<string>();
        MSingleton<SwipeDetector>.Instance.onSwipeLeft += () => swipes.Add("left");
        MSingleton<SwipeDetector>.Instance.onSwipeRight += () => swipes.Add("right");

        // Only the first and last swipes are more horizontal than vertical: (-300, 100) goes left
        // and (300, -200) goes right. The two mostly vertical ones report nothing.
        foreach (var swipe in new[] { new Vector2(-300, 100), new Vector2(100, -300), new Vector2(-100, 300), new Vector2(300, -200) })
        {
            EngineHost.Swipe(swipe.x, swipe.y);
            EngineHost.Frames(5);
        }

        Assert.Equal(new[] { "left", "right" }, swipes);
    }

    [Fact]
    public void RemoteData_StartsWithDefaults_ThenTakesRemoteValues_FallingBackForMissingKeys()
    {
        Game.Boot();
        Assert.Equal(25, RemoteData.RATE_US_POPUP_RUN_COUNT);
        Assert.Equal("DF-01", RemoteData.REMOTE_SETTINGS_ID);

        EngineHost.SetRemoteSetting("RATE_US_POPUP_RUN_COUNT", 3);
        EngineHost.SetRemoteSetting("REMOTE_SETTINGS_ID", "RS-7");
        EngineHost.UpdateRemoteSettings();

        Assert.Equal(3, RemoteData.RATE_US_POPUP_RUN_COUNT);
        Assert.Equal("RS-7", RemoteData.REMOTE_SETTINGS_ID);
        // SHIELD_DURATION was not set remotely, so it keeps its default of 20.
        Assert.Equal(20, RemoteData.SHIELD_DURATION);
    }

    [Fact]
    public void ScreenShoot_WritesAnImageOnItsKey()
    {
        Game.Boot();
        EngineHost.PressKey(KeyCode.F12);
        EngineHost.Frame();

        var file = Assert.Single(EngineHost.Screenshots);
        Assert.True(File.Exists(file));
        // The file is deleted before the name check, so a failed match does not leave it on disk.
        File.Delete(file);
        // The name ends in two underscores, a date and time down to seconds, and .png.
        Assert.Matches(@"__\d{4}-\d\d-\d\d-\d\d-\d\d-\d\d\.png$", file);
    }

    [Fact]
    public void PermanentObject_SurvivesASceneLoad()
    {
        Game.Boot();
        EngineHost.Build(() => { new GameObject("Kept").AddComponent<PermanentObject>(); new GameObject("Plain"); });

        SceneManager.LoadScene(2);

        Assert.NotNull(EngineHost.Find("Kept"));
        Assert.Null(EngineHost.Find("Plain"));
    }

    [Fact]
    public void DynamicColliderTrigger_LogsOnlyWhenTheActivatorReachesIt()
    {
        EngineHost.Reset();
        EngineHost.Build(() => {
            var dynamic = Make<BoxCollider>("Dynamic");
            dynamic.isTrigger = true;
            dynamic.gameObject.AddComponent<DynamicColliderTrigger>();
            // "Other" overlaps the trigger at z 0.5 but has no Activator tag, and the Activator
            // starts 5 away. The first frame should log nothing.
            Make<BoxCollider>("Other").transform.position = new Vector3(0, 0, 0.5f);
            var activator = Make<BoxCollider>("Activator");
            activator.tag = "Activator";
            activator.transform.position = new Vector3(0, 0, 5);
        });
        EngineHost.Frame();
        Assert.DoesNotContain("Error: Avivate dynamic", EngineHost.Logs);

        EngineHost.Find("Activator").transform.position = Vector3.zero;
        EngineHost.Frame();
        // Single with a value requires the line exactly once after the Activator is moved onto the
        // trigger.
        Assert.Single(EngineHost.Logs, "Error: Avivate dynamic");
    }

    [Fact]
    public void InteractivePlaceHolder_DrawsItsTypesOutlineAtItsPlace()
    {
        EngineHost.Reset();
        var pattern = EngineHost.MakePrefab(new GameObject("Pattern"));
        var coin = Make<InteractivePlaceHolder>("Coin", pattern.transform);
        coin.transform.localPosition = new Vector3(2.5f, 0, 3);
        // Coin keeps the default type, which draws one yellow unit cube. The Pattern_1x2_Dynamic
        // type draws two red cubes.
        Make<InteractivePlaceHolder>("Moving", pattern.transform).type = PlaceHolderType.Pattern_1x2_Dynamic;

        EngineHost.DrawGizmos(pattern);

        Assert.Equal(new[] { "DrawWireCube (0.0, 0.0, 0.0) (1.0, 1.0, 1.0) " + Color.yellow, "DrawWireCube (0.0, 0.0, 0.0) (4.0, 5.0, 2.0) " + Color.red,
            "DrawWireCube (0.0, 0.0, 0.0) (3.5, 5.0, 1.5) " + Color.red }, EngineHost.GizmoCalls.Select(o => o.ToString()));
        // Cubes are drawn at the local origin. Coin's gizmo matrix carries its local position
        // (2.5, 0, 3) in its translation column.
        var matrix = EngineHost.GizmoCalls[0].Matrix;
        Assert.Equal(new[] { 2.5f, 0, 3 }, new[] { matrix.m03, matrix.m13, matrix.m23 });
    }

    class Ping { }

    [Fact]
    public void QuickCall_InvokesRegisteredListeners_UntilRemoved()
    {
        var heard = new List<string>();
        System.Action<Ping> a = o => heard.Add("a");
        System.Action<Ping> b = o => heard.Add("b");
        // a is registered twice, so the first Invoke hears a, a, b. One RemoveListner(a) drops
        // both copies, so the second Invoke hears only b, and the third hears nothing.
        QuickCall<Ping>.RegisterListener(a);
        QuickCall<Ping>.RegisterListener(a);
        QuickCall<Ping>.RegisterListener(b);

        QuickCall<Ping>.Invoke(new Ping());
        QuickCall<Ping>.RemoveListner(a);
        QuickCall<Ping>.Invoke(new Ping());
        QuickCall<Ping>.RemoveListner(b);
        QuickCall<Ping>.Invoke(new Ping());

        Assert.Equal(new[] { "a", "a", "b", "b" }, heard);
        // Ping is private to this class, so no other listener can be counted.
        Assert.Equal(0, QuickCall<Ping>.GetTotalAmountOfListners());
    }
}

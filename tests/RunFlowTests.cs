// Main menu and run flow through GamePlayManager, UI_GamePlayManager and the popups,
// and the rules they rest on.
using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using ChartboostSDK;
using GameSparks.Core;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class RunFlowTests
{
    /// <summary>
    /// Type of the panel UI_GamePlayManager shows now: InGame while running, Empty while dead, or
    /// Pause, MainMenu or ResultScreen.
    /// </summary>
    static UIGamePlayPanel Panel() { return Game.Find<UI_GamePlayManager>().currentPanel.Type; }

    static Vector3 Player() { return Fasade.Instance.playerController.transform.position; }

    /// <summary>
    /// Sends OnKilledAnimationDone to PlayerContainer, after which the Revive popup is shown, then
    /// runs one frame.
    /// </summary>
    static void KillAnimationDone() { EngineHost.Find("PlayerContainer").SendMessage("OnKilledAnimationDone"); EngineHost.Frame(); }

    static void RunIntoObstacle()
    {
        // Runs frames until the run leaves InGame, at most 3600. The Empty check fails the test if
        // the player never hit an obstacle.
        for (int f = 0; Panel() == UIGamePlayPanel.InGame && f < 3600; f++) EngineHost.Frame();
        Assert.Equal(UIGamePlayPanel.Empty, Panel());
        KillAnimationDone();
    }

    /// <summary>
    /// Kills the player at once through GamePlayManager, without running into anything.
    /// </summary>
    static void Kill() { Fasade.Instance.gamePlayManager.OnPlayerKilled(0); KillAnimationDone(); }

    /// <summary>
    /// One main menu visit: start a run, pause it, and cancel back to the menu.
    /// </summary>
    static void PlayAndCancel() { Game.Click("Play"); Game.Click("Pause"); Game.Click("Cancel"); }

    [Fact]
    public void Run_PausesResumes_AndCancelsToTheMainMenu()
    {
        Game.Boot();
        Game.Click("Play");
        Assert.Equal(UIGamePlayPanel.InGame, Panel());
        EngineHost.Advance(0.5f);
        var z = Player().z;
        // After half a second the player has moved more than 5 units forward.
        Assert.True(z > 5);

        Game.Click("Pause");
        EngineHost.Advance(1f);
        Assert.Equal(UIGamePlayPanel.Pause, Panel());
        // Pause sets timeScale to 0, so the second of frames leaves z unchanged.
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(z, Player().z);

        Game.Click("Resume");
        EngineHost.Advance(0.5f);
        Assert.Equal(UIGamePlayPanel.InGame, Panel());
        Assert.True(Player().z > z);

        // Tapping PauseArea pauses just as the Pause button does.
        Game.Click("PauseArea");
        Assert.Equal(UIGamePlayPanel.Pause, Panel());
        Game.Click("Cancel");
        Assert.Equal(UIGamePlayPanel.MainMenu, Panel());
        Assert.Equal(1f, Time.timeScale);
        // Cancel restores timeScale to 1 and puts the player back at the origin.
        Assert.Equal(Vector3.zero, Player());
        Game.NoExceptions();
    }

    [Fact]
    public void Death_RevivePaysTokens_RunGoesOn_AndTheNextReviveCostsDouble()
    {
        Game.Boot();
        Game.Click("Play");
        RunIntoObstacle();
        // The first revive costs 1 token, and none have been used.
        Assert.Contains("popup: Revive | priceLabel: 1 | revivesLabel: Revives used: 0", Game.Screen());

        Game.Click("Revive");
        var sent = GS.SentRequests.Last();
        Assert.Equal("CONSUME_CURRENCIES", sent.GetString("eventKey"));
        // The revive pays its price through CONSUME_CURRENCIES: 1 token, taking 25 to 24.
        Assert.Equal(1, sent.GetInt("_TOKENS"));
        Assert.Equal(24, MSingleton<GameData>.Instance.currencies.Tokens);
        Assert.DoesNotContain("popup: Revive", Game.Screen());
        Assert.Equal(UIGamePlayPanel.InGame, Panel());
        var z = Player().z;
        EngineHost.Advance(0.5f);
        Assert.True(Player().z > z);

        RunIntoObstacle();
        // The second death shows a price of 2 and one revive used.
        Assert.Contains("popup: Revive | priceLabel: 2 | revivesLabel: Revives used: 1", Game.Screen());
        Game.NoExceptions();
    }

    [Fact]
    public void Revive_WithoutTokens_ShowsATooltip_AndKeepsThePopup()
    {
        Game.Boot();
        // Tokens are set to zero while coins stay at 3500.
        MSingleton<GameData>.Instance.currencies.SetBaseCurrencies(0, 3500);
        Game.Click("Play");
        Kill();
        var sent = GS.SentRequests.Count;

        Game.Click("Revive");

        Assert.Contains("popup: Revive", Game.Screen());
        Assert.Contains("tooltip: " + Language.Get("__NO_MONEY_GEM"), Game.Screen());
        // No request goes out, and the run stays dead with the Revive popup open.
        Assert.Equal(sent, GS.SentRequests.Count);
        Assert.Equal(UIGamePlayPanel.Empty, Panel());
    }

    [Fact]
    public void Death_Cancel_OneMysteryBox_ResultScreen_ScoresTheRun_KeepsABetterBest_BackToMainMenu()
    {
        Game.Boot();
        var data = MSingleton<GameData>.Instance;
        var stats = Fasade.Instance.sesionStats;
        // Two runs, of 1 and 2 seconds. After the first, the best is lowered to 1, so the second
        // must set a new best.
        foreach (var seconds in new[] { 1f, 2f })
        {
            Game.Click("Play");
            EngineHost.Advance(seconds);
            Kill();
            // Declining the revive leads to the single mystery box popup.
            Game.Click("ReviveCancel");
            Assert.Contains("popup: MysteryBox", Game.Screen());

            Game.Click("MysteryOpen");
            Assert.Equal("_CONSUME_MYSTERYBOX", GS.SentRequests.Last().GetString("eventKey"));
            Assert.Matches("rewardLabel: .+ x[0-9]+", Game.Screen());
            Game.Click("MysteryClose");

            Assert.DoesNotContain("popup: MysteryBox", Game.Screen());
            Assert.Equal(UIGamePlayPanel.ResultScreen, Panel());
            int multiplier = data.GetCurrentMultiplayer();
            // Expected score: distance times SCORE_DISTANCE plus coins times SCORE_COIN, all times
            // the current multiplier.
            long score = (stats.Distance * ConstData.SCORE_DISTANCE + stats.Coins * ConstData.SCORE_COIN) * multiplier;
            Assert.True(stats.Distance > 0 && multiplier > 1);
            var sent = GS.SentRequests.Last(o => o.GetString("eventKey") == "_SESION_RESULT");
            // The session result carries coins, score, distance, whole seconds and multiplier.
            Assert.Equal(new long?[] { stats.Coins, score, stats.Distance, (int)seconds, multiplier },
                new[] { "_Coins", "_Score", "_Distance", "_SesionTime", "_ScoreMultiplier" }.Select(sent.GetNumber));
            // the first run's score stays under the account's best (12500); the second beats a lowered best
            Assert.Contains("scoreLabel: Score: " + score + " | bestLabel: " + (seconds == 1f ? "Best: 12500" : "New best!"), Game.Screen());
            // TotalScore keeps 12500 after the first run and takes the run's score after the
            // second.
            Assert.Equal(seconds == 1f ? 12500 : score, data.TotalScore);
            Game.Click("ResultBack");
            Assert.Equal(UIGamePlayPanel.MainMenu, Panel());
            // Lowering the best to 1 lets the next run beat it.
            data.SetTotalScore(1);
        }
        Game.NoExceptions();
    }

    [Fact]
    public void MainMenuVisits_RewardedVideoClaimsTheGemBonusOnce_NoInterstitialOnTheFirst_FacebookPromptOnceAfterARun_InterstitialWhenOneIsLoaded()
    {
        var server = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "GameSparks/server-data.json")));
        server["AccountDetailsRequest"]["currencies"]["_CUR_SKIN_16"] = 0;   // no unique skin unlock to take over a visit
        Game.Boot(server.ToJsonString(), 0f);
        // Both ad placements are ready before the first frames, so the first main menu visit can
        // show one.
        Advertisement.TestMakeReady("video");
        Advertisement.TestMakeReady("rewardedVideo");
        EngineHost.Advance(6f);
        Assert.Contains("panel: MainMenu", Game.Screen());
        // The first visit shows only the rewarded video, with no interstitial, and claims
        // VIDEO_GEM.
        Assert.Equal(new[] { "rewardedVideo" }, Advertisement.Shown);
        Assert.Equal("VIDEO_GEM", GS.SentRequests.Last(o => o.GetString("eventKey") == "CLAIM_BONUS").GetString("BONUS_ID"));
        Advertisement.TestMakeReady("rewardedVideo");   // the bonus is claimed: no video on later visits

        PlayAndCancel();
        // The second visit, after a run, shows the video interstitial and then the Facebook
        // connect popup.
        Assert.Equal(new[] { "rewardedVideo", "video" }, Advertisement.Shown);
        Assert.Contains("popup: FacebookConnect", Game.Screen());
        Game.Click("FacebookClose");

        // With a Chartboost interstitial loaded, the third visit shows it and no further video.
        Chartboost.TestLoadInterstitial(CBLocation.Default);
        PlayAndCancel();
        Assert.Equal(1, Chartboost.InterstitialsShown);

        // The fourth visit shows no ad and no Facebook prompt.
        PlayAndCancel();
        Assert.Equal(1, Chartboost.InterstitialsShown);
        Assert.Equal(2, Advertisement.Shown.Count);
        Assert.DoesNotContain("popup: FacebookConnect", Game.Screen());
        Assert.Equal(UIGamePlayPanel.MainMenu, Panel());
        Game.NoExceptions();
    }

    [Fact]
    public void RateUs_PastTheRunCount_PopupOnAndroid_OneNativePromptElsewhere()
    {
        var server = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "GameSparks/server-data.json")));
        server["AccountDetailsRequest"]["currencies"]["_CUR_SKIN_16"] = 0;
        Game.Boot(server.ToJsonString(), 0f);
        // The run count is set before the login frames run.
        EngineHost.SetRemoteSetting("RATE_US_POPUP_RUN_COUNT", 2);
        EngineHost.Advance(6f);

        PlayAndCancel();   // second visit: counter 2, not past 2
        Assert.DoesNotContain("popup: RateUs", Game.Screen());
        PlayAndCancel();
        // By the third visit the counter is past 2, so the popup shows.
        Assert.Contains("popup: RateUs", Game.Screen());
        Game.Click("RateLater");

        // On iPhone the native prompt replaces the popup.
        EngineHost.Platform = RuntimePlatform.IPhonePlayer;
        PlayAndCancel();
        Assert.Equal(1, IosRate.RequestCount);
        // After the native prompt the counter is stored as -1, and no further prompt follows.
        Assert.Equal(-1, PlayerPrefs.GetInt("rateUsCounter", 0));
        PlayAndCancel();
        Assert.Equal(1, IosRate.RequestCount);
        Game.NoExceptions();
    }

    [Fact]
    public void SpeedBoostTheme_LocksOutJet_UntilItEnds_OrTheMainScreen()
    {
        Game.Boot();
        var theme = Game.Find<EnviroThemeController>();
        Assert.Equal(theme.themes[0].fogStart, RenderSettings.fogStartDistance);   // InitGame's, set at once
        Game.Click("Play");
        Assert.Equal(EnviroThemeType.InGame, theme.currentTheme);
        EngineHost.Advance(1.5f);                // the blend ends on InGame's values
        Assert.Equal(new[] { theme.themes[1].lightIntensity, theme.themes[1].fogStart }, new[] { theme.mainLight.intensity, RenderSettings.fogStartDistance });

        // While SpeedBoost is on, turning Jet on does not switch the theme.
        theme.SetPowerupTheme(PowerupType.SpeedBoost, true);
        theme.SetPowerupTheme(PowerupType.Jet, true);
        Assert.Equal(EnviroThemeType.SpeedBoost, theme.currentTheme);
        // Turning SpeedBoost off returns to InGame, and Jet can then take over.
        theme.SetPowerupTheme(PowerupType.SpeedBoost, false);
        Assert.Equal(EnviroThemeType.InGame, theme.currentTheme);
        theme.SetPowerupTheme(PowerupType.Jet, true);
        Assert.Equal(EnviroThemeType.Jetpack, theme.currentTheme);

        // SpeedBoost is turned on and never turned off. Returning to the main menu clears its
        // hold, since Jet switches the theme afterwards.
        theme.SetPowerupTheme(PowerupType.SpeedBoost, true);
        Game.Click("Pause");
        Game.Click("Cancel");
        Assert.Equal(EnviroThemeType.InitGame, theme.currentTheme);
        theme.SetPowerupTheme(PowerupType.Jet, true);
        Assert.Equal(EnviroThemeType.Jetpack, theme.currentTheme);
    }

    [Fact]
    public void Progression_RisesFromZeroToOne_AndHoldsWhileDead()
    {
        Game.Boot();
        // With min and max both set to 2 seconds, the bar fills in 2 seconds of running.
        EngineHost.SetRemoteSetting("PROGRESSION_TIME_MIN", 2);
        EngineHost.SetRemoteSetting("PROGRESSION_TIME_MAX", 2);
        EngineHost.UpdateRemoteSettings();
        var bar = EngineHost.Find("progressBar").GetComponent<UnityEngine.UI.Image>();
        Game.Click("Play");
        EngineHost.Advance(1f);
        // One second out of 2 gives about half.
        Assert.InRange(bar.fillAmount, 0.45f, 0.55f);

        Kill();
        var held = bar.fillAmount;
        EngineHost.Advance(1.5f);
        // The bar does not move while the player is dead.
        Assert.Equal(held, bar.fillAmount);

        Game.Click("Revive");
        EngineHost.Advance(1.5f);
        // After the revive, 1.5 more seconds on top of the first second pass the full 2. The bar
        // holds at 1 and the balance reaches End.
        Assert.Equal(1f, bar.fillAmount);
        Assert.Equal("End", Fasade.Instance.interactiveManager.currentBalance.name);
    }

    [Fact]
    public void Swipes_MoveThePlayerALane_OnlyDuringARun_AndStayWithinTheFiveLanes()
    {
        Game.Boot();
        // A swipe on the main menu does not move the player.
        EngineHost.Swipe(-300, 0);
        EngineHost.Frames(10);
        Game.Click("Play");
        EngineHost.Advance(0.5f);
        Assert.Equal(0f, Player().x);

        // Three left swipes from the middle lane stop at the edge, x -5.
        for (int i = 0; i < 3; i++) { EngineHost.Swipe(-300, 0); EngineHost.Frames(5); }
        EngineHost.Advance(0.5f);
        Assert.Equal(-5f, Player().x);
        // Five right swipes cross to the other edge, x 5, and go no further.
        for (int i = 0; i < 5; i++) { EngineHost.Swipe(300, 0); EngineHost.Frames(5); }
        EngineHost.Advance(0.5f);
        Assert.Equal(5f, Player().x);
    }
}

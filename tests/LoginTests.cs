// Boot and login through LoginController and GsController on the server stand-in.
using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using GameSparks.Core;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LoginTests
{
    static string[] Sent() { return GS.SentRequests.Select(o => o.GetString("@class")).ToArray(); }

    [Fact]
    public void Boot_LogsInByDevice_AndOpensTheMainMenuWithTheAccount()
    {
        Game.Boot();

        var screen = Game.Screen();
        // Scene 2 holds the main menu; the logins that are stopped below stay in scene 1.
        Assert.Contains("scene: 2", screen);
        Assert.Contains("panel: MainMenu", screen);
        Assert.Contains("coins: 3500 tokens: 25 best: 12500", screen);
        var data = MSingleton<GameData>.Instance;
        Assert.Equal(3, data.playerInventory.GetItemAmount("_ENERGY_DRINK"));
        Assert.Equal(3000, data.shopInventoy.GetItemDetails("_SKIN_01").coinsPrice);
        Assert.Equal(10, data.shopInventoy.GetItemDetails("_SKIN_16").extraCurrencyPrice);
        var skins = MSingleton<SkinManager>.Instance;
        Assert.Contains("_SKIN_01", skins.skinManagement.availableForPurchase);
        Assert.NotNull(skins.slots[0].skinInstance);
        Assert.Contains("_SKIN_16", skins.skinManagement.ownedCharacters);   // first main-screen visit: 12 - 10 unlocks it
        Assert.Equal(2, data.currencies.GetAdditionalCurrency("_CUR_SKIN_16"));
        // Leaving out event requests, login sends device authentication, then account details,
        // then the goods list.
        Assert.Equal(new[] { ".DeviceAuthenticationRequest", ".AccountDetailsRequest", ".ListVirtualGoodsRequest" },
            Sent().Where(o => o != ".LogEventRequest").Take(3));
        Game.NoExceptions();
    }

    [Fact]
    public void FacebookSession_LogsInThroughFacebook_AsASocialPlayer_WithItsName()
    {
        // Booting with zero seconds lets the Facebook login happen before the game's frames run.
        Game.Boot(null, 0f);
        Facebook.Unity.FB.TestLogIn("fb-token", "Ola");
        EngineHost.Advance(6f);

        var sent = GS.SentRequests;
        Assert.DoesNotContain(".DeviceAuthenticationRequest", Sent());
        Assert.Equal("fb-token", sent.Single(o => o.GetString("@class") == ".FacebookConnectRequest").GetString("accessToken"));
        // The Facebook display name is sent to the server with ChangeUserDetailsRequest.
        Assert.Equal("Ola", sent.Single(o => o.GetString("@class") == ".ChangeUserDetailsRequest").GetString("displayName"));
        Assert.True(MSingleton<GameData>.Instance.isSocial);
        // The social login also loads the three friend goals.
        Assert.Equal(3, MSingleton<GameData>.Instance.socialGoals.Count);
        Assert.Contains("panel: MainMenu", Game.Screen());
        Game.NoExceptions();
    }

    [Fact]
    public void NewAccount_StopsAtTheNamePopup_UntilANameIsConfirmed()
    {
        var server = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "GameSparks/server-data.json")));
        // Without displayName in the device authentication answer, the login stops at the name
        // popup.
        server["DeviceAuthenticationRequest"].AsObject().Remove("displayName");
        Game.Boot(server.ToJsonString());

        Assert.Contains("scene: 1", Game.Screen());
        Assert.Contains("popup: SetName", Game.Screen());
        Assert.DoesNotContain(".AccountDetailsRequest", Sent());
        Game.Click("NameConfirm");   // empty name: stays
        Assert.Contains("popup: SetName", Game.Screen());

        EngineHost.Find("NameInput").GetComponent<InputField>().text = "Neo";
        Game.Click("NameConfirm");
        // The typed name goes out as the display name, and login reaches the main menu within 3
        // seconds.
        EngineHost.Advance(3f);

        Assert.Equal("Neo", GS.SentRequests.Single(o => o.GetString("@class") == ".ChangeUserDetailsRequest").GetString("displayName"));
        Assert.Contains("panel: MainMenu", Game.Screen());
        Game.NoExceptions();
    }

    [Fact]
    public void UnsupportedVersion_ShowsTheUpdatePopup_AndGoesNoFurther()
    {
        Game.Boot(null, 0f);
        // Version 0.9 is set before any frame runs, so the login sees it.
        EngineHost.AppVersion = "0.9";
        EngineHost.Advance(8f);

        Assert.Contains("scene: 1", Game.Screen());
        Assert.Contains("popup: Update", Game.Screen());
        // Only device authentication went out; account details and goods are never requested.
        Assert.Equal(new[] { ".DeviceAuthenticationRequest" }, Sent());
        Game.Click("UpdateOpen");
        Assert.StartsWith("https://", EngineHost.LastOpenedUrl);
        Game.NoExceptions();
    }

    [Fact]
    public void NoBackend_ShowsE16_AfterTenTries()
    {
        Game.Boot(null, 0f);
        // A server file that does not exist gives no answer to any request.
        GS.UseServerFile(Path.Combine(Path.GetTempPath(), "missing", "server-data.json"));

        // No popup has appeared after 9.5 seconds; by 11.5 seconds the E16 error shows.
        EngineHost.Advance(9.5f);
        Assert.DoesNotContain("popup:", Game.Screen());
        EngineHost.Advance(2f);

        Assert.Contains("popup: Error | messageLabel: " + Language.Get("E16"), Game.Screen());
        Assert.Contains("scene: 1", Game.Screen());
        // Nothing is recorded as sent while the backend cannot be reached.
        Assert.Empty(GS.SentRequests);
        Game.NoExceptions();
    }
}

// The skins panel (browse, switch, select, buy) and the skin rules (statuses, fallback, abilities, unique unlock).
using System.Linq;
using GameSparks.Core;
using UnityEngine;
using Xunit;

public class SkinTests
{
    /// <summary>
    /// Boots a fresh game, optionally from a replacement server data text, then opens the skins
    /// panel through its menu button, so the browsed skin and slot start from the boot state.
    /// </summary>
    static UI_Panel_Zombies Open(string server = null)
    {
        Game.Boot(server);
        Game.Click("Skins");
        return Game.Find<UI_Panel_Zombies>();
    }

    /// <summary>
    /// The skin ID in the container of the panel's current slot. This is the skin being browsed for
    /// that slot, which may differ from the skin chosen for it.
    /// </summary>
    static string Shown(UI_Panel_Zombies p) => p.containers[p.currentSlot].skinID;
    static string Tooltip => MSingleton<TooltipManager>.Instance.label.text;
    static SkinManager Skins => MSingleton<SkinManager>.Instance;

    [Fact]
    public void Panel_NextPreviousWrap_SwitchIgnoredWhileTurning_SelectStoresSlotChoice_HideRegenerates()
    {
        var p = Open();
        Assert.Contains("panel: Zombies", Game.Screen());
        // On opening, slot 0 shows its chosen skin, so the Selected marker is up rather than the
        // Select or Buy buttons.
        Assert.Equal("_DEFAULT", Shown(p));
        Assert.True(p.btnSelected.activeSelf);
        Game.Click("Previous");                  // wraps to the last skin
        Assert.Equal("_SKIN_16", Shown(p));
        Assert.Equal("Collector", p.skinNameLabel.text);
        // The preview object is named "Skin" plus the skin ID, so each step of browsing puts a new
        // preview into the slot's container.
        Assert.Equal("Skin_SKIN_16(Clone)", p.containers[0].skinInstance.name);
        Game.Click("Next");                      // wraps to the first
        Assert.Equal("_DEFAULT", Shown(p));
        Game.Click("Next");
        Assert.Equal("Skin 1", p.skinNameLabel.text);
        Assert.Equal("Score multiplier +2", p.abilityLabel.text);
        // _SKIN_01 is not owned, so its price shows and the Select button stays hidden.
        Assert.Equal("3000", p.btnBuyPrice.text);
        Assert.False(p.btnSelect.activeSelf);
        // Two steps back from _SKIN_01 pass _DEFAULT and land on _SKIN_16. That skin is owned but
        // not chosen for slot 0, so Select appears.
        Game.Click("Previous");
        Game.Click("Previous");
        Assert.True(p.btnSelect.activeSelf);
        Game.Click("Select");
        Assert.Equal("_SKIN_16", Skins.GetCurrentSkin(0));
        Assert.True(p.btnSelected.activeSelf);

        Game.Click("Switch");
        // The second Switch comes while the camera is still turning, so the slot stays at 1
        // instead of going back to 0.
        Game.Click("Switch");                    // ignored: the camera is still turning
        Assert.Equal(1, p.currentSlot);
        // Half a second lets the camera reach slot 1's stored angles exactly.
        EngineHost.Advance(0.5f);
        Assert.Equal(p.slotLookEulers[1], p.previewCamera.localEulerAngles);
        Assert.Equal("_DEFAULT", Shown(p));
        Assert.True(p.btnSelected.activeSelf);  // slot 1's own choice
        Game.Click("Switch");
        Assert.Equal(0, p.currentSlot);
        Assert.Equal("_SKIN_16", Shown(p));

        var old = Skins.slots[0].skinInstance;
        Game.Click("Back");
        Assert.Contains("panel: MainMenu", Game.Screen());
        Assert.False(p.skinSelectionObject.activeSelf);
        // Unity's overloaded == reports a destroyed object as null, while Assert.Null would not.
        // Leaving the panel destroys the old preview and rebuilds both slots from their chosen
        // skins.
        Assert.True(old == null);
        Assert.Equal("Skin_SKIN_16(Clone)", Skins.slots[0].skinInstance.name);
        Assert.Equal("Skin_DEFAULT(Clone)", Skins.slots[1].skinInstance.name);
        Game.NoExceptions();
    }

    [Fact]
    public void Panel_EscapeReturnsToMainMenu_NoChoiceKeepsSlotSkins()
    {
        var p = Open();
        var old = Skins.slots[0].skinInstance;
        Game.Click("Next");
        EngineHost.PressKey(KeyCode.Escape);
        EngineHost.Frames(2);
        Assert.Contains("panel: MainMenu", Game.Screen());
        Assert.False(p.skinSelectionObject.activeSelf);
        // Only browsing happened, with nothing chosen, so leaving keeps the very same slot object
        // instead of regenerating it.
        Assert.Same(old, Skins.slots[0].skinInstance);
        // Shows that the Same check above compared a live object, not two nulls.
        Assert.True(old != null);
    }

    [Fact]
    public void Panel_ActiveSlotSkinNotInTheList_ShowsAndSteps()
    {
        Game.Boot();
        // Choosing _SKIN_16 for slot 1 leaves slot 0 on _DEFAULT. Removing _DEFAULT from the list
        // then opens the panel on a skin that has no index in it.
        Skins.SelectSkin("_SKIN_16", 1);
        Skins.implementedSkins.RemoveAll(o => o.skinID == "_DEFAULT");   // slot 0's _DEFAULT has no entry
        var p = Game.Find<UI_Panel_Zombies>();
        Game.Click("Skins");
        Game.Click("Next");
        // Next from the unlisted skin is expected to show the entry at index 1.
        Assert.Equal(Skins.implementedSkins[1].skinID, Shown(p));
        Game.Click("Previous");
        Game.Click("Previous");
        // Back from index 1 goes to index 0, then wraps round to the last entry.
        Assert.Equal(Skins.implementedSkins.Last().skinID, Shown(p));
        Game.NoExceptions();
    }

    [Fact]
    public void Buy_WithCoins_PaysOwnsSelects_AndCountsTheCoinsTowardTheMission()
    {
        var p = Open();
        Game.Click("Next");
        Game.Click("Buy");
        // The last sent request that carries a shortCode, which skips any later requests without
        // one, such as the mission events checked below.
        var request = GS.SentRequests.Last(o => o.GetString("shortCode") != null);
        Assert.Equal("_SKIN_01", request.GetString("shortCode"));
        Assert.Equal(2, request.GetInt("currencyType"));
        // The trailing space keeps a larger amount like "coins: 5000" from matching. 500 left
        // after a 3000 price means the boot coins are 3500.
        Assert.Contains("coins: 500 ", Game.Screen());
        Assert.Contains("_SKIN_01", Skins.skinManagement.ownedCharacters);
        Assert.Equal("_SKIN_01", Skins.GetCurrentSkin(0));
        Assert.True(p.btnSelected.activeSelf);
        Assert.Equal("Item purchased!", Tooltip);
        Assert.NotNull(EngineHost.Find("Comfetti(Clone)"));
        // Once the purchase completes, no waiting screen is left active.
        Assert.DoesNotContain(EngineHost.FindObjectsOfType<UI_WaitingScreen>(), o => o.gameObject.activeInHierarchy);
        // 3000 coins spent reach mission 4's goal (1000): progress sent, mission done, the next one applied.
        Assert.Equal(1000L, GS.SentRequests.Last(o => o.GetString("eventKey") == "_UPDATE_MISSION").GetNumber("_Amount1"));
        Assert.Equal(4L, GS.SentRequests.Last(o => o.GetString("eventKey") == "_ON_MISSION_DONE").GetNumber("_MISSION_ID"));
        // Finishing mission 4 applies mission 5 and a mission multiplier of 3.
        Assert.Equal(5, MSingleton<MissionManager>.Instance.currentMissionStatus.missionID);
        Assert.Equal(3, MSingleton<GameData>.Instance.MissionMultiplayer.Value);
        Game.NoExceptions();
    }

    [Fact]
    public void Buy_WithoutMoney_ShowsTooltipAndSendsNothing()
    {
        var p = Open();
        // Taken before any buying, so the final count shows that neither failed purchase sent a
        // request.
        int sent = GS.SentRequests.Count;
        Game.Click("Next");
        Game.Click("Next");                      // _SKIN_02: 40 tokens, 25 held
        Game.Click("Buy");
        Assert.Equal("Not enough gems!", Tooltip);
        // The boot coins (3500) would cover _SKIN_01's 3000, so the currencies are reset. This
        // keeps the 25 gems and leaves too few coins for the second purchase.
        MSingleton<GameData>.Instance.currencies.SetBaseCurrencies(25, 100);
        Game.Click("Previous");                  // _SKIN_01: 3000 coins
        Game.Click("Buy");
        Assert.Equal("Not enough coins!", Tooltip);
        Assert.Equal(sent, GS.SentRequests.Count);
        Assert.DoesNotContain("_SKIN_01", Skins.skinManagement.ownedCharacters);
    }

    [Fact]
    public void SkinStatus_PerSlot_UnownedChoiceFallsBack_AbilitiesRaiseMultiplier()
    {
        Game.Boot();                             // _SKIN_16 was unlocked on the first main-screen visit
        Assert.Equal(SkinStatus.Selected, Skins.GetSkinStatus("_DEFAULT", 1));
        Assert.Equal(SkinStatus.CanBeSelected, Skins.GetSkinStatus("_SKIN_16", 0));
        Assert.Equal(SkinStatus.CanBePurchased, Skins.GetSkinStatus("_SKIN_02", 0));
        // An ID with no skin entry gets no action at all.
        Assert.Equal(SkinStatus.NoActionAvailable, Skins.GetSkinStatus("_SKIN_99", 0));
        Assert.True(Skins.SelectSkin("_SKIN_16", 1));
        // Status is per slot: the skin chosen for slot 1 is still only CanBeSelected in slot 0.
        Assert.Equal(SkinStatus.Selected, Skins.GetSkinStatus("_SKIN_16", 1));
        Assert.Equal(SkinStatus.CanBeSelected, Skins.GetSkinStatus("_SKIN_16", 0));

        // Choosing a skin that isn't owned is refused.
        Assert.False(Skins.SelectSkin("_SKIN_02", 0));
        // These write an unowned ID straight into the stored choices, bypassing SelectSkin.
        // Reading it back falls back to _DEFAULT, and regeneration overwrites the stored value.
        PlayerPrefs.SetString("skinID", "_SKIN_02");
        PlayerPrefs.SetString("skinID_1", "_SKIN_02");
        Assert.Equal("_DEFAULT", Skins.GetCurrentSkin(1));
        Skins.RegenerateSkinData();
        Assert.Equal("_DEFAULT", PlayerPrefs.GetString("skinID"));
        // The material texture is named after the skin ID plus "A".
        Assert.Equal("_DEFAULTA", Skins.skinManagement.zombieMaterialA.mainTexture.name);

        var data = MSingleton<GameData>.Instance;
        GsController.PurchaseVirtualGoods("_SKIN_01", 1, 2, Skins.RegenerateSkinData);
        // _SKIN_01's ability is "Score multiplier +2", and each slot wearing it counts once. One
        // slot gives before + 2 and both slots give before + 4.
        int before = data.GetCurrentMultiplayer();
        Skins.SelectSkin("_SKIN_01", 1);
        Assert.Equal(before + 2, data.GetCurrentMultiplayer());
        Skins.SelectSkin("_SKIN_01", 0);
        Assert.Equal(before + 4, data.GetCurrentMultiplayer());
        Assert.Equal("_SKIN_01A", Skins.skinManagement.zombieMaterialA.mainTexture.name);
    }

    [Fact]
    public void UniqueSkin_UnlocksAfterDelay_WhenExtraCurrencyReachesPrice()
    {
        // The default server data holds 12 of _CUR_SKIN_16, which meets the price of 10 and
        // unlocks _SKIN_16 at boot. Lowering it to 5 keeps the skin locked.
        Game.Boot(System.IO.File.ReadAllText(System.IO.Path.Combine(System.AppContext.BaseDirectory, "GameSparks", "server-data.json"))
            .Replace("\"_CUR_SKIN_16\": 12", "\"_CUR_SKIN_16\": 5"));
        var currencies = MSingleton<GameData>.Instance.currencies;
        Assert.True(Skins.IsAnyUniqueSkinAvailableToUnlock());
        Assert.False(Skins.TryToUnlockUniqueSkinDelayed());     // 5 of 10

        currencies.SetAdditionalCurrency("_CUR_SKIN_16", 10);
        int sent = GS.SentRequests.Count;
        // Reaching the price makes the call succeed, but the purchase is sent later: nothing goes
        // out within the first 0.5 s, and it has gone out by 1.1 s.
        Assert.True(Skins.TryToUnlockUniqueSkinDelayed());
        EngineHost.Advance(0.5f);
        Assert.Equal(sent, GS.SentRequests.Count);
        EngineHost.Advance(0.6f);
        var request = GS.SentRequests.Last();
        Assert.Equal("_SKIN_16", request.GetString("shortCode"));
        Assert.Equal("_CUR_SKIN_16", request.GetString("currencyShortCode"));
        // The unlock spends the whole extra currency, and with _SKIN_16 owned no unique skin is
        // left to unlock.
        Assert.Equal(0, currencies.GetAdditionalCurrency("_CUR_SKIN_16"));
        Assert.Equal(SkinStatus.CanBeSelected, Skins.GetSkinStatus("_SKIN_16", 0));
        Assert.False(Skins.IsAnyUniqueSkinAvailableToUnlock());
        Game.NoExceptions();
    }
}

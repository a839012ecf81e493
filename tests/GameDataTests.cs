// Game data: GameData and CurrencyManager rules on the account the login loaded (Game.Boot()).
using System.Collections.Generic;
using System.Linq;
using Facebook.Unity;
using UnityEngine;
using Xunit;

public class GameDataTests
{
    static GameData D { get { return MSingleton<GameData>.Instance; } }

    [Theory]
    [InlineData(100, 0, 0)]    // every roll 0..99 <= S
    [InlineData(-1, 200, 1)]   // every roll above S, within S + M
    [InlineData(-1, -1, 2)]    // every roll above S + M
    public void MysteryBoxRewardIsDrawnFromTheGroupTheRollFallsIn(int s, int m, int group)
    {
        Game.Boot();
        EngineHost.SetRemoteSetting("MB_REWARD_S", s);
        EngineHost.SetRemoteSetting("MB_REWARD_M", m);
        // The new bounds are applied with UpdateRemoteSettings before any draw.
        EngineHost.UpdateRemoteSettings();
        var drawn = Enumerable.Range(0, 40).Select(_ => D.GetRandomReward()).ToList();
        Assert.All(drawn, o => Assert.Equal(group, o.groupTag));
        // Forty draws hit both rewards of the group, so the pick within a group varies rather than
        // always taking its first entry.
        Assert.Equal(2, drawn.Select(o => o.gsID).Distinct().Count());
    }

    [Fact]
    public void MysteryBoxRewardFallsBackToAnyRewardWhenItsGroupIsEmpty()
    {
        Game.Boot();
        EngineHost.SetRemoteSetting("MB_REWARD_S", -1);
        EngineHost.SetRemoteSetting("MB_REWARD_M", -1);
        EngineHost.UpdateRemoteSettings();
        // With group 2 emptied, a roll that would pick it falls back to the whole list, where 40
        // draws reach both remaining groups.
        D.availableRewards.RemoveAll(o => o.groupTag == 2);
        var drawn = Enumerable.Range(0, 40).Select(_ => D.GetRandomReward().groupTag).Distinct().OrderBy(o => o);
        Assert.Equal(new[] { 0, 1 }, drawn);
    }

    [Fact]
    public void DailyBonusMultiplierFollowsTheStreakAndAddsToTheMissionMultiplier()
    {
        Game.Boot();
        int changes = 0;
        System.Action<OnScoreMultiplayersChanged> count = _ => changes++;
        QuickCall<OnScoreMultiplayersChanged>.RegisterListener(count);
        // Select is lazy, so the four updates run inside Assert.Equal below while the listener is
        // still registered. That is why changes counts 4.
        var multipliers = new[] { 1, 5, 6, 0 }.Select(days =>
        {
            D.UpdateDailyBonusData(days, true, System.TimeSpan.FromSeconds(5));
            return D.DailyBonusMultipler.Value;
        });
        // A streak of 0 gives 6 here, the same as a streak of 6.
        Assert.Equal(new[] { 1, 5, 6, 6 }, multipliers);
        QuickCall<OnScoreMultiplayersChanged>.RemoveListner(count);
        Assert.Equal(4, changes);
        // The counter shows the last TimeSpan passed, 5 seconds.
        Assert.Equal("00:00:05", MSingleton<DailyBonusCounter>.Instance.counterLabel.text);

        D.UpdateDailyBonusData(3, true, System.TimeSpan.Zero);
        Assert.Equal(2 + 3, D.GetCurrentMultiplayer());   // mission 2 + daily 3, the default skin has no ability
    }

    [Fact]
    public void CurrencyChangesRaiseTheUpdateEventExceptExtraCurrencies()
    {
        Game.Boot();
        var currencies = D.currencies;
        int updates = 0;
        System.Action<OnCurrenciesUpdated> count = _ => updates++;
        QuickCall<OnCurrenciesUpdated>.RegisterListener(count);
        currencies.SetBaseCurrencies(7, 100);
        currencies.AddBaseCurrencies(3, 50);
        currencies.SetAdditionalCurrency("_CUR_SKIN_16", 4);
        currencies.SetAdditionalCurrency("_CUR_SKIN_16", 6);
        QuickCall<OnCurrenciesUpdated>.RemoveListner(count);
        // Only SetBaseCurrencies and AddBaseCurrencies raise OnCurrenciesUpdated; the two
        // SetAdditionalCurrency calls raise none.
        Assert.Equal(2, updates);
        // Add adds to what Set stored: 7 + 3 tokens and 100 + 50 coins. The second additional set
        // replaces 4 with 6.
        Assert.Equal(10, currencies.Tokens);
        Assert.Equal(150, currencies.Coins);
        Assert.Equal(6, currencies.GetAdditionalCurrency("_CUR_SKIN_16"));
        // A currency that was never set reads as 0.
        Assert.Equal(0, currencies.GetAdditionalCurrency("_CUR_UNKNOWN"));
    }

    [Fact]
    public void IconsFallBackToTheDefaultSkinIconAndFlagsAreFoundByIsoCode()
    {
        Game.Boot();
        Assert.Equal("_COIN", D.GetIcon("_COIN").name);
        // A missing icon logs an error and returns the _DEFAULT icon.
        Assert.Equal("_DEFAULT", D.GetIcon("_NO_SUCH_ICON").name);
        Assert.Contains("Error: Cant find the icon _NO_SUCH_ICON", EngineHost.Logs);
        Assert.Equal("PL", D.GetFlag("PL").name);
        // An unknown flag code returns null, with no fallback.
        Assert.Null(D.GetFlag("XX"));
    }

    [Fact]
    public void ProfilePicturesAreFetchedOnceThenCachedAndDefaultWithoutFacebook()
    {
        Game.Boot();
        var got = new List<Texture2D>();
        D.GetUserProfilePicture("100000000000001", (id, picture) => got.Add(picture));
        // The second request for the same id gets the same texture, taken from _profilePictures.
        D.GetUserProfilePicture("100000000000001", (id, picture) => got.Add(picture));
        Assert.NotSame(D.defaultProfileAvatar, got[0]);
        Assert.Same(got[0], got[1]);
        FB.TestReset();   // Facebook not initialised
        D.GetUserProfilePicture("100000000000002", (id, picture) => got.Add(picture));
        // An empty id calls back with a null id and the default avatar, and logs "null id".
        D.GetUserProfilePicture("", (id, picture) => got.Add(id == null ? picture : null));
        Assert.Same(D.defaultProfileAvatar, got[2]);
        Assert.Same(D.defaultProfileAvatar, got[3]);
        Assert.Contains("Error: null id", EngineHost.Logs);
        // Only the picture fetched through Facebook is stored; default avatars are not.
        Assert.Single(D._profilePictures);
    }

    [Fact]
    public void OnlyAHigherScoreIsPushedLocallyAndResetClearsThePlayerData()
    {
        Game.Boot();
        // 12000 is below the account's best of 12500, so it is not pushed.
        Assert.False(D.PushNewScoreLocally(12000));
        Assert.True(D.PushNewScoreLocally(13000));
        Assert.Contains("best: 13000", Game.Screen());

        D.isSocial = true;
        // ResetAllData clears balances, best score, multipliers, inventories and rewards, but
        // leaves isSocial as it was set.
        D.ResetAllData();
        Assert.Contains("coins: 0 tokens: 0 best: 0", Game.Screen());
        Assert.Empty(D.currencies.additionalCurrencies);
        Assert.Equal(0, D.MissionMultiplayer.Value + D.DailyBonusMultipler.Value);
        Assert.Empty(D.shopInventoy.items);
        Assert.Empty(D.playerInventory.items);
        Assert.Empty(D.availableRewards);
        Assert.True(D.isSocial);
    }
}

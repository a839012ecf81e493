// Backend calls: each public GsController call after Game.Boot() (logged in, main menu) against the
// server stand-in, applying its answer; error answers end in their popup, tooltip, log or failed callback.
using System.Collections.Generic;
using System.Linq;
using GameSparks.Core;
using UnityEngine;
using Xunit;

public class BackendTests
{
    /// <summary>
    /// Used as the userId of the player's own rows in the leaderboard answer below, so
    /// GetLeaderboard can tell them apart from other players' rows.
    /// </summary>
    const string Me = "5d0c1a2b3c4d5e6f70810001";
    static GameData D { get { return MSingleton<GameData>.Instance; } }
    /// <summary>
    /// currentMissionStatus of the MissionManager singleton. Its amounts[0] is the progress that
    /// the currency, skip and error calls are checked against.
    /// </summary>
    static MissionStatus Mission { get { return MSingleton<MissionManager>.Instance.currentMissionStatus; } }
    /// <summary>
    /// Picks the most recent request sent with the given eventKey, so a check after several calls
    /// reads the newest payload. Last throws if no such request was sent, which fails the test.
    /// </summary>
    static GSData Sent(string eventKey) { return GS.SentRequests.Last(o => o.GetString("eventKey") == eventKey); }
    /// <summary>
    /// Wraps event answers under the LogEventRequest key, the form GS.UseServerData takes here for
    /// answers keyed by eventKey.
    /// </summary>
    static string Events(string json) { return "{\"LogEventRequest\": {" + json + "}}"; }

    [Fact]
    public void IapPurchasesAddBoughtItemsAndBalancesAndAlwaysLogAnalytics()
    {
        Game.Boot();
        // The answer adds 5 drinks, 20 tokens (currency1) and 5000 coins (currency2) to the
        // account's 3 drinks, 25 tokens and 3500 coins. That gives the 8 drinks, 8500 coins and 45
        // tokens checked below.
        GS.UseServerData("{\"GooglePlayBuyGoodsRequest\": {\"boughtItems\": [{\"shortCode\": \"_ENERGY_DRINK\", \"quantity\": 5}], \"currency1Added\": 20, \"currency2Added\": 5000}}");
        var results = new List<bool>();
        GsController.PurchaseIapGoodsAndroid("item_starter_pack", "sig", "data", (ok, error) => results.Add(ok));
        Assert.Equal(8, D.playerInventory.GetItemAmount("_ENERGY_DRINK"));
        Assert.Contains("coins: 8500 tokens: 45", Game.Screen());
        // the receipt is not verified (no answer): nothing is added, the error is handed back
        string iosError = null;
        // Balances stay at 8500 coins and 45 tokens, and the results list gets false after the
        // Android call's true.
        GsController.PurchaseIapGoodsIos("item_coins", "receipt", (ok, error) => { results.Add(ok); iosError = error; });
        Assert.Equal(new[] { true, false }, results);
        Assert.Contains("NO_ANSWER", iosError);
        Assert.Contains("coins: 8500 tokens: 45", Game.Screen());
        // Analytics logs both purchases, including the failed iOS one.
        Assert.Contains("Analytics: iap_purchased item_starter_pack", EngineHost.Logs);
        Assert.Contains("Analytics: iap_purchased item_coins", EngineHost.Logs);
    }

    [Fact]
    public void CurrencyCallsSetServerTotalsAndSpendCoinsCountsOnlyCoins()
    {
        Game.Boot();
        string code = null;
        // The callback gets the server's new total of 13, not the requested 1 added to the boot
        // balance of 2. The local balance is set to that total.
        GsController.AddAdditionalCurrency("_CUR_SKIN_16", 1, (c, amount) => code = c + amount);
        Assert.Equal("_CUR_SKIN_1613", code);
        Assert.Equal(13, D.currencies.GetAdditionalCurrency("_CUR_SKIN_16"));
        // Spending 1 token and 0 coins drops tokens from 25 to 24 and leaves the SpendCoins
        // progress at 0.
        GsController.ConsumeCurrency(1, 0);
        Assert.Contains("coins: 3500 tokens: 24", Game.Screen());
        Assert.Equal(0, Mission.amounts[0]);
        int skipped = 0;
        // Paying 200 coins counts 200 toward amounts[0]. On success the callback gets the mission
        // id 4.
        GsController.SkipMission(200, 4, (ok, id) => skipped = ok ? id : -1);
        Assert.Equal(4, skipped);
        Assert.Equal(200, Mission.amounts[0]);
        // The newest CONSUME_CURRENCIES request is the skip's, which carried 0 tokens, unlike
        // ConsumeCurrency's 1.
        Assert.Equal(0L, Sent("CONSUME_CURRENCIES").GetNumber("_TOKENS"));
        // consuming goods only tells the server
        GsController.ConsumeVirtualGoods("_ENERGY_DRINK", 2);
        // ConsumeVirtualGoods sends the short code and quantity and leaves the local count at the
        // boot value of 3.
        Assert.Equal("_ENERGY_DRINK", GS.SentRequests.Last().GetString("shortCode"));
        Assert.Equal(2L, GS.SentRequests.Last().GetNumber("quantity"));
        Assert.Equal(3, D.playerInventory.GetItemAmount("_ENERGY_DRINK"));
        Assert.DoesNotContain("popup: Error", Game.Screen());
    }

    [Fact]
    public void FriendsTheirRunsAndAClaimedReward()
    {
        Game.Boot();
        bool listed = false;
        // FetchGameFriendsFriends fills friendManager.friends and then calls back.
        GsController.FetchGameFriendsFriends(() => listed = true);
        var friends = D.friendManager.friends;
        Assert.True(listed);
        Assert.Equal("Ola,Piotr,Guest", string.Join(",", friends.Select(o => o.name)));
        // The third friend, Guest, has an empty fbID, hence the trailing comma.
        Assert.Equal("100000000000001,100000000000002,", string.Join(",", friends.Select(o => o.fbID)));
        bool? got = null;
        // The friends' gsIds go out under _FRIEND_IDS. The answer sets each friend's
        // runsSinceLastClaim in list order.
        GsController.FetchFriendRewardsData(D.friendManager.GetListOfFriendGsIds(), ok => got = ok);
        Assert.True(got);
        Assert.Contains("5d0c1a2b3c4d5e6f70810004", Sent("_FRIEND_REWARDS_GET").GetGSData("_FRIEND_IDS").JSON);
        Assert.Equal(new long[] { 45, 12, 0 }, friends.Select(o => o.runsSinceLastClaim));
        // got is set to !ok, so false means the claim succeeded. Its reward raises tokens from 25
        // to 27.
        GsController.ClaimFriendReward(friends[0].gsId, ok => got = !ok);
        Assert.False(got);
        Assert.Contains("coins: 3500 tokens: 27", Game.Screen());
    }

    /// <summary>
    /// Both cases get the same three top rows: Dash, Ola and Kaito. They differ in whether the
    /// player's rank falls past first + aroundMe. If it does, the five-row block around the player
    /// is added; if not, just the player's row.
    /// </summary>
    [Theory]
    [InlineData(3, 5, "Dash,Ola,Kaito,Mila,Tom,Runner,Piotr,Ana")]   // rank 120 > 3 + 5: the around-me block
    [InlineData(100, 20, "Dash,Ola,Kaito,Runner")]                    // rank 120 <= 120: only the player's row
    public void GlobalLeaderboardMergesTheTopListWithThePlayer(int first, int aroundMe, string names)
    {
        Game.Boot();
        List<LeaderboardEntry> rows = null;
        GsController.GetLeaderboard("_GLOBAL_LEADERBOARD", first, aroundMe, o => rows = o);
        Assert.Equal(names, string.Join(",", rows.Select(o => o.userName)));
    }

    [Fact]
    public void LeaderboardDropsZeroScoresAndSkipsTheOwnRowWhenInTheTopList()
    {
        Game.Boot();
        // The player (Me) is rank 1 in the top list and also appears in the around-me data; Zero
        // has a score of 0.
        GS.UseServerData("{\"AroundMeLeaderboardRequest\": {\"first\": [{\"userId\": \"" + Me + "\", \"userName\": \"Runner\", \"rank\": 1, \"_SCORE\": 90}, " +
            "{\"userId\": \"x\", \"userName\": \"Zero\", \"rank\": 2, \"_SCORE\": 0}], \"data\": [{\"userId\": \"" + Me + "\", \"userName\": \"Runner\", \"rank\": 1, \"_SCORE\": 90}]}}");
        List<LeaderboardEntry> rows = null;
        GsController.GetLeaderboard("_GLOBAL_LEADERBOARD", 2, 0, o => rows = o);
        // Zero is dropped for its 0 score, and the player's row appears once, from the top list.
        Assert.Equal("Runner", string.Join(",", rows.Select(o => o.userName)));
    }

    [Fact]
    public void FriendLeaderboardBecomesSocialGoalsThatDriveThePlayWithFriendsAchievements()
    {
        Game.Boot();
        List<LeaderboardEntry> rows = null;
        // The three friend rows become socialGoals, ordered by score from 87000 down to 12300.
        GsController.GetFriendLeaderBoardData(o => rows = o);
        Assert.Equal(3, rows.Count);
        Assert.Equal("100000000000001:87000,100000000000009:12500,100000000000002:12300", string.Join(",", D.socialGoals.Select(o => o.fbID + ":" + o.score)));
        // two friends: goal 1 of Ach_PlayWithFriends is reached and paid (reward 4); Ach_PlayWithFriends_B (goal 10) is not
        var achievements = MSingleton<AchievementManager>.Instance.achievements;
        Assert.Equal("2/1,2/0", string.Join(",", achievements.Select(o => o.amount + "/" + o.level)));
        Assert.Single(GS.SentRequests, o => o.GetString("eventKey") == "_ACHIEVEMENT_DONE");
        Assert.Equal(4L, Sent("_ACHIEVEMENT_DONE").GetNumber("_REWARD"));
        // _UPDATE_ACHIEVEMENTS sends the status as a JSON string holding the new amount and level.
        Assert.Contains("\"amount\":2,\"level\":1", Sent("_UPDATE_ACHIEVEMENTS").GetString("_ACHIEVEMENTS_STATUS"));
        // 25 tokens plus the reward of 4 give 29.
        Assert.Contains("coins: 3500 tokens: 29", Game.Screen());
    }

    [Fact]
    public void SessionResultSetsBalancesAndABetterRankOpensTheHighscorePopup()
    {
        Game.Boot();
        bool done = false;
        // The arguments map to _Coins, _Score, _Distance, _SesionTime and _ScoreMultiplier in that
        // order, as RunFlowTests checks. _IsSocial is FALSE for the device login.
        GsController.OnSessionDone(120, 15000, 900, 60, 5, () => done = true);
        Assert.True(done);
        var sent = Sent("_SESION_RESULT");
        Assert.Equal("FALSE", sent.GetString("_IsSocial"));
        Assert.Equal(15000L, sent.GetNumber("_Score"));
        // 3620 is the boot balance of 3500 plus the 120 coins of the run; tokens stay at 25.
        Assert.Contains("coins: 3620 tokens: 25", Game.Screen());
        // #80 after climbing 40 places means the rank before was 120.
        Assert.Contains("popup: Msg_NewHighscore | rankLabel: New global rank: #80 | addedPointsLabel: You climbed 40 places!", Game.Screen());
        Game.Click("HighscoreClose");
        // a rank that did not improve shows nothing
        GS.UseServerData(Events("\"_SESION_RESULT\": {\"scriptData\": {}, \"messages\": [{\"@class\": \".NewHighScoreMessage\", \"rankDetails\": {\"globalFrom\": 80, \"globalTo\": 95}}]}"));
        GsController.OnSessionDone(1, 1, 1, 1, 1);
        Assert.DoesNotContain("Msg_NewHighscore", Game.Screen());
        Game.NoExceptions();
    }

    [Fact]
    public void AchievementsAndMissionsReportProgressAndApplyTheServerAnswers()
    {
        Game.Boot();
        var achievements = MSingleton<AchievementManager>.Instance;
        // relative progress 0 -> 3 reaches goals 1 and 3 of Ach_PlayWithFriends: rewards 4 and 8
        achievements.UpdateAchievement(AchievementType.Ach_PlayWithFriends, 3, false);
        Assert.Equal(new long?[] { 4, 8 }, GS.SentRequests.Where(o => o.GetString("eventKey") == "_ACHIEVEMENT_DONE").Select(o => o.GetNumber("_REWARD")));
        // Two goals reached leave the achievement at level 2.
        Assert.Equal(2, achievements.achievements[0].level);
        // The _UPDATE_ACHIEVEMENTS answer replaces the list with one entry of id 1, which maps to
        // Ach_PlayWithFriends_B. The _ACHIEVEMENT_DONE answer carries new totals, and the empty
        // _CLAIM_DAILY_MISSION answer still counts as success.
        GS.UseServerData(Events("\"_UPDATE_ACHIEVEMENTS\": {\"scriptData\": {\"Achievement\": \"[{\\\"id\\\":1,\\\"goals\\\":[2],\\\"amount\\\":1}]\"}}," +
            "\"_ACHIEVEMENT_DONE\": {\"scriptData\": {\"TOKENS\": 40, \"COINS\": 100}}, \"_CLAIM_DAILY_MISSION\": {}"));
        GsController.UpdateAchievements("[]");
        Assert.Equal(AchievementType.Ach_PlayWithFriends_B, achievements.achievements.Single().id);
        bool paid = false;
        // The answer's totals of 100 coins and 40 tokens replace the balances instead of being
        // added to them.
        GsController.OnAchievementDone(12, () => paid = true);
        Assert.True(paid);
        Assert.Contains("coins: 100 tokens: 40", Game.Screen());

        // SpendCoins below the goal: progress sent, mission not done
        MSingleton<MissionManager>.Instance.UpdateMission(MissionType.SpendCoins, 300);
        // The 300 coins spent go out as _Amount1 for mission 4.
        Assert.Equal(300L, Sent("_UPDATE_MISSION").GetNumber("_Amount1"));
        Assert.Equal(4L, Sent("_UPDATE_MISSION").GetNumber("_MISSION_ID"));
        Assert.DoesNotContain(GS.SentRequests, o => o.GetString("eventKey") == "_ON_MISSION_DONE");
        bool claimed = false;
        GsController.ClaimDailyMission(() => claimed = true);
        Assert.True(claimed);
    }

    [Fact]
    public void BonusesMysteryBoxAndDailyBonusData()
    {
        Game.Boot();
        bool? claimed = null;
        // FB_LIKE adds 5 tokens, taking 25 to 30.
        GsController.ClaimBonus(BonusCode.FB_LIKE, ok => claimed = ok);
        Assert.True(claimed);
        Assert.Equal("FB_LIKE", Sent("CLAIM_BONUS").GetString("BONUS_ID"));
        Assert.Contains("coins: 3500 tokens: 30", Game.Screen());
        // The mystery box answer sets the totals to 25 tokens and 3750 coins, and adds 1 energy
        // drink and 2 start boosts.
        GS.UseServerData(Events("\"_CONSUME_MYSTERYBOX\": {\"scriptData\": {\"TOKENS\": 25, \"COINS\": 3750, \"ADDED_ENERGY\": 1, \"ADDED_START_BOOST\": 2}}," +
            "\"GET_DAILY_BONUS_DATA\": {\"scriptData\": {\"bonusToClaim\": 0, \"daysInRow\": 7, \"timeToGetNextBonus\": 90000, \"dailyBonusWord\": \"ZOMBIE\"}}"));
        var box = D.availableRewards[0];
        GsController.ConsumeMysteryBoxReward(box, 1);
        Assert.Equal(box.gsID, Sent("_CONSUME_MYSTERYBOX").GetString("BOX_ID"));
        // Energy drinks go from 3 to 4 with ADDED_ENERGY 1; start boosts reach 4 with the 2 added.
        Assert.Equal("4,4,1", string.Join(",", new[] { "_ENERGY_DRINK", "_START_BOOST", "_SCORE_BOOST" }.Select(D.playerInventory.GetItemAmount)));
        Assert.Contains("coins: 3750 tokens: 25", Game.Screen());
        GsController.CheckDailyBonus(null);
        Assert.False(D.hasDailyBonusToClaim);
        // Seven days in a row give 6, the same value six days give in GameDataTests.
        Assert.Equal(6, D.DailyBonusMultipler.Value);
        // timeToGetNextBonus is in milliseconds: 90000 ms is 90 seconds, shown as 00:01:30.
        Assert.Equal("00:01:30", MSingleton<DailyBonusCounter>.Instance.counterLabel.text);
        Assert.Equal("ZOMBIE", MSingleton<DailyChallengeManager>.Instance.dailyMissionWord);
    }

    [Fact]
    public void TournamentWeeklyChallengeLolipopsAndDisconnect()
    {
        Game.Boot();
        var got = new List<GetTournamentResponseData>();
        // GetTournamentData reports through GlobalMessenger.OnTournamentDataDownloaded, so each
        // call appends one item to got even with a null callback.
        GlobalMessenger.OnTournamentDataDownloaded += got.Add;
        GsController.GetTournamentData(null);
        Assert.True(got[0].succes);
        Assert.Equal("T_W27", got[0].current.tournamentID);
        Assert.Equal("T_W26", got[0].previous.tournamentID);
        bool? ok = null;
        // Asking with week 27 yields the challenge for week 28.
        GsController.GetNewWeeklyChallenge(27, o => ok = o);
        Assert.True(ok);
        Assert.Equal(28, MSingleton<WeeklyChallengeManager>.Instance.currentChallengeData.weekID);
        GSData lolipops = null;
        // The callback gets the answer's data, with 15 lolipops in total for the 3 sent.
        GsController.OnLolipopCollected(3, 27, o => lolipops = o);
        Assert.Equal(15, lolipops.GetInt("lolipopsCollected"));
        Assert.Equal(3L, Sent("_ON_LOLIPOP_COLLECTED").GetNumber("_LOLIPOPS"));
        // a last tournament without a first place is no previous one
        GS.UseServerData(Events("\"_GET_TOURNAMENT\": {\"scriptData\": {\"lastTournament\": {\"tournamentID\": \"T_W26\"}}}"));
        GsController.GetTournamentData(null);
        // An answer with no current tournament leaves current null as well.
        Assert.Null(got[1].current);
        Assert.Null(got[1].previous);
        GsController.DisconnectFromServer();
        Assert.False(GS.Connected);
    }

    [Theory]
    [InlineData("E07")]
    [InlineData("E08")]
    [InlineData("E09")]
    [InlineData("E10")]
    [InlineData("E11")]
    [InlineData("E12")]
    [InlineData("E13")]
    [InlineData("E14")]
    public void ErrorAnswersShowTheirErrorPopupAndChangeNothing(string code)
    {
        // An empty answer set leaves every request unanswered, so each case's call fails.
        Game.Boot();
        GS.UseServerData("{}");
        // Each error code is paired with the call whose failure shows that code's message.
        var calls = new Dictionary<string, System.Action> {
            { "E07", () => GsController.ConsumeVirtualGoods("_ENERGY_DRINK", 1) },
            { "E08", () => GsController.PurchaseVirtualGoods("_SKIN_01", 1, 2, null) },
            { "E09", () => GsController.UnlockUniqueCharacter("_SKIN_16", 1, "_CUR_SKIN_16", null) },
            { "E10", () => GsController.ConsumeCurrency(0, 500) },
            { "E11", () => GsController.SkipMission(500, 4) },
            { "E12", () => GsController.OnSessionDone(1, 1, 1, 1, 1) },
            { "E13", () => GsController.CheckDailyBonus(null) },
            { "E14", () => GsController.ClaimDailyMission(null) } };
        calls[code]();
        Assert.Contains("popup: Error | messageLabel: " + Language.Get(code), Game.Screen());
        // The boot balances, mission progress and skin currency all stay as they were.
        Assert.Contains("coins: 3500 tokens: 25", Game.Screen());
        Assert.Equal(0, Mission.amounts[0]);
        Assert.Equal(2, D.currencies.GetAdditionalCurrency("_CUR_SKIN_16"));
        Game.Click("ErrorClose");
        Assert.DoesNotContain("popup: Error", Game.Screen());
    }

    [Fact]
    public void ErrorAnswersWithoutAPopupEndInTooltipLogOrFailedCallback()
    {
        Game.Boot();
        // With no answers, each of these calls fails without opening the error popup.
        GS.UseServerData("{}");
        var results = new List<object>();
        // A failed mystery box shows a generic tooltip.
        GsController.ConsumeMysteryBoxReward(D.availableRewards[0], 0);
        Assert.Contains("tooltip: Something went wrong. Try again later.", Game.Screen());
        // The "added" and "paid" callbacks never run, since results ends up holding neither
        // string.
        GsController.AddAdditionalCurrency("_CUR_SKIN_16", 1, (c, n) => results.Add("added"));
        GsController.UpdateMission(Mission);
        GsController.OnMissionDone(4);
        GsController.OnAchievementDone(4, () => results.Add("paid"));
        GsController.ClaimBonus(BonusCode.VIDEO_GEM, ok => results.Add(ok));
        GsController.UpdateAchievements("[]");
        // Exactly four of the failed event calls above log the NO_ANSWER error line.
        Assert.Equal(4, EngineHost.Logs.Count(o => o == "Error: {\"LogEventRequest\":\"NO_ANSWER\"}"));
        GsController.FetchFriendRewardsData(new List<string>(), ok => results.Add(ok));
        GsController.ClaimFriendReward("x", ok => results.Add(ok));
        GsController.GetNewWeeklyChallenge(28, ok => results.Add(ok));
        GsController.OnLolipopCollected(1, 27, o => results.Add(o == null));
        // A failed leaderboard call still calls back, with an empty list.
        GsController.GetLeaderboard("_GLOBAL_LEADERBOARD", 3, 5, o => results.Add(o.Count));
        GsController.GetFriendLeaderBoardData(o => results.Add(o.Count));
        GetTournamentResponseData tournament = null;
        GsController.GetTournamentData(o => tournament = o);
        // ClaimBonus, FetchFriendRewardsData, ClaimFriendReward and GetNewWeeklyChallenge report
        // false. The lolipop call passes null, and both leaderboards pass an empty list.
        Assert.Equal(new object[] { false, false, false, false, true, 0, 0 }, results);
        // The tournament callback still runs, with succes false.
        Assert.False(tournament.succes);
        // The week stays 27 and the mission multiplier stays at the login's 2.
        Assert.Equal(27, MSingleton<WeeklyChallengeManager>.Instance.currentChallengeData.weekID);
        Assert.Equal(2, D.MissionMultiplayer.Value);
        Assert.Equal(2, D.currencies.GetAdditionalCurrency("_CUR_SKIN_16"));
        Assert.Equal(2, MSingleton<AchievementManager>.Instance.achievements.Count);
        Assert.Contains("coins: 3500 tokens: 25", Game.Screen());
        Assert.DoesNotContain("popup: Error", Game.Screen());
    }
}

/*
 * Signs the player in to the GameSparks backend and copies the server's view of the account into
 * the game's singletons. A login starts with device or Facebook authentication, then checks that
 * the app version is supported. It may set a display name, then loads account details and the shop
 * catalogue, and finishes in OnInitDone, which runs the callback stored by the login call. That
 * static callback is the only state the methods share, so a later login replaces the caller
 * waiting on an earlier one. The other public methods each send one request and, on success,
 * mostly overwrite local token and coin counts with totals reported by the server.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Facebook.Unity;
using GameSparks.Api.Messages;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.Core;
using UnityEngine;

/// <summary>
/// Almost every member is static; the component instance exists only to hold the high-score message
/// subscription and survive scene loads.
/// </summary>
public class GsController : MSingleton<GsController>
{
	/// <summary>
	/// Clears any callback left from an earlier instance, keeps this object alive across scene
	/// loads and subscribes the instance handler that OnDestroy later removes.
	/// </summary>
	public override void Awake()
	{
		_onInitDoneCallback = null;
		UnityEngine.Object.DontDestroyOnLoad(this);
		base.Awake();
		NewHighScoreMessage.Listener += NewHighScoreMessageHandler;
	}

	/// <summary>
	/// Lets callers check the GameSparks connection before sending any of the requests below.
	/// </summary>
	public static bool IsAvailable
	{
		get
		{
			return GS.Available;
		}
	}

	/// <summary>
	/// Starts the device login chain. The stored callback runs only if the whole chain reaches
	/// OnInitDone. An auth error or an unsupported version stops the chain and leaves the callback
	/// pending. A missing display name opens the name popup, whose OnNameChosen handler resumes the
	/// chain.
	/// </summary>
	public static void ConnectUserToGSviaDevice(System.Action callback)
	{
		_onInitDoneCallback = callback;
		new DeviceAuthenticationRequest().Send(delegate(AuthenticationResponse response)
		{
			if (response.HasErrors)
			{
				MSingleton<PopupManager>.Instance.CreatePopup<ErrorPopupData>(PopupType.Error, new ErrorPopupData(ErrorCode.E01));
				return;
			}
			// The authentication script data must carry a "GameConfig" object; its JSON is parsed
			// into GameConfig before the version check.
			GameConfig onlineConfig = JsonUtility.FromJson<GameConfig>(response.ScriptData.GetGSData("GameConfig").JSON);
			if (!ValidateGameConfig(onlineConfig))
			{
				return;
			}
			if (string.IsNullOrEmpty(response.DisplayName))
			{
				MSingleton<PopupManager>.Instance.CreatePopup<SetNamePopupData>(PopupType.SetName, new SetNamePopupData(OnNameChosen));
				return;
			}
			GetAccountDetails();
		});
	}

	/// <summary>
	/// Facebook variant of the login chain. The token comes from GameData.facebookToken. If it is
	/// empty, an error popup appears and nothing is sent, but the callback has already been stored.
	/// The request neither switches to a player already owning that profile nor skips linking it to
	/// the current player.
	/// </summary>
	public static void ConnectUserToGSviaFB(System.Action callback)
	{
		_onInitDoneCallback = callback;
		string facebookToken = GameData.facebookToken;
		if (string.IsNullOrEmpty(facebookToken))
		{
			MSingleton<PopupManager>.Instance.CreatePopup<ErrorPopupData>(PopupType.Error, new ErrorPopupData(ErrorCode.E02));
			return;
		}
		new FacebookConnectRequest().SetAccessToken(facebookToken).SetSwitchIfPossible(false).SetDoNotLinkToCurrentPlayer(false).Send(delegate(AuthenticationResponse response)
		{
			if (response.HasErrors)
			{
				MSingleton<PopupManager>.Instance.CreatePopup<ErrorPopupData>(PopupType.Error, new ErrorPopupData(ErrorCode.E03));
				return;
			}
			GameConfig onlineConfig = JsonUtility.FromJson<GameConfig>(response.ScriptData.GetGSData("GameConfig").JSON);
			if (!ValidateGameConfig(onlineConfig))
			{
				return;
			}
			// Keeps the server name in step with the Facebook name. For example, a server name
			// "Player1" and a different Facebook name cause a rename first, and GetAccountDetails
			// then runs as the rename's callback.
			if (response.DisplayName != GameData.facebookUserName)
			{
				SetUsername(GameData.facebookUserName, GetAccountDetails);
				return;
			}
			GetAccountDetails();
		});
	}

	/// <summary>
	/// Changes the display name on the server. onNameChanged may be null and runs only on success;
	/// on error a popup is shown and the login chain, if this was part of it, stops here.
	/// </summary>
	public static void SetUsername(string newUserName, System.Action onNameChanged)
	{
		new ChangeUserDetailsRequest().SetNewPassword("1234").SetDisplayName(newUserName).Send(delegate(ChangeUserDetailsResponse response)
		{
			if (response.HasErrors)
			{
				MSingleton<PopupManager>.Instance.CreatePopup<ErrorPopupData>(PopupType.Error, new ErrorPopupData(ErrorCode.E04));
				return;
			}
			if (onNameChanged != null)
			{
				onNameChanged();
			}
		});
	}

	/// <summary>
	/// Handler given to the set-name popup; renames the player and then continues the login chain
	/// with GetAccountDetails.
	/// </summary>
	private static void OnNameChosen(string newName)
	{
		SetUsername(newName, GetAccountDetails);
	}

	/// <summary>
	/// Returns false and opens the update popup when Application.version is not listed in
	/// supportedVersions. Only a passing config is stored in GameData, so a rejected config never
	/// replaces the current one.
	/// </summary>
	private static bool ValidateGameConfig(GameConfig onlineConfig)
	{
		if (!onlineConfig.supportedVersions.Contains(Application.version))
		{
			MSingleton<PopupManager>.Instance.CreatePopup<UpdatePopupData>(PopupType.Update, new UpdatePopupData("https://play.google.com/store/apps/details?id=com.JalnoMex.Overspin"));
			return false;
		}
		MSingleton<GameData>.Instance.config = onlineConfig;
		return true;
	}

	/// <summary>
	/// Central account sync after login. It resets GameData and then refills it from the response:
	/// mystery boxes, bonus flags, daily bonus, achievements, mission data, currencies, inventory,
	/// top score and weekly challenge. Only this path continues to the shop catalogue and from
	/// there to OnInitDone.
	/// </summary>
	private static void GetAccountDetails()
	{
		new AccountDetailsRequest().Send(delegate(AccountDetailsResponse response)
		{
			if (response.HasErrors)
			{
				MSingleton<PopupManager>.Instance.CreatePopup<ErrorPopupData>(PopupType.Error, new ErrorPopupData(ErrorCode.E05));
				return;
			}
			GameData gameData = MSingleton<GameData>.Instance;
			gameData.isSocial = FB.IsLoggedIn;
			gameData.ResetAllData();
			// Each mystery box entry keeps its MongoDB object id ("_id" then "$oid") as gsID,
			// which ConsumeMysteryBoxReward later sends back as BOX_ID.
			List<GSData> gsdataList = response.ScriptData.GetGSDataList("MysteryBoxData");
			List<MysteryBoxReward> list = new List<MysteryBoxReward>();
			foreach (GSData gsdata in gsdataList)
			{
				MysteryBoxReward item = JsonUtility.FromJson<MysteryBoxReward>(gsdata.JSON);
				item.gsID = gsdata.GetGSData("_id").GetString("$oid");
				list.Add(item);
			}
			gameData.availableRewards = list;
			gameData.hasClaimedVideoGemBonus = response.ScriptData.GetBoolean("VIDEO_GEM").GetValueOrDefault(false);
			gameData.hasClaimedFbLikeBonus = response.ScriptData.GetBoolean("FB_LIKE").GetValueOrDefault(false);
			GSData dailyBonusData = response.ScriptData.GetGSData("DailyBonusData");
			// A bonus is ready only when bonusToClaim is exactly 1. A missing daysInRow counts as
			// 1. timeToGetNextBonus is in milliseconds, so 90000 becomes a TimeSpan of 1 minute 30
			// seconds.
			bool hasDailyRewardReady = dailyBonusData.GetInt("bonusToClaim").GetValueOrDefault(0) == 1;
			int daysInRow = dailyBonusData.GetInt("daysInRow").GetValueOrDefault(1);
			long timeToNextBonus = dailyBonusData.GetNumber("timeToGetNextBonus").GetValueOrDefault(0L);
			gameData.UpdateDailyBonusData(daysInRow, hasDailyRewardReady, TimeSpan.FromMilliseconds(timeToNextBonus));
			string achievementData = response.ScriptData.GetString("AchievementData");
			if (!string.IsNullOrEmpty(achievementData))
			{
				MSingleton<AchievementManager>.Instance.SetAchievementData(achievementData);
			}
			// Only Facebook-logged-in players load the friend leaderboard, whose results still
			// feed SetSocialGoals without a callback, and the friend list, whose first download
			// then fetches friend rewards.
			if (gameData.isSocial)
			{
				GsController.GetFriendLeaderBoardData(null);
				GsController.FetchGameFriendsFriends(GsController.OnFriendListDownloadedFirstTime);
			}
			MSingleton<DailyChallengeManager>.Instance.SetDailyMissionWord(dailyBonusData.GetString("dailyBonusWord"));
			gameData.UpdateMissionMultiplayers(response.ScriptData.GetInt("missionMultiplayer").GetValueOrDefault(0));
			// Currency1 holds tokens and Currency2 holds coins; both arrive as long and are
			// narrowed to int.
			int tokens = (int)response.Currency1.GetValueOrDefault(0L);
			int coins = (int)response.Currency2.GetValueOrDefault(0L);
			gameData.currencies.SetBaseCurrencies(tokens, coins);
			// Only keys listed in ConstData.ADDITIONAL_CURRENCIES are copied; listed keys absent
			// from the response keep their current local value.
			if (response.Currencies != null)
			{
				foreach (string keyName in ConstData.ADDITIONAL_CURRENCIES)
				{
					if (response.Currencies.ContainsKey(keyName))
					{
						gameData.currencies.SetAdditionalCurrency(keyName, (int)response.Currencies.GetNumber(keyName).GetValueOrDefault(0L));
					}
				}
			}
			// Sets each owned virtual good's count from the response, converting the boxed value
			// with Convert.ToInt32.
			foreach (KeyValuePair<string, object> virtualGood in response.VirtualGoods.BaseData)
			{
				gameData.playerInventory.SetItem(virtualGood.Key, Convert.ToInt32(virtualGood.Value));
			}
			// Stored statically so GetLeaderboard can find the player's own row.
			GameData.gsUserID = response.UserId;
			GSData topScoreData = response.ScriptData.GetGSData("TopScoreData");
			int topScore = 0;
			// Top score comes from the global leaderboard entry's _SCORE and stays 0 when the
			// player has no entry there.
			if (topScoreData.ContainsKey("_GLOBAL_LEADERBOARD"))
			{
				topScore = (int)topScoreData.GetGSData("_GLOBAL_LEADERBOARD").GetNumber("_SCORE").GetValueOrDefault(0L);
			}
			GSData missionStatusData = response.ScriptData.GetGSData("missionStatus");
			MissionStatus missionStatus = JsonUtility.FromJson<MissionStatus>(missionStatusData.JSON);
			MSingleton<MissionManager>.Instance.SetCurrentMissionStatus(missionStatus);
			gameData.SetTotalScore(topScore);
			// The catalogue request continues the login chain, and its success runs OnInitDone.
			// The tournament request at the end is sent without waiting for it.
			GsController.GetListOfAvailableVirtualGoods();
			GSData weeklyChallengeData = response.ScriptData.GetGSData("weeklyChallenge");
			// A missing weeklyChallenge clears the current challenge instead of keeping an older
			// one.
			if (weeklyChallengeData == null)
			{
				MSingleton<WeeklyChallengeManager>.Instance.SetCurrentChallengeData(null);
			}
			else
			{
				WeeklyChallengeData challengeData = JsonUtility.FromJson<WeeklyChallengeData>(weeklyChallengeData.JSON);
				MSingleton<WeeklyChallengeManager>.Instance.SetCurrentChallengeData(challengeData);
			}
			GsController.GetTournamentData(null);
		});
	}

	/// <summary>
	/// Builds the shop inventory from the enabled virtual goods. Currency1Cost maps to the token
	/// price and Currency2Cost to the coin price. When the catalogue arrives, SkinManager is
	/// initialised if present and OnInitDone fires.
	/// </summary>
	private static void GetListOfAvailableVirtualGoods()
	{
		new ListVirtualGoodsRequest().SetIncludeDisabled(false).Send(delegate(ListVirtualGoodsResponse response)
		{
			if (response.HasErrors)
			{
				MSingleton<PopupManager>.Instance.CreatePopup<ErrorPopupData>(PopupType.Error, new ErrorPopupData(ErrorCode.E06));
				return;
			}
			foreach (ListVirtualGoodsResponse._VirtualGood virtualGood in response.VirtualGoods)
			{
				ShopInventoryItem item = new ShopInventoryItem
				{
					name = virtualGood.Name,
					shortCode = virtualGood.ShortCode,
					tag = virtualGood.Tags,
					coinsPrice = Convert.ToInt32(virtualGood.Currency2Cost),
					tokensPrice = Convert.ToInt32(virtualGood.Currency1Cost)
				};
				// Records at most one extra currency per item, namely the first in
				// ADDITIONAL_CURRENCIES order. For example, an item priced in two listed
				// currencies keeps only the one listed earlier.
				if (virtualGood.CurrencyCosts != null)
				{
					foreach (string keyName in ConstData.ADDITIONAL_CURRENCIES)
					{
						if (virtualGood.CurrencyCosts.ContainsKey(keyName))
						{
							item.extraCurrencyShortCode = keyName;
							item.extraCurrencyPrice = virtualGood.CurrencyCosts.GetInt(keyName).GetValueOrDefault(0);
							break;
						}
					}
				}
				MSingleton<GameData>.Instance.shopInventoy.AddItemToInventory(item);
			}
			// SkinManager may be absent from the current scene, so it is initialised only when an
			// instance exists.
			if (MSingleton<SkinManager>.Instance != null)
			{
				MSingleton<SkinManager>.Instance.InitializeSkinManager();
			}
			GsController.OnInitDone();
		});
	}

	/// <summary>
	/// Runs the pending login callback at most once and then clears it, so a repeated catalogue
	/// load does not notify the caller again.
	/// </summary>
	private static void OnInitDone()
	{
		if (_onInitDoneCallback != null)
		{
			_onInitDoneCallback();
			_onInitDoneCallback = null;
		}
	}

	/// <summary>
	/// Runs after the first non-empty friend list. It asks for reward data for every friend id,
	/// with an empty callback because the results are stored in friendManager by
	/// FetchFriendRewardsData.
	/// </summary>
	private static void OnFriendListDownloadedFirstTime()
	{
		List<string> listOfFriendGsIds = MSingleton<GameData>.Instance.friendManager.GetListOfFriendGsIds();
		GsController.FetchFriendRewardsData(listOfFriendGsIds, delegate(bool b)
		{
		});
	}

	/// <summary>
	/// Rebuilds the friend list from game friends. A friend without a Facebook id gets an empty
	/// fbID. Friends are stored and the callback runs only when at least one friend is returned; an
	/// error or an empty list changes nothing and skips the callback.
	/// </summary>
	public static void FetchGameFriendsFriends(System.Action callback = null)
	{
		new ListGameFriendsRequest().SetDurable(true).Send(delegate(ListGameFriendsResponse response)
		{
			if (!response.HasErrors)
			{
				List<Friend> list = new List<Friend>();
				foreach (ListGameFriendsResponse._Player player in response.Friends)
				{
					string fbID = string.Empty;
					if (player.ExternalIds.ContainsKey("FB"))
					{
						fbID = player.ExternalIds.GetString("FB");
					}
					Friend item = new Friend
					{
						name = player.DisplayName,
						gsId = player.Id,
						fbID = fbID
					};
					list.Add(item);
				}
				if (list.Count > 0)
				{
					MSingleton<GameData>.Instance.friendManager.SetFriends(list);
					if (callback != null)
					{
						callback();
					}
				}
			}
		});
	}

	/// <summary>
	/// Sends the friend ids as a string list under "friends" inside the _FRIEND_IDS attribute. The
	/// callback gets false after an error, which is also logged, and true once the returned run
	/// data has been stored.
	/// </summary>
	public static void FetchFriendRewardsData(List<string> friendList, System.Action<bool> callback)
	{
		GSRequestData gsrequestData = new GSRequestData();
		gsrequestData.AddStringList("friends", friendList);
		new LogEventRequest().SetEventKey("_FRIEND_REWARDS_GET").SetEventAttribute("_FRIEND_IDS", gsrequestData).Send(delegate(LogEventResponse response)
		{
			if (response.HasErrors)
			{
				if (callback != null)
				{
					callback(false);
				}
				Debug.LogError(response.JSONString);
				return;
			}
			List<GSData> gsdataList = response.ScriptData.GetGSDataList("listOfFriendsToReturn");
			MSingleton<GameData>.Instance.friendManager.SetFriendsRunData(gsdataList);
			if (callback != null)
			{
				callback(true);
			}
		});
	}

	/// <summary>
	/// On success the server's TOKENS and COINS totals replace the local balances instead of being
	/// added to them; a missing value becomes 0.
	/// </summary>
	public static void ClaimFriendReward(string friendGsID, System.Action<bool> callback)
	{
		new LogEventRequest().SetEventKey("_FRIEND_REWARDS_CLAIM").SetEventAttribute("_FRIEND_ID", friendGsID).Send(delegate(LogEventResponse response)
		{
			if (response.HasErrors)
			{
				if (callback != null)
				{
					callback(false);
				}
				return;
			}
			int tokens = response.ScriptData.GetInt("TOKENS").GetValueOrDefault(0);
			int coins = response.ScriptData.GetInt("COINS").GetValueOrDefault(0);
			MSingleton<GameData>.Instance.currencies.SetBaseCurrencies(tokens, coins);
			if (callback != null)
			{
				callback(true);
			}
		});
	}

	/// <summary>
	/// Uses up goods on the server only; the local inventory is not changed here, and a failure
	/// only shows a popup.
	/// </summary>
	public static void ConsumeVirtualGoods(string shortCode, int amount)
	{
		new ConsumeVirtualGoodRequest().SetQuantity(amount).SetShortCode(shortCode).SetDurable(true).Send(delegate(ConsumeVirtualGoodResponse response)
		{
			if (response.HasErrors)
			{
				MSingleton<PopupManager>.Instance.CreatePopup<ErrorPopupData>(PopupType.Error, new ErrorPopupData(ErrorCode.E07));
			}
		});
	}

	/// <summary>
	/// Buys goods with the currency type given. Type 2 counts as coins, so only then does a
	/// positive CurrencyConsumed advance the SpendCoins mission. Bought items are read by parsing
	/// the whole response JSON. Balances are then replaced by the currentCoins and currentTokens
	/// totals, and the callback runs before the purchase tooltip appears.
	/// </summary>
	public static void PurchaseVirtualGoods(string shortCode, int amount, int currencyType, System.Action callback)
	{
		new BuyVirtualGoodsRequest().SetCurrencyType(currencyType).SetQuantity(amount).SetShortCode(shortCode).Send(delegate(BuyVirtualGoodResponse response)
		{
			if (response.HasErrors)
			{
				MSingleton<PopupManager>.Instance.CreatePopup<ErrorPopupData>(PopupType.Error, new ErrorPopupData(ErrorCode.E08));
				return;
			}
			MSingleton<SoundManager>.Instance.PlaySingleSfx(Sfx_Single.PurchaseComplete);
			PruchaseItemResponse pruchaseItemResponse = JsonUtility.FromJson<PruchaseItemResponse>(response.JSONString);
			MSingleton<GameData>.Instance.playerInventory.AddPurchasedItems(pruchaseItemResponse.boughtItems);
			if (currencyType == 2)
			{
				int coinsConsumed = (int)response.CurrencyConsumed.GetValueOrDefault(0L);
				if (coinsConsumed > 0)
				{
					MSingleton<MissionManager>.Instance.UpdateMission(MissionType.SpendCoins, coinsConsumed);
				}
			}
			int coins = response.ScriptData.GetInt("currentCoins").GetValueOrDefault(0);
			int tokens = response.ScriptData.GetInt("currentTokens").GetValueOrDefault(0);
			MSingleton<GameData>.Instance.currencies.SetBaseCurrencies(tokens, coins);
			if (callback != null)
			{
				callback();
			}
			MSingleton<PopupManager>.Instance.CreateTooltip(Language.Get("__ITEM_PURCHASED"));
		});
	}

	/// <summary>
	/// Pays with an additional currency chosen by short code. The local balance is reduced by
	/// CurrencyConsumed rather than replaced; for example, a balance of 10 with 3 consumed becomes
	/// 7. Balances are not updated and the callback does not run on error.
	/// </summary>
	public static void UnlockUniqueCharacter(string shortCode, int amount, string currencyShortCode, System.Action callback)
	{
		new BuyVirtualGoodsRequest().SetCurrencyShortCode(currencyShortCode).SetQuantity(amount).SetShortCode(shortCode).Send(delegate(BuyVirtualGoodResponse response)
		{
			if (response.HasErrors)
			{
				MSingleton<PopupManager>.Instance.CreatePopup<ErrorPopupData>(PopupType.Error, new ErrorPopupData(ErrorCode.E09));
				return;
			}
			PruchaseItemResponse pruchaseItemResponse = JsonUtility.FromJson<PruchaseItemResponse>(response.JSONString);
			MSingleton<GameData>.Instance.playerInventory.AddPurchasedItems(pruchaseItemResponse.boughtItems);
			int additionalCurrency = MSingleton<GameData>.Instance.currencies.GetAdditionalCurrency(currencyShortCode);
			MSingleton<GameData>.Instance.currencies.SetAdditionalCurrency(currencyShortCode, additionalCurrency - (int)response.CurrencyConsumed.GetValueOrDefault(0L));
			if (callback != null)
			{
				callback();
			}
		});
	}

	/// <summary>
	/// The server replies with the new total under the same short code. That total replaces the
	/// local value and is passed to the callback. Errors are only logged, and the callback is
	/// skipped.
	/// </summary>
	public static void AddAdditionalCurrency(string shortCode, int amount, System.Action<string, int> callback)
	{
		new LogEventRequest().SetEventKey("_ADD_ADDITIONAL_CURRENCY").SetEventAttribute("_SHORT_CODE", shortCode).SetEventAttribute("_AMOUNT", amount).SetDurable(true).Send(delegate(LogEventResponse response)
		{
			if (response.HasErrors)
			{
				Debug.LogError(response.Errors.JSON);
				return;
			}
			int additionalCurrency = (int)response.ScriptData.GetNumber(shortCode).GetValueOrDefault(0L);
			MSingleton<GameData>.Instance.currencies.SetAdditionalCurrency(shortCode, additionalCurrency);
			if (callback != null)
			{
				callback(shortCode, additionalCurrency);
			}
		});
	}

	/// <summary>
	/// The SpendCoins mission advances by the requested coin amount, not by a server figure.
	/// Balances are then replaced with the server totals. On error the callback gets false after
	/// the popup.
	/// </summary>
	public static void ConsumeCurrency(int tokensToConsume, int coinsToConsume, System.Action<bool> callback = null)
	{
		new LogEventRequest().SetEventKey("CONSUME_CURRENCIES").SetEventAttribute("_TOKENS", tokensToConsume).SetEventAttribute("_COINS", coinsToConsume).SetDurable(true).Send(delegate(LogEventResponse response)
		{
			if (response.HasErrors)
			{
				MSingleton<PopupManager>.Instance.CreatePopup<ErrorPopupData>(PopupType.Error, new ErrorPopupData(ErrorCode.E10));
				if (callback != null)
				{
					callback(false);
				}
				return;
			}
			if (coinsToConsume > 0)
			{
				MSingleton<MissionManager>.Instance.UpdateMission(MissionType.SpendCoins, coinsToConsume);
			}
			int coins = response.ScriptData.GetInt("currentCoins").GetValueOrDefault(0);
			int tokens = response.ScriptData.GetInt("currentTokens").GetValueOrDefault(0);
			MSingleton<GameData>.Instance.currencies.SetBaseCurrencies(tokens, coins);
			if (callback != null)
			{
				callback(true);
			}
		});
	}

	/// <summary>
	/// Sends the achievement status JSON. The reply is read under "Achievement", while login reads
	/// "AchievementData". Errors are ignored without logging.
	/// </summary>
	public static void UpdateAchievements(string currentStatusJSON)
	{
		new LogEventRequest().SetEventKey("_UPDATE_ACHIEVEMENTS").SetEventAttribute("_ACHIEVEMENTS_STATUS", currentStatusJSON).SetDurable(true).Send(delegate(LogEventResponse response)
		{
			if (response.HasErrors)
			{
				return;
			}
			string achievementData = response.ScriptData.GetString("Achievement");
			if (!string.IsNullOrEmpty(achievementData))
			{
				MSingleton<AchievementManager>.Instance.SetAchievementData(achievementData);
			}
		});
	}

	/// <summary>
	/// Reuses the CONSUME_CURRENCIES event with zero tokens. missionID is passed back to the
	/// callback unchanged in both outcomes so the caller can tell which mission the result belongs
	/// to.
	/// </summary>
	public static void SkipMission(int coinsToConsume, int missionID, System.Action<bool, int> callback = null)
	{
		new LogEventRequest().SetEventKey("CONSUME_CURRENCIES").SetEventAttribute("_TOKENS", 0).SetEventAttribute("_COINS", coinsToConsume).SetDurable(true).Send(delegate(LogEventResponse response)
		{
			if (response.HasErrors)
			{
				MSingleton<PopupManager>.Instance.CreatePopup<ErrorPopupData>(PopupType.Error, new ErrorPopupData(ErrorCode.E11));
				if (callback != null)
				{
					callback(false, missionID);
				}
				return;
			}
			MSingleton<SoundManager>.Instance.PlaySingleSfx(Sfx_Single.PurchaseComplete);
			if (coinsToConsume > 0)
			{
				MSingleton<MissionManager>.Instance.UpdateMission(MissionType.SpendCoins, coinsToConsume);
			}
			int coins = response.ScriptData.GetInt("currentCoins").GetValueOrDefault(0);
			int tokens = response.ScriptData.GetInt("currentTokens").GetValueOrDefault(0);
			MSingleton<GameData>.Instance.currencies.SetBaseCurrencies(tokens, coins);
			if (callback != null)
			{
				callback(true, missionID);
			}
		});
	}

	/// <summary>
	/// Requests 50 global leaderboard entries with an empty friend id list. On error the callback,
	/// if any, gets an empty list and the social goals are left as they were; on success the goals
	/// are replaced.
	/// </summary>
	public static void GetFriendLeaderBoardData(System.Action<List<LeaderboardEntry>> callback)
	{
		new SocialLeaderboardDataRequest().SetLeaderboardShortCode("_GLOBAL_LEADERBOARD").SetEntryCount(50L).SetFriendIds(new List<string>()).Send(delegate(LeaderboardDataResponse response)
		{
			if (response.HasErrors)
			{
				if (callback != null)
				{
					callback(new List<LeaderboardEntry>());
				}
				return;
			}
			List<LeaderboardEntry> list = new List<LeaderboardEntry>();
			foreach (LeaderboardDataResponse._LeaderboardData leaderboardData in response.Data)
			{
				LeaderboardEntry item = JsonUtility.FromJson<LeaderboardEntry>(leaderboardData.JSONString);
				list.Add(item);
			}
			if (callback != null)
			{
				callback(list);
			}
			MSingleton<GameData>.Instance.SetSocialGoals(list);
		});
	}

	/// <summary>
	/// callback is called without a null check, so it must be supplied. The list starts with the
	/// top includeFirst rows. If the player is not among them, either the whole surrounding window
	/// or only the player's row is appended. Rows with a zero score are then removed before the
	/// callback.
	/// </summary>
	public static void GetLeaderboard(string shortCode, int includeFirst, int aroundMe, System.Action<List<LeaderboardEntry>> callback)
	{
		new AroundMeLeaderboardRequest().SetLeaderboardShortCode(shortCode).SetIncludeFirst(includeFirst).SetEntryCount(aroundMe).Send(delegate(AroundMeLeaderboardResponse response)
		{
			if (response.HasErrors)
			{
				callback(new List<LeaderboardEntry>());
				return;
			}
			List<LeaderboardEntry> list = new List<LeaderboardEntry>();
			foreach (AroundMeLeaderboardResponse._LeaderboardData leaderboardData in response.First)
			{
				LeaderboardEntry item = JsonUtility.FromJson<LeaderboardEntry>(leaderboardData.JSONString);
				list.Add(item);
			}
			if (list.SingleOrDefault((LeaderboardEntry o) => o.userId == GameData.gsUserID) == null)
			{
				AroundMeLeaderboardResponse._LeaderboardData playerData = response.Data.SingleOrDefault((AroundMeLeaderboardResponse._LeaderboardData o) => o.UserId == GameData.gsUserID);
				if (playerData != null)
				{
					// For example, with includeFirst 3 and aroundMe 5, a player ranked 12 (12 > 8)
					// gets the whole Data window added, while a player ranked 6 gets only their
					// own row.
					if (playerData.Rank > includeFirst + aroundMe)
					{
						foreach (AroundMeLeaderboardResponse._LeaderboardData leaderboardData in response.Data)
						{
							LeaderboardEntry item = JsonUtility.FromJson<LeaderboardEntry>(leaderboardData.JSONString);
							list.Add(item);
						}
					}
					else
					{
						LeaderboardEntry item = JsonUtility.FromJson<LeaderboardEntry>(playerData.JSONString);
						list.Add(item);
					}
				}
			}
			list.RemoveAll((LeaderboardEntry o) => o._SCORE == 0);
			callback(list);
		});
	}

	/// <summary>
	/// Reports a finished run; the social flag is sent as the strings "TRUE" or "FALSE". Balances
	/// are replaced with the returned totals, and the callback runs only on success.
	/// </summary>
	public static void OnSessionDone(int sesionCoins, long sesionScore, int sesionDistance, int sesionTime, int scoreMultiplier, System.Action callback = null)
	{
		string isSocial = MSingleton<GameData>.Instance.isSocial ? "TRUE" : "FALSE";
		new LogEventRequest().SetEventKey("_SESION_RESULT").SetEventAttribute("_Coins", sesionCoins).SetEventAttribute("_Score", sesionScore).SetEventAttribute("_Distance", sesionDistance).SetEventAttribute("_SesionTime", sesionTime).SetEventAttribute("_IsSocial", isSocial).SetEventAttribute("_ScoreMultiplier", scoreMultiplier).SetDurable(true).Send(delegate(LogEventResponse response)
		{
			if (response.HasErrors)
			{
				MSingleton<PopupManager>.Instance.CreatePopup<ErrorPopupData>(PopupType.Error, new ErrorPopupData(ErrorCode.E12));
				return;
			}
			int tokens = response.ScriptData.GetInt("TOKENS").GetValueOrDefault(0);
			int coins = response.ScriptData.GetInt("COINS").GetValueOrDefault(0);
			MSingleton<GameData>.Instance.currencies.SetBaseCurrencies(tokens, coins);
			if (callback != null)
			{
				callback();
			}
		});
	}

	/// <summary>
	/// Google Play purchase check from signature and signed data. The analytics event is logged on
	/// every response, before the result is checked.
	/// </summary>
	public static void PurchaseIapGoodsAndroid(string shortCode, string signature, string signedData, System.Action<bool, string> callback)
	{
		new GooglePlayBuyGoodsRequest().SetSignature(signature).SetSignedData(signedData).Send(delegate(BuyVirtualGoodResponse response)
		{
			AnalyticsManager.LogOnIapPurchasedEvent(shortCode);
			GsController.OnPurchasedIap(response, callback);
		});
	}

	/// <summary>
	/// iOS counterpart of the Google Play purchase, sending the store receipt; analytics is logged
	/// the same way.
	/// </summary>
	public static void PurchaseIapGoodsIos(string shortCode, string receipt, System.Action<bool, string> callback)
	{
		new IOSBuyGoodsRequest().SetReceipt(receipt).Send(delegate(BuyVirtualGoodResponse response)
		{
			AnalyticsManager.LogOnIapPurchasedEvent(shortCode);
			GsController.OnPurchasedIap(response, callback);
		});
	}

	/// <summary>
	/// Shared purchase result handler. On success, bought quantities and Currency1Added and
	/// Currency2Added are added to the local values rather than replacing them. The callback must
	/// be non-null and gets an empty string on success or the error JSON on failure.
	/// </summary>
	private static void OnPurchasedIap(BuyVirtualGoodResponse response, System.Action<bool, string> callback)
	{
		bool success = false;
		string errors = string.Empty;
		if (!response.HasErrors)
		{
			success = true;
			foreach (BuyVirtualGoodResponse._Boughtitem boughtitem in response.BoughtItems)
			{
				MSingleton<GameData>.Instance.playerInventory.AddPurchasedItem(new PlayerItem(boughtitem.ShortCode, (int)boughtitem.Quantity.GetValueOrDefault(0L)));
			}
			int tokens = (int)response.Currency1Added.GetValueOrDefault(0L);
			int coins = (int)response.Currency2Added.GetValueOrDefault(0L);
			MSingleton<GameData>.Instance.currencies.AddBaseCurrencies(tokens, coins);
		}
		else
		{
			Debug.LogError("Purchase error: " + response.Errors.JSON);
			errors = response.Errors.JSON;
		}
		callback(success, errors);
	}

	/// <summary>
	/// Reports an achievement reward and applies the returned token and coin totals. Errors are
	/// logged only in debug builds, and onSuccess is not called.
	/// </summary>
	public static void OnAchievementDone(int reward, System.Action onSuccess)
	{
		new LogEventRequest().SetEventKey("_ACHIEVEMENT_DONE").SetEventAttribute("_REWARD", reward).Send(delegate(LogEventResponse response)
		{
			if (response.HasErrors)
			{
				if (Debug.isDebugBuild)
				{
					Debug.LogError(response.Errors.JSON);
				}
				return;
			}
			int tokens = response.ScriptData.GetInt("TOKENS").GetValueOrDefault(0);
			int coins = response.ScriptData.GetInt("COINS").GetValueOrDefault(0);
			MSingleton<GameData>.Instance.currencies.SetBaseCurrencies(tokens, coins);
			if (onSuccess != null)
			{
				onSuccess();
			}
		});
	}

	/// <summary>
	/// The callback gets true on success and false on error.
	/// </summary>
	public static void ClaimBonus(BonusCode code, System.Action<bool> callback = null)
	{
		// The enum member's name, not its numeric value, is sent as BONUS_ID.
		new LogEventRequest().SetEventKey("CLAIM_BONUS").SetEventAttribute("BONUS_ID", code.ToString()).Send(delegate(LogEventResponse response)
		{
			if (response.HasErrors)
			{
				if (callback != null)
				{
					callback(false);
				}
				return;
			}
			if (Debug.isDebugBuild)
			{
				Debug.Log("Bonus claimed: " + code);
			}
			int tokens = response.ScriptData.GetInt("TOKENS").GetValueOrDefault(0);
			int coins = response.ScriptData.GetInt("COINS").GetValueOrDefault(0);
			MSingleton<GameData>.Instance.currencies.SetBaseCurrencies(tokens, coins);
			if (callback != null)
			{
				callback(true);
			}
		});
	}

	/// <summary>
	/// Uses up a mystery box by the gsID captured at login, with isDoubled sent as an int flag.
	/// After replacing balances, only positive energy, start boost and score boost amounts are
	/// added to the inventory under fixed item codes. An error shows a tooltip, not a popup.
	/// </summary>
	public static void ConsumeMysteryBoxReward(MysteryBoxReward rewardData, int isDoubled)
	{
		new LogEventRequest().SetEventKey("_CONSUME_MYSTERYBOX").SetEventAttribute("BOX_ID", rewardData.gsID).SetEventAttribute("IS_DOUBLED", isDoubled).Send(delegate(LogEventResponse response)
		{
			if (response.HasErrors)
			{
				MSingleton<PopupManager>.Instance.CreateTooltip(Language.Get("__ERROR_TOOLTIP"));
				return;
			}
			int tokens = response.ScriptData.GetInt("TOKENS").GetValueOrDefault(0);
			int coins = response.ScriptData.GetInt("COINS").GetValueOrDefault(0);
			MSingleton<GameData>.Instance.currencies.SetBaseCurrencies(tokens, coins);
			List<PlayerItem> list = new List<PlayerItem>();
			int amount = response.ScriptData.GetInt("ADDED_ENERGY").GetValueOrDefault(0);
			if (amount > 0)
			{
				list.Add(new PlayerItem("_ENERGY_DRINK", amount));
			}
			amount = response.ScriptData.GetInt("ADDED_START_BOOST").GetValueOrDefault(0);
			if (amount > 0)
			{
				list.Add(new PlayerItem("_START_BOOST", amount));
			}
			amount = response.ScriptData.GetInt("ADDED_SCORE_BOOST").GetValueOrDefault(0);
			if (amount > 0)
			{
				list.Add(new PlayerItem("_SCORE_BOOST", amount));
			}
			if (list.Count > 0)
			{
				MSingleton<GameData>.Instance.playerInventory.AddPurchasedItems(list);
			}
		});
	}

	/// <summary>
	/// Refreshes the daily bonus from the same fields login uses, but read from the top-level
	/// script data instead of a DailyBonusData object.
	/// </summary>
	public static void CheckDailyBonus(System.Action callback)
	{
		new LogEventRequest().SetEventKey("GET_DAILY_BONUS_DATA").Send(delegate(LogEventResponse response)
		{
			if (response.HasErrors)
			{
				MSingleton<PopupManager>.Instance.CreatePopup<ErrorPopupData>(PopupType.Error, new ErrorPopupData(ErrorCode.E13));
				return;
			}
			bool hasDailyRewardReady = response.ScriptData.GetInt("bonusToClaim").GetValueOrDefault(0) == 1;
			int daysInRow = response.ScriptData.GetInt("daysInRow").GetValueOrDefault(1);
			long timeToNextBonus = response.ScriptData.GetNumber("timeToGetNextBonus").GetValueOrDefault(0L);
			MSingleton<GameData>.Instance.UpdateDailyBonusData(daysInRow, hasDailyRewardReady, TimeSpan.FromMilliseconds(timeToNextBonus));
			MSingleton<DailyChallengeManager>.Instance.SetDailyMissionWord(response.ScriptData.GetString("dailyBonusWord"));
			if (callback != null)
			{
				callback();
			}
		});
	}

	/// <summary>
	/// Always builds a result and broadcasts it through GlobalMessenger, even on error with succes
	/// false, before calling the optional callback. The previous tournament is kept only when it
	/// has a firstPlace entry.
	/// </summary>
	public static void GetTournamentData(System.Action<GetTournamentResponseData> callback)
	{
		new LogEventRequest().SetEventKey("_GET_TOURNAMENT").Send(delegate(LogEventResponse response)
		{
			GetTournamentResponseData getTournamentResponseData = new GetTournamentResponseData();
			if (response.HasErrors)
			{
				Debug.LogError(response.Errors.JSON);
				getTournamentResponseData.succes = false;
			}
			else
			{
				getTournamentResponseData.succes = true;
				GSData currentTournament = response.ScriptData.GetGSData("currentTournament");
				if (currentTournament != null)
				{
					getTournamentResponseData.current = JsonUtility.FromJson<TournamentData>(currentTournament.JSON);
				}
				else
				{
					getTournamentResponseData.current = null;
				}
				GSData lastTournament = response.ScriptData.GetGSData("lastTournament");
				if (lastTournament != null && lastTournament.GetGSData("firstPlace") != null)
				{
					getTournamentResponseData.previous = JsonUtility.FromJson<TournamentData>(lastTournament.JSON);
				}
				else
				{
					getTournamentResponseData.previous = null;
				}
			}
			GlobalMessenger.OnTournamentDataDownloaded(getTournamentResponseData);
			if (callback != null)
			{
				callback(getTournamentResponseData);
			}
		});
	}

	/// <summary>
	/// Reads amounts[0] through amounts[2], so the status must hold at least three amounts. The
	/// reply is only checked for errors.
	/// </summary>
	public static void UpdateMission(MissionStatus newMissionStatus)
	{
		new LogEventRequest().SetEventKey("_UPDATE_MISSION").SetEventAttribute("_MISSION_ID", newMissionStatus.missionID).SetEventAttribute("_Amount1", newMissionStatus.amounts[0]).SetEventAttribute("_Amount2", newMissionStatus.amounts[1]).SetEventAttribute("_Amount3", newMissionStatus.amounts[2]).Send(delegate(LogEventResponse response)
		{
			if (response.HasErrors)
			{
				Debug.LogError(response.Errors.JSON);
				return;
			}
		});
	}

	/// <summary>
	/// After a mission is finished, the server returns the next mission status and multiplier,
	/// which replace the local ones.
	/// </summary>
	public static void OnMissionDone(int missionID)
	{
		new LogEventRequest().SetEventKey("_ON_MISSION_DONE").SetEventAttribute("_MISSION_ID", missionID).Send(delegate(LogEventResponse response)
		{
			if (response.HasErrors)
			{
				Debug.LogError(response.Errors.JSON);
				return;
			}
			GSData missionStatusData = response.ScriptData.GetGSData("missionStatus");
			MissionStatus missionStatus = JsonUtility.FromJson<MissionStatus>(missionStatusData.JSON);
			MSingleton<GameData>.Instance.UpdateMissionMultiplayers(response.ScriptData.GetInt("missionMultiplayer").GetValueOrDefault(0));
			MSingleton<MissionManager>.Instance.SetCurrentMissionStatus(missionStatus);
		});
	}

	/// <summary>
	/// Durable request; the callback runs only on success.
	/// </summary>
	public static void ClaimDailyMission(System.Action callback)
	{
		new LogEventRequest().SetEventKey("_CLAIM_DAILY_MISSION").SetDurable(true).Send(delegate(LogEventResponse response)
		{
			if (response.HasErrors)
			{
				MSingleton<PopupManager>.Instance.CreatePopup<ErrorPopupData>(PopupType.Error, new ErrorPopupData(ErrorCode.E14));
				return;
			}
			if (callback != null)
			{
				callback();
			}
		});
	}

	public static void DisconnectFromServer()
	{
		GS.Disconnect();
	}

	/// <summary>
	/// callback is required. On success the returned weeklyChallenge replaces the current challenge
	/// data.
	/// </summary>
	public static void GetNewWeeklyChallenge(int weekID, System.Action<bool> callback)
	{
		new LogEventRequest().SetEventKey("_GET_NEW_WEEKLY_CHALLENGE").SetEventAttribute("_WEEK_ID", weekID).SetDurable(true).Send(delegate(LogEventResponse response)
		{
			if (response.HasErrors)
			{
				Debug.LogError(response.Errors.JSON);
				callback(false);
				return;
			}
			GSData weeklyChallengeData = response.ScriptData.GetGSData("weeklyChallenge");
			WeeklyChallengeData challengeData = JsonUtility.FromJson<WeeklyChallengeData>(weeklyChallengeData.JSON);
			MSingleton<WeeklyChallengeManager>.Instance.SetCurrentChallengeData(challengeData);
			callback(true);
		});
	}

	/// <summary>
	/// Passes the raw script data to the required callback, or null after an error, leaving the
	/// parsing to the caller.
	/// </summary>
	public static void OnLolipopCollected(int lolipopsCollected, int weekID, System.Action<GSData> callback)
	{
		new LogEventRequest().SetEventKey("_ON_LOLIPOP_COLLECTED").SetEventAttribute("_LOLIPOPS", lolipopsCollected).SetEventAttribute("_WEEK_ID", weekID).SetDurable(true).Send(delegate(LogEventResponse response)
		{
			if (response.HasErrors)
			{
				Debug.LogError(response.Errors.JSON);
				callback(null);
				return;
			}
			callback(response.ScriptData);
		});
	}

	/// <summary>
	/// Lower rank numbers are better, and -1 marks a missing rank. A popup appears only when the
	/// rank improved. For example, from 20 to 15 the popup gets rank 15 and a difference of 5.
	/// </summary>
	private void NewHighScoreMessageHandler(NewHighScoreMessage _message)
	{
		int rankFrom = (int)_message.RankDetails.GlobalFrom.GetValueOrDefault(-1L);
		int rankTo = (int)_message.RankDetails.GlobalTo.GetValueOrDefault(-1L);
		if (rankFrom != -1 && rankTo != -1 && rankTo < rankFrom)
		{
			int addedPoints = rankFrom - rankTo;
			MSingleton<PopupManager>.Instance.CreatePopup<MessagePopup_NewHighscoreData>(PopupType.Msg_NewHighscore, new MessagePopup_NewHighscoreData(rankTo, addedPoints));
		}
	}

	/// <summary>
	/// Removes the subscription added in Awake so the static event no longer holds this instance,
	/// and drops any pending login callback.
	/// </summary>
	private void OnDestroy()
	{
		NewHighScoreMessage.Listener -= NewHighScoreMessageHandler;
		_onInitDoneCallback = null;
	}

	/// <summary>
	/// Pending login callback shared by both login entry points. Each login overwrites it, so only
	/// the latest caller is notified.
	/// </summary>
	private static System.Action _onInitDoneCallback;
}

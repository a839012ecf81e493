/*
 * Keeps game-wide state in one persistent singleton: currencies, inventories, score and
 * multipliers, social goals, icons and a cache of profile pictures. Awake initializes
 * GlobalMessenger and resets score and multipliers, and OnDestroy destroys the messenger, so the
 * messenger lives as long as this object. Setters store a value and then raise a GlobalMessenger
 * event, so listeners read the new state. Profile pictures come from the cache, or are fetched
 * through FBProxy and cached when the fetch returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Facebook.Unity;
using UnityEngine;

public class GameData : MSingleton<GameData> {

    /// <summary>
    /// The field is static, so it survives scene loads. Awake sets it back to Night each time an
    /// instance wakes.
    /// </summary>
    public static ThemeScene SCENE_TO_LOAD = ThemeScene.Night;

    public GameConfig config;
    public Texture2D defaultProfileAvatar;

    public List<SocialGoal> socialGoals = new List<SocialGoal>();
    public FriendManager friendManager = new FriendManager();
    public ShopInventory shopInventoy;
    public PlayerInventory playerInventory;
    public CurrencyManager currencies;
    public List<IconData> icons = new List<IconData>();
    public List<Sprite> flags = new List<Sprite>();
    public List<TipData> gameTips = new List<TipData>();

    public List<ProfilePictureData> _profilePictures = new List<ProfilePictureData>();
    public List<MysteryBoxReward> availableRewards = new List<MysteryBoxReward>();
    public bool hasDailyBonusToClaim;
    public bool hasClaimedVideoGemBonus = true;
    public bool hasClaimedFbLikeBonus = true;

    public static string facebookToken;
    public static string facebookUserName;
    public static string gsUserID;
    public bool isSocial = false;
    public long TotalScore;

    public MInt MissionMultiplayer;
    public MInt DailyBonusMultipler;
    
    public override void Awake() {
        GlobalMessenger.Initialize();

        SCENE_TO_LOAD = ThemeScene.Night;

        base.Awake();
        Application.targetFrameRate = ConstData.TARGET_FRAMERATE;
        
        TotalScore = 0;
        currencies = new CurrencyManager();
        MissionMultiplayer.Reset(0);
        DailyBonusMultipler.Reset(0);

        // The object, and with it the messenger initialized above, stays alive across scene loads.
        DontDestroyOnLoad(gameObject);
    }

    public Sprite GetIcon(string id) {
        // SingleOrDefault throws if two icons share an id. A missing id logs an error and falls
        // back to the default skin icon, which must exist because icon.icon is read without a null
        // check.
        var icon = icons.SingleOrDefault(o => o.id == id);

        if(icon == null) {
            Debug.LogError("Cant find the icon " + id);
            icon = icons.SingleOrDefault(o => o.id == ConstData._DEFAULT_SKIN_ID);
        }
        return icon.icon;
    }

    public Sprite GetFlag(string isoCode) {
        // Flags are matched on the sprite's name, so the sprites must be named by their ISO code.
        // Returns null when no sprite matches.
        var flag = flags.SingleOrDefault(o => o.name == isoCode);
        return flag;
    }

    public void SetSocialGoals(List<LeaderboardEntry> socialEntries) {
        socialGoals.Clear();

        foreach(var sEntry in socialEntries) {
            socialGoals.Add(new SocialGoal(sEntry.externalIds.FB, sEntry._SCORE));
        }
        // This is one less than the number of entries, so three entries report 2 to the
        // achievements.
        int goalCount = socialGoals.Count - 1;
        MSingleton<AchievementManager>.Instance.UpdateAchievement(AchievementType.Ach_PlayWithFriends, Mathf.Clamp(goalCount, 0, goalCount), true);
        MSingleton<AchievementManager>.Instance.UpdateAchievement(AchievementType.Ach_PlayWithFriends_B, Mathf.Clamp(goalCount, 0, goalCount), true);
    }

    public List<SocialGoal> GetGoals() {
        var goalsToShow = new List<SocialGoal>();

        // When isSocial is set and goals exist, every branch returns socialGoals itself rather
        // than a copy, so a caller that changes the list changes the stored goals. In all other
        // cases a new empty list is returned.
        if(isSocial) {
            if(socialGoals.Count == 0) {
                //nothing
            }
            else if(socialGoals.Count < 5) {
                goalsToShow = socialGoals;
            }
            else {
                goalsToShow = socialGoals;
            }
        }

        return goalsToShow;
    }

    public MysteryBoxReward GetRandomReward() {
        // Range with int bounds excludes the max, so randomValue runs from 0 to 99. The thresholds
        // are cumulative: with MB_REWARD_S 50 and MB_REWARD_M 30, values 0 to 50 pick group 0, 51
        // to 80 pick group 1, and 81 to 99 pick group 2.
        var randomValue = UnityEngine.Random.Range(0, 100);

        var treshholdS = RemoteData.MB_REWARD_S;
        var treshholdM = treshholdS + RemoteData.MB_REWARD_M;

        List<MysteryBoxReward> posibleRewards = new List<MysteryBoxReward>();
        if(randomValue <= treshholdS) {
            posibleRewards = availableRewards.Where(o => o.groupTag == 0).ToList();
        }
        else if(randomValue <= treshholdM) {
            posibleRewards = availableRewards.Where(o => o.groupTag == 1).ToList();
        }
        else {
            posibleRewards = availableRewards.Where(o => o.groupTag == 2).ToList();
        }

        // If the chosen group has no rewards, any available reward is picked instead.
        // availableRewards must not be empty at this point.
        if(posibleRewards == null || posibleRewards.Count == 0) {
            return availableRewards[UnityEngine.Random.Range(0, availableRewards.Count)];
        }

        return posibleRewards[UnityEngine.Random.Range(0, posibleRewards.Count)];
    }

    public void GetUserProfilePicture(string fbID, Action<string, Texture2D> callback) {
        // An empty ID returns the default avatar.
        if(string.IsNullOrEmpty(fbID)) {
            if(callback != null) {
                callback(null, defaultProfileAvatar);
            }
            Debug.LogError("null id");
            return;
        }

        var avatar = _profilePictures.SingleOrDefault(o => o.fbID == fbID);

        if(avatar != null) {
            if(callback != null) {
                callback(fbID, avatar.picture);
            }
            return;
        }

        else {
            // Without an initialized Facebook SDK, the default avatar is returned and nothing is
            // cached.
            if(!FB.IsInitialized) {
                if(callback != null) {
                    callback(fbID, defaultProfileAvatar);
                }
                return;
            }

            // Adding AddProfilePicture to the caller's delegate means one fetch both answers the
            // caller and stores the picture. With a null callback, only the cache is updated.
            callback += AddProfilePicture;
            MSingleton<FBProxy>.Instance.GetUserProfilePicture(fbID, callback);
        }
    }

    public void AddProfilePicture(string fbID, Texture2D picture) {
        var avatar = _profilePictures.SingleOrDefault(o => o.fbID == fbID);
        // If a picture is already cached for this id, it is kept and the new one is dropped.
        if(avatar == null) {
            _profilePictures.Add(new ProfilePictureData(fbID, picture));
        }
    }

    public void SetTotalScore(long totalScore) {
        TotalScore = totalScore;
        GlobalMessenger.OnTotalScoreUpdated();
    }

    public bool PushNewScoreLocally(long sesionScore) {
        // Only a strictly higher session score replaces the total and raises the update event. The
        // return value tells whether that happened.
        if(TotalScore < sesionScore) {
            SetTotalScore(sesionScore);
            return true;
        }
        return false;
    }

    public void UpdateMissionMultiplayers(int missionMultiplayer) {
        MissionMultiplayer.Value = missionMultiplayer;
        GlobalMessenger.OnScoreMultiplayersChanged();
    }

    public void UpdateDailyBonusData(int daysInRow, bool dailyToClaim, System.TimeSpan timeToNextBonus) {
        hasDailyBonusToClaim = dailyToClaim;

        var dailyMultipler = 1;
        // Days 1 to 5 map to the same number. Any other value, including 0, negative values and 6
        // or more, gives 6.
        switch(daysInRow) {
            case 1:
                dailyMultipler = 1;
                break;
            case 2:
                dailyMultipler = 2;
                break;
            case 3:
                dailyMultipler = 3;
                break;
            case 4:
                dailyMultipler = 4;
                break;
            case 5:
                dailyMultipler = 5;
                break;
            default:
                dailyMultipler = 6;
                break;
        }

        DailyBonusMultipler.Value = dailyMultipler;
        GlobalMessenger.OnScoreMultiplayersChanged();
        MSingleton<DailyBonusCounter>.Instance.UpdateDailyBonusCounter(timeToNextBonus);
    }

    public int GetCurrentMultiplayer() {
        // Adds the mission and daily multipliers, plus 2 for each scoreX2Miltipler ability that
        // SkinManager returns. For example, mission 3, daily 2 and one such ability give 7.
        var totalMultipler = MissionMultiplayer.Value + DailyBonusMultipler.Value;

        var abilities = MSingleton<SkinManager>.Instance.GetCurrentAbilities();

        foreach(var ability in abilities) {
            if(ability == SkinAbility.scoreX2Miltipler) {
                totalMultipler += 2;
            }
        }

        return totalMultipler;
    }

    /// <summary>
    /// Resets score, currencies, multipliers, inventories and rewards, but raises no messenger
    /// events. Social goals, icons and cached pictures are left as they are.
    /// </summary>
    public void ResetAllData() {
        TotalScore = 0;
        currencies.Reset();
        MissionMultiplayer.Reset(0);
        DailyBonusMultipler.Reset(0);
        shopInventoy = new ShopInventory();
        playerInventory = new PlayerInventory();
        availableRewards = new List<MysteryBoxReward>();
    }

    void OnDestroy() {
        // This pairs with GlobalMessenger.Initialize in Awake.
        GlobalMessenger.Destroy();
    }
}

/// <summary>
/// Lookups use SingleOrDefault on id, so each id must appear only once in GameData.icons.
/// </summary>
[Serializable]
public class IconData {
    public string id;
    public Sprite icon;
}

/// <summary>
/// Each entry is created by AddProfilePicture for one Facebook id.
/// </summary>
[Serializable]
public class ProfilePictureData {
    public string fbID;
    public Texture2D picture;

    public ProfilePictureData(string fbID, Texture2D picture) {
        this.fbID = fbID;
        this.picture = picture;
    }
}

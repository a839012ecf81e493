/*
 * Holds fixed values for rewards, frame rate, UI timing, score weights, identifiers and balance
 * tables, which the rest of the game reads statically. The class derives from MonoBehaviour but
 * keeps no instance state.
 */
using System.Collections.Generic;
using UnityEngine;

public class ConstData : MonoBehaviour {

    #region REWARDS DATA
    public const int FRIEND_REWARD_RUNS = 40;

    #endregion

    #region APPLICATION SETTINGS
    public const int MINIMALIZE_TRIGGER_RESTART_TIME = 30;
    /// <summary>
    /// GameData.Awake applies this value to Application.targetFrameRate.
    /// </summary>
    public const int TARGET_FRAMERATE = 60;

    #endregion
    
    #region UI SETTINGS
    public const float LEADERBOARD_ALPHA_ANIMATION_TIME = .15f;

    #endregion

    #region REMOTE SETTINGS
    public const int SCORE_COIN = 1;
    public const int SCORE_DISTANCE = 1;
    public const int GS_INIT_TIMEOUT = 10;

    #endregion

    #region CODES
    /// <summary>
    /// UI_Panel_Zombies.UpdateButtons matches an item's extraCurrencyShortCode against each entry
    /// here, then uses the same code to read the owned amount and to look up the currency icon.
    /// </summary>
    public static string[] ADDITIONAL_CURRENCIES = new string[] {
        "_CUR_SKIN_16"
    };
    
    public const string OVERSPIN_PL_GROUP_URL = "https://www.facebook.com/groups/000000000000000/";
    public const string APPSTORE_URL = "https://itunes.apple.com/us/app/overspin/id0000000000?ls=1&mt=8";
    public const string PLAYSTORE_URL = "https://play.google.com/store/apps/details?id=com.examplestudio.Overspin";
    public const string PRIVACY_POLICY_URL = "https://studio.example/overspin/";
    public const string FB_LIKE_URL = "https://www.facebook.com/ExampleStudioOverspin/";
    public const string SUPPORT_URL = "https://studio.example/support/";
    public const string INSTAGRAM_URL = "https://www.instagram.com/examplestudio/";

    public const string GLOBAL_LEADERBOARD_CODE = "_GLOBAL_LEADERBOARD";
    public const string HALL_OF_FAME_LEADERBOARD_CODE = "_HALL_OF_FAME_LEADERBOARD";
    
    public const string IAP_BOOST_STARTER_PACK = "item_starter_pack";
    public const string IAP_BOOST_DOUBLE_COINS = "item_double_coins";
    
    public const string START_BOOST_ID = "_START_BOOST";
    public const string SCORE_BOOST_ID = "_SCORE_BOOST";
    public const string ENERGY_DRINK_ID = "_ENERGY_DRINK";
    public const string MAGNET_ID = "MAGNET";
    public const string X2SCORE_ID = "2XSORE";
    public const string JETPACK_ID = "JETPACK";
    public const string SPEED_BOOST_ID = "SPEED_BOOST";
    #endregion

    #region BALANCE
    public const int INITIAL_REVIVE_COST = 1;
    public const int MB_MAX_PER_SESSION = 1;

    /// <summary>
    /// These arrays are public static and not readonly, so any code can replace them or change
    /// their entries at run time.
    /// </summary>
    public static int[] ACHIEVEMENT_REWARDS = { 4, 8, 12 };
    /// <summary>
    /// This table and the next one each hold seven entries.
    /// </summary>
    public static float[] POWERUP_UPGRADE_DURATIONS = { 5.5f, 8.0f, 11.0f, 13.5f, 16.5f, 19.0f, 22.0f };
    public static int[] JET_PATTERNS_AMOUNT_PER_UPGRADE = { 3, 5, 7, 9, 11, 13, 15 };
    public const int MISSION_SKIP_BASE_COST = 4500;
    public const int MISSION_SKIP_COST_PER_MISSION = 500;

    #endregion

    #region SKINS
    /// <summary>
    /// GameData.GetIcon falls back to the icon with this id when a requested id is missing, so the
    /// icon list must contain it.
    /// </summary>
    public const string _DEFAULT_SKIN_ID = "_DEFAULT";
    #endregion

}

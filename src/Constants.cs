/*
 * Gathers the game's shared enums, which key sound effects, UI panels, popups, errors, powerups,
 * level pieces and skins, plus two interfaces: one that an ad network wrapper implements to report
 * and show rewarded videos and interstitials, and one for listeners of gameplay messages such as
 * starting a run, pausing, dying and reviving. Enums without explicit values number their members
 * from zero in declaration order.
 */
using UnityEngine;

public enum Sfx_MainMusic{
	/// <summary>
	/// No member has value 0, so default(Sfx_MainMusic) matches none.
	/// </summary>
	Menu = 1, 
}

public enum Sfx_Single{
	Tap = 0,
	Shoot = 1,
	Aplause = 2,
	HitGlass = 3,
	GetHit = 4,
	Explosion = 5,
	CollectPowerup = 6,
	ActivateShield_A = 7,
	Tornado = 8,
	PurchaseComplete = 9,
	ActivatePowerup = 10,
	WindLoop = 11,
	JetLoop = 12,
	ScoreLoop = 13,
	PauseCounter = 14,
	MagicDust = 15,
	MysteryBoxPrize = 16,
	/// <summary>
	/// Unnumbered, so mb_A takes 17 and mb_B takes 18 after MysteryBoxPrize = 16, which leaves
	/// TapGlass = 19 without a clash.
	/// </summary>
	mb_A,
	mb_B,
	TapGlass = 19,
	TutorialStepDone = 20,
	RunLoop = 21,
    TapOnEnter = 22,
	StartGame = 23,
	SmallExplosion = 24,
}

public enum Sfx_Sequence{
	carHorn = 0,
}

public enum E_SfxRandomType{
	PopupShowHide,
}

/// <summary>
/// The values skip 3 and 4, so casting either number gives a value with no name.
/// </summary>
public enum EnviroThemeType{
	InitGame = 0,
	InGame = 1,
	SpeedBoost = 2,
	Jetpack = 5,
	OnKilled = 6
}

public enum ThemeScene{
	/// <summary>
	/// The value is the theme scene's build index.
	/// </summary>
	Night = 3,
}

/// <summary>
/// Implicit values run from MainMenu = 0 to Zombies = 5.
/// </summary>
public enum UIGamePlayPanel{
	MainMenu,
	InGame,
	Pause,
	Empty,
	ResultScreen,
	Zombies,
}

public enum PopupType{
	Error,
	SetName,
	Update,
	DailyBonus,
	MysteryBox,
	FacebookConnect,
	RateUs,
	Revive,
	Msg_NewHighscore,
}

public enum ErrorCode{
	E01 = 1,
	E02 = 2,
	E03 = 3,
	E04 = 4,
	E05 = 5,
	E06 = 6,
	E07 = 7,
	E08 = 8,
	E09 = 9,
	E10 = 10,
	E11 = 11,
	E12 = 12,
	E13 = 13,
	E14 = 14,
	E16 = 16,
}

/// <summary>
/// The names are the server's bonus IDs (sent as text).
/// </summary>
public enum BonusCode{
	VIDEO_GEM,
	FB_LIKE,
}

public enum MissionType{
	SpendCoins,
}

public enum PowerupType{
	Jet,
	StartBoost,
	SpeedBoost,
}

public enum ShakeType{
	GetHit,
}

public enum InteractiveObjectType{
	Coin,
	Obstacle,
	EnviroObject,
}

/// <summary>
/// Has no members, so every value of this type, including its default of zero, is unnamed.
/// </summary>
public enum CollectableItemType{
}

public enum InteractiveBlockType{
	Nothing,
	ObstaclesEasy,
	ObstacleMedium,
	ObstacleHard,
	Coins,
	Powerup,
	JetPack,
	Tutorial,
	UniqueItem,
}

public enum PlaceHolderType{
	Coin,
	Collectable_Item,
	UniqueItem,
	Pattern_1x1,
	Rocket,
	Pattern_1x2,
	Pattern_1x2_Dynamic,
}

public enum EnviroWorldType{
	Town,
	Village,
}

public enum QualityProfile{
	High,
	Medium,
}

public enum AchievementType{
	Ach_PlayWithFriends,
	Ach_PlayWithFriends_B,
}

public enum SkinAbility{
	/// <summary>
	/// The default, so a skin without an ability adds no multiplier.
	/// </summary>
	None,
	scoreX2Miltipler,
}

public enum SkinStatus{
	CanBePurchased,
	CanBeSelected,
	Selected,
	NoActionAvailable,
}

public enum AdsProvider
{
    Chartboost = 0,
    UnityAds = 1,
}
/// <summary>
/// Each Has method lets a caller check availability before the matching Show call, which reports
/// back through a bool callback.
/// </summary>
public interface IAdProvider
{
    AdsProvider Provider();
    bool HasRewardedVdo();
    void ShowRewardedVideo(System.Action<bool> callback);
    bool HasInterstitial();
    void ShowInterstitial(System.Action<bool> callback);
}

/// <summary>
/// Gameplay Events Messages
/// </summary>
public interface IGameEventListner
{
	void OnResetAndLoadMainScreen(MsgResetAndLoadMainScreen data);
	void OnStartRun(MsgStartRun data);
	void OnPauseGame(MsgPauseGame data);
    void OnPlayerKilled(MsgOnPlayerKilled data);
	void OnRevive(MsgRevive data);
}

using UnityEngine;

public enum E_Ambient{
	/// <summary>
	/// No member has value 0, so default(E_Ambient) matches none.
	/// </summary>
	GameMusic = 1, 
}

public enum E_SFX_Single{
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
	/// These two take the implicit values 17 and 18.
	/// </summary>
	mb_A,
	mb_B,
	TapGlass = 19,
	TutorialStepDone = 20,
	RunLoop = 21,
    TapOnEnter = 22,
}

public enum E_SFX_Seqence{
	carHorn = 0,
}

public enum E_SfxRandomType{
	PopupShowHide,
}

public enum EnviroThemeType{
	InitGame = 0,
	InGame = 1,
	SpeedBoost = 2,
	/// <summary>
	/// No members use 3 or 4.
	/// </summary>
	Jetpack = 5,
	OnKilled = 6
}

public enum AdsProvider
{
    Chartboost = 0,
    UnityAds = 1,
}
/// <summary>
/// Each Show method reports its outcome through the bool callback.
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

/*
 * Drives this scene's game flow through GlobalMessenger events, the world animator flag and the
 * time scale, moving play between main screen, run, pause, death, revive and results. Each return
 * to the main screen runs follow-ups in priority order: next video, a one-off connect popup, the
 * stored rate-us counter, a delayed unique skin unlock, then from the second game on an
 * interstitial or a rating request.
 */
using CallaFen;
using System;
using PribeNex;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Main controller class of all gameplay manager.
/// Handles the game flow.
/// </summary>
public class GamePlayManager : MonoBehaviour {
    private bool _showConnectToFbPopup;
    private bool _connectToFbPopupShowed;
    private int _localSesion_playedGames;

    private void Awake() {
        GlobalMessenger.OnResetAndLoadMainScreen += OnResetAndLoadMainScreen;
        GlobalMessenger.OnStartRun += OnStartRun;
    }

    private void Start() {
        // The animator flag is true on the main screen, pause, death and results, and false in
        // StartGame, ResumeGame and Revive.
        Fasade.Instance.fxController.UpdateWorldAnimator(true);

        MSingleton<FadeScreenController>.Instance.FadeOut(null, true);

        // Raises OnResetAndLoadMainScreen, so this class's own handler already runs here and,
        // outside simulator mode, the played-games count is 1 before any run.
        LoadMainScreen();

        if(MSingleton<GameData>.Instance.hasDailyBonusToClaim) {
            MSingleton<PopupManager>.Instance.CreatePopup<DailyBonusPopupData>(PopupType.DailyBonus, new DailyBonusPopupData());
        }

        LoadThemeScene(GameData.SCENE_TO_LOAD);

        MSingleton<ChangeLogController>.Instance.CheckChangeLog();
    }

    public void LoadThemeScene(ThemeScene theme) {
        SceneManager.LoadScene((int)theme, LoadSceneMode.Additive);
    }

    public void LoadMainScreen()
    {
        Time.timeScale = 1.0f;
        GlobalMessenger.OnResetAndLoadMainScreen();
    }

    public void StartGame() {
        MSingleton<SoundManager>.Instance.PlaySingleSfx(Sfx_Single.Shoot);
        MSingleton<SoundManager>.Instance.PlaySingleSfx(Sfx_Single.StartGame);
        GlobalMessenger.OnStartRun();
        Fasade.Instance.fxController.UpdateWorldAnimator(false);
    }

    public void PauseGame()
    {
        Fasade.Instance.fxController.UpdateWorldAnimator(true);
        // Zero time scale halts scaled time, physics and Invoke timers such as the world switch
        // until ResumeGame sets it back to 1.
        Time.timeScale = 0.0f;
        GlobalMessenger.OnPauseGame(true);
    }

    public void ResumeGame()
    {
        Fasade.Instance.fxController.UpdateWorldAnimator(false);
        Time.timeScale = 1.0f;
        GlobalMessenger.OnPauseGame(false);
    }

    public void OnPlayerKilled(int playerID) {
        Fasade.Instance.fxController.UpdateWorldAnimator(true);
        GlobalMessenger.OnPlayerKilled(playerID);
    }

    public void OnKilledAnimationDone() {

        if (Balancer.SIMULATOR)
        {
            Fasade.Instance.gamePlayManager.LoadMainScreen();
        }
        else
            Fasade.Instance.uiManager.ShowRevivePopup();
    }

    public void Revive() {
        Fasade.Instance.fxController.UpdateWorldAnimator(false);
        GlobalMessenger.OnRevive();
    }

    public void OnReviveCanceled() {
        Fasade.Instance.fxController.UpdateWorldAnimator(true);
        LoadResultScreen();
    }

    private void LoadResultScreen() {
        Fasade.Instance.fxController.UpdateWorldAnimator(true);
        // The mystery box popup is handed LoadResultScreen as its callback, so when it calls back
        // the availability check runs again.
        if (Fasade.Instance.sesionStats.IsMysteryBoxAvailable()) {
            //show mystery box
            MSingleton<PopupManager>.Instance.CreatePopup<MysteryBoxPopupPopupData>(PopupType.MysteryBox, new MysteryBoxPopupPopupData(LoadResultScreen));
        } else {
            MSingleton<Fasade>.Instance.uiManager.SwitchPanel(UIGamePlayPanel.ResultScreen);
        }
    }

    public void ReloadGame() {
        GsController.DisconnectFromServer();

        Destroy(MSingleton<GameData>.Instance.gameObject);
        Destroy(MSingleton<SoundManager>.Instance.gameObject);

        GC.Collect();

        UnityEngine.SceneManagement.SceneManager.LoadScene(0);
        Time.timeScale = 1.0f;
    }

    /// <summary>
    /// This function will be called if the player was asked to connect to fb and choses to connect
    /// </summary>
    /// <param name="success">If user connection to facebook was successful</param>
    private void OnConnectedToFacebookInGame(bool success) {
        if(success) {
        }
    }

    private void OnResetAndLoadMainScreen() {

        VideoAddManager.Instance.ShowNextVideo();

        // Simulator runs stop after the video step: no game count, popups, counter or ads.
        if(Balancer.SIMULATOR)
            return;

        _localSesion_playedGames++;

        // if its para and need to show connect to fb popup 
        if (_showConnectToFbPopup && !MSingleton<GameData>.Instance.isSocial) {
            MSingleton<PopupManager>.Instance.CreatePopup<FacebookConnectPopupData>(PopupType.FacebookConnect, new FacebookConnectPopupData(OnConnectedToFacebookInGame));
            _connectToFbPopupShowed = true;
            _showConnectToFbPopup = false;
        }

        //Rate us
        int rateUsCount = PlayerPrefs.GetInt("rateUsCounter", 0);
        if (rateUsCount != -1)
        {
            rateUsCount++;
            PlayerPrefs.SetInt("rateUsCounter", rateUsCount);
        }

        // A successful delayed skin unlock ends the chain, so no ad or rating request follows on
        // that return.
        if (MSingleton<SkinManager>.Instance.TryToUnlockUniqueSkinDelayed())
        {
            return;
        }
        
        //first game we dont show add
        if (_localSesion_playedGames > 1)
        {
            if (MSingleton<AdsManager>.Instance.TryToShowInterstitial(string.Empty)) return;

            // With the default threshold of 25 from RemoteData, the request first comes when the
            // stored count reaches 26.
            if (rateUsCount != -1 && rateUsCount > RemoteData.RATE_US_POPUP_RUN_COUNT)
            {
                // Android opens the RateUs popup and leaves the counter as is here; other
                // platforms call IosRate once and store -1.
                if (Application.platform == RuntimePlatform.Android)
                {
                    MSingleton<PopupManager>.Instance.CreatePopup<RateUsPopupData>(PopupType.RateUs, new RateUsPopupData());
                }
                else
                {
                    IosRate.RateRequest();
                    PlayerPrefs.SetInt("rateUsCounter", -1);
                }
            }
        }
    }

    private void OnStartRun() {
        if(!_connectToFbPopupShowed && !MSingleton<GameData>.Instance.isSocial) {
            _showConnectToFbPopup = true;
        }
    }

    private void OnDestroy()
    {
        GlobalMessenger.OnResetAndLoadMainScreen -= OnResetAndLoadMainScreen;
        GlobalMessenger.OnStartRun -= OnStartRun;
    }
}

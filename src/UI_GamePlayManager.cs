/*
 * Switches the gameplay UI panels in response to GlobalMessenger events and forwards pause and
 * revive button actions to the gameplay manager reached through Fasade. Handlers are attached in
 * Awake and detached in OnDestroy, so the static messenger keeps no handlers of a destroyed
 * manager. A player death or the revive popup switches to the Empty panel, while starting a run,
 * reviving or resuming returns to InGame.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MUI;
using UnityEngine;

public class UI_GamePlayManager : MController<UIGamePlayPanel> {

	public List<GameObject> hidedDuringTutorial = new List<GameObject>();

	public override void Awake() {

		base.Awake();

		GlobalMessenger.OnTutorialStarted += OnTutorialStarted;
		GlobalMessenger.OnTutorialDone += OnTutorialDone;
		GlobalMessenger.OnResetAndLoadMainScreen += OnResetAndLoadMainScreen;
		GlobalMessenger.OnStartRun += OnStartRun;
		GlobalMessenger.OnPauseGame += OnPauseGame;
		GlobalMessenger.OnPlayerKilled += OnPlayerKilled;
		GlobalMessenger.OnRevive += OnRevive;
	}

	void OnTutorialStarted() {
		// The objects listed here are hidden when a tutorial starts and shown again when it ends.
		hidedDuringTutorial.ForEach(o => o.SetActive(false));
	}

	void OnTutorialDone() {
		hidedDuringTutorial.ForEach(o => o.SetActive(true));
	}

	public override void SwitchPanel(UIGamePlayPanel panelToOpen) {
		base.SwitchPanel(panelToOpen);
	}

	public T GetPanel<T>(UIGamePlayPanel type) where T : MView<UIGamePlayPanel> {
		// Returns null when no panel has this type. The cast throws if the panel found is not a T,
		// and SingleOrDefault throws if two panels share the type.
		var view = panels.SingleOrDefault(o => o.Type == type);
		return (T)view;
	}

	void OnResetAndLoadMainScreen() {
		SwitchPanel(UIGamePlayPanel.MainMenu);
	}

	void OnStartRun() {
		SwitchPanel(UIGamePlayPanel.InGame);
	}

	void OnPauseGame(bool isPaused) {
		SwitchPanel(isPaused ? UIGamePlayPanel.Pause : UIGamePlayPanel.InGame);
	}

	void OnPlayerKilled(int playerID) {
		SwitchPanel(UIGamePlayPanel.Empty);
	}

	void OnRevive() {
		SwitchPanel(UIGamePlayPanel.InGame);
	}

	public void ResumePausedGame() {
	    SwitchPanel(UIGamePlayPanel.InGame);
		MSingleton<Fasade>.Instance.gamePlayManager.ResumeGame();
	}

	public void CancelPausedGame() {
		MSingleton<Fasade>.Instance.gamePlayManager.LoadMainScreen();
	}

	public void ShowRevivePopup() {
		SwitchPanel(UIGamePlayPanel.Empty);

		// The revive price and the revive count are read from the session stats when the popup is
		// built.
		var data = new RevivePopupData() {
			onRevive = OnBtnRevive,
			onCacnel = OnBtnCancelRevive,
			tokenPrice = MSingleton<Fasade>.Instance.sesionStats.GetCurrentReviveCost(),
			numberOfReviwes = MSingleton<Fasade>.Instance.sesionStats.GetNumberOfReviwesInCurrentSession()
		};

		MSingleton<PopupManager>.Instance.CreatePopup<RevivePopupData>(PopupType.Revive, data);
	}

	public void OnBtnRevive() {
        MSingleton<Fasade>.Instance.gamePlayManager.Revive();
	}

	public void OnBtnCancelRevive() {
		MSingleton<Fasade>.Instance.gamePlayManager.OnReviveCanceled();
	}

	void OnDestroy() {

		GlobalMessenger.OnTutorialStarted -= OnTutorialStarted;
		GlobalMessenger.OnTutorialDone -= OnTutorialDone;
		GlobalMessenger.OnResetAndLoadMainScreen -= OnResetAndLoadMainScreen;
		GlobalMessenger.OnStartRun -= OnStartRun;
		GlobalMessenger.OnPauseGame -= OnPauseGame;
		GlobalMessenger.OnPlayerKilled -= OnPlayerKilled;
		GlobalMessenger.OnRevive -= OnRevive;
	}
}

/*
 * Gives scene-wide access, through MSingleton<Fasade>.Instance, to the gameplay managers, UI
 * manager, session stats and sky material.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class Fasade : MSingleton<Fasade> {

	public GamePlayManager gamePlayManager;
    public PlayerController playerController;
    public FxController fxController;
    public ProgressionManager progressionManager;
    public PowerupManager powerupManager;
    public InteractiveManager interactiveManager;
    public UI_GamePlayManager uiManager;
    public SesionStats sesionStats;
    public Material sky;
}

using MUI;

/// <summary>
/// The panel shown during a run; its pause button (or CollisionPauseBtn) pauses the game.
/// </summary>
public class UI_Panel_InGame : MView<UIGamePlayPanel>
{
    public override UIGamePlayPanel Type
    {
        get { return UIGamePlayPanel.InGame; }
    }

    public void OnButtonPause()
    {
        MSingleton<Fasade>.Instance.gamePlayManager.PauseGame();
    }
}

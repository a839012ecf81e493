using MUI;
using UnityEngine.UI;

/// <summary>
/// The run's result: scores the run, keeps a new best and sends the session result to the server.
/// </summary>
public class UI_Panel_Result : MView<UIGamePlayPanel>
{
    public Text scoreLabel;
    public Text bestLabel;

    public override UIGamePlayPanel Type
    {
        get { return UIGamePlayPanel.ResultScreen; }
    }

    public override void Show()
    {
        base.Show();

        var stats = MSingleton<Fasade>.Instance.sesionStats;
        var gameData = MSingleton<GameData>.Instance;
        int multiplier = gameData.GetCurrentMultiplayer();
        long score = (long)(stats.Distance * ConstData.SCORE_DISTANCE + stats.Coins * ConstData.SCORE_COIN) * multiplier;

        scoreLabel.text = string.Format(Language.Get("__SCORE"), score);
        bestLabel.text = gameData.PushNewScoreLocally(score) ? Language.Get("__NEW_BEST") : string.Format(Language.Get("__BEST"), gameData.TotalScore);

        GsController.OnSessionDone(stats.Coins, score, stats.Distance, stats.Seconds, multiplier);
    }
}

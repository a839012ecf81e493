using UnityEngine.UI;

/// <summary>
/// Shows the daily bonus multiplier earned by playing on consecutive days.
/// </summary>
public class DailyBonusPopup : BasePopup
{
    public Text titleLabel;
    public Text multiplierLabel;

    public override void Init<T>(T initData, PopupManager popupManager)
    {
        base.Init(initData, popupManager);

        titleLabel.text = Language.Get("__DAILY_BONUS_TITLE");
        multiplierLabel.text = "x" + MSingleton<GameData>.Instance.DailyBonusMultipler.Value;
    }
}

public class DailyBonusPopupData
{
}

using System;
using UnityEngine.UI;

/// <summary>
/// Opens a mystery box: draws a reward, reports it to the server and shows it. Closing hands on
/// to onDone.
/// </summary>
public class MysteryBoxPopup : BasePopup
{
    public Text titleLabel;
    public Text rewardLabel;

    MysteryBoxPopupPopupData _data;
    MysteryBoxReward _reward;

    public override void Init<T>(T initData, PopupManager popupManager)
    {
        base.Init(initData, popupManager);

        _data = initData as MysteryBoxPopupPopupData;
        _reward = null;
        titleLabel.text = Language.Get("__MYSTERY_BOX_TITLE");
        rewardLabel.text = string.Empty;
    }

    /// <summary>
    /// A box opens once; further clicks do nothing.
    /// </summary>
    public void OnButtonOpen()
    {
        if (_reward != null)
        {
            return;
        }

        _reward = MSingleton<GameData>.Instance.GetRandomReward();
        GsController.ConsumeMysteryBoxReward(_reward, 0);
        rewardLabel.text = string.Format("{0} x{1}", Language.Get(_reward.price_code), _reward.amount);
    }

    public void OnButtonClose()
    {
        HidePopup(_data.onDone);
    }
}

public class MysteryBoxPopupPopupData
{
    public Action onDone;

    public MysteryBoxPopupPopupData(Action onDone)
    {
        this.onDone = onDone;
    }
}

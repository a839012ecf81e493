using System;
using UnityEngine.UI;

/// <summary>
/// Offers a revive for tokenPrice tokens. The tokens are spent on the server first; the revive
/// happens only once it confirms.
/// </summary>
public class RevivePopup : BasePopup
{
    public Text priceLabel;
    public Text revivesLabel;

    RevivePopupData _data;

    public override void Init<T>(T initData, PopupManager popupManager)
    {
        base.Init(initData, popupManager);

        _data = initData as RevivePopupData;
        priceLabel.text = _data.tokenPrice.ToString();
        revivesLabel.text = string.Format(Language.Get("__REVIVES_USED"), _data.numberOfReviwes);
    }

    /// <summary>
    /// Without enough tokens a tooltip shows and the popup stays open.
    /// </summary>
    public void OnButtonRevive()
    {
        if (MSingleton<GameData>.Instance.currencies.Tokens < _data.tokenPrice)
        {
            _popupManager.CreateTooltip(Language.Get("__NO_MONEY_GEM"));
            return;
        }

        GsController.ConsumeCurrency(_data.tokenPrice, 0, ok => {
            if (ok)
            {
                HidePopup(_data.onRevive);
            }
        });
    }

    public void OnButtonCancel()
    {
        HidePopup(_data.onCacnel);
    }
}

public class RevivePopupData
{
    public Action onRevive;
    public Action onCacnel;
    public int tokenPrice;
    public int numberOfReviwes;
}

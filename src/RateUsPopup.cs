using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Asks for a store rating. Rating opens the store page and stops the prompt for good (the
/// rateUsCounter set to -1); "later" only closes it.
/// </summary>
public class RateUsPopup : BasePopup
{
    public Text messageLabel;

    public override void Init<T>(T initData, PopupManager popupManager)
    {
        base.Init(initData, popupManager);

        messageLabel.text = Language.Get("__RATE_US_MESSAGE");
    }

    public void OnButtonRate()
    {
        Application.OpenURL(ConstData.PLAYSTORE_URL);
        PlayerPrefs.SetInt("rateUsCounter", -1);
        HidePopup(null);
    }

    public void OnButtonLater()
    {
        HidePopup(null);
    }
}

public class RateUsPopupData
{
    public RateUsPopupData()
    {

    }
}

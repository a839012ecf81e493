using UnityEngine.UI;

/// <summary>
/// Shows the text of an error code (the language file keys it by the code's name).
/// </summary>
public class ErrorPopup : BasePopup
{
    public Text messageLabel;

    public override void Init<T>(T initData, PopupManager popupManager)
    {
        base.Init(initData, popupManager);

        var data = initData as ErrorPopupData;
        messageLabel.text = Language.Get(data.errorCode.ToString());
    }
}

public class ErrorPopupData
{
    public ErrorCode errorCode;

    public ErrorPopupData(ErrorCode errorCode)
    {
        this.errorCode = errorCode;
    }
}

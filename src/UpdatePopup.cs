using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Tells the player this version is no longer supported. It has no close button: the update
/// button opens the store page.
/// </summary>
public class UpdatePopup : BasePopup
{
    public Text messageLabel;

    UpdatePopupData _data;

    public override void Init<T>(T initData, PopupManager popupManager)
    {
        base.Init(initData, popupManager);

        _data = initData as UpdatePopupData;
        messageLabel.text = Language.Get("__UPDATE_MESSAGE");
    }

    public void OnButtonUpdate()
    {
        Application.OpenURL(_data.url);
    }
}

public class UpdatePopupData
{
    public string url;

    public UpdatePopupData(string url)
    {
        this.url = url;
    }
}

/*
 * Logs in through FBProxy.LogIn. When the result arrives, the popup closes first and only then
 * passes the success flag to the onConnected held in FacebookConnectPopupData.
 */
using System;
using UnityEngine.UI;

/// <summary>
/// Offers a Facebook login; the callback gets whether it succeeded.
/// </summary>
public class FacebookConnectPopup : BasePopup
{
    public Text messageLabel;

    FacebookConnectPopupData _data;

    public override void Init<T>(T initData, PopupManager popupManager)
    {
        base.Init(initData, popupManager);

        _data = initData as FacebookConnectPopupData;
        messageLabel.text = Language.Get("__FB_CONNECT_MESSAGE");
    }

    public void OnButtonConnect()
    {
        // Needs Init to have run with FacebookConnectPopupData whose onConnected is set.
        MSingleton<FBProxy>.Instance.LogIn(success => HidePopup(() => _data.onConnected(success)));
    }
}

public class FacebookConnectPopupData
{
    public Action<bool> onConnected;

    public FacebookConnectPopupData(Action<bool> onConnected)
    {
        this.onConnected = onConnected;
    }
}

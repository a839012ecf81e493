using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows popups, tooltips and the waiting screen. The popup views are scene objects under this
/// manager, one per PopupType, kept inactive until shown.
/// </summary>
public class PopupManager : MSingleton<PopupManager>
{
    public List<BasePopup> popups = new List<BasePopup>();
    public UI_WaitingScreen waitingScreenPrefab;

    /// <summary>
    /// Shows the view of this type above the others and hands it the data. A view that is open
    /// already is set up again with the new data.
    /// </summary>
    public void CreatePopup<T>(PopupType type, T data)
    {
        var popup = popups.Find(o => o.popupType == type);
        popup.gameObject.SetActive(true);
        popup.transform.SetAsLastSibling();
        popup.Init(data, this);
    }

    public void CreateTooltip(string text)
    {
        MSingleton<TooltipManager>.Instance.Show(text);
    }

    /// <summary>
    /// Returns the action that closes the waiting screen. The screen has no label, so the text and
    /// the flag are not shown.
    /// </summary>
    public System.Action CreateWaitingPopup(string text, bool flag)
    {
        var screen = Instantiate(waitingScreenPrefab, transform);
        screen.gameObject.SetActive(true);
        return screen.Init();
    }
}

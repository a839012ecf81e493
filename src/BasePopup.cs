using System;
using UnityEngine;

/// <summary>
/// A popup view shown by PopupManager for its popupType. No animation runs here, so hiding closes
/// the popup at once.
/// </summary>
public class BasePopup : MonoBehaviour
{
    public PopupType popupType;

    protected PopupManager _popupManager;

    public virtual void Init<T>(T initData, PopupManager popupManager)
    {
        _popupManager = popupManager;
    }

    public void OnButtonClose()
    {
        HidePopup(null);
    }

    /// <summary>
    /// Closes the popup, then runs onHided (null allowed).
    /// </summary>
    public void HidePopup(Action onHided)
    {
        gameObject.SetActive(false);

        if (onHided != null)
        {
            onHided();
        }
    }
}

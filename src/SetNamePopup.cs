using System;
using UnityEngine.UI;

/// <summary>
/// Asks a new player for a name and hands it to the callback.
/// </summary>
public class SetNamePopup : BasePopup
{
    public Text titleLabel;
    public InputField nameInput;

    SetNamePopupData _data;

    public override void Init<T>(T initData, PopupManager popupManager)
    {
        base.Init(initData, popupManager);

        _data = initData as SetNamePopupData;
        titleLabel.text = Language.Get("__SET_NAME_TITLE");
        nameInput.text = string.Empty;
    }

    /// <summary>
    /// An empty name keeps the popup open.
    /// </summary>
    public void OnButtonConfirm()
    {
        var newName = nameInput.text;
        if (string.IsNullOrEmpty(newName))
        {
            return;
        }

        HidePopup(() => _data.onNameChosen(newName));
    }
}

public class SetNamePopupData
{
    public Action<string> onNameChosen;

    public SetNamePopupData(Action<string> onNameChosen)
    {
        this.onNameChosen = onNameChosen;
    }
}

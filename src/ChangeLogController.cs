using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows what is new once after the game was updated: when the version differs from the one
/// stored on the last start. A first install shows nothing.
/// </summary>
public class ChangeLogController : MSingleton<ChangeLogController>
{
    const string LAST_VERSION_KEY = "lastVersion";

    public GameObject changeLogWindow;
    public Text changeLogLabel;

    public void CheckChangeLog()
    {
        var lastVersion = PlayerPrefs.GetString(LAST_VERSION_KEY, string.Empty);
        PlayerPrefs.SetString(LAST_VERSION_KEY, Application.version);

        if (lastVersion != string.Empty && lastVersion != Application.version)
        {
            changeLogLabel.text = Language.Get("__CHANGE_LOG");
            changeLogWindow.SetActive(true);
        }
    }

    public void OnButtonClose()
    {
        changeLogWindow.SetActive(false);
    }
}

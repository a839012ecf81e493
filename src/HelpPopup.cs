/*
 * Popup that pages through the game tips one at a time, showing the current tip and its position.
 * The tips list must hold at least one entry, because Refresh reads the entry at _currentID.
 */
using UnityEngine;
using UnityEngine.UI;

public class HelpPopup : BasePopup
{
    public Text tipLabel;
    public Text counterLabel;

    int _currentID;
    int _maxID;

    public override void Init<T>(T initData, PopupManager popupManager)
    {
        base.Init(initData, popupManager);

        _maxID = MSingleton<GameData>.Instance.gameTips.Count;
        Refresh();
    }

    public void OnButtonClose()
    {
        HidePopup(null);
    }

    public void OnButtonNext()
    {
        // Wraps after the last tip. Example with 3 tips: the ID goes 0, 1, 2, 0, and the counter
        // shows 1/3, 2/3, 3/3, 1/3.
        _currentID += 1;
        if (_currentID == _maxID)
        {
            _currentID = 0;
        }

        Refresh();
    }

    private void Refresh()
    {
        tipLabel.text = MSingleton<GameData>.Instance.gameTips[_currentID].tip;
        counterLabel.text = string.Format("{0}/{1}", (_currentID + 1), _maxID);
    }
}

public class HelpPopupData
{
    public HelpPopupData()
    {

    }
}

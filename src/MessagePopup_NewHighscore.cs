/*
 * Init casts the popup data and fills each label by formatting a language text with one of its
 * numbers.
 */
using UnityEngine.UI;

/// <summary>
/// Tells the player their new global rank and how many places they climbed.
/// </summary>
public class MessagePopup_NewHighscore : BasePopup
{
    public Text rankLabel;
    public Text addedPointsLabel;

    public override void Init<T>(T initData, PopupManager popupManager)
    {
        base.Init(initData, popupManager);

        // Data of any other type becomes null here, so callers must pass this class.
        var data = initData as MessagePopup_NewHighscoreData;
        // The text's {0} takes the number; a missing key is formatted as the key itself.
        rankLabel.text = string.Format(Language.Get("__NEW_RANK"), data.rank);
        addedPointsLabel.text = string.Format(Language.Get("__RANK_UP"), data.addedPoints);
    }
}

public class MessagePopup_NewHighscoreData
{
    public int rank;
    public int addedPoints;

    public MessagePopup_NewHighscoreData(int rank, int addedPoints)
    {
        this.rank = rank;
        this.addedPoints = addedPoints;
    }
}

using UnityEngine;

/// <summary>
/// The bar above the menus: its background and which of its parts show.
/// </summary>
public class UiTopBar : MSingleton<UiTopBar>
{
    public GameObject background;
    public GameObject coins;
    public GameObject tokens;
    public GameObject totalScore;
    public GameObject multiplier;
    public GameObject settingsButton;

    public void SetUiBackground(bool visible)
    {
        background.SetActive(visible);
    }

    public void SetVisible(bool showCoins, bool showTokens, bool showTotalScore, bool showMultiplier, bool showSettings)
    {
        coins.SetActive(showCoins);
        tokens.SetActive(showTokens);
        totalScore.SetActive(showTotalScore);
        multiplier.SetActive(showMultiplier);
        settingsButton.SetActive(showSettings);
    }
}

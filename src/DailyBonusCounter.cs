using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Counts down the time left to the next daily bonus (hh:mm:ss), stopping at zero.
/// </summary>
public class DailyBonusCounter : MSingleton<DailyBonusCounter>
{
    public Text counterLabel;

    double _secondsLeft;

    public void UpdateDailyBonusCounter(TimeSpan timeLeft)
    {
        _secondsLeft = timeLeft.TotalSeconds;
        Refresh();
    }

    void Update()
    {
        if (_secondsLeft > 0)
        {
            _secondsLeft = Math.Max(0, _secondsLeft - Time.unscaledDeltaTime);
            Refresh();
        }
    }

    void Refresh()
    {
        counterLabel.text = TimeSpan.FromSeconds(Math.Ceiling(_secondsLeft)).ToString(@"hh\:mm\:ss");
    }
}

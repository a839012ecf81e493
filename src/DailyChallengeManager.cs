using UnityEngine;

/// <summary>
/// Holds the daily mission word the server sends with the daily bonus data.
/// </summary>
public class DailyChallengeManager : MSingleton<DailyChallengeManager>
{
    public string dailyMissionWord;

    public void SetDailyMissionWord(string word)
    {
        dailyMissionWord = word;
    }
}

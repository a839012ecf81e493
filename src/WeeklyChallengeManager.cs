using UnityEngine;

/// <summary>
/// Holds the current weekly challenge; null when the server has none.
/// </summary>
public class WeeklyChallengeManager : MSingleton<WeeklyChallengeManager>
{
    public WeeklyChallengeData currentChallengeData;

    public void SetCurrentChallengeData(WeeklyChallengeData challengeData)
    {
        currentChallengeData = challengeData;
    }
}

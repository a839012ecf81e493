using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Keeps the achievements the server sends: each one's goals and the player's progress on them.
/// Reaching goals[level] pays ConstData.ACHIEVEMENT_REWARDS[level] through the server and raises the
/// level; every change of progress is saved to the server in the same JSON list SetAchievementData reads.
/// </summary>
public class AchievementManager : MSingleton<AchievementManager>
{
    public List<AchievementStatus> achievements = new List<AchievementStatus>();

    /// <summary>
    /// json is a list: [{"id":0,"goals":[1,3,5],"amount":0,"level":0}, ...] (amount and level may be left out).
    /// </summary>
    public void SetAchievementData(string json)
    {
        achievements = JsonUtility.FromJson<AchievementStatusList>("{\"achievements\":" + json + "}").achievements;
    }

    public void UpdateAchievement(AchievementType type, int amount, bool isAbsolute)
    {
        var achievement = achievements.FirstOrDefault(o => o.id == type);
        if (achievement == null) return;

        var newAmount = isAbsolute ? amount : achievement.amount + amount;
        if (newAmount == achievement.amount) return;
        achievement.amount = newAmount;

        while (achievement.level < achievement.goals.Length && achievement.amount >= achievement.goals[achievement.level])
        {
            GsController.OnAchievementDone(ConstData.ACHIEVEMENT_REWARDS[achievement.level], null);
            achievement.level++;
        }
        GsController.UpdateAchievements("[" + string.Join(",", achievements.Select(o => JsonUtility.ToJson(o))) + "]");
    }
}

/// <summary>
/// An achievement with the player's progress: level is how many of its goals were reached (and paid).
/// </summary>
[Serializable]
public class AchievementStatus : Achievement
{
    public int amount;
    public int level;
}

[Serializable]
public class AchievementStatusList
{
    public List<AchievementStatus> achievements = new List<AchievementStatus>();
}

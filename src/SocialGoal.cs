using System;

/// <summary>
/// A friend's score to beat.
/// </summary>
[Serializable]
public class SocialGoal
{
    public string fbID;
    public int score;

    public SocialGoal(string fbID, int score)
    {
        this.fbID = fbID;
        this.score = score;
    }
}

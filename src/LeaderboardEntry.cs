/*
 * Serializable shapes for a leaderboard row: the player's id, name, score, rank, location fields
 * and external ids.
 */
using System;

[Serializable]
public class ExternalIds
{
    public string FB;

    public ExternalIds()
    {
    }
}

[Serializable]
public class LeaderboardEntry
{
    public string userId;
    public int _SCORE;
    public string when;
    public object city;
    public string country;
    public string userName;
    public ExternalIds externalIds;
    public int rank;

    public LeaderboardEntry()
    {
    }
}

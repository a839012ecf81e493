/*
 * Serializable tournament records: an award of coins and gems, and a tournament with its ids,
 * week, create and finish times as long and as DateTime, duration, finished flag, time left and
 * top three leaderboard entries.
 */
using System;
using UnityEngine;

[Serializable]
public class TournamentAward
{
    public int coins;
    public int gems;

    public TournamentAward()
    {
    }
}

[Serializable]
public class TournamentData
{
    public string tournamentID;
    public int weekID;
    public string leaderboardID;
    public long createDate;
    public DateTime createDateISO;
    public long finishDate;
    public DateTime finishDateISO;
    public int originalDurationSec;
    public bool isFinished;
    public TournamentAward award;
    public double timeToFinishSeconds;
    public string id;
    public LeaderboardEntry firstPlace;
    public LeaderboardEntry secondPlace;
    public LeaderboardEntry thirdPlace;

    public TournamentData()
    {
    }
}

/*
 * Serializable holder for two leaderboard entry lists, a top list and an additional one. The
 * constructor assigns them without copying.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class GetGlobalLeaderboardResponse
{
    public List<LeaderboardEntry> topList;
    public List<LeaderboardEntry> additionaList;

    public GetGlobalLeaderboardResponse(List<LeaderboardEntry> topList, List<LeaderboardEntry> additionaList)
    {
        this.topList = topList;
        this.additionaList = additionaList;
    }
}

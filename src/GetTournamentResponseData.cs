/*
 * Holds a tournament reply: a success flag plus current and previous TournamentData.
 */
using UnityEngine;

public class GetTournamentResponseData
{
    public bool succes;
    public TournamentData current;
    public TournamentData previous;

    public GetTournamentResponseData()
    {
    }
}

using System;

/// <summary>
/// The player's current mission as the server sends it: up to three steps, step i counting
/// types[i] toward goals[i] in amounts[i] (GsController.UpdateMission sends amounts[0..2]).
/// </summary>
[Serializable]
public class MissionStatus
{
    public int missionID;
    public int[] amounts = new int[3];
    public MissionType[] types = new MissionType[0];
    public int[] goals = new int[0];
}

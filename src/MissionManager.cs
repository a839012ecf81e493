using System.Linq;
using UnityEngine;

/// <summary>
/// Counts the current mission's progress: each step whose type matches adds the amount, stopping
/// at its goal. A change is sent to the server, and once every step has reached its goal the
/// mission is reported done (the server answers with the next mission).
/// </summary>
public class MissionManager : MSingleton<MissionManager>
{
    public MissionStatus currentMissionStatus;

    public void SetCurrentMissionStatus(MissionStatus missionStatus)
    {
        currentMissionStatus = missionStatus;
    }

    public void UpdateMission(MissionType type, int amount)
    {
        var status = currentMissionStatus;
        if (status == null) return;

        var changed = false;
        for (int i = 0; i < status.goals.Length; i++)
        {
            if (status.types[i] != type || status.amounts[i] >= status.goals[i]) continue;
            status.amounts[i] = Mathf.Min(status.amounts[i] + amount, status.goals[i]);
            changed = true;
        }
        if (!changed) return;

        GsController.UpdateMission(status);
        if (Enumerable.Range(0, status.goals.Length).All(i => status.amounts[i] >= status.goals[i]))
        {
            GsController.OnMissionDone(status.missionID);
        }
    }
}

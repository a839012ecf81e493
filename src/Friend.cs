/*
 * Serializable friend record holding a name, the two ids gsId and fbID, and a runsSinceLastClaim
 * count.
 */
using UnityEngine;

[System.Serializable]
public class Friend
{
    public string name;
    public string gsId;
    public string fbID;
    public long runsSinceLastClaim;
}

using System;
using System.Collections.Generic;
using System.Linq;
using GameSparks.Core;

/// <summary>
/// The player's game friends and their runs since the last reward claim.
/// </summary>
[Serializable]
public class FriendManager
{
    public List<Friend> friends = new List<Friend>();

    public void SetFriends(List<Friend> friends)
    {
        this.friends = friends;
    }

    public List<string> GetListOfFriendGsIds()
    {
        return friends.Select(o => o.gsId).ToList();
    }

    /// <summary>
    /// Each entry names a friend by "gsId" and holds "runsSinceLastClaim"; entries for unknown
    /// friends are skipped.
    /// </summary>
    public void SetFriendsRunData(List<GSData> runData)
    {
        foreach (var data in runData)
        {
            var friend = friends.FirstOrDefault(o => o.gsId == data.GetString("gsId"));
            if (friend != null)
            {
                friend.runsSinceLastClaim = data.GetNumber("runsSinceLastClaim").GetValueOrDefault(0L);
            }
        }
    }
}

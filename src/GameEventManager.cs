/*
 * Links the static QuickCall message bus to scene components. At Awake it collects every
 * IGameEventListner component on the referenced GameObjects and subscribes one handler per
 * game-flow message type. Each handler passes its message on to the collected listeners in list
 * order. OnDestroy removes the same handlers, so the static bus keeps no delegates pointing at a
 * destroyed manager.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameEventManager : MonoBehaviour
{
    /// <summary>
    /// Every entry must be assigned. Components are collected only once, so listeners added to
    /// these objects later are never reached.
    /// </summary>
    public GameObject[] listnerReferences;

    private readonly List<IGameEventListner> _listners = new List<IGameEventListner>();

    void Awake()
    {
        foreach (GameObject go in listnerReferences)
        {
            // GetComponents returns all matching components on the object, and possibly none,
            // which the check skips.
            var listners = go.GetComponents<IGameEventListner>();
            if (listners != null && listners.Length > 0)
            {
                _listners.AddRange(listners);
            }
        }

        // Messages invoked before this Awake runs are not passed on.
        QuickCall<MsgResetAndLoadMainScreen>.RegisterListener(OnResetAndLoadMainScreen);
        QuickCall<MsgStartRun>.RegisterListener(OnStartRun);
        QuickCall<MsgPauseGame>.RegisterListener(OnPauseGame);
        QuickCall<MsgOnPlayerKilled>.RegisterListener(OnPlayerKilled);
        QuickCall<MsgRevive>.RegisterListener(OnRevive);
    }

    void OnDestroy()
    {
        // Removal works because a delegate made again from the same method and instance compares
        // equal to the one that was registered.
        QuickCall<MsgResetAndLoadMainScreen>.RemoveListner(OnResetAndLoadMainScreen);
        QuickCall<MsgStartRun>.RemoveListner(OnStartRun);
        QuickCall<MsgPauseGame>.RemoveListner(OnPauseGame);
        QuickCall<MsgOnPlayerKilled>.RemoveListner(OnPlayerKilled);
        QuickCall<MsgRevive>.RemoveListner(OnRevive);
    }

    private void OnResetAndLoadMainScreen(MsgResetAndLoadMainScreen data)
    {
        for (var i = 0; i < _listners.Count; i++)
        {
            _listners[i].OnResetAndLoadMainScreen(data);
        }
    }

    private void OnStartRun(MsgStartRun data)
    {
        for (var i = 0; i < _listners.Count; i++)
        {
            _listners[i].OnStartRun(data);
        }
    }

    private void OnPauseGame(MsgPauseGame data)
    {
        for (var i = 0; i < _listners.Count; i++)
        {
            _listners[i].OnPauseGame(data);
        }
    }

    private void OnPlayerKilled(MsgOnPlayerKilled data)
    {
        for (var i = 0; i < _listners.Count; i++)
        {
            _listners[i].OnPlayerKilled(data);
        }
    }

    private void OnRevive(MsgRevive data)
    {
        for (var i = 0; i < _listners.Count; i++)
        {
            _listners[i].OnRevive(data);
        }
    }
}

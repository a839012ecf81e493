using System.Linq;
using UnityEngine;

/// <summary>
/// Keeps where the in-game skin slots stand when the scene wakes, and puts them back there.
/// </summary>
public class SkinAnimationController : MonoBehaviour
{
    public Transform[] slots;

    Vector3[] _startPositions;

    void Awake()
    {
        _startPositions = slots.Select(o => o.localPosition).ToArray();
    }

    public void SetStartPositions()
    {
        for (int i = 0; i < slots.Length; i++)
        {
            slots[i].localPosition = _startPositions[i];
        }
    }
}

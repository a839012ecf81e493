using UnityEngine;

/// <summary>
/// One instance per type, set in Awake. Instance is null until such an object wakes; nothing is
/// created on demand.
/// </summary>
public class MSingleton<T> : MonoBehaviour where T : MSingleton<T>
{
    public static T Instance;

    public virtual void Awake()
    {
        Instance = (T)this;
    }
}

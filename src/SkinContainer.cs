using System;
using UnityEngine;

/// <summary>
/// A skin slot: the skin it shows, the instance made from that skin's prefab and the anchor
/// (skinStot) the instance is parented to.
/// </summary>
[Serializable]
public class SkinContainer
{
    public string skinID;
    public GameObject skinInstance;
    public Transform skinStot;
}

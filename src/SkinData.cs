using System;
using UnityEngine;

/// <summary>
/// One implemented skin: the prefab shown in a slot and the two textures SkinManagement puts on
/// the zombie materials.
/// </summary>
[Serializable]
public class SkinData
{
    public string skinID;
    public string nameID;
    public SkinAbility ability;
    public GameObject prefab;
    public Texture2D skinTextureA;
    public Texture2D skinTextureB;
}

/*
 * Pairs a collectable item type with an object, and component looks up its interactive part on
 * each read.
 */
using System;
using UnityEngine;

[Serializable]
public class ColectableItemData
{
    public CollectableItemType type;
    public GameObject reference;

    public IInteractiveObject component
    {
        get { return reference.GetComponent<IInteractiveObject>(); }
    }
}

/*
 * On Init, fills each InteractivePlaceHolder child with a prefab of that placeholder's type,
 * collects every interactive object beneath, records the position and deactivates. The two block
 * methods then switch all objects, and deactivation also moves the block back to that position.
 */
using UnityEngine;

public class InteractiveBlock : MonoBehaviour {
    public InteractiveBlockType type;

    private Vector3 _basePosition;

    public BaseInteractiveObject[] interactiveObjects;

    public void Init(InteractiveManager interactiveManager) {
        var placeholders = GetComponentsInChildren<InteractivePlaceHolder>();
        foreach (var script in placeholders) {
            var prefab = interactiveManager.GetPrefab(script.type);
            var inst = Instantiate(prefab, script.transform);
            inst.transform.localPosition = Vector3.zero;
            inst.transform.localEulerAngles = Vector3.zero;
        }

        // Collected after instantiating so the new copies are included.
        interactiveObjects = GetComponentsInChildren<BaseInteractiveObject>();

        _basePosition = transform.position;

        DeactivateBlock();
    }

    public void ActivateBlock() {
        foreach (var interactiveObject in interactiveObjects) {
            interactiveObject.Activate();
        }
    }

    public void DeactivateBlock() {
        foreach (var interactiveObject in interactiveObjects) {
            interactiveObject.Deactivate();
        }

        transform.position = _basePosition;
    }
}

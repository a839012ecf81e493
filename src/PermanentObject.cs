/*
 * Keeps its game object alive across scene loads, marked once in Awake.
 */
using UnityEngine;

public class PermanentObject : MonoBehaviour {
    void Awake () {
        DontDestroyOnLoad(gameObject);
    }
}

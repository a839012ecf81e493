/*
 * Holds a direction and a private target value, but its per-frame update does nothing.
 */
using UnityEngine;

public class CameraXOffset : MonoBehaviour
{
    public float direction;
    float currentTarget;
    void Update()
    {
    }
}

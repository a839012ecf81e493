/*
 * Scenery block that fills its spawn points with prefab copies once, is then moved around, and is
 * later returned to the position it held when Start ran.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnviroBlock : MonoBehaviour
{
    private Vector3 _basePosition;
    public List<SpawnPoint> spawnPoints;

    private void Start()
    {
        _basePosition = transform.position;
    }

    public void Initialize()
    {
        foreach (var point in spawnPoints)
        {
            var prefab = Instantiate(point.prefab, point.spawnPoint);
            // Zeroing the local position and rotation snaps each copy exactly onto its spawn
            // point's transform.
            prefab.transform.localPosition = Vector3.zero;
            prefab.transform.localEulerAngles = Vector3.zero;
        }
    }

    public void OnActivated()
    {
    }

    public void ResetParameters()
    {
        transform.position = _basePosition;
    }
}

[System.Serializable]
public class SpawnPoint
{
    public GameObject prefab;
    public Transform spawnPoint;
}

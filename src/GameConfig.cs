/*
 * Serializable configuration holding a list of supported version strings, which is empty until
 * filled.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class GameConfig
{
    public List<string> supportedVersions = new List<string>();
}

/*
 * Sets time scale to 1 before the half-second Invoke, which counts scaled time, forces a garbage
 * collection, then loads build index 1.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Controller for preload scene
/// </summary>
public class PreloadController : MonoBehaviour {
    private void Start() {
        Time.timeScale = 1.0f;
        GC.Collect();
        Invoke("LoadLoginScene", 0.5f);
    }

    private void LoadLoginScene() {
        SceneManager.LoadScene(1);
    }
}    

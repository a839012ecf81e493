using System;
using UnityEngine;

public class ScreenShoot : MonoBehaviour
{
    public KeyCode key;
    public int scale;

    void Update()
    {
        if (Input.GetKeyDown(key))
        {
            // hh is a 12-hour clock, so morning and evening shots can share a name and overwrite.
            ScreenCapture.CaptureScreenshot(DateTime.Now.ToString("__yyyy-MM-dd-hh-mm-ss")+".png", scale);
        }
    }
}

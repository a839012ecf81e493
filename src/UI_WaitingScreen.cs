/*
 * A waiting screen whose Init hands back a delegate that destroys its whole game object.
 */
using System;
using UnityEngine;

public class UI_WaitingScreen : MonoBehaviour
{
    public System.Action Init()
    {
        return DestroyPopup;
    }

    public void DestroyPopup()
    {
        UnityEngine.Object.Destroy(this.gameObject);
    }
}

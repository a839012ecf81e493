/*
 * Pooled obstacle that shows one randomly chosen skin each time it is activated and hides that
 * skin again on deactivation. When isDynamic is set, touching an Activator trigger schedules the
 * skin's Activate animation after a delay. Destroy spawns a destroy effect at its slot and then
 * deactivates the obstacle.
 */
using System;
using System.Collections.Generic;
using PribeNex;
using UnityEngine;

public class Obstacle : BaseInteractiveObject
{
    public Transform onDestroyFxSlot;
    
    private GameObject _currentSkin;
    public List<GameObject> skins = new List<GameObject>();
    public bool isDynamic;
    
    #region InteractiveObject Implementation

    public override InteractiveObjectType Type
    {
        get { return InteractiveObjectType.Obstacle; }
        protected set { }
    }
    
        private void OnTriggerEnter(Collider other)
    {
        if (!isDynamic)
        {
            return;
        }
        
        if (other.tag == "Activator")
        {
            // Cancelling first means that repeated Activator contacts leave only one pending
            // animation.
            CancelInvoke("ActivateDelayed");
            Invoke("ActivateDelayed", UnityEngine.Random.Range(1.6f, 1.6f));
        }
    }

    private void ActivateDelayed()
    {
        if (_currentSkin)
        {
            _currentSkin.GetComponent<Animator>().Play("Activate", 0, 0f);
        }
    }

    public override void Activate()
    {
        gameObject.SetActive(true);
        
        // The previous skin is hidden before a new one is picked, so only one skin shows even when
        // Activate runs twice.
        if (_currentSkin != null)
        {
            _currentSkin.SetActive(false);
        }

        if (skins.Count > 0)
        {
            _currentSkin = skins[UnityEngine.Random.Range(0, skins.Count)];
            _currentSkin.SetActive(true);
        }
    }

    public override void Deactivate()
    {
        if (_currentSkin != null)
        {
            CancelInvoke("ActivateDelayed");
            _currentSkin.SetActive(false);
            _currentSkin = null;
        }

        gameObject.SetActive(false);
    }

    public override void Consume()
    {
    }

    public override void Destroy()
    {
        MSingleton<Fasade>.Instance.fxController.CreateOnDestroyFx(onDestroyFxSlot.position);
        Deactivate();
    }

    #endregion
}

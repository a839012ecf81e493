/*
 * Trigger zone that turns a set of renderers on only under the High quality profile. Entering an
 * Activator collider activates one randomly chosen interactive object and deactivates the previous
 * one, while a Deactivator collider turns the current object off. Activation is skipped entirely
 * while a Jet, SpeedBoost or StartBoost powerup is active, so the previous object stays as it was.
 */
using UnityEngine;

public class EnviroTriger : MonoBehaviour
{
    public Renderer[] qualityProfiledObjecrs;
    public BaseInteractiveObject[] interactiveObjects;
    private BaseInteractiveObject _current;

    private void Awake()
    {
        GlobalMessenger.OnQualityProfileChanged += OnQualityChanged;
        // Called once directly so the renderers match the current profile before any change event
        // arrives.
        OnQualityChanged();
    }

    private void OnQualityChanged()
    {
        if (MSingleton<QualityManager>.Instance.curerentQualityProfile == QualityProfile.High)
        {
            foreach (var qualityProfiledObjecr in qualityProfiledObjecrs)
            {
                qualityProfiledObjecr.enabled = true;
            }
        }
        else
        {
            foreach (var qualityProfiledObjecr in qualityProfiledObjecrs)
            {
                qualityProfiledObjecr.enabled = false;
            }

        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Activator")
        {
            if (MSingleton<Fasade>.Instance.powerupManager.isPowerupActivated(PowerupType.Jet) ||
                  MSingleton<Fasade>.Instance.powerupManager.isPowerupActivated(PowerupType.SpeedBoost) ||
                  MSingleton<Fasade>.Instance.powerupManager.isPowerupActivated(PowerupType.StartBoost)
                  )
                return;

            if (_current)
            {
                _current.Deactivate();
            }

            // With int bounds Random.Range excludes the max, so any index from 0 to Length-1 can
            // be picked; an empty array gives index 0 and the lookup throws.
            _current = interactiveObjects[Random.Range(0, interactiveObjects.Length)];
            _current.Activate();

        }
        else if (other.tag == "Deactivator")
        {
            if (_current)
            {
                _current.Deactivate();
                _current = null;
            }
        }
    }

    private void OnDestroy()
    {
        GlobalMessenger.OnQualityProfileChanged -= OnQualityChanged;
    }
}

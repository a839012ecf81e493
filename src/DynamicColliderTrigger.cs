/*
 * Logs an error whenever a collider tagged Activator enters this trigger.
 */
using UnityEngine;

public class DynamicColliderTrigger : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        if(other.tag == "Activator")
        {
            Debug.LogError("Avivate dynamic");
        }
    }
}

/*
 * Destroys this object on any trigger contact, except with objects on the Pickup layer.
 */
using UnityEngine;

public class DestroyOnTriggerEnter : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer != LayerMask.NameToLayer("Pickup"))
        {
            Destroy(gameObject);
        }
    }
}

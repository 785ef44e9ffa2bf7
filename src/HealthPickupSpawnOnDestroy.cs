/*
 * Drops a health pickup at this object's position, at a set chance, when the object is destroyed.
 */
using UnityEngine;

public class HealthPickupSpawnOnDestroy : MonoBehaviour
{
    public int drop_percentage = 25;

    GameObject health_pickup_prefab;

    private void Start()
    {
        health_pickup_prefab = Resources.Load<GameObject>("Health Pickup");
    }

    private void OnDestroy()
    {
        // Random.Range with ints leaves out the maximum, so rolls run from 1 to 99: at 25 the drop
        // chance is 25 in 99.
        if (Random.Range(1, 100) <= drop_percentage)
        {
            var drop = GameObject.Instantiate(health_pickup_prefab, transform.position, Quaternion.identity);
            // The drop shares the destroyed object's parent in the hierarchy.
            drop.transform.parent = transform.parent;
        }
    }
}

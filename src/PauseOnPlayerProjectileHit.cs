/*
 * Freezes this enemy for pauseTime seconds when a player projectile hits it, then restores the
 * velocity it had.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PauseOnPlayerProjectileHit : MonoBehaviour
{
    public float pauseTime = 0.2f;

    private Rigidbody rb;

    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody>();
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == LayerMask.NameToLayer("PlayerProjectile")) 
        {
            StartCoroutine(StopMovement(pauseTime));
        }
    }

    private IEnumerator StopMovement(float stopTime)
    {
        // Movement is disabled so it cannot overwrite the zeroed velocity during the pause.
        GetComponent<EnemyMovement>().enabled = false;
        Vector3 tempVelocity = rb.velocity;
        rb.velocity = Vector3.zero;
        // The wait uses scaled time, so a 0.2 s stop grows longer when the game is slowed and
        // waits indefinitely while time is paused.
        yield return new WaitForSeconds(stopTime);
        rb.velocity = tempVelocity;
        GetComponent<EnemyMovement>().enabled = true;
    }
}

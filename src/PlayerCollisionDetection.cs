/*
 * Casts short rays from the player in the facing direction, one for each vertical offset. If an
 * airborne player is touching a Wall-layer collider, the parent Rigidbody's horizontal velocity is
 * cancelled.
 */
using UnityEngine;

public class PlayerCollisionDetection : MonoBehaviour
{
    /// <summary>
    /// Each entry is a y offset from this object's position. The default single 0 entry casts one
    /// ray from the center.
    /// </summary>
    public float[] offsetPoints = new float[1];
    public float collisionLength = .5f;

    Rigidbody rb;

    private void Awake()
    {
        rb = GetComponentInParent<Rigidbody>();
    }

    void Update()
    {
        RaycastHit hit;
        Vector3 direction;
        if (PlayerDirection.facingRight)
        {
            direction = Vector3.right;
        }
        else
        {
            direction = Vector3.left;
        }

        for(int pos = 0; pos < offsetPoints.Length; ++pos)
        {
            // The check applies only while PlayerJump.onGround is false, so walls never halt the
            // player on the ground here.
            if (Physics.Raycast(transform.position + new Vector3(0, offsetPoints[pos], 0), direction, out hit, collisionLength)
                && hit.collider.gameObject.layer == LayerMask.NameToLayer("Wall") && !PlayerJump.onGround)
            {
                Vector3 rbvelocity = rb.velocity;
                // Only x is zeroed, so falling or rising speed is kept.
                rbvelocity.x = 0;
                rb.velocity = rbvelocity;
            }
            // The ray is drawn for debugging only, showing the cast length in the editor.
            Debug.DrawRay(transform.position + new Vector3(0, offsetPoints[pos], 0), direction * collisionLength);
        }
    }
}

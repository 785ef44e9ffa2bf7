/*
 * Applies a timed knockback and can run an invulnerability blink. When counter is set to time,
 * either by KnockBack or by another script writing the fields directly, FixedUpdate overwrites the
 * Rigidbody velocity on every physics step with a fixed push away from the enemy's side. It counts
 * down until counter is no longer positive, after which velocity is left alone. BeInvincible
 * starts the blink coroutine, which ignores the two layers' collisions while the sprite flashes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerKnockback : MonoBehaviour
{
    public float time = 0.2f;
    public Rigidbody rb;
    public float counter;
    public bool knockFromRight;

    [SerializeField] int strengthX = 4;
    [SerializeField] int strengthY = 1;

    [SerializeField] float iframeDuration;
    [SerializeField] int numFlashes;
    SpriteRenderer sr;

    // Start is called before the first frame update
    void Start()
    {
        sr = GetComponentInChildren<SpriteRenderer>();
    }

    private void FixedUpdate()
    {
        Vector3 rbVel = rb.velocity;
        if (counter > 0)
        {

            if (knockFromRight)
            {
                // An enemy on the right pushes left. With strengthX 4 and strengthY 1 the velocity
                // becomes (-4, 1, 0), since the Vector2 converts with z set to zero.
                rb.velocity = new Vector2(-strengthX, strengthY);
            }
            if (!knockFromRight)
            {
                rb.velocity = new Vector2(strengthX, strengthY);
            }
            // Inside FixedUpdate, Time.deltaTime is the fixed step. With time 0.2 and a 0.02 step,
            // the push lasts about ten physics steps.
            counter -= Time.deltaTime;
        }
        else
        {
            rb.velocity = rbVel;
        }
    }

    public void KnockBack(GameObject player, GameObject other)
    {
        counter = time;
        // An enemy at the same x as the player counts as on the right, so the player is pushed
        // left.
        if (other.transform.position.x >= player.transform.position.x)
        {
            knockFromRight = true;
        }
        else
        {
            knockFromRight = false;
        }
    }

    public void BeInvincible()
    {
        StartCoroutine(Invulnerability());
    }

    IEnumerator Invulnerability()
    {
        Physics.IgnoreLayerCollision(8 /*Player*/, 10 /*PlayerDamagePossibility*/);
        for (int i = 0; i < numFlashes; i++)
        {
            sr.color = new Color(1f, 1f, 1f, 0.5f);
            yield return new WaitForSeconds(iframeDuration / (numFlashes * 2));
            sr.color = Color.white;
            yield return new WaitForSeconds(iframeDuration / (numFlashes * 2));
        }
        Physics.IgnoreLayerCollision(8 /*Player*/, 10 /*PlayerDamagePossibility*/, false);
    }
}

/*
 * On entering a trigger tagged Enemy, arms the knockback component: it resets its countdown to the
 * full knockback time and sets the push direction from which side the enemy is on. The flashing
 * coroutine turns off collisions between layers 8 and 10, blinks the child sprite between half and
 * full opacity numFlashes times, then turns the collisions back on.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerHealth : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        kb = GetComponent<PlayerKnockback>();
        sr = GetComponentInChildren<SpriteRenderer>();
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Enemy")
        {
            kb.counter = kb.time;
            // Because the test is >=, an enemy at exactly the same x counts as being on the right.
            if (other.transform.position.x >= this.transform.position.x)
            {
                kb.knockFromRight = true;
            }
            else
            {
                kb.knockFromRight = false;
            }
        }
    }

    IEnumerator Invulnerability()
    {
        Physics.IgnoreLayerCollision(8 /*Player*/, 10 /*PlayerDamagePossibility*/);
        for (int i = 0; i < numFlashes; i++)
        {
            sr.color = new Color(1f, 1f, 1f, 0.5f);
            // Each half-blink waits iframeDuration / (numFlashes * 2). With 1 second and 5
            // flashes, each wait is 0.1 s, so the whole loop lasts iframeDuration.
            yield return new WaitForSeconds(iframeDuration / (numFlashes * 2));
            sr.color = Color.white;
            yield return new WaitForSeconds(iframeDuration / (numFlashes * 2));
        }
        Physics.IgnoreLayerCollision(8 /*Player*/, 10 /*PlayerDamagePossibility*/, false);
    }

    int health = 30;
    PlayerKnockback kb;

    [SerializeField] float iframeDuration;
    [SerializeField] int numFlashes;
    SpriteRenderer sr;
}

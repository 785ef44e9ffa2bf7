/*
 * Flashes this object's sprite red twice whenever it enters a trigger that has
 * ChangeHealthOnTouch.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HasDamageAnimation : MonoBehaviour
{
    SpriteRenderer sr;

    // Start is called before the first frame update
    void Start()
    {
        sr = gameObject.GetComponent<SpriteRenderer>();
    }

    private void OnTriggerEnter(Collider other)
    {
        // The flash depends only on the hitter's component, so it also plays when no damage was
        // applied, as in god mode.
        if (other.gameObject.GetComponent<ChangeHealthOnTouch>() != null) {
            StartCoroutine(DamageAesthetic());
        }
    }

    IEnumerator DamageAesthetic() {
        // Two red-then-white cycles of 0.1 s each last 0.4 s. Overlapping hits start separate
        // coroutines that run in parallel.
        for(int i = 0; i < 2; i++) {
            sr.color = new Color(1f, 0f, 0f, 0.5f);
            yield return new WaitForSeconds(.1f);
            sr.color = Color.white;
            yield return new WaitForSeconds(.1f);
        }
    }
}

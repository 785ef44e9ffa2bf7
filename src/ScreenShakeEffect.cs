/*
 * Keeps one instance in a static field and lets any code shake the object it sits on. Each frame
 * for duration seconds, Shake sets the local position to a random point radius away from the
 * parent's origin, then resets it to zero.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ScreenShakeEffect : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        if (instance != null && instance != this)
        {
            // Destroy(this) removes only the duplicate component, not its GameObject.
            Destroy(this);
            return;
        }
        else
        {
            instance = this;
        }
    }

    public static void Shake(float duration, float radius)
    {
        instance.StartCoroutine(instance.ShakeEffect(duration, radius));
    }

    public IEnumerator ShakeEffect(float duration, float radius)
    {
        for (float timer = 0; timer < duration; timer += Time.deltaTime)
        {
            transform.localPosition = UnityEngine.Random.onUnitSphere * radius;
            yield return null;
        }
        transform.localPosition = Vector3.zero;
    }

    public static ScreenShakeEffect instance;
}

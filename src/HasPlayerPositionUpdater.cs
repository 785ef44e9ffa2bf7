/*
 * A one-shot checkpoint: on any trigger contact it records its own position and then disables its
 * collider.
 */
using UnityEngine;

public class HasPlayerPositionUpdater : MonoBehaviour
{

    private void OnTriggerEnter(Collider other)
    {
        GameControl.instance.GetComponent<SceneLoadActions>().updateTargetPosition(gameObject.transform.position);
        GameControl.instance.UpdateCheckPointPosition(gameObject.transform.position);
        // Disabling the collider keeps later contacts from firing again and rewriting the
        // checkpoint.
        GetComponent<Collider>().enabled = false;
    }
}

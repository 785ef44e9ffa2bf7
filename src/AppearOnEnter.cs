using UnityEngine;

public class AppearOnEnter : MonoBehaviour
{
    Canvas canvas;
    // Start is called before the first frame update
    void Start()
    {
        canvas = GetComponent<Canvas>();
    }

    /// <summary>
    /// Only enables the canvas; this component never hides it again.
    /// </summary>
    private void OnTriggerEnter(Collider other) {
        if(other.tag == "Player") {
            canvas.enabled = true;
        }
    }
}

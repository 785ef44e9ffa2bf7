using UnityEngine;

public class AppearOnItemGrab : MonoBehaviour
{
    HasInventory inv;
    Canvas canvas;
    // Start is called before the first frame update
    void Start()
    {
        inv = FindObjectOfType<HasInventory>();
        canvas = GetComponent<Canvas>();
    }

    void Update()
    {
        // Re-read every frame, so the canvas hides whenever the flag clears.
        canvas.enabled = inv.hasAntiGravity;
    }
}

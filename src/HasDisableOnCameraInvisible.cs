/*
 * Turns ZoomerMovement on and off as this object's renderer enters and leaves any camera's view.
 */
using UnityEngine;

public class HasDisableOnCameraInvisible : MonoBehaviour
{
    /// <summary>
    /// Unity fires these only on an object with a Renderer. The Scene view camera also counts as a
    /// view.
    /// </summary>
    private void OnBecameVisible()
    { 
        print("IN DA CAMERA");
        GetComponent<ZoomerMovement>().enabled = true;
    }

    private void OnBecameInvisible()
    {
        print("OUT OF CAMERA");
        GetComponent<ZoomerMovement>().enabled = false;
    }
}

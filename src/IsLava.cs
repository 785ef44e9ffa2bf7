/*
 * Sets the static PlayerState.inLava flag while the player is in this trigger and logs the flag
 * every frame.
 */
using UnityEngine;

public class IsLava : MonoBehaviour
{
    public float health_lost = .02f;
// Update is called once per frame
    void Update() 
    {
        print(PlayerState.inLava);
    }

    void OnTriggerEnter(Collider other) 
    {
        if(other.tag == "Player")
        {
            PlayerState.inLava = true; 
        }
    }

    private void OnTriggerExit(Collider other) 
    {
        if(other.tag == "Player")
        {
            // Leaving any one lava trigger clears the flag.
            PlayerState.inLava = false;
        }
    }
}

/*
 * Drains a fixed amount of health every frame while this object overlaps at least one Lava
 * trigger.
 */
using UnityEngine;

public class HasLavaDetector : MonoBehaviour
{
    /// <summary>
    /// This is a counter, not a flag, so adjacent blocks work: enter A (1), enter B (2), leave A
    /// (1) still counts as in lava.
    /// </summary>
    private int lavaBlocksInsideOf;
    private bool inLava;
    private HasHealth playerHealth;
    public float lavaDamage = 0.05f;

    // Start is called before the first frame update
    void Start()
    {
        lavaBlocksInsideOf = 0;
        inLava = false;
        playerHealth = GetComponent<HasHealth>();
    }

    // Update is called once per frame
    void Update()
    {
        // The early return skips the inLava refresh, so isInLava keeps its last value while god
        // mode is on.
        if (Cheats.GODMODE)
        {
            return;
        }

        inLava = lavaBlocksInsideOf > 0;

        if(inLava)
        {
            // Damage is per frame, so the rate depends on frame rate: 0.05 at 60 fps is 3 health
            // per second.
            playerHealth.ChangeHealth(-lavaDamage);
        }
    }

    private void OnTriggerEnter(Collider other) {
        if(other.tag == "Lava")
        {
            lavaBlocksInsideOf++;
        }
    }

    private void OnTriggerExit(Collider other) {
        if(other.tag == "Lava")
        {
            lavaBlocksInsideOf--;
        }
    }

    public bool isInLava()
    {
        return inLava;
    }

}

using UnityEngine;

/// <summary>
/// Swaps the standing and morphed objects and flips global gravity.
/// </summary>
public class PlayerState : MonoBehaviour
{
    public GameObject standing;
    public GameObject morphed;
    HasInventory playerInv;

    public static bool inLava;
    public static bool inAntiGravity;

    // Start is called before the first frame update
    void Start()
    {
        playerInv = GetComponent<HasInventory>();
        inLava = false;
    }

    // Update is called once per frame
    void Update()
    {
        // morph into ball when player has unlocked the ability
        if (isStanding && Input.GetKeyDown(KeyCode.DownArrow) && playerInv.HasMorphBall() && PlayerJump.onGround)
        {
            standing.SetActive(false);
            morphed.SetActive(true);
            isStanding = false;
        }

        if (!isStanding && Input.GetKeyDown(KeyCode.Z) || Input.GetKeyDown(KeyCode.UpArrow))
        {
            // raycast upward in local direction and check if there is any interference via a ceiling (Wall)
            if (!Physics.Raycast(transform.TransformPoint(0f, 0.5f, 0f), transform.up, 1f, LayerMask.GetMask("Wall"))) {
                standing.SetActive(true);
                morphed.SetActive(false);
                isStanding = true;
            }
        }

        if (playerInv.hasAntiGravity && Input.GetKeyDown(KeyCode.C))
        {
            // PlayerJump reads this flag for jump direction and the ground check, so it must flip
            // together with Physics.gravity.
            inAntiGravity = !inAntiGravity;

            // flip the global gravity vector
            Vector3 newGravVector = Physics.gravity;
            // Physics.gravity is global, so every rigidbody in the scene falls the other way.
            newGravVector.y = -newGravVector.y;
            Physics.gravity = newGravVector;

            // flip the player sprite
            Vector3 newScale = standing.transform.localScale;
            // Only the standing object is mirrored. Morphed keeps its scale.
            newScale.y = -newScale.y;
            standing.transform.localScale = newScale;
        }
    }

    private bool isStanding = true;
}

using UnityEngine;

/// <summary>
/// Handles jumping and publishes onGround and inRunningJump as statics, which PlayerRun,
/// PlayerState and ReoMovement read.
/// </summary>
public class PlayerJump : MonoBehaviour
{
    private Rigidbody rigid;
    private Collider col;
    private AudioSource audio;
    private Animator anim;
    private PlayerRun player_run;

    // Start is called before the first frame update
    void Start()
    {
        rigid = GetComponentInParent<Rigidbody>();
        col = GetComponent<Collider>();
        audio = GetComponent<AudioSource>();
        anim = GetComponent<Animator>();
        anim.SetBool("Jumping", false);
    }

    // Update is called once per frame
    void Update()
    {
        onGround = IsGrounded();

        // Velocity is read once and written once below, so the jump and the early release both
        // edit this single copy.
        Vector3 newVel = rigid.velocity;
        if (Input.GetKeyDown(KeyCode.Z))
        {
            if (IsGrounded())
            {
                if (Input.GetAxis("Horizontal") != 0)
                {
                    inRunningJump = true;
                }
                // Under anti-gravity the jump points down, away from the flipped floor.
                newVel.y = PlayerState.inAntiGravity ? -jumpPower : jumpPower;
                audio.Play();
            }
        }
        if (Input.GetKeyUp(KeyCode.Z))
        {
            if (!IsGrounded() && (PlayerState.inAntiGravity ? rigid.velocity.y < 0 : rigid.velocity.y > 0))
            {
                // Letting go of Z while rising, away from the floor, scales vertical speed. With
                // jumpReducer 0.5, 12 becomes 6.
                newVel.y = rigid.velocity.y * jumpReducer;
            }
        }

        // End the running jump once the player has landed
        if (inRunningJump && IsGrounded() && Mathf.Abs(newVel.y) < 0.01)
        {
            inRunningJump = false;
        }

        rigid.velocity = newVel;

        anim.SetBool("Jumping", !IsGrounded());    // must ensure jump animation is not going when player is on the ground
    }

    // Tells us if the player currently has a surface under him
    public bool IsGrounded()
    {
        Vector3 dir = PlayerState.inAntiGravity ? Vector3.up : Vector3.down;
        Ray ray = new Ray(col.bounds.center, dir);
        // The radius is 0.05 narrower than the collider and the sphere's edge reaches 0.05 past
        // the collider, toward the floor or, under anti-gravity, the ceiling.
        float radius = col.bounds.extents.x - .05f;
        float dist = col.bounds.extents.y - radius + .05f;

        return Physics.SphereCast(ray, radius, dist);
    }

    public float jumpPower = 15f;        // how high player jumps
    public float jumpReducer = 0.5f;     // reduces upward velocity of jump when jump is stopped early
    public static bool onGround = true;
    public static bool inRunningJump = false;
    public static bool wallHitInJump = false;
}

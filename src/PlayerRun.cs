using UnityEngine;

/// <summary>
/// Sets horizontal velocity from input, except during a running jump, where input only adds force.
/// </summary>
public class PlayerRun : MonoBehaviour
{
    public float moveSpeed = 4.5f;        // set the player's horizontal move speed
    public float acceleration = 2f;     // set the player's aerial acceleration
    public float jumpHorizontalDetriment = 0.9f;    // by how much the player's speed gets decreased when jumping
    private Rigidbody rigid;
    private Animator anim;

    // Start is called before the first frame update
    void Start()
    {
        rigid = GetComponent<Rigidbody>();
        anim = GetComponentInChildren<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        if (PlayerJump.inRunningJump)
        {
            // Input here only adds force, so momentum carries and the player cannot stop
            // instantly. Enemy contact also enters this mode.
            rigid.AddForce(new Vector3(Input.GetAxis("Horizontal") * acceleration, 0, 0));
        }
        else
        {
            Vector3 temp = rigid.velocity;
            if (PlayerJump.onGround)
            {
                // The axis is in [-1, 1]. An input of 0.5 gives 2.25.
                temp.x = Input.GetAxis("Horizontal") * moveSpeed;
            }
            else
            {
                // Full input while airborne gives 4.5 × 0.9 = 4.05.
                temp.x = Input.GetAxis("Horizontal") * moveSpeed * jumpHorizontalDetriment;
            }
            // HasLavaDetector must be on this same GameObject.
            if (GetComponent<HasLavaDetector>().isInLava())   // if player has touched lava, cut movement speed in half
            {
                temp.x *= 0.5f;
            }
            rigid.velocity = temp;
        }

        Vector3 newVelocity = rigid.velocity;
        // The clamp applies in both modes, so added force cannot push speed past moveSpeed.
        if (newVelocity.x > moveSpeed)
        {
            newVelocity.x = moveSpeed;
        }
        if (newVelocity.x < -moveSpeed)
        {
            newVelocity.x = -moveSpeed;
        }
        rigid.velocity = newVelocity;
        anim.SetFloat("xSpeed", Mathf.Abs(rigid.velocity.x));       // using value to play the animation for running when moving
    }

    // detect if player collides with an enemy, and if true, set inRunningJump to true (makes player lose control until landing)
    private void OnTriggerEnter(Collider other)
    {
        GameObject other_object = other.gameObject;
        if (other_object.layer == LayerMask.NameToLayer("Enemy") || other_object.layer == LayerMask.NameToLayer("EnemyProjectile"))
        {
            // Control comes back only when PlayerJump sees the player land.
            PlayerJump.inRunningJump = true;
        }
    }
}

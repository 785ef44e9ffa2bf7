/*
 * Swooping enemy driven by a three-state machine in Update. In Rest it stands still, records the
 * player's position and side, and starts a one-second wait that switches it to GoingDown.
 * GoingDown moves toward the recorded side and downward, faster the farther it is from the
 * recorded height. It turns to GoingUp when it drops below the player, the player is airborne, a
 * floor is hit, or it touches the player. GoingUp accelerates upward until a ceiling lies within
 * upOffset, then it rests again. Side rays hitting a wall reverse its direction.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ReoMovement : EnemyMovement
{
    public float xSpeed = 4f;
    public float ySpeed = 4f;
    public float upAccel = 5f;
    float leftOffset = 0.77f;
    float rightOffset = 0.77f;
    float upOffset = 0.62f;
    float downOffset = 0.62f;
    public float maxYSpeed = 8f;
    public float swoopDownOffset = 0.5f; //amount of Y away from Player Reo stops swooping down 

    [SerializeField] GameObject player;

    enum ReoState { Rest, GoingDown, GoingUp };
    ReoState curState;
    Vector3 restingPlayerPos;
    Ray leftDetect;
    Ray rightDetect;
    Ray upDetect;
    Ray downDetect;
    bool CR_running;
    bool goRight;
    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody>();
        curState = ReoState.Rest;
        player = GameObject.Find("Player");
        updateRays();
        CR_running = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (player == null)
        {
            player = GameObject.Find("Player");
            // Tries the lookup again each frame and skips all movement until a Player object
            // exists.
            return;
        }
        updateRays();
        Debug.DrawRay(leftDetect.origin, leftDetect.direction * leftOffset);
        Debug.DrawRay(rightDetect.origin, rightDetect.direction * rightOffset);
        Debug.DrawRay(upDetect.origin, upDetect.direction * upOffset);
        Debug.DrawRay(downDetect.origin, downDetect.direction * downOffset);
        if (curState == ReoState.Rest)
        {
            rb.velocity = Vector3.zero;
            restingPlayerPos = player.transform.position;
            // The direction is fixed while resting. During the dive only a side-wall hit flips it.
            goRight = transform.position.x < restingPlayerPos.x; //goes in the direction of player
            // CR_running stays true for the whole wait, so resting frames start no second wait.
            if (!CR_running)
            {
                StartCoroutine(WaitAndGoDown(1.0f));
            }
        }
        if (curState == ReoState.GoingDown)
        {
            Vector3 newVelocity = rb.velocity;
            if (goRight)
            {
                newVelocity.x = xSpeed;
            }
            else
            {
                newVelocity.x = -xSpeed;
            }
            // Vertical speed is -ySpeed * (distance + swoopDownOffset)^2. Two units above the
            // recorded spot gives -4 * 2.5^2 = -25, which is capped to -8. At zero distance it
            // gives -4 * 0.25 = -1, so the dive slows but never stops.
            float howFar = Mathf.Abs(transform.position.y - restingPlayerPos.y)+swoopDownOffset;
            newVelocity.y = -ySpeed * Mathf.Pow(howFar, 2);
            if (newVelocity.y > maxYSpeed)
            {
                newVelocity.y = maxYSpeed;
            }
            if (newVelocity.y < -maxYSpeed)
            {
                newVelocity.y = -maxYSpeed;
            }

            rb.velocity = newVelocity;
            // Any of these three checks can end the dive. Since the state ifs are not chained,
            // GoingUp already runs later in this same Update.
            if (transform.position.y < player.transform.position.y)
            {
                curState = ReoState.GoingUp;
            }
            if (!PlayerJump.onGround)
            {
                curState = ReoState.GoingUp;
            }
            if (Physics.Raycast(downDetect, downOffset, LayerMask.GetMask("Wall")))
            {
                curState = ReoState.GoingUp;
            }
        }
        if (curState == ReoState.GoingUp)
        {
            Vector3 newVelocity = rb.velocity;
            newVelocity.y += upAccel * Time.deltaTime;
            if (Physics.Raycast(downDetect, downOffset, LayerMask.GetMask("Wall"))) //in case the thing stopped going down as soon as it started
            {
                newVelocity.y = 3f; //push up in case it is stuck in the ground
            }
            rb.velocity = newVelocity;
            if (Physics.Raycast(upDetect, upOffset, LayerMask.GetMask("Wall")))
            {
                curState = ReoState.Rest;
            }
        }
        if (Physics.Raycast(leftDetect, leftOffset, LayerMask.GetMask("Wall")))
        {
            goRight = !goRight;
            // Translate works in local space by default. Nudging half a unit away from the wall
            // keeps the same ray from flipping the direction back on the next frame.
            transform.Translate(0.5f,0f,0f);
        }
        if (Physics.Raycast(rightDetect, rightOffset, LayerMask.GetMask("Wall")))
        {
            goRight = !goRight;
            transform.Translate(-0.5f, 0f, 0f);
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player" && curState == ReoState.GoingDown)
        {
            curState = ReoState.GoingUp;
        }
    }

    /// <summary>
    /// Holds CR_running true for the whole wait, so Rest starts no second coroutine before the
    /// state changes.
    /// </summary>
    IEnumerator WaitAndGoDown(float duration)
    {
        CR_running = true;
        yield return new WaitForSeconds(duration);
        curState = ReoState.GoingDown;
        CR_running = false;
    }

    void updateRays()
    {
        leftDetect = new Ray(transform.position, -transform.right);
        rightDetect = new Ray(transform.position, transform.right);
        upDetect = new Ray(transform.position, transform.up);
        downDetect = new Ray(transform.position, -transform.up);
    }

}

using UnityEngine;

/// <summary>
/// Rises from its spawn point, eases to a stop above the player, then flies horizontally toward the
/// side the player was on at spawn.
/// </summary>
public class ZebMovement : EnemyMovement
{
    enum ZebState { Ascending, SlowDown, Attacking };

    public float ySpeed = 10f;
    public float xSpeed = 10f; // speed of horizontal attacking
    public Vector3 playerDetectionOffset = new Vector3(0f, -0.5f, 0f);
    public float maxY = 10f; // max distance this thing travels up and down
    [SerializeField] GameObject player;

    ZebState curState;
    bool goingRight; // goes left if false, right if true
    Vector3 origPos;

    // Start is called before the first frame update
    void Start()
    {
        player = GameObject.Find("Player");
        origPos = transform.position;
        rb = GetComponent<Rigidbody>();
        curState = ZebState.Ascending;
        // The direction is fixed at spawn and never re-aimed.
        goingRight = transform.position.x < player.transform.position.x;
        if (goingRight)
        {
            transform.localScale = new Vector3(-1f, 1f, 1f);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (player == null)
        {
            player = GameObject.Find("Player");
            return;
        }
        if (curState == ZebState.Ascending)
        {
            rb.velocity = new Vector3(0, ySpeed);
            // if we get above the player offset, then we slow down and attack to the left or right
            if (transform.position.y > player.transform.TransformPoint(playerDetectionOffset).y)
            {
                curState = ZebState.SlowDown;
            }
            // destroy this enemy once it has risen too far from where it started
            if (Mathf.Abs(transform.position.y - origPos.y) >= maxY)
            {
                Destroy(this.gameObject);
            }
        }

        if (curState == ZebState.SlowDown)
        {
            // Damping is 0.95 per frame, frame-rate dependent. From 10 it takes about 135 frames
            // to drop below 0.01.
            rb.velocity *= 0.95f;
            if (Mathf.Abs(rb.velocity.y) < 0.01f)
            {
                rb.velocity = Vector3.zero;
                curState = ZebState.Attacking;
            }
        }

        if (curState == ZebState.Attacking)
        {
            if (goingRight)
            {
                rb.velocity = new Vector3(xSpeed, 0f);
            }
            else
            {
                rb.velocity = new Vector3(-xSpeed, 0f);
            }
        }

    }
}

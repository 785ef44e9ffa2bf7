/*
 * Moves a wall-crawling enemy around the edges of blocks on the "Wall" layer, keeping the
 * rotational sense chosen in Start for its whole life. Start derives that sense from the starting
 * direction and Z rotation, and records the block underneath. Each Update casts a short ray down
 * and one ahead. When the down ray misses, the zoomer wraps around an outer corner; when the
 * forward ray hits, it turns 90 degrees up the wall. After that, UpdateDirectionParameters resets
 * the rigidbody velocity and corner offsets for the new direction, and UpdateRays rebuilds both
 * rays from the new transform for the next frame.
 */
using UnityEngine;

public class ZoomerMovement : EnemyMovement
{
    private enum Direction
    {
        Left,
        Right,
        Up,
        Down
    }

    [SerializeField] private Direction curDirection = Direction.Right;

    /// <summary>
    /// The directions reached by a clockwise or counterclockwise quarter turn from curDirection,
    /// refreshed by UpdateDirectionParameters.
    /// </summary>
    private Direction nextClockWise;
    private Direction nextCounterClockWise;
    /// <summary>
    /// Most recent block hit by the downward ray. Corner wraps position the zoomer relative to it
    /// because by then the ray has already missed.
    /// </summary>
    private GameObject lastGroundBlock;

    private Ray lookDown;
    private Ray lookForward;

    /// <summary>
    /// Corner-wrap targets in the local space of lastGroundBlock: the long offset runs along the
    /// old direction of travel and the short one runs across it.
    /// </summary>
    private Vector2 clockWisePositionOffset;
    private Vector2 counterClockWisePositionOffset;

    public float wallOffsetLong = 1.1f;
    public float wallOffsetShort = 0.4f;

    private bool startingRight;
    
    private void Start()
    {
        rb = GetComponent<Rigidbody>();
        
        UpdateDirectionParameters();
        UpdateRays();
     
        // need a way to determine if the zoomer should be moving clock wise or counter clock wise.
        // get the rotation of the Z axis.
        startingRight = true;
        // Only the exact angles 0, 90, 180 and 270 paired with the listed direction clear
        // startingRight; every other combination leaves the zoomer moving clockwise.
        float z = transform.localRotation.eulerAngles.z;
        if (z == 0 && curDirection == Direction.Left)
        {
            startingRight = false;
        }
        if (z == 90 && curDirection == Direction.Down)
        {
            startingRight = false;
        }
        if (z == 180 && curDirection == Direction.Right)
        {
            startingRight = false;
        }
        if (z == 270 && curDirection == Direction.Up)
        {
            startingRight = false;
        }

        Physics.Raycast(lookDown, out RaycastHit hit, 0.65f, LayerMask.GetMask("Wall"));
        lastGroundBlock = hit.collider.gameObject;
    }

    private void Update()
    {
        // False means the zoomer has passed the edge and must wrap around the corner.
        bool groundBelow = Physics.Raycast(lookDown, out RaycastHit hit,
            0.65f, LayerMask.GetMask("Wall"));
        
        bool collide = Physics.Raycast(lookForward, out RaycastHit hit2,
            0.51f, LayerMask.GetMask("Wall"));

        if (groundBelow)
        {
            lastGroundBlock = hit.collider.gameObject;
        }
        else
        {
            if (startingRight)
            {
                // Example: moving Right off the top of an unrotated, unit-scale block, the offset
                // (1.1, 0.4) puts the zoomer 1.1 right of and 0.4 above the block's centre, and
                // the -90 turn points it Down.
                transform.position =
                    lastGroundBlock.transform.TransformPoint(clockWisePositionOffset);
                transform.Rotate(0, 0, -90);
                curDirection = nextClockWise;
            }
            else
            {
                transform.position =
                    lastGroundBlock.transform.TransformPoint(counterClockWisePositionOffset);
                transform.Rotate(0, 0, 90);
                curDirection = nextCounterClockWise;
            }
        }
        // A wall ahead turns it only while ground is still below; after an edge wrap this
        // frame's rays are stale, so the next frame decides.
        if (collide && groundBelow)
        {
            if (startingRight)
            {
                // A clockwise mover climbs a wall in front of it by turning the other way,
                // counterclockwise, and the reverse holds for counterclockwise movers.
                transform.Rotate(0, 0, 90);
                curDirection = nextCounterClockWise;
            }
            else
            {
                transform.Rotate(0, 0, -90);
                curDirection = nextClockWise;
            }
        }
        
        // update the direction parameters and then update the rays.
        UpdateDirectionParameters();
        UpdateRays();

        Debug.DrawRay(lookDown.origin, lookDown.direction * 0.65f, Color.red);
        // The forward ray is drawn 0.65 long although it is cast only 0.51, so the green line
        // extends past the distance actually tested.
        Debug.DrawRay(lookForward.origin, lookForward.direction * 0.65f, Color.green);

    }

    private void UpdateRays()
    {
        lookDown = new Ray(transform.position, -transform.up);
        if (startingRight)
        {
            // The forward ray faces the travel direction, +right when clockwise and -right
            // otherwise. The down ray is always -up of the rotated transform.
            lookForward = new Ray(transform.position, transform.right);
        }
        else
        {
            lookForward = new Ray(transform.position, -transform.right);
        }
    }

    private void UpdateDirectionParameters()
    {
        switch (curDirection)
        {
            case Direction.Left:
                // Velocity is reassigned on every call, and Update calls this each frame, so any
                // change the physics made to it is overwritten on the next frame.
                rb.velocity = new Vector3(-speed, 0, 0);
                nextClockWise = Direction.Up;
                nextCounterClockWise = Direction.Down;
                clockWisePositionOffset = new Vector2(-wallOffsetLong, -wallOffsetShort); 
                counterClockWisePositionOffset = new Vector2(-wallOffsetLong, wallOffsetShort);
                break;
            case Direction.Right:
                rb.velocity = new Vector3(speed, 0, 0);
                nextClockWise = Direction.Down;
                nextCounterClockWise = Direction.Up;
                clockWisePositionOffset = new Vector2(wallOffsetLong, wallOffsetShort);
                counterClockWisePositionOffset = new Vector2(wallOffsetLong, -wallOffsetShort);
                break;
            case Direction.Up:
                rb.velocity = new Vector3(0, speed, 0);
                nextClockWise = Direction.Right;
                nextCounterClockWise = Direction.Left;
                clockWisePositionOffset = new Vector2(-wallOffsetShort, wallOffsetLong);
                counterClockWisePositionOffset = new Vector2(wallOffsetShort, wallOffsetLong);
                break;
            case Direction.Down:
                rb.velocity = new Vector3(0, -speed, 0);
                nextClockWise = Direction.Left;
                nextCounterClockWise = Direction.Right;
                clockWisePositionOffset = new Vector2(wallOffsetShort, -wallOffsetLong);
                counterClockWisePositionOffset = new Vector2(-wallOffsetShort, -wallOffsetLong);
                break;
        }
    }
    
    
    
}

/*
 * Enemy that waits, dives, lands and bursts. While Idle it casts two downward rays, 100 units
 * long, from points vision units to either side, and starts Attacking when either ray hits the
 * Player layer. Attacking dives at ySpeed while drifting toward the player's x at xSpeed. Entering
 * a Wall trigger during the attack switches it to Landed, which holds it still. One second later a
 * coroutine fires four bullets outward and destroys the enemy.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SkreeMovement : EnemyMovement
{
    public float vision = 3f; //how many units away horizontally it can see

    public float xSpeed = 1f; //when it runs away after detecting player
    public float ySpeed = 5f; //when it dives down
    public float bulletSpeed = 10f; //for exploding shriek

    [SerializeField] GameObject player;

    Ray leftCheck;
    Ray rightCheck;

    enum SkreeState { Idle, Attacking, Landed };
    SkreeState curState;
    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody>();
        leftCheck = new Ray(transform.TransformPoint(-vision, 0, 0), -transform.up);
        rightCheck = new Ray(transform.TransformPoint(vision, 0, 0), -transform.up);

        curState = SkreeState.Idle;
        player = GameObject.Find("Player");
    }

    // Update is called once per frame
    void Update()
    {
        if (player == null)
        {
            player = GameObject.Find("Player");
            return;
        }
        // The rays are rebuilt every frame so their origins follow the moving enemy.
        leftCheck = new Ray(transform.TransformPoint(-vision, 0, 0), -transform.up);
        rightCheck = new Ray(transform.TransformPoint(vision, 0, 0), -transform.up);
        if (curState == SkreeState.Idle)
        {
            RaycastHit hitLeft;
            RaycastHit hitRight;
            bool foundPlayerLeft = Physics.Raycast(leftCheck, out hitLeft, 100f, LayerMask.GetMask("Player"));
            bool foundPlayerRight = Physics.Raycast(rightCheck, out hitRight, 100f, LayerMask.GetMask("Player"));
            if (foundPlayerLeft || foundPlayerRight)
            {
                curState = SkreeState.Attacking;
            }
        }

        if (curState == SkreeState.Attacking)
        {
            // If the player's x equals this x, xVel stays zero and the enemy falls straight down.
            float xVel = 0f;
            if (player.transform.position.x < transform.position.x)
            {
                xVel = -xSpeed;
            }
            else if (player.transform.position.x > transform.position.x)
            {
                xVel = xSpeed;
            }
            rb.velocity = new Vector3(xVel, -ySpeed);

        }

        if (curState == SkreeState.Landed)
        {
            rb.velocity = Vector3.zero;
        }
    }

    IEnumerator WaitAndExplode()
    {
        yield return new WaitForSeconds(1f);
        // With no rotation or scaling, each bullet flies from its point directly away from the
        // center. For example, (1, 0.25) normalizes to about (0.97, 0.24), and with bulletSpeed 10
        // it moves at about (9.7, 2.4).
        Vector3[] explosionOffsets = new Vector3[] {new Vector3(-1, 0.25f), new Vector3(-0.5f,1),
        new Vector3(0.5f,1), new Vector3(1,0.25f)};
        foreach (Vector3 offset in explosionOffsets)
        {
            Vector3 spawnAt = transform.TransformPoint(offset);
            Vector3 newDirection = (spawnAt - transform.position).normalized;
            GameUtilities.ShootEnemyBullet(spawnAt, newDirection * bulletSpeed);
        }
        Destroy(this.gameObject);
        yield break;
    }


    void OnTriggerEnter(Collider other)
    {
        // Only an attacking enemy lands, so a wall touched while Idle or already Landed starts no
        // second explosion.
        if (other.gameObject.layer == LayerMask.NameToLayer("Wall") && curState == SkreeState.Attacking)
        {
            curState = SkreeState.Landed;
            StartCoroutine(WaitAndExplode());
        }
    }

    void OnDrawGizmos()
    {
        // Draws from the current ray origins at the same 100-unit length that the detection
        // raycasts use.
        Gizmos.DrawRay(leftCheck.origin, -transform.up * 100);
        Gizmos.DrawRay(rightCheck.origin, -transform.up * 100);
    }
}

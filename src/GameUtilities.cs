/*
 * Static helpers for projectiles and timed effects. Each Shoot method spawns a prefab, orients it
 * from its velocity and sets its Rigidbody velocity. The other two helpers are coroutines that
 * must be started by a MonoBehaviour: one slides a transform between two points, the other flashes
 * the player while turning off player-enemy collisions.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameUtilities
{
    /// <summary>
    /// Prefabs load once when the class is first used. The player and enemy shooters reload theirs
    /// if the cached reference is null.
    /// </summary>
    static GameObject player_bullet_prefab = Resources.Load<GameObject>("Bullet");
    static GameObject enemy_bullet_prefab = Resources.Load<GameObject>("Enemy Bullet");
    static GameObject missile_prefab = Resources.Load<GameObject>("Missile");

    static void ShootBullet(Vector3 position, Vector3 velocity, GameObject bullet)
    {
        GameObject new_bullet = GameObject.Instantiate(bullet);
        new_bullet.transform.position = position;

        // Rotate the new bullet if it's not going in the -x direction
        if (velocity.y > 0) 
        {
            // Any upward shot is turned 90 degrees about z, whatever its x.
            new_bullet.transform.Rotate(0, 0, 90);
        } 
        // Swap the x sign in the scale if the bullet is going in the -x direction
        else if (velocity.x < 0)
        {
            // The flip applies only to non-upward shots moving left. The two-argument constructor
            // sets z to 0.
            new_bullet.transform.localScale = new Vector3(-0.8f, 1);
        }

        Rigidbody rb = new_bullet.GetComponent<Rigidbody>();
        rb.velocity = velocity;
    }

    public static void ShootPlayerBullet(Vector3 position, Vector3 velocity)
    {
        if (player_bullet_prefab == null)
        {
            player_bullet_prefab = Resources.Load<GameObject>("Bullet");
        }

        ShootBullet(position, velocity, player_bullet_prefab);
    }

    public static void ShootEnemyBullet(Vector3 position, Vector3 velocity)
    {
        if (enemy_bullet_prefab == null)
        {
            enemy_bullet_prefab = Resources.Load<GameObject>("Enemy Bullet");
        }

        ShootBullet(position, velocity, enemy_bullet_prefab);
    }

    public static IEnumerator MoveObjectOverTime(Transform target, Vector3 initial_pos, Vector3 dest_pos, float duration_sec)
    {
        float initial_time = Time.time;
        // With a duration of 0 the first progress is 0/0, which is NaN, so the loop is skipped and
        // the target jumps straight to dest_pos.
        float progress = (Time.time - initial_time) / duration_sec;
        while(progress < 1.0f)
        {
            progress = (Time.time - initial_time) / duration_sec;
            // Progress is elapsed time over duration: after 0.5 s of a 2 s move the target is a
            // quarter of the way. Lerp clamps values above 1.
            Vector3 new_pos = Vector3.Lerp(initial_pos, dest_pos, progress);

            target.position = new_pos;

            yield return null;
        }

        // The final assignment guarantees the exact end point after the loop.
        target.position = dest_pos;
    }

    public static void ShootMissile(Vector3 position, Vector3 velocity)
    {
        ShootBullet(position, velocity, missile_prefab);
    }

    public static IEnumerator Invulnerability(GameObject player, int numFlashes, float invincibilityDuration)
    {
        SpriteRenderer sr = player.GetComponentInChildren<SpriteRenderer>();

        int playerLayer = LayerMask.NameToLayer("Player");
        int enemyLayer = LayerMask.NameToLayer("Enemy");
        int bulletLayer = LayerMask.NameToLayer("EnemyProjectile");

        // Layer ignores are global, so for the whole period every Player-layer object passes
        // through enemies and enemy projectiles, not only the given player.
        Physics.IgnoreLayerCollision(playerLayer, enemyLayer, true);
        Physics.IgnoreLayerCollision(playerLayer, bulletLayer, true);

        for (int i = 0; i < numFlashes; i++)
        {
            sr.color = new Color(1f, 1f, 1f, 0.5f);
            // Each flash has two equal halves: 3 flashes over 1.5 s give six waits of 0.25 s each.
            yield return new WaitForSeconds(invincibilityDuration / (numFlashes * 2));
            sr.color = Color.white;
            yield return new WaitForSeconds(invincibilityDuration / (numFlashes * 2));
        }

        Physics.IgnoreLayerCollision(playerLayer, enemyLayer, false);
        Physics.IgnoreLayerCollision(playerLayer, bulletLayer, false);
    }
}

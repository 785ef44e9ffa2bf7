using UnityEngine;

/// <summary>
/// Faces the player the way it last ran and fires its weapons: X a beam, V a missile once the
/// launcher is owned. Up held aims both upward.
/// </summary>
public class PlayerDirection : MonoBehaviour
{
    public static bool facingRight = true;
    public float shotSpeed = 10f;
    HasInventory inventory;

    // Start is called before the first frame update
    void Start()
    {
        // Statics outlive scene reloads, so each Start faces right again.
        facingRight = true;
        inventory = GetComponent<HasInventory>();
    }

    // Update is called once per frame
    void Update()
    {
        float horizontal = Input.GetAxis("Horizontal");
        if (horizontal != 0)
        {
            facingRight = horizontal > 0;
        }

        // The x sign of the scale mirrors the player, as RipperMovement and ZebMovement mirror themselves.
        Vector3 scale = transform.localScale;
        scale.x = facingRight ? Mathf.Abs(scale.x) : -Mathf.Abs(scale.x);
        transform.localScale = scale;

        Vector3 direction = facingRight ? Vector3.right : Vector3.left;
        if (Input.GetKey(KeyCode.UpArrow))
        {
            direction = Vector3.up;
        }
        Vector3 muzzle = transform.position + direction * 0.5f;

        if (Input.GetKeyDown(KeyCode.X))
        {
            GameUtilities.ShootPlayerBullet(muzzle, direction * shotSpeed);
        }

        if (Input.GetKeyDown(KeyCode.V) && inventory.hasMissleLauncher && inventory.hasMisslesLeft())
        {
            GameUtilities.ShootMissile(muzzle, direction * shotSpeed);
            inventory.ChangeMissles(-1);
        }
    }
}

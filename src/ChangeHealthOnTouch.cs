/*
 * A trigger that applies a health change to whatever touches it. It can also push the target away
 * horizontally and start a flashing invulnerability period, which runs through the GameControl
 * singleton.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class ChangeHealthOnTouch : MonoBehaviour
{
    public float health_change = -10f;
    public float knockbackX;
    public float knockbackY;
    private int numFlashes = 3; // When in knockback mode, how many times the object should flash
    public float invincibilityDuration;

    private void OnTriggerEnter(Collider other)
    {
        // In god mode, hits on the objects named Standing or Morphed are ignored entirely, with no
        // damage, knockback or invulnerability.
        if (Cheats.GODMODE) 
        {
            if (other.gameObject.name == "Standing" || other.gameObject.name == "Morphed")
            {
                return;
            }
        }

        // HasHealth is looked for on the collider's own object, then its parents, then its
        // children, so a hit on a child collider still reaches the health script.
        HasHealth hh = other.gameObject.GetComponent<HasHealth>();
        if (hh == null) {
            hh = other.gameObject.GetComponentInParent<HasHealth>();
        }

        if (hh == null)
        {
            hh = other.gameObject.GetComponentInChildren<HasHealth>();
        }

        if (hh == null)
        {
            return;
        }

        // This runs before knockback, so a fatal hit still goes on to push and flash the target.
        hh.ChangeHealth(health_change);

        // Knockback runs only when knockbackX is nonzero. If no Rigidbody is found, the early
        // return also skips the invulnerability step below.
        if (knockbackX != 0)
        {
            Rigidbody otherrb = other.gameObject.GetComponent<Rigidbody>();
            if (otherrb == null)
            {
                otherrb = other.gameObject.GetComponentInParent<Rigidbody>();
            }

            if (otherrb == null)
            {
                otherrb = other.gameObject.GetComponentInChildren<Rigidbody>();
            }

            if (otherrb == null)
            {
                return;
            }

            Vector2 knockback;
            // The push points away from this object: a target to the right gets +knockbackX, one
            // to the left or level with it gets -knockbackX. knockbackY is unchanged either way.
            if (otherrb.position.x > transform.position.x)
            {
                knockback = new Vector3(knockbackX, knockbackY);
            }
            else
            {
                knockback = new Vector3(-knockbackX, knockbackY);
            }

            // Assigning velocity replaces the target's current motion instead of adding to it.
            otherrb.velocity = knockback;
        }

        if (invincibilityDuration > 0f)
        {
            // The coroutine runs on GameControl, so it keeps going even if this object is
            // destroyed mid-flash.
            GameControl.instance.MakeInvulnerable(other.gameObject, numFlashes, invincibilityDuration);
        }
    }
}

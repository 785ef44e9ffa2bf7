/*
 * Shots open doors. Every object sharing this door's tag goes clear and passable for 1.5 seconds,
 * then becomes solid and visible again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DoorControl : MonoBehaviour
{
    [SerializeField]
    private bool requiresMissile;

    void OnTriggerEnter(Collider other) {
        // A normal door opens for a bullet or a missile. A door with requiresMissile opens only
        // through the second check, so bullets do nothing to it.
        if(other.tag == "Bullet" || other.tag == "Missile") {
            if(!requiresMissile) {
                OpenDoor();
            }
        }
        if(other.tag == "Missile" && requiresMissile) {
            OpenDoor();
        }
    }

    IEnumerator DisableDoor(GameObject[] doors) {
        foreach(GameObject door in doors) {
            door.GetComponent<SpriteRenderer>().color = Color.clear; // Turns door sprites transparent 
            // Making the collider a trigger lets bodies pass through while the door stays in place
            // to be restored.
            door.GetComponent<BoxCollider>().isTrigger = true;
        }
        yield return new WaitForSeconds(1.5f);
        foreach(GameObject door in doors) {
            door.GetComponent<SpriteRenderer>().color = Color.white; // Makes door sprites visible again
            door.GetComponent<BoxCollider>().isTrigger = false;
        }
    }

    void OpenDoor() {
        // Doors are grouped by tag, so one hit opens every part carrying this object's tag.
        GameObject[] doors = GameObject.FindGameObjectsWithTag(this.tag);
        StartCoroutine(DisableDoor(doors));
    }
}

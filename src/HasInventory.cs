/*
 * Tracks the player's upgrades and missile count from pickup triggers. It keeps the missile label
 * in step and tunes bullet lifetime on the shared bullet prefab.
 */
using UnityEngine;
using TMPro;

public class HasInventory : MonoBehaviour
{
    public bool hasMorphBall = false;
    public bool hasMissleLauncher = false;
    public bool hasLongBeam = false;
    public bool hasAntiGravity = false;
    private int missles = 5;

    [SerializeField]
    private TextMeshProUGUI misslesText;

    [SerializeField]
    private GameObject bulletPrefab;

    private AudioClip healthgain;

    void Start()
    {
        misslesText.text = "Missles: " + missles;
        // The bullet setting is stored on the prefab, so a Long Beam's 10-second lifetime carries
        // into later bullets. Resetting it here restores the default at each start.
        bulletPrefab.GetComponent<DestroyOnTime>().destroyTime = DestroyOnTime.BULLET_DESTROY;
        healthgain = Resources.Load<AudioClip>("HealthGain");
    }

    void Update()
    {
        // While god mode is on, the launcher and 255 missiles are reapplied every frame,
        // overriding any spending.
        if (Cheats.GODMODE)
        {
            hasMissleLauncher = true;
            SetMissles(255);
            misslesText.gameObject.SetActive(true);
        }
    }

    public void OnTriggerEnter(Collider other)
    {
        // The checks are independent ifs, so an object with several matching tags would grant each
        // of them.
        if (other.tag == "AntiGravity")
        {
            hasAntiGravity = true;
        }

        if (other.tag == "MorphBall")
        {
            hasMorphBall = true;
        }

        if (other.tag == "Missle Launcher") {
            hasMissleLauncher = true;
            misslesText.gameObject.SetActive(true);
        }

        if (other.tag == "Long Beam")
        {
            hasLongBeam = true;
            // Every bullet created from the prefab after this lives 10 seconds.
            bulletPrefab.GetComponent<DestroyOnTime>().destroyTime = 10f;
        }

        if (other.tag == "Health")
        {
            // Health pickups add 5 energy and are used up at once.
            this.GetComponent<HasHealth>().ChangeHealth(5);
            Destroy(other.gameObject);
            AudioSource.PlayClipAtPoint(healthgain, Camera.main.transform.position);
        }

        // Missile pickups are ignored, and left in place, until the launcher is owned.
        if (other.tag == "Missle Pickup" && hasMissleLauncher && this.tag == "Player")
        {
            Destroy(other.gameObject);
            ChangeMissles(1);
        }
    }

    public bool hasMisslesLeft() {
        return missles > 0;
    }

    public void ChangeMissles(int amount) {
        missles += amount;
        // The count never goes below 0: 0 plus -1 stays 0.
        if(missles < 0) {
            missles = 0;
        }
        misslesText.text = "Missles: " + missles;
    }

    public void SetMissles(int amount) {
        missles = amount;
        misslesText.text = "Missles: " + missles;
    }

    public bool HasMorphBall()
    {
        return hasMorphBall;
    }
}

using UnityEngine;
using TMPro;

/// <summary>
/// Holds a health value. At death it destroys non-player objects or hands player death to
/// GameControl.
/// </summary>
public class HasHealth : MonoBehaviour
{
    [SerializeField]
    private float health = 100;

    public void ChangeHealth(float delta)
    {
        health += delta;
        // Anything below 1 counts as dead, so health 0.5 already triggers death.
        if (health < 1)
        {
            if (gameObject.tag == "Player")
            {
                GameControl.instance.PlayerDied();
            }
            else
            {
                Destroy(gameObject);
            }
        }
        // Only the player updates the "EN:" label. The int cast truncates, so 9.7 shows as 9.
        if (gameObject.tag == "Player" && GameObject.Find("Health UI") != null)
        {
            TextMeshProUGUI healthText = GameObject.Find("Health UI").GetComponent<TextMeshProUGUI>();
            healthText.text = "EN: " + ((int)health).ToString();
        }
    }

    public float GetHealth()
    {
        return health;
    }
}

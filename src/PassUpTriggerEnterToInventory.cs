using UnityEngine;

public class PassUpTriggerEnterToInventory : MonoBehaviour
{
    private HasInventory playerInv;

    // Start is called before the first frame update
    void Start()
    {
        playerInv = GetComponent<HasInventory>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnTriggerEnter(Collider other)
    {
        // Forwards to the HasInventory on this same object, as if it were hit directly.
        playerInv.OnTriggerEnter(other);
    }
}

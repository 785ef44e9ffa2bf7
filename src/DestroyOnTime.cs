using UnityEngine;

public class DestroyOnTime : MonoBehaviour
{

    /// <summary>
    /// Default lifetime that HasInventory restores on the bullet prefab.
    /// </summary>
    public static float BULLET_DESTROY = 0.35f;
    public float destroyTime = 0.35f;

    // Start is called before the first frame update
    void Start()
    {
        Destroy(gameObject, destroyTime);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}

using UnityEngine;

public class LavaRenderController : MonoBehaviour
{
    public Sprite topLavaSprite;
    public bool isTopLava;

    private SpriteRenderer sr;

    // Start is called before the first frame update
    void Start()
    {
        sr = GetComponent<SpriteRenderer>();

        // The sprite is chosen once at Start; changing isTopLava later has no effect.
        if(isTopLava)
        {
            sr.sprite = topLavaSprite;
        }
    }

    
}

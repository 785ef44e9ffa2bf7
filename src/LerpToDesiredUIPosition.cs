using UnityEngine;

public class LerpToDesiredUIPosition : MonoBehaviour
{
    public float ease_factor = 0.1f;

    private RectTransform rt;

    bool hidden;

    // Start is called before the first frame update
    void Start()
    {
        rt = GetComponent<RectTransform>();
    }

    // Update is called once per frame
    void Update()
    {
        ProcessControls();

        Vector2 desired_pos = Vector2.zero;
        if(hidden)
        {
            // When hidden, the panel slides 272 units left.
            desired_pos = new Vector2(-272, 0);
        }
        // Moves 10% of the gap per frame, so the easing speed depends on frame rate.
        rt.anchoredPosition += (desired_pos- rt.anchoredPosition) * ease_factor;
        
    }

    void ProcessControls()
    {
        if(Input.GetKeyDown(KeyCode.Space))
        {
            hidden = !hidden;
        }

    }
}

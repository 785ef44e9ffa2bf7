/*
 * Each frame the camera eases toward the player's position, clamped into the box from camMin to
 * camMax on all three axes, so it stops at room edges and follows freely inside them.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{
    [SerializeField]
    private float speed = 2f;

    public bool verticalRoom;

    public Transform player;
    public Vector3 camMin;
    public Vector3 camMax;

    void Update()
    {
        TrackPlayer();
    }

    void TrackPlayer()
    {
        var targetPos = player.position;

        var permittedTargetX = Mathf.Clamp(targetPos.x, camMin.x, camMax.x);
        var permittedTargetY = Mathf.Clamp(targetPos.y, camMin.y, camMax.y);
        // z is clamped like x and y, so camMin.z and camMax.z decide the camera's depth: a player
        // at z 0 with both bounds at -10 keeps the camera at -10.
        var permittedTargetZ = Mathf.Clamp(targetPos.z, camMin.z, camMax.z);

        var targetPermittedPos = new Vector3(permittedTargetX, permittedTargetY, permittedTargetZ);

        // Each frame the Lerp covers speed times deltaTime of the remaining gap, about 3% at speed
        // 2 and 60 fps, so the camera slows as it closes in.
        transform.position = Vector3.Lerp(transform.position, targetPermittedPos, speed * Time.deltaTime);
    }
}

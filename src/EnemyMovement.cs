/*
 * A base for enemy movement scripts, which share the protected Rigidbody and speed. Nothing here
 * assigns rb.
 */
using UnityEngine;

public class EnemyMovement : MonoBehaviour
{
    protected Rigidbody rb;
    [SerializeField]
    protected float speed = 2f;
}

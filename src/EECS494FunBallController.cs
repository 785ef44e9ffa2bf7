/*
 * A ball driven by the input axes on a fixed z plane. Other scripts can add collision callbacks to
 * a list, and each is invoked on every collision.
 */
using System.Collections.Generic;
using UnityEngine;

public class EECS494FunBallController : MonoBehaviour
{
    public delegate void VoidFunctionCollisionParam(Collision coll);
    public List<VoidFunctionCollisionParam> collision_callbacks = new List<VoidFunctionCollisionParam>();

    Rigidbody rb;

    public float acceleration = 1f;

    private void Awake()
    {
        rb = GetComponent<Rigidbody>();
    }

    private void Start()
    {
        // Freezing z keeps the ball on the 2D play plane.
        GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePositionZ;    
    }

    private void Update()
    {
        // Input adds to the existing velocity instead of replacing it, so the ball builds speed
        // and keeps momentum, scaled by acceleration per second.
        rb.velocity += new Vector3(Input.GetAxis("Horizontal"), Input.GetAxis("Vertical")) * acceleration * Time.deltaTime;
    }

    void OnCollisionEnter(Collision collision)
    {
        // Callbacks run in the order they were added to the list.
        foreach(VoidFunctionCollisionParam callback in collision_callbacks)
        {
            callback(collision);
        }
    }
}

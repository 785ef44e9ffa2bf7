/*
 * Patrolling enemy that moves at a steady speed along its local right axis and faces its direction
 * of travel by flipping its x scale. Entering a Wall trigger reverses it, and a PlayerProjectile
 * trigger plays its sound.
 */
using UnityEngine;

public class RipperMovement : EnemyMovement
{
		public bool goingRight = true;

		AudioSource sound;

		// Start is called before the first frame update
		void Start()
    {
				rb = GetComponent<Rigidbody>();

				sound = GetComponent<AudioSource>();
		}

    // Update is called once per frame
    void Update()
    {
				if (goingRight)
				{
						rb.velocity = transform.right * speed;
						transform.localScale = new Vector3(-1f, 1f);
				}
				else
				{
						rb.velocity = -transform.right * speed;
						transform.localScale = new Vector3(1f, 1f);
				}
    }

		private void OnTriggerEnter(Collider other)
		{
				if (other.gameObject.layer == LayerMask.NameToLayer("Wall"))
				{
						goingRight = !goingRight;
				}
				if (other.gameObject.layer == LayerMask.NameToLayer("PlayerProjectile"))
				{
						sound.Play();
				}
		}
}

/*
 * Handles the player colliding with this object by moving them into the neighbouring room. It sets
 * the camera bounds from the side the player came from, can override the vertical bounds, and
 * switches music when bgmName is set. It then plays the teleport sound and starts a transition.
 * The transition hides the player and activates roomKeptActive. It then moves the player three
 * units past this object over 1.5 s, shows them again, and half a second later deactivates the
 * other Room-tagged objects.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RoomController : MonoBehaviour
{
		Camera mainCam;
		CameraController camControl;
		Vector3 camDest;
		Vector3 playerDest;
		GameObject[] rooms;
		public string bgmName;
		public GameObject roomKeptActive;
		public Vector3 storedCamPos;
		public bool isVerticalRoom = false;
		public float minY;
		public float maxY;
		// Start is called before the first frame update
		void Start()
		{
				mainCam = Camera.main;
				camControl = mainCam.GetComponent<CameraController>();
				// FindGameObjectsWithTag returns only active objects, so rooms that are inactive
				// when Start runs are never switched off later.
				rooms = GameObject.FindGameObjectsWithTag("Room");
		}

		private void OnCollisionEnter(Collision collision)
		{

				if (collision.gameObject.tag == "Player")
				{

						//Change Camera based on player pos
						if (collision.gameObject.transform.position.x < this.transform.position.x)
						{
								// Player on the left: the camera goes orthographicSize + 1 to the
								// right and becomes the minimum bound, with storedCamPos as the
								// maximum. With x 20 and size 5 that is x 26, and the player lands
								// at x 23, half a unit above the camera's y.
								camDest = new Vector3(this.transform.position.x + 1 + mainCam.orthographicSize, this.transform.position.y, -10);
								playerDest = new Vector3(this.transform.position.x + 3, camDest.y + 0.5f, this.transform.position.z);
								camControl.camMin = camDest;
								camControl.camMax = storedCamPos;
						}
						else
						{
								camDest = new Vector3(this.transform.position.x - 1 - mainCam.orthographicSize, this.transform.position.y, -10);
								playerDest = new Vector3(this.transform.position.x - 3, camDest.y + 0.5f, this.transform.position.z);
								camControl.camMax = camDest;
								camControl.camMin = storedCamPos;
						}
						if (isVerticalRoom)
						{
								camControl.camMin.y = minY;
								camControl.camMax.y = maxY;
						}
						// An empty bgmName keeps the current track playing.
						if (bgmName != "")
						{
								GameControl.instance.ChangeBGM(bgmName);
						}
						GameControl.instance.PlayTPSound();
						StartCoroutine(RoomTransition(collision.gameObject, camDest, playerDest));

				}


		}

		void DisableUnusedRooms()
		{
				foreach (GameObject room in rooms)
				{
						if (room != roomKeptActive)
						{
								room.SetActive(false);
						}

				}
		}


		IEnumerator RoomTransition(GameObject obj, Vector3 destCamPos, Vector3 destPlayerPos)
		{
				// The player stays hidden for the 1.5 s move, which runs as a coroutine of this
				// component alongside a wait of the same length.
				obj.SetActive(false);
				roomKeptActive.SetActive(true);
				StartCoroutine(GameUtilities.MoveObjectOverTime(obj.transform, obj.transform.position, destPlayerPos, 1.5f));
				yield return new WaitForSeconds(1.5f);
				obj.SetActive(true);
				yield return new WaitForSeconds(0.5f);
				DisableUnusedRooms();
		}


}

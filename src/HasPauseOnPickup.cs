/*
 * When the player touches this pickup, plays the acquire sound, then freezes the game and music
 * for five real seconds. It then resumes and destroys itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HasPauseOnPickup : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        if(other.tag == "Player")
        {
            AudioClip item = Resources.Load<AudioClip>("ItemAcquire");
            AudioSource.PlayClipAtPoint(item, Camera.main.transform.position);
            StartCoroutine(PauseForNSeconds(5f));
        }
    }

    private IEnumerator PauseForNSeconds(float n)
    {
        GameControl.instance.PauseBGM();
        // timeScale 0 stops physics and scaled time, but Update still runs, so the player scripts
        // are disabled to stop input from acting.
        Time.timeScale = 0f;
        GameObject player = GameObject.Find("Player");
        if (player != null)
        {
            player.GetComponent<PlayerRun>().enabled = false;
            player.GetComponent<PlayerDirection>().enabled = false;
            player.GetComponent<PlayerState>().enabled = false;
        }
        // Only a real-time wait can end while timeScale is 0.
        yield return new WaitForSecondsRealtime(n);
        if (player != null)
        {
            player.GetComponent<PlayerRun>().enabled = true;
            player.GetComponent<PlayerDirection>().enabled = true;
            player.GetComponent<PlayerState>().enabled = true;
        }
        Time.timeScale = 1f;
        // The object is destroyed only after the pause, because destroying it earlier would stop
        // this coroutine before time resumes.
        Destroy(gameObject);
        GameControl.instance.UnPauseBGM();
    }
}

/*
 * The scene-wide singleton. It resets global physics and time settings at startup, owns the
 * background music source and handles player death. On death it either respawns at the last
 * checkpoint or reloads the scene. Other scripts reach it through instance to pause music, start
 * invulnerability and record checkpoints.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine;

public class GameControl : MonoBehaviour
{
    public static GameControl instance; //referanse
    public bool gameOver; // Game Over state.
    public GameObject player;
    AudioSource musicPlayer;

    public bool checkpoints;

    Vector3 curCheckPointPosition = new Vector3(25, 13, 0);

    void Awake() {
        // The first instance becomes the shared one, and any later copy destroys its own object.
        if(instance == null) {
            instance = this;
        }else if(instance != this) {// If instance already exist and it's not this.
            Destroy(gameObject);    // Then destroy the game object that this script is attached to.
        }

        musicPlayer = GetComponent<AudioSource>();
        // Layer collision settings and timeScale are global and survive scene reloads, so startup
        // sets these layer pairs back to colliding and time back to normal.
        Physics.IgnoreLayerCollision(8, 10, false);
        Physics.IgnoreLayerCollision(8, LayerMask.NameToLayer("Enemy"), false);
        Physics.IgnoreLayerCollision(8, LayerMask.NameToLayer("EnemyProjectile"), false);
        Time.timeScale = 1;
        Physics.gravity = new Vector3(0, -16, 0);
        PlayerState.inAntiGravity = false;
        // This fixes the aspect ratio at 16:15.
        SetRatio(16, 15);
    }

    public void PlayerDied()
    {
        // The coroutine is needed because death waits two real-time seconds before resolving.
        StartCoroutine(playDeathSound());
    }

    public void PauseBGM()
    {
        musicPlayer.Pause();
    }

    public void UnPauseBGM()
    {
        musicPlayer.UnPause();
    }

    public void ChangeBGM(string name)
    {
        AudioClip newMusic = Resources.Load<AudioClip>(name);
        musicPlayer.clip = newMusic;
        musicPlayer.Play();
    }

    public void MakeInvulnerable(GameObject player, int numFlashes, float invincibilityDuration)
    {
        // The flashing coroutine runs on this long-lived object, not on the hitter.
        StartCoroutine(GameUtilities.Invulnerability(player, numFlashes, invincibilityDuration));
    }

    public void PlayTPSound()
    {
        AudioClip teleport = Resources.Load<AudioClip>("TP");
        musicPlayer.PlayOneShot(teleport);
    }

    IEnumerator playDeathSound()
    {
        AudioClip death = Resources.Load<AudioClip>("Death");
        PauseBGM();
        player.SetActive(false);
        // With timeScale at 0, scaled waits would never finish, so the pause uses
        // WaitForSecondsRealtime.
        Time.timeScale = 0f;
        AudioSource.PlayClipAtPoint(death, Camera.main.transform.position);
        yield return new WaitForSecondsRealtime(2f);
        Time.timeScale = 1f;
        gameOver = true;

        if (checkpoints)
        {
            // With checkpoints on, a fresh Player prefab spawns at the last checkpoint (a fixed
            // point before the first) instead of reloading the scene.
            Destroy(player);
            player = (GameObject)Instantiate(Resources.Load("Player"), curCheckPointPosition, Quaternion.identity);
            // Instantiate names the copy with a "(Clone)" suffix, so the name is reset for scripts
            // that find "Player" by name.
            player.name = "Player";
            // The new instance has to be handed to the camera, or it would keep tracking the
            // destroyed player.
            Camera.main.GetComponent<CameraController>().player = player.transform;
        }
        else
        { 
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
        }
    }

    public void UpdateCheckPointPosition(Vector3 pos) {
        curCheckPointPosition = pos;
    }

    void SetRatio(float w, float h) {
        // A 1920x1080 screen (ratio 1.78 > 1.07) becomes 1152x1080. An 800x1000 screen goes to the
        // else branch and becomes 800x750.
        if((float)Screen.width / Screen.height > (w/h)) {
            Screen.SetResolution((int)(Screen.height * (w/h)), Screen.height, true);
        } else {
            Screen.SetResolution(Screen.width, (int)(Screen.width * (h/w)), true);
        }
    }
}

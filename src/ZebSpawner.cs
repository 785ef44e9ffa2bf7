/*
 * Every seconds_per_spawn seconds, spawns a Zeb prefab loaded from Resources at this object's
 * position. Each spawn gets a DestroyOnTime lifetime of life_span and is parented under the
 * spawner. Update starts the next timed spawn whenever none is pending, and coroutine_running
 * keeps at most one wait active.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ZebSpawner : MonoBehaviour
{
    public float seconds_per_spawn = 3f;
    public float life_span = 10f;

    private GameObject zeb_prefab;
    private bool coroutine_running;

    // Start is called before the first frame update
    void Start()
    {
        zeb_prefab = Resources.Load<GameObject>("Zeb");
        coroutine_running = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (!coroutine_running)
        {
            StartCoroutine(WaitAndSpawnZeb(seconds_per_spawn));
        }
    }

    private IEnumerator WaitAndSpawnZeb(float duration)
    {
        coroutine_running = true;
        yield return new WaitForSeconds(duration);
        GameObject new_zeb = GameObject.Instantiate(zeb_prefab, transform.position, Quaternion.identity);
        new_zeb.GetComponent<DestroyOnTime>().destroyTime = life_span;
        new_zeb.transform.parent = this.transform;
        coroutine_running = false;
    }
}

/*
 * The number 1 key toggles a global god-mode flag that other scripts read.
 */
using UnityEngine;

public class Cheats : MonoBehaviour
{

    public static bool GODMODE;

    void Start()
    {
        // Static fields outlive scene loads, so god mode is switched off each time this starts.
        GODMODE = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Alpha1))
        {
            GODMODE = !GODMODE;
            print("GOD MODE: " + GODMODE);
        }
    }

}

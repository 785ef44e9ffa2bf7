/*
 * Pressing 4 on the number row or the keypad loads the scene named Main. When
 * currentlyInClassicLevel is true it loads Custom_Level instead.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ToggleLevels : MonoBehaviour
{
    private string classic_level = "Assets/Scenes/Main.unity";
    private string custom_level = "Assets/Scenes/Custom_Level.unity";
	public bool currentlyInClassicLevel = false;

    // Update is called once per frame
    void Update()
    {
		if (Input.GetKeyDown(KeyCode.Alpha4) || Input.GetKeyDown(KeyCode.Keypad4))
		{
			if (currentlyInClassicLevel)
			{
				SceneManager.LoadScene("Custom_Level");
			}
			else
			{
				SceneManager.LoadScene("Main");
			}
		}
    }
}

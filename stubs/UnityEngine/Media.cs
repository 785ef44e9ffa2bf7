// Stand-in for the Unity engine and TextMeshPro: media as blank placeholders (sound is a log line,
// sprites and clips are names), the camera, UI texts and scene loading.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public void Play() => PlayClipAtPoint(clip, Vector3.zero);
        public void Pause() => Engine.Log($"[audio] {clip?.name} paused");
        public void UnPause() => Engine.Log($"[audio] {clip?.name} resumed");
        public void PlayOneShot(AudioClip clip) => PlayClipAtPoint(clip, Vector3.zero);
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) => Engine.Log($"[audio] {clip?.name}");
    }

    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    public class SpriteRenderer : Component
    {
        public Color color = Color.white;
        public Sprite sprite;
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public void SetBool(string name, bool value) => values[name] = value;
        public void SetFloat(string name, float value) => values[name] = value;
    }

    public class Canvas : Behaviour { }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        /// <summary>The first active camera tagged MainCamera.</summary>
        public static Camera main => GameObject.FindGameObjectsWithTag("MainCamera").Select(go => go.GetComponent<Camera>()).FirstOrDefault(c => c != null);
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Behaviour
    {
        public string text;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    public enum LoadSceneMode { Single, Additive }

    /// <summary>Loads happen at the end of the frame.</summary>
    public static class SceneManager
    {
        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        internal static void Loaded(Scene scene) => sceneLoaded?.Invoke(scene, LoadSceneMode.Single);
        public static Scene GetActiveScene() => Engine.active;
        public static void LoadScene(int sceneBuildIndex) => Engine.pending = sceneBuildIndex;
        public static void LoadScene(string sceneName) => Engine.pending = Engine.scenes.FindIndex(s => s.name == sceneName);
    }
}

// Drives the example's scenes through the engine stand-in, one frame at a time.
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class Play
{
    public readonly List<string> log = new List<string>();

    public Play(string scene = "Main")
    {
        Engine.Reset();
        Scenes.Setup();
        Engine.Log = log.Add;
        Engine.Load(scene);
    }

    public void Run(int frames, params KeyCode[] keys)
    {
        for (int i = 0; i < frames; i++) Engine.Frame(keys);
    }

    /// <summary>The first object of the scene with that name, active or not.</summary>
    public GameObject this[string name] => Engine.Objects.FirstOrDefault(go => go.name == name);
    public T Get<T>(string name) => this[name].GetComponent<T>();
    public GameObject Player => this["Player"];
    public Vector3 At(string name) => this[name].transform.position;
    public Vector3 Velocity(string name) => Get<Rigidbody>(name).velocity;
    public string Text(string name) => Get<TextMeshProUGUI>(name).text;
    public void Teleport(float x, float y = 1) => Player.transform.position = new Vector3(x, y);

    /// <summary>Stands at x, just right of an item, walks left into it and waits out its 5 s pause.</summary>
    public void PickUpFrom(float x)
    {
        Teleport(x);
        Run(5, KeyCode.LeftArrow);
        Run(300);
    }
    public int Count(string line) => log.Count(l => l == line);
}

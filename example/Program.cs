// The start: dotnet run --project example [-- SCENE] < keys.txt
// Each input line "N KEY..." runs N frames holding those keys (Unity KeyCode names); empty lines and
// lines starting with # are skipped. After each line it prints what a screen would show, as text.
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

string last = null;
int repeats = 0;

Scenes.Setup();
Engine.Log = line =>
{
    if (line == last)
    {
        repeats++;
        return;
    }
    Flush();
    last = line;
    repeats = 1;
};
Engine.Load(args.Length > 0 ? args[0] : "Main");
Snapshot();
for (string line; (line = Console.ReadLine()) != null;)
{
    var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 0 || words[0].StartsWith('#')) continue;
    if (!int.TryParse(words[0], out int frames) || !words.Skip(1).All(w => Enum.TryParse<KeyCode>(w, out _)))
    {
        Console.WriteLine($"skipped \"{line}\": want N KEY..., keys among {string.Join(' ', Enum.GetNames<KeyCode>().Skip(1))}");
        continue;
    }
    var keys = words.Skip(1).Select(Enum.Parse<KeyCode>).ToArray();
    for (int i = 0; i < frames; i++) Engine.Frame(keys);
    Snapshot();
}

// A log line repeated in a row prints once, with (xN).
void Flush()
{
    if (last != null) Console.WriteLine(repeats > 1 ? $"{last} (x{repeats})" : last);
    last = null;
}

// The scene, the time, then each active object that shows something, but for the walls.
void Snapshot()
{
    Flush();
    Console.WriteLine($"== {SceneManager.GetActiveScene().name} t={Time.time:F2}");
    foreach (var go in Engine.Objects.Where(go => go.activeInHierarchy && go.layer != LayerMask.NameToLayer("Wall")))
    {
        var parts = new[]
        {
            go.GetComponent<Rigidbody>() is Rigidbody rb ? $"v={rb.velocity}" : null,
            go.GetComponent<SpriteRenderer>() is SpriteRenderer sr && sr.color != Color.white ? $"color={sr.color}" : null,
            go.GetComponent<SpriteRenderer>()?.sprite is Sprite sprite ? $"sprite={sprite.name}" : null,
            go.GetComponent<TextMeshProUGUI>() is TextMeshProUGUI text ? $"text=\"{text.text}\"" : null,
            go.GetComponent<Canvas>() is Canvas canvas ? $"canvas={(canvas.enabled ? "on" : "off")}" : null,
            go.transform is RectTransform rect ? $"ui={rect.anchoredPosition}" : null,
        };
        if (parts.Any(p => p != null) || go.GetComponent<SpriteRenderer>() != null || go.GetComponent<Camera>() != null)
            Console.WriteLine($"  {go.name} {go.transform.position} {string.Join(' ', parts.Where(p => p != null))}".TrimEnd());
    }
}

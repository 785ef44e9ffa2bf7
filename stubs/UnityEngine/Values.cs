// Stand-in for the Unity engine: values (vectors, rotations about z, colours, maths), time, input,
// the screen, layers and the log.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 right => new Vector3(1, 0);
        public static Vector3 left => new Vector3(-1, 0);
        public static Vector3 up => new Vector3(0, 1);
        public static Vector3 down => new Vector3(0, -1);
        public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
        public Vector3 normalized => magnitude > 1e-5f ? this / magnitude : zero;
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator *(float d, Vector3 a) => a * d;
        public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Mathf.Clamp01(t);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        /// <summary>
        /// Only x and y are printed. Unity's Vector3.ToString also prints z.
        /// </summary>
        public override string ToString() => $"({x:F2}, {y:F2})";
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero => new Vector2(0, 0);
        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
        public override string ToString() => $"({x:F2}, {y:F2})";
    }

    /// <summary>A rotation about z only: the angle in degrees, kept in [0, 360).</summary>
    public struct Quaternion
    {
        readonly float z;
        internal Quaternion(float degrees) { z = (degrees % 360 + 360) % 360; }
        public static Quaternion identity => new Quaternion(0);
        public Vector3 eulerAngles => new Vector3(0, 0, z);
        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(a.z + b.z);
        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            float r = q.z * MathF.PI / 180, c = MathF.Cos(r), s = MathF.Sin(r);
            return new Vector3(v.x * c - v.y * s, v.x * s + v.y * c, v.z);
        }
    }

    public record struct Color(float r, float g, float b, float a = 1)
    {
        public static Color white => new Color(1, 1, 1);
        public static Color clear => new Color(0, 0, 0, 0);
        public static Color red => new Color(1, 0, 0);
        public static Color green => new Color(0, 1, 0);
        /// <summary>
        /// Unity prints this as "RGBA(...)" with three decimals.
        /// </summary>
        public override string ToString() => $"({r:0.##}, {g:0.##}, {b:0.##}, {a:0.##})";
    }

    public static class Mathf
    {
        public static float Abs(float f) => MathF.Abs(f);
        public static float Pow(float f, float p) => MathF.Pow(f, p);
        public static float Clamp(float v, float min, float max) => v < min ? min : v > max ? max : v;
        public static float Clamp01(float v) => Clamp(v, 0, 1);
    }

    /// <summary>Seeded at each reset of the engine, so runs repeat.</summary>
    public static class Random
    {
        internal static System.Random rng = new System.Random(0);
        public static int Range(int min, int max) => rng.Next(min, max);
        public static Vector3 onUnitSphere
        {
            get
            {
                float z = (float)rng.NextDouble() * 2 - 1, a = (float)rng.NextDouble() * 2 * MathF.PI, r = MathF.Sqrt(1 - z * z);
                return new Vector3(r * MathF.Cos(a), r * MathF.Sin(a), z);
            }
        }
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct Bounds
    {
        public Vector3 center, extents;
        public Bounds(Vector3 center, Vector3 size) { this.center = center; extents = size / 2; }
        internal Vector3 min => center - extents;
        internal Vector3 max => center + extents;
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        internal float distance;
    }

    public enum KeyCode { None, Space, Alpha1, Alpha4, Keypad4, C, V, X, Z, UpArrow, DownArrow, RightArrow, LeftArrow }

    public static class Time
    {
        internal static double scaled, real;
        public static float deltaTime { get; internal set; }
        public static float time => (float)scaled;
        public static float timeScale = 1;
    }

    /// <summary>The host says which keys are held each frame.</summary>
    public static class Input
    {
        internal static HashSet<KeyCode> held = new HashSet<KeyCode>(), before = new HashSet<KeyCode>();
        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => held.Contains(key) && !before.Contains(key);
        public static bool GetKeyUp(KeyCode key) => !held.Contains(key) && before.Contains(key);

        /// <summary>
        /// The result is the raw -1, 0 or 1 at once, and any name but "Horizontal" reads the
        /// vertical arrows. Unity's axes ease toward their value, also read other keys, and reject
        /// an unknown name.
        /// </summary>
        public static float GetAxis(string axisName) => axisName == "Horizontal"
            ? Axis(KeyCode.RightArrow, KeyCode.LeftArrow) : Axis(KeyCode.UpArrow, KeyCode.DownArrow);

        static float Axis(KeyCode plus, KeyCode minus) => (GetKey(plus) ? 1 : 0) - (GetKey(minus) ? 1 : 0);
    }

    public static class Screen
    {
        public static int width { get; internal set; } = 1920;
        public static int height { get; internal set; } = 1080;
        public static void SetResolution(int width, int height, bool fullscreen) { Screen.width = width; Screen.height = height; }
    }

    public static class LayerMask
    {
        internal static string[] names = new string[32];
        public static int NameToLayer(string layerName) => Array.IndexOf(names, layerName);

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            // An unknown name gives layer -1, and C# masks that shift count to 31, so the top bit
            // is set. Unity leaves such a name out.
            foreach (var name in layerNames) mask |= 1 << NameToLayer(name);
            return mask;
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Engine.Log(message?.ToString());
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    public static class Gizmos
    {
        public static void DrawRay(Vector3 from, Vector3 direction) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public class RequireComponent : Attribute
    {
        /// <summary>
        /// The type is dropped, so AddComponent here never adds the required component the way
        /// Unity does.
        /// </summary>
        public RequireComponent(Type type) { }
    }
}

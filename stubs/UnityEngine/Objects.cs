// Stand-in for the Unity engine: objects with Unity's fake null, game objects, components,
// behaviours with coroutines, transforms and Resources.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
#pragma warning disable CS0660, CS0661 // equality is by reference, as in Unity
    public class Object
    {
        public string name;
        [NonSerialized] internal bool destroyed;

        static bool IsNull(Object o) => o is null || o.destroyed;
        public static implicit operator bool(Object o) => !IsNull(o);
        public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);

        public static void Destroy(Object obj, float t = 0) => Engine.Destroy(obj, t);
        public static T Instantiate<T>(T original) where T : Object => (T)Engine.Copy(original);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var copy = Instantiate(original);
            var t = (copy as GameObject)?.transform ?? ((Component)(Object)copy).transform;
            t.position = position;
            t.localRotation = rotation;
            return copy;
        }

        public static T FindObjectOfType<T>() where T : Object =>
            Engine.Active().OfType<T>().FirstOrDefault();
    }
#pragma warning restore CS0660, CS0661

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        internal bool self = true, live;
        internal readonly List<Component> components = new List<Component>();
        public Transform transform { get; internal set; }

        internal GameObject() { }

        /// <summary>A RectTransform among the types takes the place of the Transform, as in Unity.</summary>
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            Attach(transform);
            Engine.Add(this);
            foreach (var type in components.Where(t => !typeof(Transform).IsAssignableFrom(t))) AddComponent(type);
        }

        public bool activeSelf => self;
        public bool activeInHierarchy => self && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            self = value;
            if (value) Engine.Awaken(this);
        }

        internal void Attach(Component c)
        {
            c.owner = this;
            components.Add(c);
        }

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            Attach(c);
            Engine.Awaken(this);
            return c;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent)
            {
                var c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default;
        }

        /// <summary>This object first, then its children depth first; active objects only.</summary>
        public T GetComponentInChildren<T>()
        {
            if (!activeInHierarchy) return default;
            var c = GetComponent<T>();
            foreach (var child in transform.children)
                if (c == null) c = child.gameObject.GetComponentInChildren<T>();
            return c;
        }

        /// <summary>
        /// Only a whole name matches. Unity also reads a name containing '/' as a path through the
        /// hierarchy.
        /// </summary>
        public static GameObject Find(string name) => Engine.Objects.FirstOrDefault(go => go.name == name && go.activeInHierarchy);

        public static GameObject[] FindGameObjectsWithTag(string tag) =>
            Engine.Objects.Where(go => go.tag == tag && go.activeInHierarchy).ToArray();
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject owner;
        public GameObject gameObject => owner;
        public Transform transform => owner.transform;
        public string tag { get => owner.tag; set => owner.tag = value; }
        public T GetComponent<T>() => owner.GetComponent<T>();
        public T GetComponentInParent<T>() => owner.GetComponentInParent<T>();
        public T GetComponentInChildren<T>() => owner.GetComponentInChildren<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken, started;

        /// <summary>Runs at once up to the first yield; the engine resumes it after each frame's Update.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Engine.StartCoroutine(this, routine);
            return new Coroutine();
        }

        public static void print(object message) => Debug.Log(message);
    }

    public class Coroutine { }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForSecondsRealtime
    {
        internal readonly float seconds;
        public WaitForSecondsRealtime(float time) { seconds = time; }
    }

    /// <summary>Position, scale and a rotation about z, relative to the parent.</summary>
    public class Transform : Component
    {
        [NonSerialized] Transform parentTransform;
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Quaternion localRotation = Quaternion.identity;

        /// <summary>Setting the parent keeps the world position.</summary>
        public Transform parent
        {
            get => parentTransform;
            set
            {
                var keep = position;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = keep;
            }
        }

        public Quaternion rotation => parent == null ? localRotation : parent.rotation * localRotation;

        internal Vector3 lossyScale
        {
            get
            {
                var s = parent?.lossyScale ?? Vector3.one;
                return new Vector3(s.x * localScale.x, s.y * localScale.y, s.z * localScale.z);
            }
        }

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.TransformPoint(localPosition);
            set => localPosition = parent == null ? value : parent.InverseTransformPoint(value);
        }

        public Vector3 right => rotation * Vector3.right;
        public Vector3 up => rotation * Vector3.up;

        public Vector3 TransformPoint(float x, float y, float z) => TransformPoint(new Vector3(x, y, z));

        public Vector3 TransformPoint(Vector3 point)
        {
            var local = localPosition + localRotation * new Vector3(point.x * localScale.x, point.y * localScale.y, point.z * localScale.z);
            return parent == null ? local : parent.TransformPoint(local);
        }

        Vector3 InverseTransformPoint(Vector3 point)
        {
            var p = new Quaternion(-localRotation.eulerAngles.z) * ((parent == null ? point : parent.InverseTransformPoint(point)) - localPosition);
            static float Div(float a, float b) => b == 0 ? 0 : a / b;
            return new Vector3(Div(p.x, localScale.x), Div(p.y, localScale.y), Div(p.z, localScale.z));
        }

        /// <summary>
        /// xAngle and yAngle are ignored and only z turns, unlike Unity, which rotates about all
        /// three axes.
        /// </summary>
        public void Rotate(float xAngle, float yAngle, float zAngle) => localRotation *= new Quaternion(zAngle);

        /// <summary>Moves along the object's own axes.</summary>
        public void Translate(float x, float y, float z) => position += rotation * new Vector3(x, y, z);
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition;
    }

    /// <summary>What the host registered under each path.</summary>
    public static class Resources
    {
        internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        public static Object Load(string path) => assets.GetValueOrDefault(path);
        public static T Load<T>(string path) where T : Object => Load(path) as T;
    }
}

// Stand-in for the Unity engine: box physics in x and y (colliders, bodies, triggers, collisions,
// raycasts and the layer matrix). Nothing beyond boxes.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public abstract class Collider : Component
    {
        static int count;
        [NonSerialized] internal readonly int id = ++count;
        [NonSerialized] internal Rigidbody body;
        public bool enabled = true;
        public bool isTrigger;
        public abstract Bounds bounds { get; }
        internal bool Valid => enabled && !destroyed && owner.live && owner.activeInHierarchy;
    }

    /// <summary>World box: position + center, size times |scale|, width and height swapped at 90 and 270 degrees.</summary>
    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        public override Bounds bounds
        {
            get
            {
                var scale = transform.lossyScale;
                float w = Mathf.Abs(size.x * scale.x), h = Mathf.Abs(size.y * scale.y), z = transform.rotation.eulerAngles.z;
                // The center is added unscaled and unrotated, and other angles keep the unturned
                // width and height. Unity moves the center with the transform and grows the bounds
                // to hold a box turned to any angle.
                return new Bounds(transform.position + center, z == 90 || z == 270 ? new Vector3(h, w) : new Vector3(w, h));
            }
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool useGravity = true;
        public RigidbodyConstraints constraints;
        internal Vector3 force;

        public Vector3 position { get => transform.position; set => transform.position = value; }

        /// <summary>With mass 1; applied at the next physics step.</summary>
        public void AddForce(Vector3 force) => this.force += force;
    }

    public enum RigidbodyConstraints { FreezePositionZ = 8 }

    public class Collision
    {
        public GameObject gameObject { get; internal set; }
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f);
        internal static readonly bool[,] ignored = new bool[32, 32];
        internal static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>(), overlapping = new HashSet<(Collider, Collider)>();
        const float Skin = 1e-4f;

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true) =>
            ignored[layer1, layer2] = ignored[layer2, layer1] = ignore;

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) =>
            Cast(new Ray(origin, direction), 0, maxDistance, ~0, out hitInfo);

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask) =>
            Cast(new Ray(origin, direction), 0, maxDistance, layerMask, out _);

        public static bool Raycast(Ray ray, float maxDistance, int layerMask) => Cast(ray, 0, maxDistance, layerMask, out _);

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask) =>
            Cast(ray, 0, maxDistance, layerMask, out hitInfo);

        public static bool SphereCast(Ray ray, float radius, float maxDistance) => Cast(ray, radius, maxDistance, ~0, out _);

        /// <summary>The nearest collider in the mask, triggers included; a box grown by the radius that holds
        /// the start is skipped.</summary>
        static bool Cast(Ray ray, float radius, float maxDistance, int layerMask, out RaycastHit hit)
        {
            hit = default;
            foreach (var c in Colliders().Where(c => (layerMask & 1 << c.gameObject.layer) != 0))
            {
                var b = c.bounds;
                Vector3 o = ray.origin, d = ray.direction, grow = new Vector3(radius, radius), min = b.min - grow, max = b.max + grow;
                if (o.x > min.x && o.x < max.x && o.y > min.y && o.y < max.y) continue;
                float near = 0, far = hit.collider == null ? maxDistance : hit.distance;
                if (Slab(o.x, d.x, min.x, max.x, ref near, ref far) && Slab(o.y, d.y, min.y, max.y, ref near, ref far))
                    hit = new RaycastHit { collider = c, distance = near };
            }
            return hit.collider != null;
        }

        static bool Slab(float o, float d, float min, float max, ref float near, ref float far)
        {
            if (MathF.Abs(d) < 1e-6f) return o >= min && o <= max;
            float a = (min - o) / d, b = (max - o) / d;
            near = MathF.Max(near, MathF.Min(a, b));
            far = MathF.Min(far, MathF.Max(a, b));
            return near <= far;
        }

        static IEnumerable<Collider> Colliders() =>
            Engine.Active().OfType<Collider>().Where(c => c.enabled);

        static bool Ignored(Collider a, Collider b) => ignored[a.gameObject.layer, b.gameObject.layer];
        static (Collider, Collider) Pair(Collider a, Collider b) => a.id < b.id ? (a, b) : (b, a);
        static float Axis(Vector3 v, int axis) => axis == 0 ? v.x : v.y;

        static bool Overlap(Bounds a, Bounds b, float grow) =>
            a.min.x < b.max.x + grow && a.max.x > b.min.x - grow && a.min.y < b.max.y + grow && a.max.y > b.min.y - grow;

        /// <summary>One fixed step: gravity and forces, each body moved in x then y, stopping flush against
        /// solid colliders, then collision and trigger messages.</summary>
        internal static void Step(float dt)
        {
            var all = Colliders().ToList();
            foreach (var c in all) c.body = c.GetComponentInParent<Rigidbody>();
            var blocked = new HashSet<(Collider, Collider)>();
            foreach (var rb in Engine.Active().OfType<Rigidbody>().ToList())
            {
                if (rb.useGravity) rb.velocity += gravity * dt;
                rb.velocity += rb.force * dt;
                rb.force = Vector3.zero;
                var own = all.Where(c => c.body == rb && !c.isTrigger).ToList();
                if (Move(rb, own, all, 0, rb.velocity.x * dt, blocked)) rb.velocity.x = 0;
                if (Move(rb, own, all, 1, rb.velocity.y * dt, blocked)) rb.velocity.y = 0;
            }

            var now = new HashSet<(Collider, Collider)>(blocked.Concat(touching.Where(p =>
                p.Item1.Valid && p.Item2.Valid && !p.Item1.isTrigger && !p.Item2.isTrigger && Overlap(p.Item1.bounds, p.Item2.bounds, 10 * Skin))));
            // Only OnCollisionEnter is sent for solid contacts, and no OnTriggerStay for triggers.
            // Unity also sends OnCollisionStay, OnCollisionExit and OnTriggerStay.
            foreach (var (a, b) in now.Except(touching).ToList())
            {
                Tell(a, "OnCollisionEnter", new Collision { gameObject = (b.body ?? (Component)b).gameObject });
                Tell(b, "OnCollisionEnter", new Collision { gameObject = (a.body ?? (Component)a).gameObject });
            }
            touching = now;

            var boxes = all.Select(c => c.bounds).ToList();
            now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider a = all[i], b = all[j];
                    if ((a.isTrigger || b.isTrigger) && a.body != b.body && !Ignored(a, b) && Overlap(boxes[i], boxes[j], -Skin))
                        now.Add(Pair(a, b));
                }
            foreach (var (a, b) in now.Except(overlapping).ToList())
            {
                Tell(a, "OnTriggerEnter", b);
                Tell(b, "OnTriggerEnter", a);
            }
            foreach (var (a, b) in overlapping.Except(now).Where(p => p.Item1.Valid && p.Item2.Valid).ToList())
            {
                Tell(a, "OnTriggerExit", b);
                Tell(b, "OnTriggerExit", a);
            }
            overlapping = now;
        }

        /// <summary>Moves the body along one axis, as far as the nearest solid collider ahead lets it.</summary>
        static bool Move(Rigidbody rb, List<Collider> own, List<Collider> all, int axis, float delta, HashSet<(Collider, Collider)> blocked)
        {
            (Collider, Collider)? hit = null;
            if (delta == 0) return false;
            foreach (var a in own)
            {
                var ab = a.bounds;
                foreach (var b in all.Where(b => !b.isTrigger && b.body != rb && !Ignored(a, b)))
                {
                    var bb = b.bounds;
                    int other = 1 - axis;
                    if (Axis(ab.min, other) >= Axis(bb.max, other) - Skin || Axis(ab.max, other) <= Axis(bb.min, other) + Skin) continue;
                    float gap = delta > 0 ? Axis(bb.min, axis) - Axis(ab.max, axis) : Axis(bb.max, axis) - Axis(ab.min, axis);
                    if (delta > 0 ? gap >= -Skin && gap < delta : gap <= Skin && gap > delta)
                    {
                        delta = gap;
                        hit = Pair(a, b);
                    }
                }
            }
            var p = rb.position;
            if (axis == 0) p.x += delta; else p.y += delta;
            rb.position = p;
            if (hit != null) blocked.Add(hit.Value);
            return hit != null;
        }

        /// <summary>To the collider's object, and to its body's object when that is another one.</summary>
        static void Tell(Collider c, string message, object arg)
        {
            Engine.Send(c.gameObject, message, arg);
            if (c.body != null && c.body.gameObject != c.gameObject) Engine.Send(c.body.gameObject, message, arg);
        }
    }
}

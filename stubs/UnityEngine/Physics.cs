/*
 * Plain stand-in for the Unity engine's physics, written for this project: no solver, only what the
 * scripts rely on. A Rigidbody moves by its velocity each frame; colliders have axis-aligned bounds
 * from their transform; two enabled colliders that overlap, where one of them moves (a Rigidbody on
 * its object, or a CharacterController) and whose layers are not parted by IgnoreLayerCollision,
 * get OnTriggerEnter then OnTriggerStay while they overlap if either is a trigger, else
 * OnCollisionEnter, on both objects. CharacterController.Move keeps its object above the ground at
 * y = 0. Raycast tests collider bounds on the mask's layers and returns the nearest hit.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity;
    }

    public class Collider : Component
    {
        bool isEnabled = true;
        public bool enabled { get => isEnabled; set => isEnabled = value; }
        public bool isTrigger;
        public Vector3 center;
        public virtual Bounds bounds => Box(Vector3.zero);

        /// <summary>World bounds of a local box of half-size h around center.</summary>
        internal Bounds Box(Vector3 h)
        {
            h = Vector3.Scale(transform.lossyScale, h);
            h = new Vector3(Math.Abs(h.x), Math.Abs(h.y), Math.Abs(h.z));
            var r = transform.rotation;
            Vector3 ax = r * Vector3.right, ay = r * Vector3.up, az = r * Vector3.forward;
            var e = new Vector3(
                Math.Abs(ax.x) * h.x + Math.Abs(ay.x) * h.y + Math.Abs(az.x) * h.z,
                Math.Abs(ax.y) * h.x + Math.Abs(ay.y) * h.y + Math.Abs(az.y) * h.z,
                Math.Abs(ax.z) * h.x + Math.Abs(ay.z) * h.y + Math.Abs(az.z) * h.z);
            return new Bounds(transform.TransformPoint(center), e * 2f);
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        public override Bounds bounds => Box(size / 2f);
    }

    public class CapsuleCollider : Collider
    {
        public float radius = 0.5f, height = 2f;
        public override Bounds bounds => Box(new Vector3(radius, Math.Max(height / 2f, radius), radius));
    }

    public class CharacterController : Collider
    {
        public float radius = 0.5f, height = 2f;
        public bool isGrounded { get; private set; }
        public override Bounds bounds => Box(new Vector3(radius, Math.Max(height / 2f, radius), radius));

        public void Move(Vector3 motion)
        {
            if (!enabled) return;
            transform.position += motion;
            float bottom = bounds.min.y;
            if (bottom < 0) transform.position += new Vector3(0, -bottom, 0);
            isGrounded = bounds.min.y <= 1e-3f;
        }
    }

    public class Collision
    {
        public Collider collider;
    }

    public struct RaycastHit
    {
        public Vector3 point;
    }

    public static class Physics
    {
        static readonly HashSet<(int, int)> ignored = new HashSet<(int, int)>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        public static void IgnoreLayerCollision(int layer1, int layer2) => ignored.Add((Math.Min(layer1, layer2), Math.Max(layer1, layer2)));
        public static bool GetIgnoreLayerCollision(int layer1, int layer2) => ignored.Contains((Math.Min(layer1, layer2), Math.Max(layer1, layer2)));

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            var dir = direction.normalized;
            float best = maxDistance;
            bool found = false;
            foreach (var c in Active().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0))
            {
                var d = Enter(origin, dir, c.bounds);
                if (d.HasValue && d.Value <= best)
                {
                    best = d.Value;
                    hitInfo = new RaycastHit { point = origin + dir * d.Value };
                    found = true;
                }
            }
            return found;
        }

        /// <summary>Distance along the ray to the box, by the slab test.</summary>
        static float? Enter(Vector3 o, Vector3 d, Bounds b)
        {
            float near = 0, far = float.PositiveInfinity;
            float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, mins = { b.min.x, b.min.y, b.min.z }, maxs = { b.max.x, b.max.y, b.max.z };
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(ds[i]) < 1e-8f) { if (os[i] < mins[i] || os[i] > maxs[i]) return null; continue; }
                float t1 = (mins[i] - os[i]) / ds[i], t2 = (maxs[i] - os[i]) / ds[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            return near <= far ? near : (float?)null;
        }

        static List<Collider> Active() => Engine.Live().Where(g => g.activeInHierarchy)
            .SelectMany(g => g.components.OfType<Collider>()).Where(c => c.enabled).ToList();

        static bool Moves(Collider c) => c is CharacterController || c.gameObject.GetComponent<Rigidbody>() != null;

        static bool Related(Transform a, Transform b)
        {
            for (var t = a; t != null; t = t.parent) if (t == b) return true;
            for (var t = b; t != null; t = t.parent) if (t == a) return true;
            return false;
        }

        internal static void Step()
        {
            foreach (var r in Engine.Live().Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<Rigidbody>().ToList())
                r.transform.position += r.velocity * Time.deltaTime;

            var all = Active();
            var bounds = all.ToDictionary(c => c, c => c.bounds);
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider a = all[i], b = all[j];
                    if (!Moves(a) && !Moves(b) || a.gameObject == b.gameObject || GetIgnoreLayerCollision(a.gameObject.layer, b.gameObject.layer)
                        || Related(a.transform, b.transform) || !bounds[a].Intersects(bounds[b]))
                        continue;
                    now.Add((a, b));
                    bool trigger = a.isTrigger || b.isTrigger, entered = !touching.Contains((a, b));
                    if (trigger)
                    {
                        if (entered) { Tell(a, "OnTriggerEnter", b); Tell(b, "OnTriggerEnter", a); }
                        Tell(a, "OnTriggerStay", b);
                        Tell(b, "OnTriggerStay", a);
                    }
                    else if (entered)
                    {
                        Tell(a, "OnCollisionEnter", new Collision { collider = b });
                        Tell(b, "OnCollisionEnter", new Collision { collider = a });
                    }
                }
            touching = now;
        }

        /// <summary>Messages go to every script on the collider's object, enabled or not, as in Unity,
        /// but not to one already destroyed this frame.</summary>
        static void Tell(Collider to, string message, object arg)
        {
            if (to.gameObject.dying || to.destroyed) return;
            foreach (var b in to.gameObject.components.OfType<MonoBehaviour>().ToList()) Engine.Send(b, message, arg);
        }

        internal static void Clear() => touching.Clear();
        internal static void Reset() { touching.Clear(); ignored.Clear(); }
    }
}

// Plain engine stand-in (not Unity): cameras, colliders and a simple rigid-body step. Bodies fall,
// take forces, rest on and bounce off fixed colliders, and report when they begin to touch.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;

        public static Camera main
        {
            get { return FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera"); }
        }

        public Ray ScreenPointToRay(Vector3 pos)
        {
            float t = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
            float aspect = (float)Screen.width / Screen.height;
            var local = new Vector3((2 * pos.x / Screen.width - 1) * t * aspect, (2 * pos.y / Screen.height - 1) * t, 1);
            // The ray starts at the camera's own position in this stub, while Unity starts it on
            // the near clipping plane.
            return new Ray(transform.position, transform.rotation * local);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            var v = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            float t = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
            float aspect = (float)Screen.width / Screen.height;
            return new Vector3((v.x / v.z / (t * aspect) + 1) * Screen.width / 2, (v.y / v.z / t + 1) * Screen.height / 2, v.z);
        }
    }

    public class PhysicMaterial : Object
    {
        public float bounciness;
    }

    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    public abstract class Collider : Component
    {
        public bool enabled = true;
        public PhysicMaterial material;
        public Vector3 center;

        public Rigidbody attachedRigidbody
        {
            get
            {
                for (var t = transform; t != null; t = t.parent)
                {
                    var rb = t.GetComponent<Rigidbody>();
                    if (rb != null) return rb;
                }
                return null;
            }
        }

        // Distance along the ray to this collider, or -1; worked out in the collider's own space.
        internal abstract float Cast(Ray ray);

        // World-space bounds: centre and half extents.
        internal abstract void Bounds(out Vector3 mid, out Vector3 half);

        protected void LocalRay(Ray ray, out Vector3 o, out Vector3 d)
        {
            o = transform.InverseTransformPoint(ray.origin) - center;
            d = transform.InverseTransformPoint(ray.origin + ray.direction) - center - o;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;

        internal override float Cast(Ray ray)
        {
            Vector3 o, d;
            LocalRay(ray, out o, out d);
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, hs = { size.x / 2, size.y / 2, size.z / 2 };
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(ds[i]) < 1e-9)
                {
                    if (Math.Abs(os[i]) > hs[i]) return -1;
                    continue;
                }
                float a = (-hs[i] - os[i]) / ds[i], b = (hs[i] - os[i]) / ds[i];
                near = Math.Max(near, Math.Min(a, b));
                far = Math.Min(far, Math.Max(a, b));
            }
            if (near > far || far < 0) return -1;
            // A ray that starts inside the box hits it at distance 0 here, whereas Unity's
            // raycasts do not detect colliders the ray starts inside. The sphere cast below does
            // the same.
            return Math.Max(near, 0);
        }

        internal override void Bounds(out Vector3 mid, out Vector3 half)
        {
            mid = transform.TransformPoint(center);
            var s = Vector3.Scale(transform.lossyScale, size) / 2;
            var q = transform.rotation;
            var ax = q * new Vector3(s.x, 0, 0);
            var ay = q * new Vector3(0, s.y, 0);
            var az = q * new Vector3(0, 0, s.z);
            half = new Vector3(Math.Abs(ax.x) + Math.Abs(ay.x) + Math.Abs(az.x),
                Math.Abs(ax.y) + Math.Abs(ay.y) + Math.Abs(az.y), Math.Abs(ax.z) + Math.Abs(ay.z) + Math.Abs(az.z));
        }
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;

        internal override float Cast(Ray ray)
        {
            Vector3 o, d;
            LocalRay(ray, out o, out d);
            float a = Vector3.Dot(d, d), b = 2 * Vector3.Dot(o, d), c = Vector3.Dot(o, o) - radius * radius;
            float disc = b * b - 4 * a * c;
            if (disc < 0) return -1;
            float sq = (float)Math.Sqrt(disc);
            float t0 = (-b - sq) / (2 * a), t1 = (-b + sq) / (2 * a);
            if (t1 < 0) return -1;
            return Math.Max(t0, 0);
        }

        internal override void Bounds(out Vector3 mid, out Vector3 half)
        {
            mid = transform.TransformPoint(center);
            var s = transform.lossyScale;
            float r = radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
            half = new Vector3(r, r, r);
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1f;
        public bool useGravity = true;
        public bool isKinematic;
        [NonSerialized] internal Vector3 pushed;

        public Vector3 position
        {
            get { return transform.position; }
            set { transform.position = value; }
        }

        public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
        public void AddForce(float x, float y, float z) { AddForce(new Vector3(x, y, z)); }

        // Forces and accelerations act over the next step; impulses and velocity changes at once.
        public void AddForce(Vector3 force, ForceMode mode)
        {
            switch (mode)
            {
                case ForceMode.Force: pushed += force / mass; break;
                case ForceMode.Acceleration: pushed += force; break;
                case ForceMode.Impulse: velocity += force / mass; break;
                case ForceMode.VelocityChange: velocity += force; break;
            }
        }

        internal bool Held
        {
            get
            {
                var joint = GetComponent<Joint>();
                return joint != null && !joint.broken;
            }
        }
    }

    public class Joint : Component
    {
        public Vector3 anchor;
        public float breakForce = float.PositiveInfinity;
        [NonSerialized] internal bool broken;
    }

    public class HingeJoint : Joint { }

    public class Collision
    {
        public Collider collider { get; internal set; }
        public Vector3 relativeVelocity { get; internal set; }
        public GameObject gameObject { get { return collider.gameObject; } }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
        public Rigidbody rigidbody { get { return collider == null ? null : collider.attachedRigidbody; } }
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        static readonly HashSet<Tuple<Collider, Collider>> touching = new HashSet<Tuple<Collider, Collider>>();

        static List<Collider> Colliders()
        {
            return Engine.LiveObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Collider>()).Where(c => c.enabled).ToList();
        }

        public static bool Raycast(Ray ray, out RaycastHit hit) { return Raycast(ray, out hit, float.PositiveInfinity); }

        /// <summary>
        /// Every enabled collider on any layer is tested, while Unity's default layer mask leaves
        /// out the Ignore Raycast layer.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
        {
            hit = RaycastAll(ray, maxDistance).OrderBy(h => h.distance).FirstOrDefault();
            return hit.collider != null;
        }

        public static RaycastHit[] RaycastAll(Ray ray) { return RaycastAll(ray, float.PositiveInfinity); }

        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance)
        {
            var hits = new List<RaycastHit>();
            foreach (var c in Colliders())
            {
                float d = c.Cast(ray);
                if (d >= 0 && d <= maxDistance) hits.Add(new RaycastHit { collider = c, distance = d, point = ray.GetPoint(d) });
            }
            return hits.ToArray();
        }

        internal static void Step(float dt)
        {
            var colliders = Colliders();
            var bodies = Engine.LiveObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Rigidbody>()).ToList();
            foreach (var rb in bodies)
            {
                var joint = rb.GetComponent<Joint>();
                // A joint breaks only when breakForce is zero or less. The force on it is never
                // measured, unlike Unity, which breaks a joint once the force on it exceeds
                // breakForce.
                if (joint != null && !joint.broken && joint.breakForce <= 0) joint.broken = true;
                bool free = !rb.isKinematic && !rb.Held;
                if (free)
                {
                    rb.velocity += (rb.pushed + (rb.useGravity ? gravity : Vector3.zero)) * dt;
                    rb.transform.position += rb.velocity * dt;
                }
                else if (!rb.isKinematic) rb.velocity = Vector3.zero;
                rb.pushed = Vector3.zero;
            }
            var boxes = colliders.ToDictionary(c => c, c =>
            {
                Vector3 mid, half;
                c.Bounds(out mid, out half);
                return new[] { mid, half };
            });
            var now = new HashSet<Tuple<Collider, Collider>>();
            foreach (var a in colliders)
            {
                var ra = a.attachedRigidbody;
                if (ra == null || ra.isKinematic || ra.Held) continue;
                foreach (var b in colliders)
                {
                    var rb = b.attachedRigidbody;
                    if (a == b || ra == rb) continue;
                    bool bMoves = rb != null && !rb.isKinematic && !rb.Held;
                    if (bMoves && now.Contains(Tuple.Create(b, a))) continue;
                    var pa = boxes[a];
                    var pb = boxes[b];
                    var gap = new Vector3(Math.Abs(pa[0].x - pb[0].x) - pa[1].x - pb[1].x,
                        Math.Abs(pa[0].y - pb[0].y) - pa[1].y - pb[1].y, Math.Abs(pa[0].z - pb[0].z) - pa[1].z - pb[1].z);
                    if (gap.x > 0.01f || gap.y > 0.01f || gap.z > 0.01f) continue;
                    var pair = Tuple.Create(a, b);
                    now.Add(pair);
                    var other = rb == null ? Vector3.zero : rb.velocity;
                    var relative = ra.velocity - other;
                    // Two moving bodies only exchange a contact message and are never pushed
                    // apart. Bounciness comes from b's material alone when it has one. Unity
                    // resolves both bodies and, by default, averages the bounciness of both
                    // materials.
                    if (!bMoves) Separate(ra, pa, pb, gap, b.material ?? a.material);
                    if (!touching.Contains(pair) && !touching.Contains(Tuple.Create(b, a))) Enter(a, b, relative);
                }
            }
            touching.Clear();
            touching.UnionWith(now);
        }

        // A moving body that meets a fixed collider is pushed out along the shallowest axis and
        // keeps the bounced part of its speed along it.
        static void Separate(Rigidbody rb, Vector3[] pa, Vector3[] pb, Vector3 gap, PhysicMaterial mat)
        {
            float bounce = mat == null ? 0 : mat.bounciness;
            float[] g = { gap.x, gap.y, gap.z };
            int axis = g[0] > g[1] ? (g[0] > g[2] ? 0 : 2) : (g[1] > g[2] ? 1 : 2);
            if (g[axis] > 0) return;
            float sign = new[] { pa[0].x - pb[0].x, pa[0].y - pb[0].y, pa[0].z - pb[0].z }[axis] >= 0 ? 1 : -1;
            var n = axis == 0 ? Vector3.right : axis == 1 ? Vector3.up : Vector3.forward;
            rb.transform.position += n * (-g[axis] * sign);
            float along = Vector3.Dot(rb.velocity, n);
            if (along * sign < 0) rb.velocity -= n * (along * (1 + bounce));
        }

        static void Enter(Collider a, Collider b, Vector3 relative)
        {
            Send(a, new Collision { collider = b, relativeVelocity = relative });
            Send(b, new Collision { collider = a, relativeVelocity = relative * -1 });
        }

        static void Send(Collider self, Collision col)
        {
            // Only enabled behaviours on active objects receive OnCollisionEnter, and
            // OnCollisionStay or OnCollisionExit is never sent. Unity also delivers collision
            // messages to disabled MonoBehaviours and sends Stay and Exit.
            foreach (var mb in self.gameObject.components.OfType<MonoBehaviour>().ToList())
                if (mb.isActiveAndEnabled && !mb.destroyed) Engine.Call(mb, "OnCollisionEnter", col);
        }
    }
}

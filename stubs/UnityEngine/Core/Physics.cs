// Stand-in for the Unity engine's physics (UnityEngine.Physics, Collider, BoxCollider, SphereCollider,
// CapsuleCollider, Rigidbody, RaycastHit, LayerMask, ForceMode, RigidbodyConstraints). Simple: colliders keep
// world shapes from their transforms; each fixed step raises OnTriggerEnter/Stay/Exit for overlapping pairs
// where one is a trigger and one has a Rigidbody; ray, sphere casts and overlap queries test those shapes.
// No forces or collisions are simulated (a Rigidbody only keeps the velocity forces give it).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>How a force added to a Rigidbody is applied.</summary>
    public enum ForceMode
    {
        Force = 0,
        Impulse = 1,
        VelocityChange = 2,
        Acceleration = 5
    }

    /// <summary>Which movements of a Rigidbody are frozen (kept only).</summary>
    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0,
        FreezePositionX = 2,
        FreezePositionY = 4,
        FreezePositionZ = 8,
        FreezeRotationX = 16,
        FreezeRotationY = 32,
        FreezeRotationZ = 64,
        FreezePosition = 14,
        FreezeRotation = 112,
        FreezeAll = 126
    }

    /// <summary>
    /// A set of layers as bits (layer n is bit 1 &lt;&lt; n); converts to and from int.
    /// </summary>
    [Serializable]
    public struct LayerMask
    {
        [SerializeField] private int m_Mask;

        public int value
        {
            get { return m_Mask; }
            set { m_Mask = value; }
        }

        public static implicit operator int(LayerMask mask)
        {
            return mask.m_Mask;
        }

        public static implicit operator LayerMask(int intVal)
        {
            LayerMask mask;
            mask.m_Mask = intVal;
            return mask;
        }
    }

    /// <summary>
    /// What a ray or sphere cast hit.
    /// </summary>
    public struct RaycastHit
    {
        public Collider collider { get; internal set; }

        public Vector3 point { get; internal set; }

        public Vector3 normal { get; internal set; }

        public float distance { get; set; }

        public Rigidbody rigidbody
        {
            get { return collider != null ? collider.attachedRigidbody : null; }
        }

        public Transform transform
        {
            get { return collider != null ? collider.transform : null; }
        }
    }

    /// <summary>
    /// A body that forces act on; headless it only keeps its state (nothing moves it).
    /// </summary>
    public class Rigidbody : Component
    {
        [SerializeField] private float m_Mass = 1f;
        [SerializeField] private RigidbodyConstraints m_Constraints;
        [SerializeField] private bool m_IsKinematic;

        public float mass
        {
            get { return m_Mass; }
            set { m_Mass = value; }
        }

        public RigidbodyConstraints constraints
        {
            get { return m_Constraints; }
            set { m_Constraints = value; }
        }

        public bool isKinematic
        {
            get { return m_IsKinematic; }
            set { m_IsKinematic = value; }
        }

        public Vector3 velocity { get; set; }

        public Vector3 angularVelocity { get; set; }

        public Vector3 position
        {
            get { return transform.position; }
            // Setting this writes the transform at once; in Unity, setting Rigidbody.position
            // moves the body and the transform follows only after the next physics step.
            set { transform.position = value; }
        }

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            // Unity stores an added force and applies it in the next physics step, then moves the
            // body by its velocity. This stub adds the change to velocity straight away, and
            // nothing ever moves the body by that velocity.
            velocity += Change(force, mode);
        }

        public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
        {
            angularVelocity += Change(torque, mode);
        }

        private Vector3 Change(Vector3 amount, ForceMode mode)
        {
            if (m_IsKinematic)
            {
                return Vector3.zero;
            }

            switch (mode)
            {
                case ForceMode.VelocityChange: return amount;
                case ForceMode.Impulse: return amount / m_Mass;
                case ForceMode.Acceleration: return amount * Time.fixedDeltaTime;
                default: return amount * (Time.fixedDeltaTime / m_Mass);
            }
        }
    }

    /// <summary>
    /// A collider's shape in world space: a box (center, unit axes, half sizes) or a segment with a radius
    /// (a sphere when both ends meet, else a capsule).
    /// </summary>
    internal struct Shape
    {
        public bool IsBox;
        public Vector3 Center;
        public Vector3 X, Y, Z;
        public Vector3 Half;
        public Vector3 A, B;
        public float Radius;

        public Vector3 Closest(Vector3 p)
        {
            if (!IsBox)
            {
                Vector3 ab = B - A;
                float t = ab.sqrMagnitude < 1e-12f ? 0f : Mathf.Clamp01(Vector3.Dot(p - A, ab) / ab.sqrMagnitude);
                return A + ab * t;
            }

            Vector3 d = p - Center;
            return Center + X * Mathf.Clamp(Vector3.Dot(d, X), -Half.x, Half.x) + Y * Mathf.Clamp(Vector3.Dot(d, Y), -Half.y, Half.y) +
                Z * Mathf.Clamp(Vector3.Dot(d, Z), -Half.z, Half.z);
        }

        /// <summary>Distance from the point to the core (the solid box, or the segment).</summary>
        public float CoreDistance(Vector3 p)
        {
            return (p - Closest(p)).magnitude;
        }

        public Bounds Bounds
        {
            get
            {
                if (!IsBox)
                {
                    Vector3 r = new Vector3(Radius, Radius, Radius);
                    Bounds b = new Bounds();
                    b.SetMinMax(Vector3.Min(A, B) - r, Vector3.Max(A, B) + r);
                    return b;
                }

                Vector3 extents = Abs(X) * Half.x + Abs(Y) * Half.y + Abs(Z) * Half.z;
                return new Bounds(Center, extents * 2f);
            }
        }

        public static Vector3 Abs(Vector3 v)
        {
            return new Vector3(Mathf.Abs(v.x), Mathf.Abs(v.y), Mathf.Abs(v.z));
        }
    }

    /// <summary>
    /// Base of the colliders: an enabled shape, solid or a trigger.
    /// </summary>
    public class Collider : Component
    {
        [SerializeField] private bool m_Enabled = true;
        [SerializeField] private bool m_IsTrigger;

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        public bool isTrigger
        {
            get { return m_IsTrigger; }
            set { m_IsTrigger = value; }
        }

        /// <summary>The Rigidbody on this object or the nearest parent that has one.</summary>
        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.m_Parent)
                {
                    Rigidbody body = t.m_GameObject.GetComponent<Rigidbody>();
                    if (body != null)
                    {
                        return body;
                    }
                }

                return null;
            }
        }

        /// <summary>The world axis-aligned box around the collider.</summary>
        public Bounds bounds
        {
            // This stub computes the box even when the collider is disabled or its object is
            // inactive; in Unity, bounds is an empty box in those cases.
            get { return WorldShape().Bounds; }
        }

        internal virtual Shape WorldShape()
        {
            return Segment(Vector3.zero, 0, 0f, 0f);
        }

        internal bool Usable
        {
            get { return m_Enabled && !m_Destroyed && m_GameObject.activeInHierarchy; }
        }

        /// <summary>A sphere or capsule: center, axis (0 x, 1 y, 2 z), total height and radius in local units.</summary>
        internal Shape Segment(Vector3 center, int axis, float height, float radius)
        {
            Transform t = transform;
            Vector3 scale = Shape.Abs(t.lossyScale);
            float along = axis == 0 ? scale.x : axis == 1 ? scale.y : scale.z;
            float across = axis == 0 ? Mathf.Max(scale.y, scale.z) : axis == 1 ? Mathf.Max(scale.x, scale.z) : Mathf.Max(scale.x, scale.y);
            Vector3 direction = t.rotation * (axis == 0 ? Vector3.right : axis == 1 ? Vector3.up : Vector3.forward);
            Shape s = new Shape { Center = t.TransformPoint(center), Radius = radius * across };
            float half = Mathf.Max(0f, height * along * 0.5f - s.Radius);
            s.A = s.Center - direction * half;
            s.B = s.Center + direction * half;
            return s;
        }
    }

    /// <summary>A box collider: center and size in local units.</summary>
    public class BoxCollider : Collider
    {
        [SerializeField] private Vector3 m_Center;
        [SerializeField] private Vector3 m_Size = Vector3.one;

        public Vector3 center
        {
            get { return m_Center; }
            set { m_Center = value; }
        }

        public Vector3 size
        {
            get { return m_Size; }
            set { m_Size = value; }
        }

        internal override Shape WorldShape()
        {
            Transform t = transform;
            Quaternion r = t.rotation;
            return new Shape
            {
                IsBox = true,
                Center = t.TransformPoint(m_Center),
                X = r * Vector3.right,
                Y = r * Vector3.up,
                Z = r * Vector3.forward,
                Half = Shape.Abs(Vector3.Scale(m_Size, t.lossyScale)) * 0.5f
            };
        }
    }

    /// <summary>A sphere collider: center and radius in local units.</summary>
    public class SphereCollider : Collider
    {
        [SerializeField] private Vector3 m_Center;
        [SerializeField] private float m_Radius = 0.5f;

        public Vector3 center
        {
            get { return m_Center; }
            set { m_Center = value; }
        }

        public float radius
        {
            get { return m_Radius; }
            set { m_Radius = value; }
        }

        internal override Shape WorldShape()
        {
            // The radius scales by the larger of the x and z scale only, because Segment treats a
            // sphere as a y-axis segment, so the y scale is ignored. Unity scales a sphere
            // collider's radius by the largest of all three axes. For example, with lossy scale
            // (1, 3, 1) and radius 0.5, the world radius is 0.5 here but 1.5 in Unity.
            return Segment(m_Center, 1, 0f, m_Radius);
        }
    }

    /// <summary>A capsule collider: center, radius, height and direction (0 x, 1 y, 2 z) in local units.</summary>
    public class CapsuleCollider : Collider
    {
        [SerializeField] private Vector3 m_Center;
        [SerializeField] private float m_Radius = 0.5f;
        [SerializeField] private float m_Height = 2f;
        [SerializeField] private int m_Direction = 1;

        public Vector3 center
        {
            get { return m_Center; }
            set { m_Center = value; }
        }

        public float radius
        {
            get { return m_Radius; }
            set { m_Radius = value; }
        }

        public float height
        {
            get { return m_Height; }
            set { m_Height = value; }
        }

        public int direction
        {
            get { return m_Direction; }
            set { m_Direction = value; }
        }

        internal override Shape WorldShape()
        {
            return Segment(m_Center, m_Direction, m_Height, m_Radius);
        }
    }

    /// <summary>
    /// Queries against the colliders, and the trigger messages of each fixed step.
    /// </summary>
    public static class Physics
    {
        public const int IgnoreRaycastLayer = 4;
        public const int DefaultRaycastLayers = -5;
        public const int AllLayers = -1;

        internal static readonly List<Collider> s_Colliders = new List<Collider>();
        private static Dictionary<long, KeyValuePair<Collider, Collider>> s_Touching = new Dictionary<long, KeyValuePair<Collider, Collider>>();

        #region Queries

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return SphereCast(new Ray(origin, direction), 0f, out hitInfo, maxDistance, layerMask);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return SphereCast(ray, 0f, out hitInfo, maxDistance, layerMask);
        }

        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            // Hits come back sorted nearest first; Unity's RaycastAll does not guarantee any
            // order.
            return Cast(ray, 0f, maxDistance, layerMask).ToArray();
        }

        /// <summary>The nearest collider a sphere moved along the ray touches (not ones it starts in).</summary>
        public static bool SphereCast(Ray ray, float radius, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            List<RaycastHit> hits = Cast(ray, radius, maxDistance, layerMask);
            hitInfo = hits.Count > 0 ? hits[0] : default(RaycastHit);
            return hits.Count > 0;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers)
        {
            return Overlapping(position, radius, layerMask).ToArray();
        }

        public static int OverlapSphereNonAlloc(Vector3 position, float radius, Collider[] results, int layerMask = AllLayers)
        {
            int count = 0;
            foreach (Collider c in Overlapping(position, radius, layerMask))
            {
                if (count == results.Length)
                {
                    break;
                }

                results[count++] = c;
            }

            return count;
        }

        private static IEnumerable<Collider> Queryable(int layerMask)
        {
            return s_Colliders.Where(c => c.Usable && (layerMask & (1 << c.gameObject.layer)) != 0).ToList();
        }

        private static IEnumerable<Collider> Overlapping(Vector3 position, float radius, int layerMask)
        {
            Shape sphere = new Shape { Center = position, A = position, B = position, Radius = radius };
            return Queryable(layerMask).Where(c => Overlap(sphere, c.WorldShape()));
        }

        /// <summary>Every hit along the ray, nearest first.</summary>
        private static List<RaycastHit> Cast(Ray ray, float radius, float maxDistance, int layerMask)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            Vector3 direction = ray.direction.normalized;
            foreach (Collider c in Queryable(layerMask))
            {
                if (Cast(c.WorldShape(), ray.origin, direction, maxDistance, radius, out float distance, out Vector3 normal))
                {
                    hits.Add(new RaycastHit
                    {
                        collider = c,
                        distance = distance,
                        normal = normal,
                        point = ray.origin + direction * distance - normal * radius
                    });
                }
            }

            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits;
        }

        /// <summary>
        /// Where a sphere of the radius moving from o along d first touches the shape. The distance to a convex
        /// shape along a line is convex, so a ternary search finds the nearest approach and a bisection the contact.
        /// </summary>
        private static bool Cast(Shape s, Vector3 o, Vector3 d, float maxDistance, float radius, out float distance, out Vector3 normal)
        {
            distance = 0f;
            normal = Vector3.zero;
            float reach = s.Radius + radius;
            if (s.IsBox && radius <= 0f)
            {
                return Slab(s, o, d, maxDistance, out distance, out normal);
            }

            if (s.CoreDistance(o) <= reach)
            {
                return false;
            }

            Bounds b = s.Bounds;
            float end = Mathf.Min(maxDistance, (b.center - o).magnitude + b.extents.magnitude + radius);
            float lo = 0f, hi = end;
            for (int i = 0; i < 80; i++)
            {
                float m1 = lo + (hi - lo) / 3f, m2 = hi - (hi - lo) / 3f;
                if (s.CoreDistance(o + d * m1) < s.CoreDistance(o + d * m2))
                {
                    hi = m2;
                }
                else
                {
                    lo = m1;
                }
            }

            float nearest = (lo + hi) * 0.5f;
            if (s.CoreDistance(o + d * nearest) > reach)
            {
                return false;
            }

            lo = 0f;
            hi = nearest;
            for (int i = 0; i < 60; i++)
            {
                float mid = (lo + hi) * 0.5f;
                if (s.CoreDistance(o + d * mid) > reach)
                {
                    lo = mid;
                }
                else
                {
                    hi = mid;
                }
            }

            distance = hi;
            Vector3 at = o + d * hi;
            normal = (at - s.Closest(at)).normalized;
            return true;
        }

        /// <summary>A ray against a box, in the box's axes; a ray starting inside does not hit.</summary>
        private static bool Slab(Shape s, Vector3 o, Vector3 d, float maxDistance, out float distance, out Vector3 normal)
        {
            distance = 0f;
            normal = Vector3.zero;
            float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
            Vector3[] axes = { s.X, s.Y, s.Z };
            float[] half = { s.Half.x, s.Half.y, s.Half.z };
            Vector3 offset = o - s.Center;
            for (int i = 0; i < 3; i++)
            {
                float start = Vector3.Dot(offset, axes[i]), speed = Vector3.Dot(d, axes[i]);
                if (Mathf.Abs(speed) < 1e-9f)
                {
                    if (Mathf.Abs(start) > half[i])
                    {
                        return false;
                    }

                    continue;
                }

                float t1 = (-half[i] - start) / speed, t2 = (half[i] - start) / speed;
                if (Mathf.Min(t1, t2) > enter)
                {
                    enter = Mathf.Min(t1, t2);
                    normal = speed > 0f ? -axes[i] : axes[i];
                }

                exit = Mathf.Min(exit, Mathf.Max(t1, t2));
            }

            distance = enter;
            return enter >= 0f && enter <= exit && enter <= maxDistance;
        }

        /// <summary>Whether two shapes overlap.</summary>
        private static bool Overlap(Shape a, Shape b)
        {
            if (!a.Bounds.Intersects(b.Bounds))
            {
                return false;
            }

            if (a.IsBox && b.IsBox)
            {
                return BoxesOverlap(a, b);
            }

            if (a.IsBox)
            {
                Shape swap = a;
                a = b;
                b = swap;
            }

            // a is a segment (sphere or capsule); the distance from a point moving along it to b is convex.
            float lo = 0f, hi = 1f;
            for (int i = 0; i < 60; i++)
            {
                float m1 = lo + (hi - lo) / 3f, m2 = hi - (hi - lo) / 3f;
                if (b.CoreDistance(Vector3.LerpUnclamped(a.A, a.B, m1)) < b.CoreDistance(Vector3.LerpUnclamped(a.A, a.B, m2)))
                {
                    hi = m2;
                }
                else
                {
                    lo = m1;
                }
            }

            return b.CoreDistance(Vector3.LerpUnclamped(a.A, a.B, (lo + hi) * 0.5f)) <= a.Radius + b.Radius;
        }

        /// <summary>Separating axis test of two oriented boxes.</summary>
        private static bool BoxesOverlap(Shape a, Shape b)
        {
            Vector3[] aa = { a.X, a.Y, a.Z }, ba = { b.X, b.Y, b.Z };
            List<Vector3> axes = new List<Vector3>(aa.Concat(ba));
            foreach (Vector3 u in aa)
            {
                foreach (Vector3 v in ba)
                {
                    Vector3 cross = Vector3.Cross(u, v);
                    if (cross.sqrMagnitude > 1e-8f)
                    {
                        axes.Add(cross.normalized);
                    }
                }
            }

            Vector3 between = b.Center - a.Center;
            foreach (Vector3 axis in axes)
            {
                float ra = Mathf.Abs(Vector3.Dot(a.X, axis)) * a.Half.x + Mathf.Abs(Vector3.Dot(a.Y, axis)) * a.Half.y + Mathf.Abs(Vector3.Dot(a.Z, axis)) * a.Half.z;
                float rb = Mathf.Abs(Vector3.Dot(b.X, axis)) * b.Half.x + Mathf.Abs(Vector3.Dot(b.Y, axis)) * b.Half.y + Mathf.Abs(Vector3.Dot(b.Z, axis)) * b.Half.z;
                if (Mathf.Abs(Vector3.Dot(between, axis)) > ra + rb)
                {
                    return false;
                }
            }

            return true;
        }

        #endregion

        #region Triggers

        /// <summary>
        /// After each FixedUpdate: OnTriggerEnter/Stay/Exit for pairs where one collider is a trigger and one has a
        /// Rigidbody (not both on the same one), sent to both objects (and to their Rigidbodies' objects).
        /// A pair that ends because a collider was disabled or destroyed gets no Exit, as in Unity.
        /// </summary>
        internal static void Step()
        {
            List<Collider> live = s_Colliders.Where(c => c.Usable).ToList();
            Shape[] shapes = live.Select(c => c.WorldShape()).ToArray();
            Rigidbody[] bodies = live.Select(c => c.attachedRigidbody).ToArray();
            Dictionary<long, KeyValuePair<Collider, Collider>> touching = new Dictionary<long, KeyValuePair<Collider, Collider>>();
            for (int i = 0; i < live.Count; i++)
            {
                for (int j = i + 1; j < live.Count; j++)
                {
                    if ((live[i].isTrigger || live[j].isTrigger) && (bodies[i] != null || bodies[j] != null) &&
                        !ReferenceEquals(bodies[i], bodies[j]) && Overlap(shapes[i], shapes[j]))
                    {
                        touching[Key(live[i], live[j])] = new KeyValuePair<Collider, Collider>(live[i], live[j]);
                    }
                }
            }

            Dictionary<long, KeyValuePair<Collider, Collider>> before = s_Touching;
            s_Touching = touching;
            foreach (KeyValuePair<long, KeyValuePair<Collider, Collider>> pair in touching)
            {
                bool stay = before.ContainsKey(pair.Key);
                Send(pair.Value.Key, pair.Value.Value, stay ? (Func<Messages, System.Reflection.MethodInfo>)(m => m.OnTriggerStay) : m => m.OnTriggerEnter);
            }

            foreach (KeyValuePair<long, KeyValuePair<Collider, Collider>> pair in before)
            {
                if (!touching.ContainsKey(pair.Key) && pair.Value.Key.Usable && pair.Value.Value.Usable)
                {
                    Send(pair.Value.Key, pair.Value.Value, m => m.OnTriggerExit);
                }
            }
        }

        private static long Key(Collider a, Collider b)
        {
            return ((long)a.GetInstanceID() << 32) | (uint)b.GetInstanceID();
        }

        private static void Send(Collider a, Collider b, Func<Messages, System.Reflection.MethodInfo> message)
        {
            SendTo(a, b, message);
            SendTo(b, a, message);
        }

        private static void SendTo(Collider self, Collider other, Func<Messages, System.Reflection.MethodInfo> message)
        {
            if (!self.Usable)
            {
                return;
            }

            Lifecycle.SendTrigger(self.gameObject, message, other);
            Rigidbody body = self.attachedRigidbody;
            if (body != null && body.gameObject != self.gameObject)
            {
                Lifecycle.SendTrigger(body.gameObject, message, other);
            }
        }

        internal static void Reset()
        {
            s_Colliders.Clear();
            s_Touching.Clear();
        }

        #endregion
    }
}

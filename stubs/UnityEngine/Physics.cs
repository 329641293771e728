/*
 * Stand-in for the Unity engine, written from the game's calls: plain 2D physics. Bodies move by
 * their velocity each step; box colliders are axis-aligned boxes (rotation ignored); overlaps raise
 * the trigger and collision messages as Unity's rules say; rays are tested against the boxes.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        [SerializeField] private float m_Mass = 1f;
        [SerializeField] private bool m_IsKinematic;

        public Vector2 velocity { get; set; }
        public float mass { get { return m_Mass; } set { m_Mass = value; } }
        public bool isKinematic { get { return m_IsKinematic; } set { m_IsKinematic = value; } }

        public void AddForce(Vector2 force)
        {
            if (!isKinematic) velocity = velocity + force * (Time.fixedDeltaTime / mass);
        }
    }

    public class Collider2D : Behaviour
    {
        [SerializeField] private bool m_IsTrigger;
        [SerializeField] private Vector2 m_Offset;

        public bool isTrigger { get { return m_IsTrigger; } set { m_IsTrigger = value; } }
        public Vector2 offset { get { return m_Offset; } set { m_Offset = value; } }

        internal virtual Vector2 Size { get { return Vector2.one; } }

        internal Rigidbody2D attachedBody { get { return GetComponentInParent<Rigidbody2D>(); } }

        internal Box Bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                Vector3 p = transform.position;
                float w = Mathf.Abs(Size.x * s.x) / 2, h = Mathf.Abs(Size.y * s.y) / 2;
                float x = p.x + offset.x * s.x, y = p.y + offset.y * s.y;
                return new Box { xMin = x - w, xMax = x + w, yMin = y - h, yMax = y + h };
            }
        }
    }

    internal struct Box
    {
        public float xMin, xMax, yMin, yMax;

        public bool Overlaps(Box o) { return xMin < o.xMax && o.xMin < xMax && yMin < o.yMax && o.yMin < yMax; }
    }

    public class BoxCollider2D : Collider2D
    {
        [SerializeField] private Vector2 m_Size = Vector2.one;

        public Vector2 size { get { return m_Size; } set { m_Size = value; } }

        internal override Vector2 Size { get { return size; } }
    }

    public class Collision2D
    {
        internal Collision2D(Collider2D other) { collider = other; }

        public Collider2D collider { get; }

        public GameObject gameObject { get { return collider.gameObject; } }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Vector2 point { get; internal set; }
        public float distance { get; internal set; }

        public Transform transform { get { return collider != null ? collider.transform : null; } }

        public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
    }

    public class Physics2D
    {
        static readonly HashSet<Tuple<Collider2D, Collider2D>> touching = new HashSet<Tuple<Collider2D, Collider2D>>();

        static Collider2D[] Colliders()
        {
            return Object.FindObjectsOfType<Collider2D>().Where(c => c.enabled).ToArray();
        }

        internal static void ResetAll() { touching.Clear(); }

        internal static void Step(float dt)
        {
            // Bodies move by their velocity alone. No gravity is added here, unlike Unity, which
            // pulls dynamic bodies by Physics2D.gravity times gravityScale. Nothing afterwards
            // pushes overlapping solid colliders apart, where Unity resolves the contact.
            foreach (Rigidbody2D body in Object.FindObjectsOfType<Rigidbody2D>())
            {
                body.transform.position = body.transform.position + new Vector3(body.velocity.x * dt, body.velocity.y * dt, 0);
            }
            Collider2D[] all = Colliders();
            var now = new HashSet<Tuple<Collider2D, Collider2D>>();
            for (int i = 0; i < all.Length; i++)
            {
                for (int j = i + 1; j < all.Length; j++)
                {
                    Collider2D a = all[i], b = all[j];
                    Rigidbody2D ra = a.attachedBody, rb = b.attachedBody;
                    if ((ra == null && rb == null) || ra == rb) continue;
                    // Every pair of colliders on different bodies is tested. The layer collision
                    // matrix that Unity consults is not checked here.
                    if (a.Bounds.Overlaps(b.Bounds)) now.Add(Tuple.Create(a, b));
                }
            }
            foreach (var pair in now) Send(pair, touching.Contains(pair) ? "Stay" : "Enter");
            foreach (var pair in touching.Where(p => !now.Contains(p)).ToArray())
            {
                if (pair.Item1 != null && pair.Item2 != null) Send(pair, "Exit");
            }
            touching.Clear();
            touching.UnionWith(now);
        }

        static void Send(Tuple<Collider2D, Collider2D> pair, string phase)
        {
            Collider2D a = pair.Item1, b = pair.Item2;
            bool trigger = a.isTrigger || b.isTrigger;
            // Solid contacts raise only OnCollisionEnter2D here. Unity also sends
            // OnCollisionStay2D while the colliders touch and OnCollisionExit2D when they part.
            if (!trigger && phase != "Enter") return;
            Notify(a, b, trigger, phase);
            if (a != null && b != null) Notify(b, a, trigger, phase);
        }

        static void Notify(Collider2D self, Collider2D other, bool trigger, string phase)
        {
            if (self == null || other == null || !self.gameObject.activeInHierarchy) return;
            string method = (trigger ? "OnTrigger" : "OnCollision") + phase + "2D";
            object arg = trigger ? (object)other : new Collision2D(other);
            foreach (MonoBehaviour mb in self.gameObject.Live.OfType<MonoBehaviour>().ToArray())
            {
                // Disabled behaviours get no message here, while Unity sends trigger and collision
                // messages to disabled MonoBehaviours as well.
                if (mb.enabled) Engine.CallMagic(mb, method, arg);
            }
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            return Cast(origin, direction, distance, layerMask).FirstOrDefault();
        }

        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            return Cast(origin, direction, distance, layerMask).ToArray();
        }

        static IEnumerable<RaycastHit2D> Cast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            if (distance < 0) distance = float.PositiveInfinity;
            float len = Mathf.Sqrt(direction.x * direction.x + direction.y * direction.y);
            Vector2 d = len > 0 ? new Vector2(direction.x / len, direction.y / len) : direction;
            var hits = new List<RaycastHit2D>();
            foreach (Collider2D c in Colliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                Box r = c.Bounds;
                float tmin = 0, tmax = distance;
                if (!Slab(origin.x, d.x, r.xMin, r.xMax, ref tmin, ref tmax) || !Slab(origin.y, d.y, r.yMin, r.yMax, ref tmin, ref tmax)) continue;
                hits.Add(new RaycastHit2D { collider = c, distance = tmin, point = new Vector2(origin.x + d.x * tmin, origin.y + d.y * tmin) });
            }
            return hits.OrderBy(h => h.distance);
        }

        static bool Slab(float o, float d, float min, float max, ref float tmin, ref float tmax)
        {
            if (Mathf.Abs(d) < 1e-8f) return o >= min && o <= max;
            float t1 = (min - o) / d, t2 = (max - o) / d;
            tmin = Mathf.Max(tmin, Mathf.Min(t1, t2));
            tmax = Mathf.Min(tmax, Mathf.Max(t1, t2));
            return tmin <= tmax;
        }
    }
}

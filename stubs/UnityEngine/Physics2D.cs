// Stand-in for the Unity engine: 2D physics. Bodies move by their velocity (gravity where gravityScale is set);
// circle-box and circle-circle contacts (boxes axis-aligned in world space) send OnCollisionEnter2D and bounce the
// moving circle, or for triggers OnTriggerEnter2D / OnTriggerStay2D; CircleCast finds the first hit along a ray.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1f;
        public bool isKinematic;
        public bool simulated = true;
        internal Vector2 force;

        /// <summary>Mass 1, ForceMode2D.Force: adds force*dt to the velocity at the next physics step.</summary>
        public void AddForce(Vector2 f) => force += f;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        public Rigidbody2D attachedRigidbody
        {
            get
            {
                Rigidbody2D rb = null;
                for (Transform t = transform; t != null && rb == null; t = t.parentT) rb = t.go.GetComponent<Rigidbody2D>();
                return rb;
            }
        }

        internal Vector2 Center => transform.TransformPoint(offset);
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal float WorldRadius => radius * Mathf.Max(Mathf.Abs(transform.lossyScale.x), Mathf.Abs(transform.lossyScale.y));
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        internal Vector2 Half => new Vector2(size.x * Mathf.Abs(transform.lossyScale.x) / 2, size.y * Mathf.Abs(transform.lossyScale.y) / 2);
    }

    public struct ContactPoint2D
    {
        public Vector2 point;
        /// <summary>Points from the other collider toward the receiver of the message.</summary>
        public Vector2 normal;
        public Collider2D collider;
        public Collider2D otherCollider;
    }

    /// <summary>What a behaviour's OnCollisionEnter2D receives: collider, gameObject and rigidbody are the OTHER side's.</summary>
    public class Collision2D
    {
        public Collider2D collider;
        public Rigidbody2D rigidbody;
        public ContactPoint2D[] contacts;
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
    }

    public struct RaycastHit2D
    {
        public Vector2 point;
        public Vector2 normal;
        public Vector2 centroid;
        public float distance;
        public Collider2D collider;
        public Transform transform => collider != null ? collider.transform : null;
        public Rigidbody2D rigidbody => collider != null ? collider.attachedRigidbody : null;
        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public struct LayerMask
    {
        static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null, "Wall", "Ball", "Block", "Item" };

        public static int NameToLayer(string layerName) => Array.IndexOf(names, layerName);

        public static int GetMask(params string[] layerNames)
        {
            int m = 0;
            foreach (string n in layerNames) m |= NameToLayer(n) < 0 ? 0 : 1 << NameToLayer(n);
            return m;
        }
    }

    public static class Physics2D
    {
        public static Vector2 gravity { get; set; } = new Vector2(0, -9.81f);

        static HashSet<(Collider2D, Collider2D)> prevTrig = new HashSet<(Collider2D, Collider2D)>();
        static HashSet<(Collider2D, Collider2D)> prevColl = new HashSet<(Collider2D, Collider2D)>();
        /// <summary>The project's layer collision matrix: balls (layer "Ball") pass through each other.</summary>
        static readonly int ballLayer = LayerMask.NameToLayer("Ball");

        internal static void ResetState()
        {
            prevTrig.Clear();
            prevColl.Clear();
            gravity = new Vector2(0, -9.81f);
        }

        static bool Valid(Component c) => c != null && !c.go.IsPrefab && c.go.activeInHierarchy && (!(c is Behaviour b) || b.en);

        static List<Collider2D> Colliders()
        {
            var list = new List<Collider2D>();
            foreach (GameObject g in EngineHost.objects)
                foreach (Component c in g.comps)
                    if (c is Collider2D col && Valid(col)) list.Add(col);
            return list;
        }

        internal static void Simulate(float dt)
        {
            if (dt <= 0) return;
            List<Collider2D> cols = Colliders();
            var bodyOf = new Dictionary<Collider2D, Rigidbody2D>();
            var bodies = new List<Rigidbody2D>();
            foreach (Collider2D c in cols) bodyOf[c] = c.attachedRigidbody;
            foreach (GameObject g in EngineHost.objects.ToArray())
                bodies.AddRange(g.comps.FindAll(c => c is Rigidbody2D rb && rb.simulated && Valid(rb)).ConvertAll(c => (Rigidbody2D)c));
            var trig = new HashSet<(Collider2D, Collider2D)>();
            var coll = new HashSet<(Collider2D, Collider2D)>();

            foreach (Rigidbody2D rb in bodies)
            {
                if (!Valid(rb)) continue;
                if (!rb.isKinematic) rb.velocity += (gravity * rb.gravityScale + rb.force) * dt;
                rb.force = Vector2.zero;
                // Sub-steps of at most half the smallest circle's radius, so that nothing tunnels.
                List<Collider2D> mine = cols.FindAll(c => bodyOf[c] == rb);
                float minR = float.MaxValue;
                foreach (Collider2D c in mine)
                    if (c is CircleCollider2D cc && cc.WorldRadius > 0) minR = Mathf.Min(minR, cc.WorldRadius);
                int n = Mathf.Clamp(Mathf.CeilToInt(rb.velocity.magnitude * dt / (minR * 0.5f)), 1, 200);
                for (int i = 0; i < n && Valid(rb); i++)
                {
                    rb.transform.position += (Vector3)(rb.velocity * (dt / n));
                    foreach (Collider2D c in mine)
                        foreach (Collider2D o in cols)
                        {
                            if (o == c || bodyOf[o] == rb || !Valid(c) || !Valid(o) || !Valid(rb)) continue;
                            if (c.go.layer == ballLayer && o.go.layer == ballLayer) continue;
                            if (!Overlap(c, o, out Vector2 normal, out float pen, out Vector2 point)) continue;
                            var key = Key(c, o);
                            if (c.isTrigger || o.isTrigger)
                            {
                                if (pen > 0 && trig.Add(key) && !prevTrig.Contains(key)) Trigger("OnTriggerEnter2D", c, o);
                                continue;
                            }
                            if (pen <= -1e-4f) continue;
                            bool fresh = coll.Add(key) && !prevColl.Contains(key);
                            if (pen > 0 && c is CircleCollider2D && !rb.isKinematic)
                            {
                                rb.transform.position += (Vector3)(normal * pen);
                                float vn = Vector2.Dot(rb.velocity, normal);
                                if (vn < 0) rb.velocity -= 2 * vn * normal;
                            }
                            if (fresh) Collide(c, o, normal, point);
                        }
                }
            }
            foreach (var k in trig)
                if (prevTrig.Contains(k) && Valid(k.Item1) && Valid(k.Item2)) Trigger("OnTriggerStay2D", k.Item1, k.Item2);
            prevTrig = trig;
            prevColl = coll;
        }

        static (Collider2D, Collider2D) Key(Collider2D a, Collider2D b) => a.id < b.id ? (a, b) : (b, a);

        /// <summary>Penetration depth (negative: the gap), the normal from o toward c, and the contact point.</summary>
        static bool Overlap(Collider2D c, Collider2D o, out Vector2 n, out float pen, out Vector2 point)
        {
            n = point = Vector2.zero;
            pen = 0;
            if (c is CircleCollider2D a)
            {
                if (o is CircleCollider2D b) return CircleCircle(a.Center, a.WorldRadius, b.Center, b.WorldRadius, out n, out pen, out point);
                if (o is BoxCollider2D box) return CircleBox(a.Center, a.WorldRadius, box.Center, box.Half, out n, out pen, out point);
            }
            else if (c is BoxCollider2D box && o is CircleCollider2D b)
            {
                bool hit = CircleBox(b.Center, b.WorldRadius, box.Center, box.Half, out n, out pen, out point);
                n = Vector2.zero - n;
                return hit;
            }
            return false;
        }

        static bool CircleCircle(Vector2 c1, float r1, Vector2 c2, float r2, out Vector2 n, out float pen, out Vector2 point)
        {
            Vector2 d = c1 - c2;
            float dist = d.magnitude;
            n = dist > 1e-6f ? d / dist : Vector2.up;
            pen = r1 + r2 - dist;
            point = c2 + n * r2;
            return pen > -1e-4f;
        }

        static bool CircleBox(Vector2 c, float r, Vector2 b, Vector2 h, out Vector2 n, out float pen, out Vector2 point)
        {
            Vector2 d = c - b;
            var q = new Vector2(Mathf.Clamp(d.x, -h.x, h.x), Mathf.Clamp(d.y, -h.y, h.y));
            if (q.x == d.x && q.y == d.y)
            {
                float dx = h.x - Mathf.Abs(d.x), dy = h.y - Mathf.Abs(d.y);
                if (dx < dy) { n = new Vector2(d.x < 0 ? -1 : 1, 0); pen = r + dx; point = b + new Vector2(n.x * h.x, d.y); }
                else { n = new Vector2(0, d.y < 0 ? -1 : 1); pen = r + dy; point = b + new Vector2(d.x, n.y * h.y); }
                return true;
            }
            Vector2 diff = d - q;
            float dist = diff.magnitude;
            n = diff / dist;
            pen = r - dist;
            point = b + q;
            return pen > -1e-4f;
        }

        static void Collide(Collider2D c, Collider2D o, Vector2 n, Vector2 point)
        {
            Send(c, "OnCollisionEnter2D", new Collision2D
            {
                collider = o, rigidbody = o.attachedRigidbody,
                contacts = new[] { new ContactPoint2D { point = point, normal = n, collider = o, otherCollider = c } }
            });
            Send(o, "OnCollisionEnter2D", new Collision2D
            {
                collider = c, rigidbody = c.attachedRigidbody,
                contacts = new[] { new ContactPoint2D { point = point, normal = Vector2.zero - n, collider = c, otherCollider = o } }
            });
        }

        static void Trigger(string method, Collider2D a, Collider2D b)
        {
            Send(a, method, b);
            if (Valid(a) && Valid(b)) Send(b, method, a);
        }

        /// <summary>To the collider's object and, when it differs, its body's object (disabled behaviours too, as Unity does).</summary>
        static void Send(Collider2D to, string method, object arg)
        {
            if (!Valid(to)) return;
            GameObject g = to.go;
            Rigidbody2D rb = to.attachedRigidbody;
            foreach (GameObject target in rb != null && rb.go != g ? new[] { g, rb.go } : new[] { g })
                foreach (Component comp in target.comps.ToArray())
                    if (comp is MonoBehaviour mb && mb.awoken && !mb.destroyed) EngineHost.Call(mb, method, arg);
        }

        /// <summary>The first collider on the mask's layers that a circle of radius meets moving from origin along direction.</summary>
        public static RaycastHit2D CircleCast(Vector2 origin, float radius, Vector2 direction, float distance, int layerMask)
        {
            Vector2 d = direction.normalized;
            var best = new RaycastHit2D { distance = float.MaxValue };
            foreach (Collider2D c in Colliders())
            {
                if ((layerMask & (1 << c.go.layer)) == 0) continue;
                float t;
                Vector2 n, p;
                if (c is CircleCollider2D cc)
                {
                    Vector2 center = cc.Center;
                    if (!RayCircle(origin, d, center, radius + cc.WorldRadius, out t)) continue;
                    n = (origin + d * t - center).normalized;
                    p = center + n * cc.WorldRadius;
                }
                else if (c is BoxCollider2D box)
                {
                    if (!RayBox(origin, d, radius, box.Center, box.Half, out t, out n, out p)) continue;
                }
                else continue;
                if (t <= distance && t < best.distance)
                    best = new RaycastHit2D { collider = c, distance = t, normal = n, point = p, centroid = origin + d * t };
            }
            return best.collider != null ? best : default;
        }

        static bool RayCircle(Vector2 o, Vector2 d, Vector2 center, float r, out float t)
        {
            Vector2 m = o - center;
            float b = Vector2.Dot(m, d), c = Vector2.Dot(m, m) - r * r;
            t = 0;
            if (c > 0 && b > 0) return false;
            float disc = b * b - c;
            if (disc < 0) return false;
            t = Mathf.Max(0, -b - (float)Math.Sqrt(disc));
            return true;
        }

        static bool RayBox(Vector2 o, Vector2 d, float r, Vector2 b, Vector2 h, out float t, out Vector2 n, out Vector2 p)
        {
            t = 0;
            n = p = Vector2.zero;
            float tmin = float.MinValue, tmax = float.MaxValue;
            int axis = -1;
            for (int a = 0; a < 2; a++)
            {
                float oa = a == 0 ? o.x : o.y, da = a == 0 ? d.x : d.y, ba = a == 0 ? b.x : b.y, ha = (a == 0 ? h.x : h.y) + r;
                if (Math.Abs(da) < 1e-9f) { if (Math.Abs(oa - ba) > ha) return false; continue; }
                float t1 = (ba - ha - oa) / da, t2 = (ba + ha - oa) / da;
                if (t1 > t2) (t1, t2) = (t2, t1);
                if (t1 > tmin) { tmin = t1; axis = a; }
                tmax = Math.Min(tmax, t2);
            }
            if (tmin > tmax || tmax < 0) return false;
            if (tmin < 0) { n = -d; p = o; return true; }
            t = tmin;
            Vector2 at = o + d * t;
            bool corner = axis == 0 ? Math.Abs(at.y - b.y) > h.y : Math.Abs(at.x - b.x) > h.x;
            if (corner)
            {
                var k = new Vector2(b.x + (at.x > b.x ? h.x : -h.x), b.y + (at.y > b.y ? h.y : -h.y));
                if (!RayCircle(o, d, k, r, out t)) return false;
                n = (o + d * t - k).normalized;
                p = k;
                return true;
            }
            n = axis == 0 ? (d.x > 0 ? Vector2.left : Vector2.right) : (d.y > 0 ? Vector2.down : Vector2.up);
            p = at - n * r;
            return true;
        }
    }
}

// Stand-in for the Unity engine: 2D physics. Bodies move by their velocity and gravity; contacts of a circle on a body's object
// with a box or a circle (boxes axis-aligned in world space) send OnCollisionEnter2D and bounce the circle, or for
// triggers OnTriggerEnter2D / OnTriggerStay2D; CircleCast finds the first box hit along a ray.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        /// <summary>How much of Physics2D.gravity pulls the body (the game keeps it 0 for its balls).</summary>
        public float gravityScale = 1f;
        internal Vector2 force;

        /// <summary>Mass 1, ForceMode2D.Force: adds force*dt to the velocity at the next physics step.</summary>
        public void AddForce(Vector2 f) => force += f;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;

        internal Vector2 Center => transform.position;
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

    /// <summary>What a behaviour's OnCollisionEnter2D receives: collider and gameObject are the OTHER side's.</summary>
    public class Collision2D
    {
        public Collider2D collider;
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
    }

    public struct RaycastHit2D
    {
        public Vector2 normal;
        public float distance;
        public Collider2D collider;
        public Transform transform => collider != null ? collider.transform : null;
    }

    public struct LayerMask
    {
        static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null, "Wall", "Ball" };

        public static int NameToLayer(string layerName) => Array.IndexOf(names, layerName);
    }

    public static class Physics2D
    {
        static readonly Vector2 Gravity = new Vector2(0, -9.81f);
        static HashSet<(Collider2D, Collider2D)> prevTrig = new HashSet<(Collider2D, Collider2D)>();
        static HashSet<(Collider2D, Collider2D)> prevColl = new HashSet<(Collider2D, Collider2D)>();
        /// <summary>The project's layer collision matrix: balls (layer "Ball") pass through each other.</summary>
        static readonly int ballLayer = LayerMask.NameToLayer("Ball");

        internal static void ResetState()
        {
            prevTrig.Clear();
            prevColl.Clear();
        }

        static bool Valid(Component c) => c != null && !c.go.IsPrefab && c.go.activeInHierarchy && (!(c is Behaviour b) || b.en);

        static List<T> All<T>() where T : Component
        {
            var list = new List<T>();
            foreach (GameObject g in EngineHost.objects)
                foreach (Component c in g.comps)
                    if (c is T t && Valid(t)) list.Add(t);
            return list;
        }

        internal static void Simulate(float dt)
        {
            List<Collider2D> cols = All<Collider2D>();
            var trig = new HashSet<(Collider2D, Collider2D)>();
            var coll = new HashSet<(Collider2D, Collider2D)>();

            foreach (Rigidbody2D rb in All<Rigidbody2D>())
            {
                if (!Valid(rb)) continue;
                rb.velocity += (rb.force + Gravity * rb.gravityScale) * dt;
                rb.force = Vector2.zero;
                // Sub-steps of at most half the smallest circle's radius, so that nothing tunnels.
                List<Collider2D> mine = cols.FindAll(c => c.go == rb.go);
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
                            if (o.go == rb.go || !Valid(c) || !Valid(o) || !Valid(rb)) continue;
                            if (c.go.layer == ballLayer && o.go.layer == ballLayer) continue;
                            if (!Overlap(c, o, out Vector2 normal, out float pen)) continue;
                            var key = Key(c, o);
                            if (c.isTrigger || o.isTrigger)
                            {
                                if (pen > 0 && trig.Add(key) && !prevTrig.Contains(key)) Trigger("OnTriggerEnter2D", c, o);
                                continue;
                            }
                            if (pen <= -1e-4f) continue;
                            bool fresh = coll.Add(key) && !prevColl.Contains(key);
                            if (pen > 0)
                            {
                                // Only the moving body is pushed out, and only along the normal.
                                // Its normal velocity is then fully mirrored, whatever the
                                // material, so a circle always bounces at full speed. In Unity the
                                // bounce comes from the physics material, which defaults to no
                                // bounciness, and both bodies respond to the contact.
                                rb.transform.position += (Vector3)(normal * pen);
                                float vn = Vector2.Dot(rb.velocity, normal);
                                if (vn < 0) rb.velocity -= normal * (2 * vn);
                            }
                            if (fresh) Collide(c, o);
                        }
                }
            }
            // This stub sends only Enter and Stay messages. A pair that drops out of the sets gets
            // no OnTriggerExit2D, and no OnCollisionStay2D or OnCollisionExit2D is ever sent,
            // although Unity sends all of these.
            foreach (var k in trig)
                if (prevTrig.Contains(k) && Valid(k.Item1) && Valid(k.Item2)) Trigger("OnTriggerStay2D", k.Item1, k.Item2);
            prevTrig = trig;
            prevColl = coll;
        }

        static (Collider2D, Collider2D) Key(Collider2D a, Collider2D b) => a.id < b.id ? (a, b) : (b, a);

        /// <summary>A body's circle c against o: the penetration depth (negative: the gap) and the normal from o toward c.</summary>
        static bool Overlap(Collider2D c, Collider2D o, out Vector2 n, out float pen)
        {
            n = Vector2.zero;
            pen = 0;
            if (!(c is CircleCollider2D a)) return false;
            if (o is CircleCollider2D b) return CircleCircle(a.Center, a.WorldRadius, b.Center, b.WorldRadius, out n, out pen);
            return o is BoxCollider2D box && CircleBox(a.Center, a.WorldRadius, box.Center, box.Half, out n, out pen);
        }

        static bool CircleCircle(Vector2 c1, float r1, Vector2 c2, float r2, out Vector2 n, out float pen)
        {
            Vector2 d = c1 - c2;
            float dist = d.magnitude;
            n = dist > 1e-6f ? d / dist : Vector2.up;
            pen = r1 + r2 - dist;
            return pen > -1e-4f;
        }

        static bool CircleBox(Vector2 c, float r, Vector2 b, Vector2 h, out Vector2 n, out float pen)
        {
            Vector2 d = c - b;
            var q = new Vector2(Mathf.Clamp(d.x, -h.x, h.x), Mathf.Clamp(d.y, -h.y, h.y));
            if (q.x == d.x && q.y == d.y)
            {
                float dx = h.x - Mathf.Abs(d.x), dy = h.y - Mathf.Abs(d.y);
                if (dx < dy) { n = new Vector2(d.x < 0 ? -1 : 1, 0); pen = r + dx; }
                else { n = new Vector2(0, d.y < 0 ? -1 : 1); pen = r + dy; }
                return true;
            }
            Vector2 diff = d - q;
            float dist = diff.magnitude;
            n = diff / dist;
            pen = r - dist;
            return pen > -1e-4f;
        }

        static void Collide(Collider2D c, Collider2D o)
        {
            Send(c, "OnCollisionEnter2D", new Collision2D { collider = o });
            Send(o, "OnCollisionEnter2D", new Collision2D { collider = c });
        }

        static void Trigger(string method, Collider2D a, Collider2D b)
        {
            Send(a, method, b);
            if (Valid(a) && Valid(b)) Send(b, method, a);
        }

        /// <summary>To the behaviours on the collider's object (disabled ones too, as Unity does).</summary>
        static void Send(Collider2D to, string method, object arg)
        {
            if (!Valid(to)) return;
            foreach (Component comp in to.go.comps.ToArray())
                if (comp is MonoBehaviour mb && mb.awoken && !mb.destroyed) EngineHost.Call(mb, method, arg);
        }

        /// <summary>The first box collider on the mask's layers that a circle of radius meets moving from origin along direction.</summary>
        public static RaycastHit2D CircleCast(Vector2 origin, float radius, Vector2 direction, float distance, int layerMask)
        {
            Vector2 d = direction.normalized;
            var best = new RaycastHit2D { distance = float.MaxValue };
            foreach (Collider2D c in All<Collider2D>())
            {
                if ((layerMask & (1 << c.go.layer)) == 0 || !(c is BoxCollider2D box)) continue;
                if (RayBox(origin, d, radius, box.Center, box.Half, out float t, out Vector2 n) && t <= distance && t < best.distance)
                    best = new RaycastHit2D { collider = c, distance = t, normal = n };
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

        static bool RayBox(Vector2 o, Vector2 d, float r, Vector2 b, Vector2 h, out float t, out Vector2 n)
        {
            t = 0;
            n = Vector2.zero;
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
            if (tmin < 0) { n = -d; return true; }
            t = tmin;
            Vector2 at = o + d * t;
            bool corner = axis == 0 ? Math.Abs(at.y - b.y) > h.y : Math.Abs(at.x - b.x) > h.x;
            if (corner)
            {
                var k = new Vector2(b.x + (at.x > b.x ? h.x : -h.x), b.y + (at.y > b.y ? h.y : -h.y));
                if (!RayCircle(o, d, k, r, out t)) return false;
                n = (o + d * t - k).normalized;
                return true;
            }
            n = axis == 0 ? (d.x > 0 ? Vector2.left : Vector2.right) : (d.y > 0 ? Vector2.down : Vector2.up);
            return true;
        }
    }
}

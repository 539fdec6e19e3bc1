// Stand-in for Unity's 2D physics (no Unity here), a plain one: dynamic bodies fall under gravity and move by their
// velocity; their circle colliders come to rest on static (no body), solid box and circle colliders met from above
// (friction stops them there); IgnoreLayerCollision decides which layers meet; OverlapCircleAll finds colliders,
// triggers included. Kinematic bodies stay where they are (the game makes a body kinematic only to park it, still).
// Colliders sit at their object's position (no offset); boxes are axis-aligned (rotation is not applied); no collision
// or trigger messages are sent.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
        public float angularVelocity { get; set; }   // kept; bodies don't turn here
        public float gravityScale { get; set; } = 1f;
        public bool isKinematic { get; set; }
        Vector2 _force;

        // As Unity's default ForceMode2D.Force on a mass of 1: acts over the next physics step.
        public void AddForce(Vector2 force)
        {
            if (!isKinematic) _force += force;
        }

        internal override void Attached() => Engine.Bodies.Add(this);

        internal void Step(float dt, List<Collider2D> solids)
        {
            Vector2 v = velocity + (Physics2D.gravity * gravityScale + _force) * dt;
            _force = Vector2.zero;
            if (v == Vector2.zero) { velocity = v; return; }
            Transform t = transform;
            Vector3 from = t.position;
            Vector2 delta = v * dt, lift = Vector2.zero;
            bool rest = false;
            if (solids.Count > 0)
                foreach (CircleCollider2D c in _go.GetComponentsInChildren<CircleCollider2D>())
                {
                    if (!c.enabled || c.isTrigger || c.attachedRigidbody != this) continue;
                    Vector2 c0 = c.Center;
                    float r = c.WorldRadius;
                    Vector2 c1 = c0 + delta + lift;
                    foreach (Collider2D s in solids)
                    {
                        if (Physics2D.GetIgnoreLayerCollision(c._go.layer, s._go.layer)) continue;
                        if (s.Rest(c0, ref c1, r, ref v)) rest = true;
                    }
                    lift = c1 - c0 - delta;
                }
            velocity = rest ? Vector2.zero : v;
            t.position = new Vector3(from.x + delta.x + lift.x, from.y + delta.y + lift.y, from.z);
        }
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }

        public Rigidbody2D attachedRigidbody => _go.GetComponentInParent<Rigidbody2D>();

        internal override void Attached() => Engine.Colliders.Add(this);

        internal Vector2 Center => transform.position;

        internal float Scale
        {
            get { Vector3 s = transform.lossyScale; return Math.Max(Math.Abs(s.x), Math.Abs(s.y)); }
        }

        internal abstract bool Touches(Vector2 p, float r);

        // A circle moving from c0 to c1 that meets this solid from above is put back on its surface; true when it rests
        // (a surface flat enough to stand on); on a steep part it slides, losing only the speed into the surface.
        internal abstract bool Rest(Vector2 c0, ref Vector2 c1, float r, ref Vector2 v);

        internal static bool Resolve(Vector2 closest, ref Vector2 c1, float reach, ref Vector2 v)
        {
            Vector2 d = c1 - closest;
            float dist = d.magnitude;
            Vector2 n = dist > 1e-6f ? d / dist : Vector2.up;
            c1 = closest + n * reach;
            if (n.y >= 0.7f) return true;
            float into = Vector2.Dot(v, n);
            if (into < 0f) v -= n * into;
            return false;
        }
    }

    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;

        internal Vector2 Half
        {
            get { Vector3 s = transform.lossyScale; return new Vector2(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y)) / 2f; }
        }

        internal override bool Touches(Vector2 p, float r)
        {
            Vector2 c = Center, h = Half;
            float dx = Math.Max(0f, Math.Abs(p.x - c.x) - h.x), dy = Math.Max(0f, Math.Abs(p.y - c.y) - h.y);
            return dx * dx + dy * dy <= r * r;
        }

        internal override bool Rest(Vector2 c0, ref Vector2 c1, float r, ref Vector2 v)
        {
            Vector2 c = Center, h = Half;
            float top = c.y + h.y;
            if (c0.y < top - 1e-4f) return false;
            float ex = Math.Abs(c1.x - c.x) - h.x;
            if (ex >= r) return false;
            if (ex <= 0f)
            {
                if (c1.y >= top + r) return false;
                c1.y = top + r;
                return true;
            }
            Vector2 corner = new Vector2(c1.x > c.x ? c.x + h.x : c.x - h.x, top);
            if ((c1 - corner).sqrMagnitude >= r * r && c1.y >= top) return false;
            if (c1.y < top) c1.y = top;
            return Resolve(corner, ref c1, r, ref v);
        }
    }

    public sealed class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;

        internal float WorldRadius => radius * Scale;

        internal override bool Touches(Vector2 p, float r)
        {
            float reach = WorldRadius + r;
            return (p - Center).sqrMagnitude <= reach * reach;
        }

        internal override bool Rest(Vector2 c0, ref Vector2 c1, float r, ref Vector2 v)
        {
            Vector2 c = Center;
            float reach = WorldRadius + r;
            if (c0.y < c.y || (c1 - c).sqrMagnitude >= reach * reach) return false;
            return Resolve(c, ref c1, reach, ref v);
        }
    }

    public static class Physics2D
    {
        public static Vector2 gravity { get; } = new Vector2(0f, -9.81f);
        static readonly bool[,] s_Ignore = new bool[32, 32];

        // Project setting: kept across Host.Reset.
        public static void IgnoreLayerCollision(int layer1, int layer2)
        {
            s_Ignore[layer1, layer2] = true;
            s_Ignore[layer2, layer1] = true;
        }

        public static bool GetIgnoreLayerCollision(int layer1, int layer2) => s_Ignore[layer1, layer2];

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask)
        {
            List<Collider2D> hits = new List<Collider2D>();
            foreach (Collider2D c in Engine.Colliders)
                if (Live(c) && (layerMask & (1 << c._go.layer)) != 0 && c.Touches(point, radius)) hits.Add(c);
            return hits.ToArray();
        }

        static bool Live(Collider2D c) => !c._destroyed && c._enabled && c._go.activeInHierarchy;

        internal static void Step(float dt)
        {
            List<Collider2D> solids = new List<Collider2D>();
            foreach (Collider2D c in Engine.Colliders)
            {
                if (!Live(c) || c.isTrigger) continue;
                if (c.attachedRigidbody == null) solids.Add(c);
            }
            int n = Engine.Bodies.Count;
            for (int i = 0; i < n; i++)
            {
                Rigidbody2D rb = Engine.Bodies[i];
                if (!rb.isKinematic && rb._go.activeInHierarchy) rb.Step(dt, solids);
            }
        }
    }
}

// Unity エンジンのスタンドイン: Rigidbody2D / Collider2D / Collision2D と最小の 2D 物理 (Unity ではない。円が動いて円と箱に当たるだけ)
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// No gravity, drag or mass acts on the body here, so velocity changes only through collision
    /// bounces; Unity applies gravity to a dynamic body by default.
    /// </summary>
    public class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
        public bool isKinematic { get; set; }

        public Vector2 position
        {
            get { return transform.position; }
            set { transform.position = new Vector3(value.x, value.y, transform.position.z); }
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = new Vector2(1f, 1f);
    }

    public struct ContactPoint2D
    {
        internal ContactPoint2D(Vector2 point) { this.point = point; }
        public Vector2 point { get; }
    }

    public class Collision2D
    {
        internal Collision2D(GameObject other, Vector2 point)
        {
            gameObject = other;
            contacts = new[] { new ContactPoint2D(point) };
        }

        public GameObject gameObject { get; }
        public Transform transform => gameObject.transform;
        public ContactPoint2D[] contacts { get; }
    }

    // 物理: 動く剛体を速度で進め、その円コライダーと他のコライダーの接触を調べる
    static class Physics2DWorld
    {
        class Contact { public bool trigger; public Vector2 point; }

        static Dictionary<(Collider2D, Collider2D), Contact> _Touching = new Dictionary<(Collider2D, Collider2D), Contact>();

        internal static void Reset() => _Touching.Clear();

        static bool Usable(Collider2D c) => !c.destroyed && c._enabled && c._go.activeInHierarchy;

        // 1 回の小ステップで動く剛体が進む最大の距離 (これより短い接触も見逃さない)
        const float MaxMove = 0.25f;

        // 1 フレーム分: 速い剛体でも MaxMove ずつに分けて進め、そのたびに接触を調べる
        internal static void Step()
        {
            float left = Time.deltaTime;
            do
            {
                // This stub neither moves nor tests kinematic bodies, while in Unity a kinematic
                // body still moves by its velocity.
                List<Rigidbody2D> bodies = World.Live<Rigidbody2D>().FindAll(rb => !rb.isKinematic);
                float speed = 0f;
                foreach (Rigidbody2D rb in bodies) speed = Math.Max(speed, rb.velocity.magnitude);
                float dt = speed * left > MaxMove ? MaxMove / speed : left;
                SubStep(bodies, dt);
                left -= dt;
            } while (left > 0f);
        }

        static void SubStep(List<Rigidbody2D> bodies, float dt)
        {
            foreach (Rigidbody2D rb in bodies)
            {
                Vector2 v = rb.velocity;
                rb.transform.position += new Vector3(v.x * dt, v.y * dt, 0f);
            }
            List<Collider2D> colliders = World.Live<Collider2D>();
            var now = new Dictionary<(Collider2D, Collider2D), Contact>();
            foreach (Rigidbody2D rb in bodies)
            {
                // Only circle colliders on moving bodies are tested against other colliders, so a
                // box on a moving body never collides, unlike in Unity.
                foreach (CircleCollider2D ca in rb.GetComponents<CircleCollider2D>())
                {
                    foreach (Collider2D cb in colliders)
                    {
                        if (rb.destroyed || rb.isKinematic || !Usable(ca)) break;
                        if (cb._go == rb._go || !Usable(cb) || now.ContainsKey((cb, ca))) continue;
                        if (!Test(ca, cb, out Vector2 normal, out float depth, out Vector2 point)) continue;
                        var contact = new Contact { trigger = ca.isTrigger || cb.isTrigger, point = point };
                        now[(ca, cb)] = contact;
                        if (!contact.trigger)
                        {
                            Vector2 v = rb.velocity;
                            float d = Vector2.Dot(v, normal);
                            // The velocity is reflected with full restitution, so bodies always
                            // bounce here, while Unity's default gives no bounce.
                            if (d < 0f) rb.velocity = v - normal * (2f * d);
                            rb.transform.position += new Vector3(normal.x * depth, normal.y * depth, 0f);
                        }
                        if (_Touching.ContainsKey((ca, cb)) || _Touching.ContainsKey((cb, ca))) continue;
                        if (contact.trigger)
                        {
                            Notify(ca._go, "OnTriggerEnter2D", cb);
                            Notify(cb._go, "OnTriggerEnter2D", ca);
                        }
                        else
                        {
                            Notify(ca._go, "OnCollisionEnter2D", new Collision2D(cb._go, point));
                            Notify(cb._go, "OnCollisionEnter2D", new Collision2D(ca._go, point));
                        }
                    }
                }
            }
            foreach (var pair in _Touching)
            {
                // Trigger pairs are skipped, so OnTriggerExit2D is never sent, and no Stay
                // messages exist in this stub; Unity sends both.
                if (pair.Value.trigger || now.ContainsKey(pair.Key) || now.ContainsKey((pair.Key.Item2, pair.Key.Item1))) continue;
                Collider2D a = pair.Key.Item1, b = pair.Key.Item2;
                if (a.destroyed || b.destroyed) continue;
                Notify(a._go, "OnCollisionExit2D", new Collision2D(b._go, pair.Value.point));
                Notify(b._go, "OnCollisionExit2D", new Collision2D(a._go, pair.Value.point));
            }
            _Touching = now;
        }

        static void Notify(GameObject go, string message, object arg)
        {
            if (go.destroyed || !go.activeInHierarchy) return;
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour mb && mb._live) World.Send(mb, message, arg);
        }

        static float Scale(Transform t)
        {
            Vector3 s = t.lossyScale;
            return Math.Max(Math.Abs(s.x), Math.Abs(s.y));
        }

        // 円 a と b の接触: b から a への法線, めり込み量, b の表面上の最近点
        static bool Test(CircleCollider2D a, Collider2D b, out Vector2 normal, out float depth, out Vector2 point)
        {
            Vector2 pa = a.transform.position, pb = b.transform.position;
            float ra = a.radius * Scale(a.transform);
            normal = new Vector2(0f, 1f);
            depth = 0f;
            point = pb;
            if (b is CircleCollider2D cb)
            {
                float rb = cb.radius * Scale(b.transform);
                Vector2 diff = pa - pb;
                float dist = diff.magnitude;
                if (dist >= ra + rb) return false;
                if (dist > 1e-6f) normal = diff / dist;
                depth = ra + rb - dist;
                point = pb + normal * rb;
                return true;
            }
            if (b is BoxCollider2D box)
            {
                Vector3 s = b.transform.lossyScale;
                float hx = Math.Abs(box.size.x * s.x) / 2f, hy = Math.Abs(box.size.y * s.y) / 2f;
                float dx = pa.x - pb.x, dy = pa.y - pb.y;
                if (Math.Abs(dx) <= hx && Math.Abs(dy) <= hy)
                {
                    // 中心が箱の中: 近い辺から押し出す
                    float px = hx - Math.Abs(dx), py = hy - Math.Abs(dy);
                    if (px < py) { normal = new Vector2(dx < 0f ? -1f : 1f, 0f); depth = ra + px; point = new Vector2(pb.x + normal.x * hx, pa.y); }
                    else { normal = new Vector2(0f, dy < 0f ? -1f : 1f); depth = ra + py; point = new Vector2(pa.x, pb.y + normal.y * hy); }
                    return true;
                }
                point = new Vector2(Mathf.Clamp(pa.x, pb.x - hx, pb.x + hx), Mathf.Clamp(pa.y, pb.y - hy, pb.y + hy));
                Vector2 diff = pa - point;
                float dist = diff.magnitude;
                if (dist >= ra) return false;
                normal = diff / dist;
                depth = ra - dist;
                return true;
            }
            return false;
        }
    }
}

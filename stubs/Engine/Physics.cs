// Stand-in for the Unity engine's 2D physics, triggers only: each frame, every enabled collider on an
// active object with a Rigidbody2D is tested against the other enabled colliders in world space (from the
// transforms); a new overlap sends OnTriggerEnter2D to both objects' scripts, an ended one (also by
// disabling, deactivating or destroying) OnTriggerExit2D. An inactive object's scripts get no message.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// There is no isTrigger here: in this stub every overlap is a trigger contact and no
    /// OnCollisionEnter2D is ever sent, whereas Unity sends trigger messages only when one of the
    /// two colliders is a trigger and otherwise resolves a collision.
    /// </summary>
    public class Collider2D : Behaviour
    {
        public Vector2 offset;
        internal bool Live => !_destroyed && enabled && gameObject.activeInHierarchy && !gameObject._asset;
    }
    public class BoxCollider2D : Collider2D { public Vector2 size = new Vector2(1, 1); }
    public class CircleCollider2D : Collider2D { public float radius = 0.5f; }
    /// <summary>
    /// This stub has no members and never moves its object: it only marks which colliders are
    /// tested. Unity's Rigidbody2D moves the object under gravity and velocity.
    /// </summary>
    public class Rigidbody2D : Component { }

    public static class Physics2D
    {
        static readonly HashSet<(Collider2D body, Collider2D other)> _contacts = new HashSet<(Collider2D, Collider2D)>();
        internal static void Reset() => _contacts.Clear();

        internal static void Step()
        {
            var all = Runtime.SceneComponents(false).OfType<Collider2D>().Where(c => c.Live).ToList();
            var now = new HashSet<(Collider2D, Collider2D)>();
            foreach (var body in all)
            {
                var rb = body.gameObject.GetComponent<Rigidbody2D>();
                if (rb == null) continue;
                foreach (var other in all)
                    if (other.gameObject != body.gameObject && Overlap(body, other)) now.Add((body, other));
            }
            foreach (var pair in _contacts.Where(p => !now.Contains(p)).ToList()) Exit(pair);
            foreach (var pair in now.Where(p => !_contacts.Contains(p)).ToList())
            {
                if (!pair.Item1.Live || !pair.Item2.Live) continue;
                _contacts.Add(pair);
                Send(pair.Item1.gameObject, "OnTriggerEnter2D", pair.Item2);
                Send(pair.Item2.gameObject, "OnTriggerEnter2D", pair.Item1);
            }
        }

        /// <summary>Ends the contacts of colliders that were disabled, deactivated or destroyed under this object.</summary>
        internal static void Deactivated(GameObject go)
        {
            foreach (var pair in _contacts.Where(p => !p.body.Live || !p.other.Live).ToList()) Exit(pair);
        }

        static void Exit((Collider2D body, Collider2D other) pair)
        {
            if (!_contacts.Remove(pair)) return;
            Send(pair.body.gameObject, "OnTriggerExit2D", pair.other);
            Send(pair.other.gameObject, "OnTriggerExit2D", pair.body);
        }

        static void Send(GameObject go, string message, Collider2D other)
        {
            if (go._destroyed || !go.activeInHierarchy) return;
            foreach (var c in go._components.ToArray())
                if (c is MonoBehaviour mb && !c._destroyed && c._awoken) Runtime.Call(mb, message, other);
        }

        struct Shape { public bool Circle; public Vector2 Center; public float Radius; public Vector2 Half; public float Angle; }

        static Shape ShapeOf(Collider2D c)
        {
            var t = c.transform;
            var s = t.lossyScale;
            var shape = new Shape { Center = t.TransformPoint(c.offset), Angle = t.eulerAngles.z * Mathf.Deg2Rad };
            if (c is CircleCollider2D circle) { shape.Circle = true; shape.Radius = circle.radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)); }
            else if (c is BoxCollider2D box) shape.Half = new Vector2(Math.Abs(box.size.x * s.x) / 2, Math.Abs(box.size.y * s.y) / 2);
            return shape;
        }

        static bool Overlap(Collider2D a, Collider2D b)
        {
            Shape x = ShapeOf(a), y = ShapeOf(b);
            if (x.Circle && y.Circle) return (x.Center - y.Center).magnitude <= x.Radius + y.Radius;
            if (x.Circle) return CircleBox(x, y);
            if (y.Circle) return CircleBox(y, x);
            return BoxBox(x, y);
        }

        static Vector2 ToLocal(Shape box, Vector2 p)
        {
            var d = p - box.Center;
            float c = (float)Math.Cos(-box.Angle), s = (float)Math.Sin(-box.Angle);
            return new Vector2(d.x * c - d.y * s, d.x * s + d.y * c);
        }

        static bool CircleBox(Shape circle, Shape box)
        {
            var p = ToLocal(box, circle.Center);
            var q = new Vector2(Mathf.Clamp(p.x, -box.Half.x, box.Half.x), Mathf.Clamp(p.y, -box.Half.y, box.Half.y));
            return (p - q).magnitude <= circle.Radius;
        }

        static Vector2[] Corners(Shape b)
        {
            float c = (float)Math.Cos(b.Angle), s = (float)Math.Sin(b.Angle);
            var ax = new Vector2(c, s) * b.Half.x; var ay = new Vector2(-s, c) * b.Half.y;
            return new[] { b.Center + ax + ay, b.Center + ax - ay, b.Center - ax + ay, b.Center - ax - ay };
        }

        static bool BoxBox(Shape a, Shape b)
        {
            var ca = Corners(a); var cb = Corners(b);
            foreach (var angle in new[] { a.Angle, b.Angle })
                foreach (var axis in new[] { new Vector2((float)Math.Cos(angle), (float)Math.Sin(angle)), new Vector2(-(float)Math.Sin(angle), (float)Math.Cos(angle)) })
                {
                    float minA = ca.Min(p => p.x * axis.x + p.y * axis.y), maxA = ca.Max(p => p.x * axis.x + p.y * axis.y);
                    float minB = cb.Min(p => p.x * axis.x + p.y * axis.y), maxB = cb.Max(p => p.x * axis.x + p.y * axis.y);
                    if (maxA < minB || maxB < minA) return false;
                }
            return true;
        }
    }
}

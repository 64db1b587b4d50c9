// Stand-in for the Unity engine: contacts between overlapping colliders and their trigger and collision messages.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct ContactPoint
    {
        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
    }

    // What a collider hit, seen from the receiver: the other's collider, body and object.
    public class Collision
    {
        public Collider collider { get; internal set; }
        public Rigidbody rigidbody { get; internal set; }
        public ContactPoint[] contacts { get; internal set; }
        public Vector3 relativeVelocity { get; internal set; }
        public Transform transform => rigidbody != null ? rigidbody.transform : collider.transform;
        public GameObject gameObject => transform.gameObject;
    }

    internal static class Contacts
    {
        // Touching within this gap counts, so a body resting on the ground keeps its contact.
        private const float Gap = 0.01f;
        private static List<(Collider A, Collider B)> _touching = new List<(Collider A, Collider B)>();

        // Pairs with at least one body: enter messages for new pairs, trigger exits for parted ones.
        internal static void Step(List<Collider> cols, List<Rigidbody> owners, float dt)
        {
            var boxes = new Box[cols.Count];
            for (int i = 0; i < cols.Count; i++) boxes[i] = cols[i].Box;
            var now = new List<(Collider A, Collider B)>();
            var entered = new List<(int, int, Vector3)>();
            for (int i = 0; i < cols.Count; i++)
            {
                for (int j = i + 1; j < cols.Count; j++)
                {
                    if ((owners[i] is null && owners[j] is null) || ReferenceEquals(owners[i], owners[j])) continue;
                    if (!Box.Overlap(boxes[i], boxes[j], Gap, out Vector3 n, out _)) continue;
                    now.Add((cols[i], cols[j]));
                    if (IndexOf(_touching, cols[i], cols[j]) < 0) entered.Add((i, j, n));
                }
            }
            var parted = _touching.FindAll(p => IndexOf(now, p.A, p.B) < 0);
            _touching = now;
            foreach (var (i, j, n) in entered)
            {
                Collider a = cols[i], b = cols[j];
                if (a.isTrigger || b.isTrigger)
                {
                    Send(a, "OnTriggerEnter", b);
                    Send(b, "OnTriggerEnter", a);
                    continue;
                }
                Vector3 point = boxes[i].Center - n * boxes[i].Radius(n);
                Vector3 rel = Velocity(owners[j], dt) - Velocity(owners[i], dt);
                Send(a, "OnCollisionEnter", Hit(b, owners[j], point, n, rel));
                Send(b, "OnCollisionEnter", Hit(a, owners[i], point, -n, -rel));
            }
            // As in Unity, a pair whose collider was destroyed parts without an exit message.
            foreach (var (a, b) in parted)
            {
                if (a == null || b == null || (!a.isTrigger && !b.isTrigger)) continue;
                Send(a, "OnTriggerExit", b);
                Send(b, "OnTriggerExit", a);
            }
        }

        private static int IndexOf(List<(Collider A, Collider B)> pairs, Collider a, Collider b)
        {
            return pairs.FindIndex(p => (ReferenceEquals(p.A, a) && ReferenceEquals(p.B, b)) || (ReferenceEquals(p.A, b) && ReferenceEquals(p.B, a)));
        }

        // normal points from the other toward the receiver; relativeVelocity is the other's velocity less the receiver's.
        private static Collision Hit(Collider other, Rigidbody body, Vector3 point, Vector3 normal, Vector3 rel)
        {
            return new Collision
            {
                collider = other,
                rigidbody = body,
                contacts = new[] { new ContactPoint { point = point, normal = normal } },
                relativeVelocity = rel
            };
        }

        private static Vector3 Velocity(Rigidbody body, float dt)
        {
            return body is null ? Vector3.zero : body._before + body._moved / dt;
        }

        // To the collider's object and, when it is elsewhere, its body's object; skipped when destroyed.
        private static void Send(Collider c, string message, object arg)
        {
            if (c == null) return;
            c.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
            Rigidbody body = c.attachedRigidbody;
            if (body != null && body.gameObject != c.gameObject)
            {
                body.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
            }
        }
    }
}

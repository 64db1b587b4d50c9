// Stand-in for the Unity engine: physics queries over the colliders' oriented boxes, and the fixed step.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum QueryTriggerInteraction
    {
        UseGlobal,
        Ignore,
        Collide
    }

    public struct RaycastHit
    {
        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
        public float distance { get; internal set; }
        public Collider collider { get; internal set; }
        public Rigidbody rigidbody => collider != null ? collider.attachedRigidbody : null;
        // The body's transform when the collider has one, as in Unity.
        public Transform transform => rigidbody != null ? rigidbody.transform : collider != null ? collider.transform : null;
    }

    public static class Physics
    {
        public const int AllLayers = -1;
        public const int DefaultRaycastLayers = ~(1 << 2);
        // A hit this far past maxDistance still counts, so a body resting exactly on the ground is found.
        private const float Slack = 1e-4f;

        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity,
            int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return Raycast(origin, direction, out _, maxDistance, layerMask, queryTriggerInteraction);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity,
            int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return First(Cast(origin, direction, maxDistance, layerMask, queryTriggerInteraction, 0f, default), out hitInfo);
        }

        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity,
            int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            // Hits come back sorted nearest first because Cast sorts them, whereas Unity's
            // RaycastAll returns its hits in no set order.
            return Cast(origin, direction, maxDistance, layerMask, queryTriggerInteraction, 0f, default).ToArray();
        }

        public static bool SphereCast(Ray ray, float radius, float maxDistance = Mathf.Infinity,
            int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return Cast(ray.origin, ray.direction, maxDistance, layerMask, queryTriggerInteraction, radius, default).Count > 0;
        }

        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity,
            int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return First(Cast(origin, direction, maxDistance, layerMask, queryTriggerInteraction, radius, default), out hitInfo);
        }

        public static bool BoxCast(Vector3 center, Vector3 halfExtents, Vector3 direction, out RaycastHit hitInfo, Quaternion orientation,
            float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers,
            QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            var cast = new Box(center, orientation, halfExtents);
            return First(Cast(center, direction, maxDistance, layerMask, queryTriggerInteraction, 0f, cast), out hitInfo);
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers,
            QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            var found = new List<Collider>();
            foreach (Collider c in Colliders(layerMask, queryTriggerInteraction))
            {
                Box b = c.Box;
                Vector3 p = b.ToLocal(position);
                float dx = Math.Max(Math.Abs(p.x) - b.Half.x, 0f), dy = Math.Max(Math.Abs(p.y) - b.Half.y, 0f),
                    dz = Math.Max(Math.Abs(p.z) - b.Half.z, 0f);
                if (dx * dx + dy * dy + dz * dz <= radius * radius) found.Add(c);
            }
            return found.ToArray();
        }

        // One fixed step: MovePosition, bodies, then navigation agents, then contact messages.
        public static void Simulate(float step)
        {
            foreach (Component c in Object._allComponents) (c as Rigidbody)?.Move();
            var cols = new List<Collider>();
            var owners = new List<Rigidbody>();
            var statics = new List<Box>();
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
            {
                if (!c.enabled) continue;
                Rigidbody body = c.attachedRigidbody;
                cols.Add(c);
                owners.Add(body);
                if (body == null && !c.isTrigger) statics.Add(c.Box);
            }
            Rigidbody[] bodies = Object.FindObjectsOfType<Rigidbody>();
            foreach (Rigidbody body in bodies)
            {
                body._before = body.velocity;
                if (body.isKinematic) continue;
                var own = new List<Collider>();
                for (int i = 0; i < cols.Count; i++)
                {
                    if (ReferenceEquals(owners[i], body) && !cols[i].isTrigger) own.Add(cols[i]);
                }
                body.Step(step, own, statics);
            }
            foreach (NavMeshAgent agent in Object.FindObjectsOfType<NavMeshAgent>()) agent.Step(step);
            Contacts.Step(cols, owners, step);
            foreach (Rigidbody body in bodies) body._moved = Vector3.zero;
        }

        private static IEnumerable<Collider> Colliders(int layerMask, QueryTriggerInteraction rule)
        {
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
            {
                // UseGlobal acts here like Collide, so triggers are hit unless Ignore is passed;
                // Unity reads Physics.queriesHitTriggers for UseGlobal, which this class lacks, so
                // only that setting's default of true matches.
                if (c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0 && !(c.isTrigger && rule == QueryTriggerInteraction.Ignore))
                {
                    yield return c;
                }
            }
        }

        // Sweeps a sphere of the radius (0 for a ray) or the box cast along the ray: each target box is
        // grown by them and hit by the ray. Nearest first.
        private static List<RaycastHit> Cast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask,
            QueryTriggerInteraction rule, float radius, Box cast)
        {
            var hits = new List<RaycastHit>();
            Vector3 dir = direction.normalized;
            if (dir.sqrMagnitude < 0.5f) return hits;
            foreach (Collider c in Colliders(layerMask, rule))
            {
                Box b = c.Box;
                // Growing the half-extents keeps the box's square edges and corners, so a sphere
                // passing close by a box's edge or corner can hit here where Unity's rounded sweep
                // would pass it by.
                Vector3 grow = new Vector3(radius + cast.Radius(b.X), radius + cast.Radius(b.Y), radius + cast.Radius(b.Z));
                b.Half += grow;
                if (!b.Ray(origin, dir, out float t, out int axis, out Vector3 normal) || t > maxDistance + Slack) continue;
                hits.Add(new RaycastHit { point = origin + dir * t - normal * grow[axis], normal = normal, distance = t, collider = c });
            }
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits;
        }

        private static bool First(List<RaycastHit> hits, out RaycastHit hit)
        {
            hit = hits.Count > 0 ? hits[0] : default;
            return hits.Count > 0;
        }
    }
}

// Stand-in for the Unity engine: colliders, each treated as an oriented box that follows its transform.
using System;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }

        // The Rigidbody on this object or the nearest parent.
        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();

        // World axis-aligned box around the oriented box.
        public Bounds bounds
        {
            get
            {
                Box b = Box;
                return new Bounds(b.Center, b.Extents * 2f);
            }
        }

        internal virtual Vector3 LocalCenter => Vector3.zero;
        internal virtual Vector3 LocalSize => Vector3.one;

        internal Box Box
        {
            get
            {
                Transform t = transform;
                Vector3 h = Vector3.Scale(LocalSize, t.lossyScale) * 0.5f;
                return new Box(t.TransformPoint(LocalCenter), t.rotation, new Vector3(Math.Abs(h.x), Math.Abs(h.y), Math.Abs(h.z)));
            }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;

        internal override Vector3 LocalCenter => center;
        internal override Vector3 LocalSize => size;
    }

    // Along the y axis, treated as its bounding box.
    public class CapsuleCollider : Collider
    {
        public Vector3 center { get; set; }
        public float height { get; set; } = 2f;
        public float radius { get; set; } = 0.5f;

        internal override Vector3 LocalCenter => center;
        internal override Vector3 LocalSize => new Vector3(radius * 2f, Math.Max(height, radius * 2f), radius * 2f);
    }

    // An oriented box in world space: center, unit axes and half extents along them.
    internal struct Box
    {
        public Vector3 Center, Half, X, Y, Z;

        public Box(Vector3 center, Quaternion rotation, Vector3 half)
        {
            Center = center;
            Half = half;
            X = rotation * Vector3.right;
            Y = rotation * Vector3.up;
            Z = rotation * Vector3.forward;
        }

        public Vector3 Axis(int i) => i == 0 ? X : i == 1 ? Y : Z;

        // Half length of the box's shadow on the unit direction n.
        public float Radius(Vector3 n)
        {
            return Half.x * Math.Abs(Vector3.Dot(n, X)) + Half.y * Math.Abs(Vector3.Dot(n, Y)) + Half.z * Math.Abs(Vector3.Dot(n, Z));
        }

        public Vector3 Extents => new Vector3(Radius(Vector3.right), Radius(Vector3.up), Radius(Vector3.forward));

        public Vector3 ToLocal(Vector3 p)
        {
            p -= Center;
            return new Vector3(Vector3.Dot(p, X), Vector3.Dot(p, Y), Vector3.Dot(p, Z));
        }

        // Slab test of a ray (unit dir); a ray starting inside the box misses it.
        public bool Ray(Vector3 origin, Vector3 dir, out float t, out int axis, out Vector3 normal)
        {
            Vector3 o = ToLocal(origin), d = new Vector3(Vector3.Dot(dir, X), Vector3.Dot(dir, Y), Vector3.Dot(dir, Z));
            float tMin = float.NegativeInfinity, tMax = float.PositiveInfinity, sign = 0f;
            t = 0f;
            axis = -1;
            normal = Vector3.zero;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-9f)
                {
                    if (Math.Abs(o[i]) > Half[i]) return false;
                    continue;
                }
                float t1 = (-Half[i] - o[i]) / d[i], t2 = (Half[i] - o[i]) / d[i];
                if (Math.Min(t1, t2) > tMin)
                {
                    tMin = Math.Min(t1, t2);
                    axis = i;
                    sign = d[i] > 0 ? -1f : 1f;
                }
                tMax = Math.Min(tMax, Math.Max(t1, t2));
            }
            t = tMin;
            if (axis < 0 || tMin < 0f || tMin > tMax) return false;
            normal = Axis(axis) * sign;
            return true;
        }

        // Separating-axis test on both boxes' face axes, with eps slack. normal (unit) and depth give
        // the least push that moves a out of b (depth <= 0 when only touching).
        public static bool Overlap(Box a, Box b, float eps, out Vector3 normal, out float depth)
        {
            normal = Vector3.up;
            depth = float.MaxValue;
            Vector3 d = a.Center - b.Center;
            for (int i = 0; i < 6; i++)
            {
                Vector3 n = i < 3 ? a.Axis(i) : b.Axis(i - 3);
                float dist = Vector3.Dot(d, n), pen = a.Radius(n) + b.Radius(n) - Math.Abs(dist);
                if (pen < -eps) return false;
                if (pen < depth)
                {
                    depth = pen;
                    normal = dist < 0 ? -n : n;
                }
            }
            return true;
        }
    }
}

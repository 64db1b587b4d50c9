// Stand-in for the Unity engine: camera frustum planes, box tests and the OnBecameVisible/Invisible messages.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class GeometryUtility
    {
        // Left, right, bottom, top, near, far; normals point inward.
        public static Plane[] CalculateFrustumPlanes(Camera camera)
        {
            Transform t = camera.transform;
            Vector3 pos = t.position, fwd = t.forward, up = t.up, right = t.right;
            float tanV = (float)Math.Tan(camera.fieldOfView * 0.5f * Mathf.Deg2Rad), tanH = tanV * camera.aspect;
            return new[]
            {
                new Plane(right + fwd * tanH, pos),
                new Plane(-right + fwd * tanH, pos),
                new Plane(up + fwd * tanV, pos),
                new Plane(-up + fwd * tanV, pos),
                new Plane(fwd, pos + fwd * camera.nearClipPlane),
                new Plane(-fwd, pos + fwd * camera.farClipPlane)
            };
        }

        // False when the box lies wholly outside one of the planes.
        public static bool TestPlanesAABB(Plane[] planes, Bounds bounds)
        {
            Vector3 e = bounds.extents;
            foreach (Plane p in planes)
            {
                Vector3 n = p.normal;
                float r = e.x * Math.Abs(n.x) + e.y * Math.Abs(n.y) + e.z * Math.Abs(n.z);
                if (p.GetDistanceToPoint(bounds.center) + r < 0f) return false;
            }
            return true;
        }
    }

    // Once a frame: tells each renderer's object when its bounds enter or leave the main camera's view.
    internal static class Visibility
    {
        private static Dictionary<Renderer, bool> _seen = new Dictionary<Renderer, bool>(ReferenceEqualityComparer.Instance);

        internal static void Update()
        {
            Camera cam = Camera.main;
            if (cam == null) return;
            Plane[] planes = GeometryUtility.CalculateFrustumPlanes(cam);
            var next = new Dictionary<Renderer, bool>(ReferenceEqualityComparer.Instance);
            foreach (Renderer r in Object.FindObjectsOfType<Renderer>())
            {
                bool was = _seen.TryGetValue(r, out bool seen) && seen;
                bool now = r.enabled && GeometryUtility.TestPlanesAABB(planes, r.bounds);
                next[r] = now;
                if (now != was) r.gameObject.SendMessage(now ? "OnBecameVisible" : "OnBecameInvisible", null, SendMessageOptions.DontRequireReceiver);
            }
            _seen = next;
        }
    }
}

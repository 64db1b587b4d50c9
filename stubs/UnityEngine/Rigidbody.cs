// Stand-in for the Unity engine: Rigidbody, integrated each fixed step and kept out of static colliders.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode
    {
        Force = 0,
        Impulse = 1,
        VelocityChange = 2,
        Acceleration = 5
    }

    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0,
        FreezePositionX = 2,
        FreezePositionY = 4,
        FreezePositionZ = 8,
        FreezeRotationX = 16,
        FreezeRotationY = 32,
        FreezeRotationZ = 64,
        FreezePosition = 14,
        FreezeRotation = 112,
        FreezeAll = 126
    }

    public class Rigidbody : Component
    {
        // The velocity before this step and what MovePosition moved the body: its velocity in contacts.
        internal Vector3 _before, _moved;
        // Where MovePosition takes the body with the next physics step.
        private Vector3? _target;

        public float mass { get; set; } = 1f;
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; } = true;
        public RigidbodyConstraints constraints { get; set; }

        public Vector3 position
        {
            get => transform.position;
            set => transform.position = value;
        }

        public void MovePosition(Vector3 position)
        {
            _target = position;
        }

        // At the start of the physics step: carries out the last MovePosition, dropped while inactive.
        internal void Move()
        {
            if (_target != null && gameObject.activeInHierarchy)
            {
                _moved = _target.Value - transform.position;
                transform.position = _target.Value;
            }
            _target = null;
        }

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (!isKinematic) velocity += Change(force, mode);
        }

        // Spins the body about the torque's axis (its mass standing in for inertia).
        public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
        {
            if (!isKinematic) angularVelocity += Change(torque, mode);
        }

        // Falls off linearly to zero at the radius (full force when the radius is 0); pushes away from
        // the explosion point moved down by upwardsModifier.
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius,
            float upwardsModifier = 0f, ForceMode mode = ForceMode.Force)
        {
            Vector3 pos = transform.position;
            float dist = Vector3.Distance(pos, explosionPosition);
            if (explosionRadius > 0f && dist > explosionRadius) return;
            float falloff = explosionRadius > 0f ? 1f - dist / explosionRadius : 1f;
            Vector3 dir = (pos - (explosionPosition - Vector3.up * upwardsModifier)).normalized;
            AddForce(dir * (explosionForce * falloff), mode);
        }

        private Vector3 Change(Vector3 f, ForceMode mode)
        {
            switch (mode)
            {
                case ForceMode.Force: return f * (Time.fixedDeltaTime / mass);
                case ForceMode.Acceleration: return f * Time.fixedDeltaTime;
                case ForceMode.Impulse: return f / mass;
                default: return f;
            }
        }

        // Gravity and velocity, then out of each static solid box along its least penetration, losing the
        // velocity into it; light friction while resting on ground.
        internal void Step(float dt, List<Collider> own, List<Box> statics)
        {
            Vector3 v = velocity;
            if (useGravity) v += Physics.gravity * dt;
            if ((constraints & RigidbodyConstraints.FreezePositionX) != 0) v.x = 0f;
            if ((constraints & RigidbodyConstraints.FreezePositionY) != 0) v.y = 0f;
            if ((constraints & RigidbodyConstraints.FreezePositionZ) != 0) v.z = 0f;
            Transform t = transform;
            t.position += v * dt;
            bool grounded = false;
            foreach (Collider c in own)
            {
                foreach (Box s in statics)
                {
                    if (!Box.Overlap(c.Box, s, 0f, out Vector3 n, out float depth) || depth <= 0f) continue;
                    t.position += n * depth;
                    float into = Vector3.Dot(v, n);
                    if (into < 0f) v -= n * into;
                    grounded |= n.y > 0.7f;
                }
            }
            if (grounded)
            {
                float keep = Math.Max(0f, 1f - dt);
                v.x *= keep;
                v.z *= keep;
            }
            velocity = v;

            Vector3 w = angularVelocity;
            if ((constraints & RigidbodyConstraints.FreezeRotation) == RigidbodyConstraints.FreezeRotation || w.sqrMagnitude < 1e-12f) return;
            // Unity's default angular drag (0.05) and top spin (7 rad/s).
            w = w * (1f - 0.05f * dt);
            if (w.magnitude > 7f) w = w.normalized * 7f;
            angularVelocity = w;
            t.rotation = Quaternion.AngleAxis(w.magnitude * dt * Mathf.Rad2Deg, w) * t.rotation;
        }
    }
}

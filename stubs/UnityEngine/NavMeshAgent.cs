// Stand-in for the Unity engine: NavMeshAgent that heads straight for its destination (no path search).
using System;

namespace UnityEngine
{
    public class NavMeshAgent : Behaviour
    {
        private bool _hasDestination;
        private Vector3 _destination;

        public float speed { get; set; } = 3.5f;
        public float stoppingDistance { get; set; }
        public bool updatePosition { get; set; } = true;
        public bool updateRotation { get; set; } = true;
        /// <summary>
        /// True whenever the agent is active and enabled; Unity also requires a baked NavMesh under
        /// the agent.
        /// </summary>
        public bool isOnNavMesh => isActiveAndEnabled;

        public Vector3 destination
        {
            get => _destination;
            set => SetDestination(value);
        }

        public bool SetDestination(Vector3 target)
        {
            if (!isOnNavMesh) return false;
            _destination = target;
            _hasDestination = true;
            return true;
        }

        // Toward the destination in the horizontal plane at speed; zero within the stopping distance.
        public Vector3 desiredVelocity
        {
            get
            {
                Vector3 d = Flat();
                return d.magnitude > stoppingDistance ? d.normalized * speed : Vector3.zero;
            }
        }

        private Vector3 Flat()
        {
            if (!_hasDestination || !isOnNavMesh) return Vector3.zero;
            Vector3 d = _destination - transform.position;
            d.y = 0f;
            return d;
        }

        internal void Step(float dt)
        {
            // The agent moves at full speed at once and turns instantly; Unity applies
            // acceleration and angular speed.
            Vector3 v = desiredVelocity;
            if (!enabled || !updatePosition || v.sqrMagnitude == 0f) return;
            float go = Math.Min(speed * dt, Flat().magnitude - stoppingDistance);
            transform.position += v.normalized * go;
            if (updateRotation) transform.rotation = Quaternion.LookRotation(v);
        }
    }
}

// Stand-in for the Unity engine: an Animator that keeps its parameters; no clips drive it.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        private readonly Dictionary<string, float> _floats = new Dictionary<string, float>();
        private readonly Dictionary<string, bool> _bools = new Dictionary<string, bool>();

        public float speed { get; set; } = 1f;
        public bool applyRootMotion { get; set; }
        public Vector3 deltaPosition => Vector3.zero;

        public void SetFloat(string name, float value)
        {
            _floats[name] = value;
        }

        // Damped form: moves toward the value by deltaTime / dampTime of the remaining gap.
        public void SetFloat(string name, float value, float dampTime, float deltaTime)
        {
            float current = GetFloat(name);
            float t = dampTime > 0f ? deltaTime / dampTime : 1f;
            _floats[name] = Mathf.Lerp(current, value, t);
        }

        public float GetFloat(string name) => _floats.TryGetValue(name, out float v) ? v : 0f;

        public void SetBool(string name, bool value)
        {
            _bools[name] = value;
        }

        public bool GetBool(string name) => _bools.TryGetValue(name, out bool v) && v;
    }
}

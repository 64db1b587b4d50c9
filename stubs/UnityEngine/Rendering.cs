// Stand-in for the Unity engine: renderers, materials, shaders, meshes and particle systems that only hold state.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        private Material[] _shared = new Material[0];

        public bool enabled { get; set; } = true;

        // A unit box scaled by the object's world scale, at its position.
        public Bounds bounds => new Bounds(transform.position, transform.lossyScale);

        // This renderer's own instance, copied on first access from the material set (a default one if none).
        public Material material
        {
            get => materials[0];
            set => _shared = new[] { value };
        }

        public Material[] materials
        {
            get
            {
                if (_shared.Length == 0)
                {
                    _shared = new Material[1];
                }
                for (int i = 0; i < _shared.Length; i++)
                {
                    if (_shared[i] == null || _shared[i].Owner != this)
                    {
                        _shared[i] = new Material(_shared[i] ?? new Material(Shader.Find("Standard"))) { Owner = this };
                    }
                }
                return (Material[])_shared.Clone();
            }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class TrailRenderer : Renderer
    {
    }

    public class ParticleSystemRenderer : Renderer
    {
    }

    public class LineRenderer : Renderer
    {
        private Vector3[] _positions = new Vector3[0];

        public bool useWorldSpace { get; set; } = true;
        public int positionCount => _positions.Length;

        public void SetVertexCount(int count)
        {
            System.Array.Resize(ref _positions, count);
        }

        public void SetPosition(int index, Vector3 position)
        {
            _positions[index] = position;
        }

        public Vector3 GetPosition(int index) => _positions[index];
    }

    public class Material : Object
    {
        public Material(Shader shader)
        {
            this.shader = shader;
        }

        public Material(Material source)
        {
            shader = source.shader;
            color = source.color;
        }

        internal Renderer Owner { get; set; }
        public Shader shader { get; set; }
        public Color color { get; set; } = Color.white;

        /// <summary>
        /// Only _Color counts as present, whatever the shader, while Unity answers from the
        /// shader's own property list.
        /// </summary>
        public bool HasProperty(string name) => name == "_Color";
    }

    public class Shader : Object
    {
        private static readonly Dictionary<string, Shader> _found = new Dictionary<string, Shader>();

        public static Shader Find(string name)
        {
            // Any name yields a shader, created and cached on first request, whereas Unity's
            // Shader.Find returns null for a name it cannot find.
            if (!_found.TryGetValue(name, out Shader shader))
            {
                shader = new Shader { name = name };
                _found[name] = shader;
            }
            return shader;
        }
    }

    public class MeshFilter : Component
    {
        private Mesh _mesh;

        // As in Unity, a filter without a mesh gets a new empty one.
        public Mesh mesh
        {
            get => _mesh ??= new Mesh();
            set => _mesh = value;
        }
    }

    public class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public Vector3[] normals { get; set; } = new Vector3[0];
        public Vector2[] uv { get; set; } = new Vector2[0];
        public int[] triangles { get; set; } = new int[0];
        public int subMeshCount => 1;

        /// <summary>
        /// The submesh index is ignored, so every index gives the whole triangle list, where Unity
        /// rejects an index at or past subMeshCount.
        /// </summary>
        public int[] GetTriangles(int submesh) => triangles;
    }

    [RequireComponent(typeof(ParticleSystemRenderer))]
    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public bool isPaused { get; private set; }
        public float startSize { get; set; } = 1f;
        public float startSpeed { get; set; } = 5f;
        public float startLifetime { get; set; } = 5f;

        public void Play()
        {
            isPlaying = true;
            isPaused = false;
        }

        public void Stop()
        {
            isPlaying = false;
            isPaused = false;
        }

        public void Pause()
        {
            isPaused = isPlaying || isPaused;
            isPlaying = false;
        }

        public void Clear()
        {
        }
    }
}

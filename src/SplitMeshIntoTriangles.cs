/*
 * Shatters an object into falling triangle pieces. Setting Split to true, also from the inspector
 * in play mode, detaches the children, starts the explosion and disables the car controller. Every
 * mesh is then split into one physics object per triangle, each destroyed after 5 to 10 seconds,
 * and the original is removed.
 */
using UnityEngine;
using PixelGTA.Scripts;

public class SplitMeshIntoTriangles : MonoBehaviour {
    private ExplosionWithDamage _explosion;

    [SerializeField]
    private bool _split;
    public bool Split {
        get {
            return _split;
        }
        set {
            _split = value;
            if (_split) SplitMeshes();
        }
    }
    private void Awake() {
        _explosion = GetComponentInChildren<ExplosionWithDamage>();
    }

    public void SplitMeshes() {
        // Detaching child 0 lowers childCount, so the loop ends once all children are gone.
        while (transform.childCount > 0) {
          var go = transform.GetChild(0).gameObject;
          go.transform.parent = null;
          SplitMesh(go);
        }
        _explosion.StartTicking(0,null);
        // The children are already detached here, so only this object is searched.
        GetComponentInChildren<RCCCarControllerV2>().enabled = false;
        SplitMesh(gameObject);

    }
    public static void SplitMesh(GameObject target) {

        MeshFilter filter = target.GetComponent<MeshFilter>();
        MeshRenderer r = target.GetComponent<MeshRenderer>();
        // An object without a mesh to split only gets a collider and rigidbody so it falls, and is
        // destroyed after 5 to 10 seconds.
        if (!filter || !r) {
            if (!target.GetComponent<Collider>()) target.AddComponent<BoxCollider>();
            if (!target.GetComponent<Rigidbody>()) target.AddComponent<Rigidbody>();
            Destroy(target, 5f + Random.Range(0f, 5f));
            return;
        }
        Mesh mesh = filter.mesh;

        Vector3[] vertices = mesh.vertices;
        Vector3[] normals = mesh.normals;
        // Normals and UVs are indexed like the vertices, so the mesh needs one of each per vertex.
        Vector2[] uvs = mesh.uv;

        for (int submesh = 0; submesh < mesh.subMeshCount; submesh++) {
            int[] indices = mesh.GetTriangles(submesh);
            for (int i = 0; i < indices.Length; i += 3) {
                Vector3[] newVerts = new Vector3[3];
                Vector3[] newNormals = new Vector3[3];
                Vector2[] newUvs = new Vector2[3];
                for (int n = 0; n < 3; n++) {
                    int index = indices[i + n];
                    newVerts[n] = vertices[index];
                    newUvs[n] = uvs[index];
                    newNormals[n] = normals[index];
                }
                Mesh newMesh = new Mesh();
                newMesh.vertices = newVerts;
                newMesh.normals = newNormals;
                newMesh.uv = newUvs;
                // Both windings are listed so the single triangle shows from either side.
                newMesh.triangles = new[] { 0, 1, 2, 2, 1, 0 };
                // Named by triangle index within its submesh. For example, indices 6..8 give
                // Triangle 2.
                GameObject gameObject = new GameObject("Triangle " + (i / 3));
                gameObject.transform.position = target.transform.position;
                gameObject.transform.rotation = target.transform.rotation;
                if (r.materials.Length > 0) {
                    MeshRenderer renderer = gameObject.AddComponent<MeshRenderer>();
                    renderer.material = r.materials[0];
                }
                MeshFilter meshFilter = gameObject.AddComponent<MeshFilter>();
                meshFilter.mesh = newMesh;
                gameObject.AddComponent<BoxCollider>();
                gameObject.AddComponent<Rigidbody>();
                float lifetime = 5f + Random.Range(0f, 5f);
                Destroy(gameObject, lifetime);
                Destroy(newMesh, lifetime);
            }

        }
        r.enabled = false;
        Destroy(target);
        // Frees the mesh taken from filter.mesh along with the original object.
        Destroy(mesh);
    }
    private void OnValidate() {
        if (Application.isPlaying) Split = _split;
    }
}

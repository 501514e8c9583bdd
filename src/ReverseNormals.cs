/*
 * Turns a mesh inside out so its faces are drawn from the other side. It negates each normal,
 * reverses the winding of every triangle in each submesh, then gives the flipped mesh to any
 * MeshCollider.
 */
using UnityEngine;


[RequireComponent(typeof(MeshFilter))]
public class ReverseNormals : MonoBehaviour {
    void Start() {
        MeshFilter filter = GetComponent(typeof(MeshFilter)) as MeshFilter;
        if (filter != null) {
            // Reading mesh gives this object its own copy, so other objects that share the asset
            // stay unchanged.
            Mesh mesh = filter.mesh;

            // Flip normals 
            Vector3[] normals = mesh.normals;
            for (int i = 0; i < normals.Length; i++)
                normals[i] = -normals[i];
            mesh.normals = normals;

            
            for (int m = 0; m < mesh.subMeshCount; m++) {
                int[] triangles = mesh.GetTriangles(m);
                // Each triangle is three indices; swapping the first two reverses its winding, so
                // (0, 1, 2) becomes (1, 0, 2).
                for (int i = 0; i < triangles.Length; i += 3) {
                    int temp = triangles[i + 0];
                    triangles[i + 0] = triangles[i + 1];
                    triangles[i + 1] = temp;
                }
                mesh.SetTriangles(triangles, m);
            }
        }
        
        // The collider, where there is one, takes the flipped mesh so collisions match what is drawn.
        if (GetComponent<MeshCollider>() != null)
            GetComponent<MeshCollider>().sharedMesh = filter.mesh;
    }
}
